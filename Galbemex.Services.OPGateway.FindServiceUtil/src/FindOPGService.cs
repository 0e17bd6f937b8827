using Microsoft.ServiceModel.Samples.Discovery;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Galbemex.Services.OPGateway.Shared;

namespace Galbemex.Services.OPGateway.FindServiceUtil
{
    /// <summary>
    /// A class that shares a common interface for finding one or more OPGateway services
    /// </summary>
    public static class FindOPGService
    {
        /// <summary>
        /// Read Only collection of services on the endpoint 
        /// </summary>
        public static System.Collections.ObjectModel.ReadOnlyCollection<ServiceProperties> GatewayServices { get; private set; }

        /// <summary>
        /// Long running task waits for a response from OPGateway services
        /// </summary>
        /// <param name="waitTime">Amount of time to wait for the response</param>
        /// <param name="maxResults">maximum number of services to find</param>
        public static void Finder(double waitTime, int maxResults)
        {
            using(ServiceFinder serviceFinder = new ServiceFinder())
            {
                MatchCriteria matchCriteria = new MatchCriteria(typeof(IOPGateway));
                // Each call replaces GatewayServices, so concurrent callers can read each other's
                // results; GetOPGEndpoints sets it to null if Probe throws.
                GatewayServices = serviceFinder.Probe(matchCriteria, TimeSpan.FromSeconds(waitTime), maxResults);
            }
        }

        /// <summary>
        /// Gets the list of OPG endpoints found from broadcast + native OPG discovery
        /// </summary>
        /// <returns>List of OPGateway services</returns>
	    public static List<string> GetOPGEndpoints(double duration, int maxResults)
	    {
            bool localEndpointFound = false;
            List<string> endpoints = new List<string>();

            string hostName = ServiceUtil.GetHostName(),
                ipv4 = ServiceUtil.GetIPv4Address().ToString(),
                ipv6 = ServiceUtil.GetIPv6Address().ToString();

            // The probe runs on its own thread, but Join blocks the caller until it ends, so this
            // call still takes up to duration seconds. A probe that throws finds nothing.
            Thread thread = new Thread(() =>
            {
                try { Finder(duration, maxResults); }
                catch (Exception) { GatewayServices = null; }
            });

            thread.Start();

            // Wait for the thread to finish
            thread.Join();

            // Translate to URI and to string list and check whether the IP or machine host name is this machine
            if (GatewayServices != null)
            {
                // Every discovered endpoint is kept, including duplicates and ones for this
                // machine.
                foreach (var url in GatewayServices.Select(a => a.EndpointAddress.Uri).ToList())
                {
                    endpoints.Add(url.ToString());
                    // Host names are compared case-insensitively, but the IP strings must match
                    // exactly (an IPv6 host without its brackets), so an IPv6 host written in another
                    // form or case from the one ServiceUtil returns is not recognised as this machine.
                    if (string.Equals(url.Host.ToLowerInvariant(), hostName.ToLowerInvariant()) || string.Equals(url.Host, ipv4) || string.Equals(url.DnsSafeHost, ipv6))
                    {
                        localEndpointFound = true; // OPG endpoint was one for this machine, don't need native discovery
                    }
                }
            }

            // Finally check our listener address
            OPGServiceUtil serviceUtility = new OPGServiceUtil();
            // The local listener is added only when no discovered endpoint was this machine, so it
            // is never listed twice.
            if (!localEndpointFound &&              // Only manually add listener address if it's not already been found via broadcast
                serviceUtility.IsOPGServiceInstalled() &&
                serviceUtility.IsOPGServiceRunning())
            {
                string address = serviceUtility.GetOPGListeningAddress();
                // A null or empty listening address is skipped, so the list may come back empty.
                if (!string.IsNullOrEmpty(address))
                {
                    endpoints.Add(address);
                }
            }

            return endpoints;
	    }
    }
}
