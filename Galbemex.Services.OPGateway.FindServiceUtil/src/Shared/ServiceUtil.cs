using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Galbemex.Services.OPGateway.Shared
{
    /// <summary>
    /// Names and addresses of this machine
    /// </summary>
    public static class ServiceUtil
    {
        public static string GetHostName()
        {
            return Dns.GetHostName();
        }

        /// <summary>
        /// First IPv4 address of this machine's host name, IPAddress.None when it has none
        /// </summary>
        public static IPAddress GetIPv4Address()
        {
            return GetAddress(AddressFamily.InterNetwork) ?? IPAddress.None;
        }

        /// <summary>
        /// First IPv6 address of this machine's host name, IPAddress.IPv6None when it has none
        /// </summary>
        public static IPAddress GetIPv6Address()
        {
            return GetAddress(AddressFamily.InterNetworkV6) ?? IPAddress.IPv6None;
        }

        private static IPAddress GetAddress(AddressFamily family)
        {
            return Dns.GetHostAddresses(GetHostName()).FirstOrDefault(a => a.AddressFamily == family);
        }
    }
}
