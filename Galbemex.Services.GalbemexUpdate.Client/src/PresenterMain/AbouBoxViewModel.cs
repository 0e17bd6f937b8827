using System;
using System.Reflection;
using Galbemex.Core;
using Galbemex.Core.Diagnostics.Log;
using Galbemex.Services.GalbemexUpdate.Access;
using Galbemex.Services.GalbemexUpdate.Client.GalbemexUpdateService;
using Galbemex.Services.GalbemexUpdate.Lib;
using System.Collections.Generic;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterMain
{
    /// <summary>
    /// Abouts the box view model.
    /// </summary>
    internal class AbouBoxViewModel
    {
        /// <summary>
        /// The m_client
        /// </summary>
        private ClientProfileData m_client;

        /// <summary>
        /// The m_log
        /// </summary>
        private Logger m_log = Galbemex.Core.Services.GetLogger("GalbemexUpdate");

        /// <summary>
        /// Initializes a new instance of the <see cref="AbouBoxViewModel" /> class.
        /// Default Constructor for Client profile info
        /// </summary>
        public AbouBoxViewModel()
        {
            // Any failure while fetching the profile is logged and swallowed, so construction
            // always succeeds and m_client stays null.
            GalbemexUpdateServiceClient svcClient = null;
            try
            {
                svcClient = new GalbemexUpdateServiceClient();

                // The profile is read once here; later property reads never call the service
                // again.
                m_client = svcClient.GetClientProfile();
                svcClient.Close();
            }

            catch (Exception)
            {
                m_log.Error("About Client Info : Problem in retriving Client profile from Windows Service");
                if (svcClient != null)
                    svcClient.Abort();
            }

        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public String Version
        {
              // Reports the version of the assembly running this code, read on every access.
              get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// Gets the client id.
        /// </summary>
        /// <value>
        /// The client id.
        /// </value>
        public String ClientId
        {
            get {
                // A null profile means the service call failed, so a fixed text is shown instead
                // of an ID.
                if (m_client != null)
                {
                    return m_client.ClientId.ToString();
                }
                else
                {
                    return "Unknown client ID";
                }
            }
        }

        /// <summary>
        /// Gets the client roles.
        /// </summary>
        /// <value>
        /// The client roles.
        /// </value>
        public IList<IReleaseGroup> ClientRoles
        {
            get {
                // Returns null, not an empty list, when either the profile or its groups are
                // missing; bindings must accept null.
                if (m_client == null || m_client.ClientGroups == null)
                {
                    return null;
                }
                else
                {
                    // Returns a new list on each read, so changes by the caller never reach the
                    // profile's groups.
                    return new List<IReleaseGroup>(m_client.ClientGroups);
                }
            }
        }
    }

}
