/*
 * Runs FindOPGService.GetOPGEndpoints against real loopback endpoints: StandInGateway instances
 * that host IOPGateway and answer probes, a bare ProbeResponder, or a UDP socket that never
 * answers. Each test points the static ServiceFinder.ProbeAddresses at those ports and
 * OPGServiceUtil.ConfigPath at a fresh temp file, which every StandInGateway overwrites with its
 * own address when it starts. Whatever a test starts goes into a list that Dispose closes before
 * deleting that file, so ports and the file do not carry over into the next test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Galbemex.Services.OPGateway.FindServiceUtil;
using Galbemex.Services.OPGateway.Shared;
using Galbemex.Services.OPGateway.StandIn;
using Microsoft.ServiceModel.Samples.Discovery;
using Xunit;

namespace Tests.Gateway
{
    public class FindOPGServiceTests : IDisposable
    {
        /// <summary>
        /// Gateways, responders and sockets to close after the test; Dispose goes through them in
        /// start order.
        /// </summary>
        private readonly List<IDisposable> started = new List<IDisposable>();

        public FindOPGServiceTests()
        {
            // xUnit builds one instance for each test, so each test gets its own file name, and no
            // file exists until a gateway is started.
            OPGServiceUtil.ConfigPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
        }

        public void Dispose()
        {
            started.ForEach(s => s.Dispose());
            // File.Delete does not throw when the file is already gone, as it is after
            // FindsStandInGatewaysUpToMaxResults deletes it.
            File.Delete(OPGServiceUtil.ConfigPath);
        }

        private StandInGateway StartGateway()
        {
            // Binding to port 0 lets the OS pick a free TCP port, which is read back and released
            // so StandInGateway can host on it; probe port 0 likewise leaves the UDP port to the
            // system, and the tests read it back through ProbePort.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            StandInGateway gateway = new StandInGateway(port, 0);
            started.Add(gateway);
            return gateway;
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void FindsStandInGatewaysUpToMaxResults(int maxResults)
        {
            StandInGateway first = StartGateway(), second = StartGateway();
            // Both gateways wrote the file when they started, so it can only be removed after both
            // exist.
            File.Delete(OPGServiceUtil.ConfigPath); // no local gateway service
            ServiceFinder.ProbeAddresses = "127.0.0.1:" + first.ProbePort + ";127.0.0.1:" + second.ProbePort;

            Stopwatch watch = Stopwatch.StartNew();
            // With a timeout of 10 and 1 or 2 wanted, the test expects the call to return once
            // maxResults answers arrive, and to return exactly maxResults endpoints even when both
            // gateways answer.
            List<string> endpoints = FindOPGService.GetOPGEndpoints(10, maxResults);

            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(5)); // maxResults ends the wait
            Assert.Equal(maxResults, endpoints.Count);
            Assert.Subset(new HashSet<string> { first.Address.ToString(), second.Address.ToString() }, new HashSet<string>(endpoints));
        }

        [Theory]
        [InlineData("otherhost", true, true)]
        [InlineData("otherhost", false, false)] // installed, not running
        [InlineData("name", true, false)]
        [InlineData("ipv4", true, false)]
        public void AddsLocalListenerOnlyWhenNoDiscoveredEndpointIsThisMachine(string host, bool running, bool added)
        {
            // Maps the two keywords to this machine's own host name and IPv4 address; "otherhost"
            // stays as a name that is not this machine.
            host = host == "name" ? ServiceUtil.GetHostName() : host == "ipv4" ? ServiceUtil.GetIPv4Address().ToString() : host;
            string discovered = "net.tcp://" + host + ":8000/OPGateway";
            // The responder announces an address with no service behind it; only the address
            // string matters to the result.
            ProbeResponder responder = new ProbeResponder(new IPEndPoint(IPAddress.Loopback, 0), typeof(IOPGateway), new Uri(discovered));
            started.Add(responder);
            StandInGateway local = StartGateway();
            // Dispose aborts the host but leaves the config file written at start, which gives a
            // gateway that is installed but not running.
            if (!running)
                local.Dispose();
            ServiceFinder.ProbeAddresses = "127.0.0.1:" + responder.Port;

            List<string> endpoints = FindOPGService.GetOPGEndpoints(10, 1);

            // The discovered endpoint is expected first and the local one after it, and the local
            // one only for otherhost with the gateway running.
            Assert.Equal(added ? new[] { discovered, local.Address.ToString() } : new[] { discovered }, endpoints);
        }

        [Fact]
        public void ProbeThatThrowsStillListsTheLocalListener()
        {
            StandInGateway local = StartGateway();
            ServiceFinder.ProbeAddresses = "::1:" + local.ProbePort; // an IPv6 target for the IPv4 probe socket

            // The expected result is the local gateway's address alone, so a probe that fails must
            // not keep the local listener out of the list.
            Assert.Equal(new[] { local.Address.ToString() }, FindOPGService.GetOPGEndpoints(1, 1));
        }

        [Fact]
        public void NothingAnsweringGivesEmptyListAfterTheWait()
        {
            // A bound UDP socket that never reads or replies, so probes reach a port but get no
            // answer.
            UdpClient silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            started.Add(silent);
            ServiceFinder.ProbeAddresses = "127.0.0.1:" + ((IPEndPoint)silent.Client.LocalEndPoint).Port;

            Stopwatch watch = Stopwatch.StartNew();
            // No gateway is started, so no config file exists and any endpoint could only come
            // from a probe answer.
            List<string> endpoints = FindOPGService.GetOPGEndpoints(1, 5);

            Assert.Empty(endpoints);
            // With nothing answering, the call is expected to wait out its timeout of 1, never
            // reaching maxResults of 5, so close to a full second must pass.
            Assert.True(watch.Elapsed >= TimeSpan.FromSeconds(0.9));
        }
    }
}
