using System;
using System.Collections.Generic;
using System.Linq;
using Galbemex.Services.GalbemexUpdate.Lib.EventArgs;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Services.GalbemexUpdate.Client.Models;
using Galbemex.Services.GalbemexUpdate.Access;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterDownload
{
    /// <summary>
    /// Download-side model: tracks download and install jobs, filters the visible components, and
    /// forwards the service's progress callbacks as events.
    /// </summary>
    public interface IDownloadModel : IUpdatesModel
    {
        /// <summary>
        /// Returns true if any component download jobs (AutoDownload or Manual download is in progress
        /// </summary>
        bool IsDownloading { get; }

        /// <summary>
        /// Returns true if any component install jobs (AutoInstall or Install is in progress)
        /// </summary>
        bool IsInstalling { get; }

        /// <summary>
        /// Sets the component list visibility and behaviorbased on the flag.
        /// if ComponentVisibilityMode.InstalledOnly will filter all none installed components
        /// if ComponentVisibilityMode.InstalledAndInstalled will fill all with InstallationStatus.Unknown. as previously installed
        /// </summary>
        ComponentVisibilityMode ComponentVisibilityMode { set; }

        /// <summary>
        /// Triggers <see cref="DownloadProgressEventArgs"/> event
        /// </summary>
        event EventHandler<DownloadProgressEventArgs> ComponentDownloadProgressEvent;
        /// <summary>
        /// Triggers <see cref="DownloadCompletedEventArgs"/> event
        /// </summary>
        event EventHandler<DownloadCompletedEventArgs> ComponentDownloadCompletedEvent;
        /// <summary>
        /// Triggers <see cref="DownloadErrorEventArgs"/> event
        /// </summary>
        event EventHandler<DownloadErrorEventArgs> ComponentDownloadErrorEvent;
        /// <summary>
        /// Triggers <see cref="DownloadComponentEventArgs"/> event
        /// </summary>
        event EventHandler<DownloadComponentEventArgs> ComponentDownloadStartedEvent;

        /// <summary>
        /// Raised when a component job finishes.
        /// </summary>
        event EventHandler ComponentJobCompletedEvent;

        /// <summary>
        /// Raised when the remote update server cannot be reached.
        /// </summary>
        event EventHandler ConnectToServerFail;

        /// <summary>
        /// Raised when the local service cannot be reached.
        /// </summary>
        event EventHandler ConnectToServiceFail;

        /// <summary>
        /// Triggers <see cref="DownloadComponentEventArgs"/> event
        /// </summary>
        event EventHandler<DownloadComponentEventArgs> PackageInitializationStarted;
        /// <summary>
        /// Pairs with PackageInitializationStarted and marks the end of the preparation phase.
        /// </summary>
        event EventHandler PackageInitializationFinished;

        /// <summary>
        /// Starts download for all the components identified as user selected for download (UI Checkbox) 
        /// </summary>
        void StartDownloading();

        /// <summary>
        /// Starts Installation of selected component
        /// </summary>
        void StartInstalling();

        /// <summary>
        /// Stops the download of the requested component. Does nothing if component was not being downloaded
        /// </summary>
        void CancelDownload(IApplicationComponent component);

        /// <summary>
        /// Stops the download of the requested component. Does nothing if component was not being downloaded
        /// </summary>
        void CancelDownload(long currentDownloadComponentId);

        /// <summary>
        /// Check if any component related to user visible Components are marked for download
        /// </summary>
        /// <returns>True if any is marked for download, false otherwise</returns>
        bool IsAnyVisibleComponentsMarkedForDownload();

        /// <summary>
        /// Checks for any available installation or manual downloads. 
        /// </summary>
        /// <returns></returns>
        bool HasAnyVisibleComponentAvailableDownloads();

        /// <summary>
        /// True when a component is waiting for an automatic download or install.
        /// </summary>
        bool IsAnyComponentWaitingForAutomaticAction();

        /// <summary>
        ///  Starts a job to get the most up to date components from the client database, if triggerServerUpdate is true, we also trigger an event on the
        ///  server that will communicate with the remote (update) server
        /// </summary>
        /// <param name="triggerServerUpdate"></param>
        void RefreshWithServerUpdates(bool triggerServerUpdate);

        /// <summary>
        /// Returns the applications that have components visible under the current
        /// ComponentVisibilityMode.
        /// </summary>
        IList<IApplicationType> GetVisibleApplications();

        /// <summary>
        /// Returns the components of the given application that are visible under the current mode.
        /// </summary>
        IList<IComponentDownloadState> GetVisibleComponentsForApplication(long applicationId);

        /// <summary>
        /// Component whose information the details panel currently shows.
        /// </summary>
        IComponentDownloadState ComponentSelectedForDetails { get; set; }

        /// <summary>
        /// Deletes the downloaded packages from the download folder.
        /// </summary>
        void EmptyDownloadFolder();
    }
}
