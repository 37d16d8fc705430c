/*
 * Hosts a WCF service and connects clients to one through its metadata exchange endpoint.
 * OpenServiceHost opens a host for a service type and returns null if opening fails, while
 * CloseServiceHost closes any non-null host. Machine gives the first IPv4 address of the local
 * host name, or null. ConnectTo resolves a contract's endpoints from the Mex address and creates a
 * channel on the first endpoint whose factory succeeds, with "localhost" replaced by the caller's
 * host.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel.Description;

namespace SvcHost
{
    /// <summary>
    /// Wrapper facade over the WCF ServiceHost.
    /// </summary>
    public class Host
    {
        public static ServiceHost OpenServiceHost<T>()
            where T : class
        {
            ServiceHost host = null;
            try
            {
                host = new ServiceHost(typeof(T));
                host.Open();
            }
            catch (Exception)
            {
                if (host != null)
                {
                    // Abort tears the partly built host down at once, without the graceful close
                    // that could throw again.
                    host.Abort();
                }

                host = null;
            }

            return host;
        }

        public static void CloseServiceHost(ServiceHost serviceHost)
        {
            if (serviceHost != null)
            {
                serviceHost.Close();
            }
        }
    }

    public class IPAddressString
    {
        public static string Machine
        {
            get
            {
                string address = null;
                IPAddress[] ipAddresses = Dns.GetHostAddresses(Dns.GetHostName());
                if (ipAddresses != null && ipAddresses.Length > 0)
                {
                    // Only InterNetwork addresses count, so a host with only IPv6 addresses yields
                    // null.
                    IPAddress ipv4Address = ipAddresses.FirstOrDefault(ipAddress => ipAddress.AddressFamily == AddressFamily.InterNetwork);
                    address = ipv4Address != null ? ipv4Address.ToString() : null;
                }

                return address;
            }
        }
    }

    public class Client
    {
        public static IT ConnectTo<IT>(string endpointAddressUri)
            where IT : class
        {
            IT channel = default(IT);
            string errorMessage = null;
            ServiceEndpointCollection endpoints = null;
            // This runs before the try, so a malformed URI throws to the caller instead of
            // returning null.
            string actualAddress = ExtractAddress(endpointAddressUri);

            try
            {
                endpoints = MetadataResolver.Resolve(typeof(IT), new EndpointAddress(GetProperMexEndpointAddress(endpointAddressUri)));
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            // On a resolve failure the message is kept but unused, and the method returns null.
            if (errorMessage == null)
            {
                foreach (ServiceEndpoint endpoint in endpoints)
                {
                    try
                    {
                        var factory = new ChannelFactory<IT>(endpoint.Binding, new EndpointAddress(endpoint.Address.Uri.AbsoluteUri.Replace("localhost", actualAddress)));
                        channel = factory.CreateChannel();

                        // choose the first working binding
                        break;
                    }
                    catch { }
                }
            }

            return channel;
        }

        private static string GetProperMexEndpointAddress(string uri)
        {
            return string.Format("{0}{1}Mex", uri, uri[uri.Length - 1] == '/' ? string.Empty : "/");
        }

        private static string ExtractAddress(string uri)
        {
            return new Uri(uri).Host;
        }
    }
}
