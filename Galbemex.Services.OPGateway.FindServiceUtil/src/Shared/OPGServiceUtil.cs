using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.ServiceModel;

namespace Galbemex.Services.OPGateway.Shared
{
    /// <summary>
    /// The OPGateway service on this machine, known by its configuration file: its first line is the listening address
    /// </summary>
    public class OPGServiceUtil
    {
        /// <summary>
        /// Path of the local OPGateway service's configuration (AppSettings "OPGServiceConfigPath")
        /// </summary>
        public static string ConfigPath { get; set; } = ConfigurationManager.AppSettings["OPGServiceConfigPath"] ?? Path.Combine(Path.GetTempPath(), "OPGateway.config");

        public bool IsOPGServiceInstalled()
        {
            return File.Exists(ConfigPath);
        }

        /// <summary>
        /// True when the service answers at its listening address
        /// </summary>
        public bool IsOPGServiceRunning()
        {
            ChannelFactory<IOPGateway> factory = new ChannelFactory<IOPGateway>(new NetTcpBinding(SecurityMode.None), GetOPGListeningAddress());
            try
            {
                return factory.CreateChannel().Ping();
            }
            catch (Exception e) when (e is CommunicationException || e is SocketException) // Mono throws SocketException
            {
                return false;
            }
            finally
            {
                factory.Abort();
            }
        }

        public string GetOPGListeningAddress()
        {
            return File.ReadLines(ConfigPath).FirstOrDefault()?.Trim();
        }
    }
}
