using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Example;
using SvcHost;
using Xunit;

namespace Tests
{
    public class SvcHostTests
    {
        // One host for all: once Mono's test host has served metadata, it no longer reads the services config.
        [Fact]
        public void OpenedServiceIsReachedWithOrWithoutTheLastSlashUntilClosed()
        {
            ServiceHost host = Host.OpenServiceHost<EchoService>();
            Assert.Equal(CommunicationState.Opened, host.State);
            Assert.Equal("echo: a", Client.ConnectTo<IEcho>("http://127.0.0.1:8731/Echo/").Echo("a"));
            Assert.Equal("echo: b", Client.ConnectTo<IEcho>("http://127.0.0.1:8731/Echo").Echo("b"));
            Host.CloseServiceHost(host);
            Assert.Equal(CommunicationState.Closed, host.State);
        }

        [Fact]
        public void OpenServiceHostGivesNullForAServiceTheConfigDoesNotDescribeAndCloseServiceHostTakesIt()
        {
            ServiceHost host = Host.OpenServiceHost<SvcHostTests>();
            Assert.Null(host);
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
