using System.Linq;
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
        [Fact]
        public void OpenServiceHostOpensTheConfiguredServiceAndCloseServiceHostClosesIt()
        {
            ServiceHost host = Host.OpenServiceHost<EchoService>();
            Assert.Equal(CommunicationState.Opened, host.State);
            Host.CloseServiceHost(host);
            Assert.Equal(CommunicationState.Closed, host.State);
            Host.CloseServiceHost(null);
        }

        [Fact]
        public void OpenServiceHostGivesNullForAServiceTheConfigDoesNotDescribe()
        {
            Assert.Null(Host.OpenServiceHost<SvcHostTests>());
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
