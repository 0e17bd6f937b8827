using System.Collections.Generic;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Services.GalbemexUpdate.Client.Models;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterSettings
{
    /// <summary>
    /// Settings-side model: reads and changes per-component download modes and reloads them when
    /// the components refresh.
    /// </summary>
    public interface ISettingsModel : IUpdatesModel
    {
        /// <summary>
        /// Gets all installed applications
        /// </summary>
        /// <returns>List of IApplicationType</returns>
        IList<IApplicationType> GetInstalledApplications();

        /// <summary>
        /// Get and set component download settings based on DownloadMode
        /// </summary>
        void UpdateDownloadSettings();

        /// <summary>
        /// Set default download setting for components
        /// </summary>
        void SetDefaultDownloadSettings();

        /// <summary>
        /// Gets all the installed components which belongs to an application based on applicationId
        /// </summary>
        /// <param name="applicationId"></param>
        /// <returns>List of ComponentDownloadState object</returns>
        IList<IComponentDownloadState> GetInstalledComponentsForApplication(long applicationId);

        /// <summary>
        /// Changes one component's mode and interval and stores the result on that component; the
        /// settings store decides whether it is saved right away.
        /// </summary>
        void ChangeDownloadModeSettings(IComponentDownloadState componentDownloadState, DownloadMode newMode,
                                        IntervalResolution intervalResolution);
    }
}
