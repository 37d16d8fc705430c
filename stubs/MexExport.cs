// Stand-in for the part of .NET Framework's WCF that Mono lacks: exports the service's endpoints into its mex metadata.
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.Xml;

namespace Stubs
{
    /// <summary>
    /// Acts as both its own config element and service behavior; when dispatch is applied, it
    /// exports the service's endpoints through the metadata behavior's WSDL exporter.
    /// </summary>
    public class MexExport : BehaviorExtensionElement, IServiceBehavior
    {
        public override Type BehaviorType
        {
            get { return typeof(MexExport); }
        }

        protected override object CreateBehavior()
        {
            return new MexExport();
        }

        public void AddBindingParameters(ServiceDescription description, ServiceHostBase host, Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription description, ServiceHostBase host)
        {
            WsdlExporter exporter = (WsdlExporter)description.Behaviors.Find<ServiceMetadataBehavior>().MetadataExporter;
            exporter.ExportEndpoints(description.Endpoints, new XmlQualifiedName(description.Name, description.Namespace));
        }

        public void Validate(ServiceDescription description, ServiceHostBase host)
        {
        }
    }
}
