/*
 * Checks the SvcHost helpers with xUnit against the example's EchoService: an opened host answers
 * on port 8731 with or without the trailing slash, next to a second host without the port, until
 * closed; a type the config lacks gives a null host; a port with no listener gives a null client;
 * and Machine parses as this host's IPv4 address.
 */
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Description;
using Example;
using SvcHost;
using Xunit;

namespace Tests
{
    public class SvcHostTests
    {
        // Hosts open first: after serving metadata, Mono's test host no longer reads the services config.
        [Fact]
        public void OpenedServiceIsReachedWithOrWithoutTheLastSlashUntilClosed()
        {
            ServiceHost host = Host.OpenServiceHost<EchoService>();
            Assert.Equal(CommunicationState.Opened, host.State);
            ServiceHost portless = new ServiceHost(typeof(EchoService));
            foreach (ServiceEndpoint endpoint in portless.Description.Endpoints)
            {
                endpoint.Address = new EndpointAddress(endpoint.Address.Uri.AbsoluteUri.Replace(":8731", string.Empty));
                endpoint.ListenUri = endpoint.Address.Uri;
            }

            portless.Description.Behaviors.Remove<ServiceDebugBehavior>();
            portless.Open();
            // The first two calls reach the first host, and the third, without a port, reaches the
            // second.
            Assert.Equal("echo: a", Client.ConnectTo<IEcho>("http://127.0.0.1:8731/Echo/").Echo("a"));
            Assert.Equal("echo: b", Client.ConnectTo<IEcho>("http://127.0.0.1:8731/Echo").Echo("b"));
            Assert.Equal("echo: c", Client.ConnectTo<IEcho>("http://127.0.0.1/Echo/").Echo("c"));
            portless.Close();
            Host.CloseServiceHost(host);
            Assert.Equal(CommunicationState.Closed, host.State);
        }

        [Fact]
        public void OpenServiceHostGivesNullForAServiceTheConfigDoesNotDescribeAndCloseServiceHostTakesIt()
        {
            ServiceHost host = Host.OpenServiceHost<SvcHostTests>();
            Assert.Null(host);
            // Passes only if closing a null host does not throw.
            Host.CloseServiceHost(host);
        }

        [Fact]
        public void ConnectToGivesNullWhereNoServiceListens()
        {
            Assert.Null(Client.ConnectTo<IEcho>("http://127.0.0.1:8739/Echo/"));
        }

        [Fact]
        public void MachineIsAnIPv4AddressOfThisHost()
        {
            IPAddress address = IPAddress.Parse(IPAddressString.Machine);
            Assert.Equal(AddressFamily.InterNetwork, address.AddressFamily);
            Assert.Contains(address, Dns.GetHostAddresses(Dns.GetHostName()));
        }
    }
}
