using System;
using System.Linq;
using System.Windows.Threading;


namespace Galbemex.Services.GalbemexUpdate.Client.PresenterDownload
{
    /// <summary>
    /// Updates tab view: an application tree, a details panel, and connection indicators.
    /// </summary>
    public interface IDownloadView
    {
        /// <summary>
        /// Add application to updates treeview
        /// </summary>
        /// <param name="item">model item that will be added to the current view</param>
        IInstallAppView AddApplication(object item);
        /// <summary>
        /// Removes application from updates treeview
        /// </summary>
        /// <param name="appView">View object that will be removed from the updates treeview </param>
        void RemoveApplication(IInstallAppView appView);
        /// <summary>
        /// Shows or hides component details
        /// </summary>
        /// <param name="show">Show details if true, hide details if false</param>
        void ShowDetails(bool show);

        /// <summary>
        /// Sets WCF server connection status
        /// </summary>
        /// <param name="isServerOnline"></param>
        void SetServerState(bool isServerOnline);

        /// <summary>
        /// Sets UpdateService connection status
        /// </summary>
        /// <param name="isComunicationToServiceUp"></param>
        void SetServiceState(bool isComunicationToServiceUp);

        #region Details Panel set-only Properties

        /// <summary>
        /// Details: Release name value
        /// </summary>
        string DetailReleaseName { set;}
        /// <summary>
        /// Details: Release description value
        /// </summary>
        string DetailReleaseDescription { set; }
        /// <summary>
        /// Details: Installed component version value
        /// </summary>
        string DetailInstalledVersion { set; }
        /// <summary>
        /// Details: Available component version value
        /// </summary>
        string DetailAvailableVersion { set; }
        /// <summary>
        /// Details: Error message
        /// </summary>
        string DetailErrorMessage { set;}

        /// <summary>
        /// Shown in the details panel as given; no unit or format is applied here.
        /// </summary>
        string DetailDownloadedSize { set; }

        /// <summary>
        /// Shown in the details panel as given.
        /// </summary>
        string DetailDownloadedPath { set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the user closes the details panel.
        /// </summary>
        event EventHandler HideDetailsClicked;
        /// <summary>
        /// Raised when the user asks to choose a download folder.
        /// </summary>
        event EventHandler DownloadPathBrowseClicked;

        #endregion

        #region Properties

        /// <summary>
        /// Dispatcher of the UI thread; background events must go through it to update the view.
        /// </summary>
        Dispatcher UiDispacher { get; }

        #endregion

        /// <summary>
        /// Starts the synchronization process
        /// </summary>
        void StartRefreshWithServerUpdates();

        /// <summary>
        /// Stop the synchronization process
        /// </summary>
        void StopRefreshWithServerUpdates();

        /// <summary>
        /// Sets no updates UI
        /// </summary>
        void DisplayNoUpdates();
    }
}
