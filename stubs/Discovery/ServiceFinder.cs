// Stands in for Microsoft.ServiceModel.Samples.Discovery: a probe for a contract goes out over UDP
// ("PROBE <id> <contract>") and each service that hosts it answers "MATCH <id> <address>".
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;

namespace Microsoft.ServiceModel.Samples.Discovery
{
    public class MatchCriteria
    {
        public MatchCriteria(Type contractType)
        {
            ContractType = contractType;
        }

        public Type ContractType { get; }
    }

    public class ServiceProperties
    {
        public ServiceProperties(EndpointAddress endpointAddress)
        {
            EndpointAddress = endpointAddress;
        }

        public EndpointAddress EndpointAddress { get; }
    }

    public class ServiceFinder : IDisposable
    {
        /// <summary>
        /// Where probes go: "host:port" entries split by spaces, commas or semicolons (AppSettings "DiscoveryProbeAddresses").
        /// </summary>
        public static string ProbeAddresses { get; set; } = ConfigurationManager.AppSettings["DiscoveryProbeAddresses"] ?? "239.255.255.250:3702";

        private readonly UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Any, 0));

        public ReadOnlyCollection<ServiceProperties> Probe(MatchCriteria criteria, TimeSpan wait, int maxResults)
        {
            string id = Guid.NewGuid().ToString("N");
            byte[] probe = Encoding.UTF8.GetBytes("PROBE " + id + " " + criteria.ContractType.FullName);
            foreach (string target in ProbeAddresses.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = target.LastIndexOf(':');
                client.Send(probe, probe.Length, new IPEndPoint(IPAddress.Parse(target.Substring(0, colon)), int.Parse(target.Substring(colon + 1))));
            }

            List<ServiceProperties> found = new List<ServiceProperties>();
            DateTime end = DateTime.UtcNow + wait;
            while (found.Count < maxResults)
            {
                int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                if (left <= 0)
                    break;
                if (!client.Client.Poll(left * 1000, SelectMode.SelectRead))
                    continue; // under Mono, Poll may end early without data (a signal, such as the GC's)
                IPEndPoint from = null;
                string[] answer;
                try
                {
                    answer = Encoding.UTF8.GetString(client.Receive(ref from)).Split(' ');
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.ConnectionReset)
                {
                    continue; // Windows reports an unreachable probe target here
                }
                if (answer.Length == 3 && answer[0] == "MATCH" && answer[1] == id)
                    found.Add(new ServiceProperties(new EndpointAddress(answer[2])));
            }
            return found.AsReadOnly();
        }

        public void Dispose()
        {
            client.Close();
        }
    }

    /// <summary>
    /// The service side: answers probes for its contract that arrive at listenAt with its address.
    /// </summary>
    public class ProbeResponder : IDisposable
    {
        private readonly UdpClient socket;

        public ProbeResponder(IPEndPoint listenAt, Type contractType, Uri address)
        {
            socket = new UdpClient(listenAt);
            Port = ((IPEndPoint)socket.Client.LocalEndPoint).Port;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        IPEndPoint from = null;
                        string[] probe = Encoding.UTF8.GetString(socket.Receive(ref from)).Split(' ');
                        if (probe.Length == 3 && probe[0] == "PROBE" && probe[2] == contractType.FullName)
                        {
                            byte[] answer = Encoding.UTF8.GetBytes("MATCH " + probe[1] + " " + address);
                            socket.Send(answer, answer.Length, from);
                        }
                    }
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    // closed
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>The UDP port probes are answered on.</summary>
        public int Port { get; }

        public void Dispose()
        {
            socket.Close();
        }
    }
}
