/*
 * Hosts EchoService, which prefixes text with "echo: ", prints IPAddressString.Machine, then
 * connects to the address in the first argument and echoes every further argument through it, one
 * result per line, before closing the host.
 */
using System;
using System.ServiceModel;
using SvcHost;

namespace Example
{
    [ServiceContract]
    public interface IEcho
    {
        [OperationContract]
        string Echo(string text);
    }

    public class EchoService : IEcho
    {
        public string Echo(string text)
        {
            return "echo: " + text;
        }
    }

    public class Program
    {
        public static void Main(string[] args)
        {
            ServiceHost host = Host.OpenServiceHost<EchoService>();
            Console.WriteLine(IPAddressString.Machine);
            // With no arguments, reading args[0] here throws IndexOutOfRangeException.
            IEcho echo = Client.ConnectTo<IEcho>(args[0]);
            // ConnectTo gives null where no service listens, as the tests check.
            if (echo == null)
            {
                Console.WriteLine("No service at " + args[0]);
            }
            else
            {
                for (int i = 1; i < args.Length; i++)
                {
                    Console.WriteLine(echo.Echo(args[i]));
                }
            }

            Host.CloseServiceHost(host);
        }
    }
}
