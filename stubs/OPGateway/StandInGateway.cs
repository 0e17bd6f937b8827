// Stands in for the OPGateway service: hosts IOPGateway on net.tcp 127.0.0.1, answers discovery probes
// for it with its address and writes the configuration OPGServiceUtil reads.
using System;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Threading;
using Galbemex.Services.OPGateway.Shared;
using Microsoft.ServiceModel.Samples.Discovery;

namespace Galbemex.Services.OPGateway.StandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class StandInGateway : IOPGateway, IDisposable
    {
        private readonly ServiceHost host;
        private readonly ProbeResponder responder;

        public StandInGateway(int tcpPort, int probePort)
        {
            Address = new Uri("net.tcp://127.0.0.1:" + tcpPort + "/OPGateway");
            host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(IOPGateway), new NetTcpBinding(SecurityMode.None), Address);
            host.Open();
            responder = new ProbeResponder(new IPEndPoint(IPAddress.Loopback, probePort), typeof(IOPGateway), Address);
            File.WriteAllText(OPGServiceUtil.ConfigPath, Address + Environment.NewLine);
        }

        public Uri Address { get; }

        public int ProbePort => responder.Port;

        public bool Ping()
        {
            return true;
        }

        public void Dispose()
        {
            responder.Dispose();
            host.Abort();
        }

        /// <summary>Usage: OPGateway.exe [net.tcp port, 8701] [probe UDP port, 3702]</summary>
        public static void Main(string[] args)
        {
            StandInGateway gateway = new StandInGateway(args.Length > 0 ? int.Parse(args[0]) : 8701, args.Length > 1 ? int.Parse(args[1]) : 3702);
            Console.WriteLine("OPGateway stand-in at " + gateway.Address + ", probes on udp 127.0.0.1:" + gateway.ProbePort + ", configuration " + OPGServiceUtil.ConfigPath);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
