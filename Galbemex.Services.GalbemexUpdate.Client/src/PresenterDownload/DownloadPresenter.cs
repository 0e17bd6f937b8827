/*
 * Runs a WPF download window that lists applications and their components, passes model download
 * events on to per-row presenters, and fills a details pane for the chosen component.
 * DownloadPresenter subscribes to the model, moves each event onto the view's dispatcher, and
 * sends it to one InstallAppPresenter per visible application, keyed by application id. Each of
 * those sends it on to InstalledComponentPresenter instances keyed by component id. A refresh
 * matches both dictionaries against the model's current visible lists and removes, creates or
 * refreshes presenters. The id of the component in progress is kept between events, because
 * completion, package-finished and exit handlers get no id of their own.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Galbemex.Services.GalbemexUpdate.Access;
using Galbemex.Services.GalbemexUpdate.Access.Download;
using Galbemex.Services.GalbemexUpdate.Lib;
using EventArgs = Galbemex.Services.GalbemexUpdate.Lib.EventArgs;

#endregion

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterDownload
{
    /// <summary>
    /// Owns the application presenters and raises their checked, info and new-component
    /// notifications again as its own events, so callers subscribe once here rather than to each
    /// application row.
    /// </summary>
    public class DownloadPresenter
    {
        #region Private members

        private readonly IDownloadView m_view;
        private readonly IDownloadModel m_model;

        /// <summary>
        /// Application presenters keyed by IApplicationType.Id; UpdateList keeps the key set equal
        /// to the ids of the model's visible applications.
        /// </summary>
        private Dictionary<long, InstallAppPresenter> m_appPresenters;
        /// <summary>
        /// Handler delegates kept in fields, which CreateAppView attaches to each application
        /// presenter and RemoveAppView detaches.
        /// </summary>
        private EventHandler m_appComponentCheckedChanged;
        private EventHandler m_appShowInfoCheckedChanged;
        /// <summary>
        /// -1 means no component is in progress. Started, progress and package-started events set
        /// it; download completion, job completion, error and package-finished events reset it.
        /// </summary>
        private long m_currentDownloadComponentId = -1;
        /// <summary>
        /// Taken from the last download-started event; when true, Application_Exit leaves the
        /// running download alone.
        /// </summary>
        private bool m_isAutomaticDownload;
        Galbemex.Core.Diagnostics.Log.Logger m_log = Galbemex.Core.Diagnostics.Log.LogManager.GetLogger("GalbemexUpdate");

        #endregion
        #region Events

        /// <summary>
        /// Raised with the application presenter as sender, once for each component view created
        /// while lists are built or refreshed.
        /// </summary>
        public event EventHandler<EventArgs.ComponentEventArgs> NewComponentUpdateEvent;
        /// <summary>
        /// Raised only when an application's "any component marked for download" state flips, not
        /// on every single checkbox change.
        /// </summary>
        public event EventHandler ComponentCheckedChanged;
        public event EventHandler JobCompletedEvent;
        public event EventHandler DownloadsStartedEvent;

        #endregion

        /// <summary>
        /// Starts in updates-only mode and hooks view, model and exit events. The list is not built
        /// here: UpdateComponents asks the model to refresh, and the rows are built when
        /// UpdatesRefreshCompleted fires.
        /// </summary>
        public DownloadPresenter(IDownloadView view, IDownloadModel model)
        {
            m_view = view;
            m_model = model;

            m_appPresenters = new Dictionary<long, InstallAppPresenter>();

            m_model.ComponentVisibilityMode = ComponentVisibilityMode.UpdatesOnly;
            m_view.HideDetailsClicked += m_view_HideDetailsClicked;
            m_view.DownloadPathBrowseClicked += m_view_DownloadPathBrowseClicked;

            m_appComponentCheckedChanged = appPresenter_ComponentCheckedChanged;
            m_appShowInfoCheckedChanged = appPresenter_ShowInfoCheckedChanged;
            AttachDownloadEvents();

            // When no WPF Application object exists, no exit handler is hooked and a running
            // download is not cancelled on exit.
            if (Application.Current != null)
                Application.Current.Exit += Application_Exit;
        }

        /// <summary>
        /// Cancels only a download the user started: an automatic download or an idle model returns
        /// early. Example: a manual download of component 42 in progress leads to
        /// CancelDownload(42) and a log line with that id.
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            if (m_isAutomaticDownload || !m_model.IsDownloading)
                return;

            m_model.CancelDownload(m_currentDownloadComponentId);
            m_log.Info(String.Format("Application is closing, cancel the download of component with id: {0}", m_currentDownloadComponentId));
        }

        private void AttachDownloadEvents()
        {
            m_model.ComponentDownloadStartedEvent += Download_StartComponentDownloadEvent;
            m_model.ComponentDownloadProgressEvent += Download_ComponentDownloadProgressEvent;
            m_model.ComponentDownloadCompletedEvent += Download_ComponentDownloadCompletedEvent;
            m_model.ComponentDownloadErrorEvent += Download_ComponentDownloadErrorEvent;
            m_model.ComponentJobCompletedEvent += Download_ComponentJobCompletedEvent;
            m_model.ConnectToServerFail += HandleConnectToServerFailEvent;
            m_model.ConnectToServiceFail += HandleConnectToServiceFailEvent;
            m_model.UpdatesRefreshCompleted += RefreshUpdatesCompleted;
            m_model.PackageInitializationFinished += Download_PackageInitializationFinished;
            m_model.PackageInitializationStarted += Download_PackageInitializationStarted;
        }

        #region Public functions

        /// <summary>
        /// Hides details, switches the model's visibility mode and reloads without asking the
        /// server for new data; the rows change when the completion event arrives.
        /// </summary>
        public void ChangeUpdatesViewMode(bool showAll)
        {
            m_view.ShowDetails(false);

            if (showAll)
                m_model.ComponentVisibilityMode = ComponentVisibilityMode.ShowAll;
            else
                m_model.ComponentVisibilityMode = ComponentVisibilityMode.UpdatesOnly;
            UpdateComponents(false);
        }

        /// <summary>
        /// Shows the refreshing state and asks the model to refresh. An exception from the model
        /// marks only the service as down and leaves the server indicator as it was. On success
        /// both indicators are set to up.
        /// </summary>
        public void UpdateComponents(bool triggerServerRefresh)
        {
            try
            {
                m_view.StartRefreshWithServerUpdates();
                m_model.RefreshWithServerUpdates(triggerServerRefresh);
                m_view.SetServerState(true);
                m_view.SetServiceState(true);
            }
            catch (Exception)
            {
                m_view.SetServiceState(false);
            }
        }

        /// <summary>
        /// The model may raise this on any thread. When the code already runs on the dispatcher
        /// thread it refreshes directly; otherwise Invoke blocks until the UI thread has done it.
        /// Exceptions, including those from the view update, are logged here and do not reach the
        /// model.
        /// </summary>
        private void RefreshUpdatesCompleted(object sender, System.EventArgs e)
        {
            try
            {
                if (m_view.UiDispacher.CheckAccess())
                    RefreshViewOnUpdatesCompleted();
                else
                    m_view.UiDispacher.Invoke(DispatcherPriority.Normal, new Action(RefreshViewOnUpdatesCompleted));
            }
            catch (Exception ex)
            {
                m_log.Error("Error in refreshing updates", ex);
            }
        }

        /// <summary>
        /// Stops the refresh indicator, matches the rows against the model's visible applications
        /// and marks the server reachable.
        /// </summary>
        private void RefreshViewOnUpdatesCompleted()
        {
            m_view.StopRefreshWithServerUpdates();
            UpdateList();
            m_view.SetServerState(true);
        }

        /// <summary>
        /// Ignored while a download runs, so a repeated request does not start a second one.
        /// </summary>
        public void StartDownloading()
        {
            if (m_model.IsDownloading)
                return;

            m_model.StartDownloading();
        }

        /// <summary>
        /// Only the downloading flag guards this call; the model's installing flag is not checked
        /// here.
        /// </summary>
        internal void StartInstalling()
        {
            if (m_model.IsDownloading)
                return;

            m_model.StartInstalling();
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Clears the details selection and hides the pane, then raises DownloadsStartedEvent with
        /// this presenter as sender.
        /// </summary>
        private void UpdateViewWhenDownloading()
        {
            m_model.ComponentSelectedForDetails = null;
            m_view.ShowDetails(false);

            if (DownloadsStartedEvent != null)
                DownloadsStartedEvent(this, new System.EventArgs());
        }

        /// <summary>
        /// Stores the component id and the automatic flag before switching threads, so
        /// Application_Exit can read them. Invoke at Send priority blocks the model's thread until
        /// the UI has handled the start.
        /// </summary>
        void Download_StartComponentDownloadEvent(object sender, EventArgs.DownloadComponentEventArgs e)
        {
            m_currentDownloadComponentId = e.DownloadingComponent.Id;
            m_isAutomaticDownload = e.IsAutomaticAction;
            m_view.UiDispacher.Invoke(DispatcherPriority.Send, new Action(() =>
                                                                          {
                                                                              UpdateViewWhenDownloading();
                                                                              // OnDownloadingStart does nothing unless the model
                                                                              // still reports IsDownloading when this runs.
                                                                              OnDownloadingStart(m_currentDownloadComponentId, e.IsAutomaticAction);

                                                                              if (DownloadsStartedEvent != null)
                                                                                  DownloadsStartedEvent(sender, e);
                                                                          }));
        }

        /// <summary>
        /// Progress is copied into a local before switching threads; the lambda reads the shared id
        /// field when it runs on the UI thread.
        /// </summary>
        private void Download_ComponentDownloadProgressEvent(object sender, Galbemex.Services.GalbemexUpdate.Lib.EventArgs.DownloadProgressEventArgs e)
        {
            m_currentDownloadComponentId = e.DownloadingComponent.Id;
            var progress = e.PercentCompleted;
            m_view.UiDispacher.Invoke(DispatcherPriority.Send, new Action(() =>
                                                                          OnDownloadingProgress(m_currentDownloadComponentId, progress, e.IsAutomaticAction)));
        }

        /// <summary>
        /// The completed event carries no component id, so the stored id is used and then reset to
        /// -1. Invoke is synchronous, so the UI has already used the id before the reset.
        /// </summary>
        private void Download_ComponentDownloadCompletedEvent(object sender, System.EventArgs e)
        {
            m_view.UiDispacher.Invoke(DispatcherPriority.Send, new Action(() => OnDownloadingCompleted(m_currentDownloadComponentId)));
            m_currentDownloadComponentId = -1;
        }

        /// <summary>
        /// Job completion is passed on as JobCompletedEvent on the UI thread; after the reset,
        /// later events without an id find no current component.
        /// </summary>
        private void Download_ComponentJobCompletedEvent(object sender, System.EventArgs e)
        {
            m_view.UiDispacher.Invoke(DispatcherPriority.Send, new Action(() => OnJobCompleteEvent(e)));
            m_currentDownloadComponentId = -1;
        }

        /// <summary>
        /// Uses the id carried by the error event rather than the stored one, then rebuilds details
        /// so an error message on the selected component is shown.
        /// </summary>
        private void Download_ComponentDownloadErrorEvent(object sender, Galbemex.Services.GalbemexUpdate.Lib.EventArgs.DownloadErrorEventArgs e)
        {
            m_view.UiDispacher.Invoke(DispatcherPriority.Send,
                                      new Action(
                                          () =>
                                          {
                                              OnDownloadingError(e.DownloadingComponent.Id, e.ErrorMsg);
                                              UpdateDetails();
                                          }));
            m_currentDownloadComponentId = -1;
        }

        /// <summary>
        /// Connection failures only change the view's indicators; the call is marshalled because
        /// the model may raise it away from the UI thread.
        /// </summary>
        private void HandleConnectToServerFailEvent(object sender, System.EventArgs e)
        {
            m_view.UiDispacher.Invoke(DispatcherPriority.Send, new Action(() => m_view.SetServerState(false)));
        }

        private void HandleConnectToServiceFailEvent(object sender, System.EventArgs e)
        {
            m_view.UiDispacher.Invoke(DispatcherPriority.Send, new Action(() => m_view.SetServiceState(false)));
        }

        /// <summary>
        /// The id is stored here so that the matching finished event, which carries none, reaches
        /// the same component.
        /// </summary>
        private void Download_PackageInitializationStarted(object sender, Galbemex.Services.GalbemexUpdate.Lib.EventArgs.DownloadComponentEventArgs e)
        {
            m_currentDownloadComponentId = e.DownloadingComponent.Id;
            m_view.UiDispacher.Invoke(DispatcherPriority.Send, new Action(() => OnPackageInitializationStarted(m_currentDownloadComponentId)));
        }

        /// <summary>
        /// Each application presenter ignores ids it does not own, so sending to all of them
        /// reaches the owner.
        /// </summary>
        private void OnPackageInitializationStarted(long componentId)
        {
            foreach (var app in m_appPresenters.Values)
            {
                app.OnPackageInitializationStarted(componentId);
            }
        }

        /// <summary>
        /// Uses the stored id and then clears it, the same pairing as in download completion.
        /// </summary>
        private void Download_PackageInitializationFinished(object sender, System.EventArgs e)
        {
            m_view.UiDispacher.Invoke(DispatcherPriority.Send, new Action(() => OnPackageInitializationFinished(m_currentDownloadComponentId)));
            m_currentDownloadComponentId = -1;
        }

        private void OnPackageInitializationFinished(long componentId)
        {
            foreach (var app in m_appPresenters.Values)
            {
                app.OnPackageInitializationFinished(componentId);
            }
        }

        /// <summary>
        /// Skipped when the model no longer reports a download, so a start notice that arrives
        /// after the download has stopped leaves the rows unchanged.
        /// </summary>
        private void OnDownloadingStart(long componentId, bool isAutomaticAction)
        {
            if (!m_model.IsDownloading)
                return;

            foreach (InstallAppPresenter app in m_appPresenters.Values)
            {
                app.OnDownloadingStart(componentId, isAutomaticAction);
            }
        }

        private void OnDownloadingProgress(long componentId, int progress, bool isAutomaticAction)
        {
            foreach (InstallAppPresenter app in m_appPresenters.Values)
            {
                app.OnDownloadingProgress(componentId, progress, isAutomaticAction);
            }
        }

        /// <summary>
        /// With id -1, which results when completion arrives without a recorded start, every
        /// application presenter marks all of its components completed.
        /// </summary>
        private void OnDownloadingCompleted(long componentId)
        {
            foreach (InstallAppPresenter app in m_appPresenters.Values)
            {
                app.OnDownloadingCompleted(componentId);
            }
        }

        private void OnDownloadingError(long componentId, string errorMessage)
        {
            foreach (InstallAppPresenter app in m_appPresenters.Values)
            {
                app.OnDownloadingError(componentId, errorMessage);
            }
        }

        void OnJobCompleteEvent(System.EventArgs e)
        {
            if (JobCompletedEvent != null)
                JobCompletedEvent(this, e);
        }

        public bool IsDownloading()
        {
            return m_model.IsDownloading;
        }

        /// <summary>
        /// False during a download or an install; otherwise true only if some visible component is
        /// marked for download.
        /// </summary>
        public bool IsReadyForInstallation()
        {
            if (m_model.IsDownloading || m_model.IsInstalling)
                return false;

            return m_model.IsAnyVisibleComponentsMarkedForDownload();
        }

        public bool HasAnyVisibleComponentAvailableDownloads()
        {
            return m_model.HasAnyVisibleComponentAvailableDownloads();
        }

        /// <summary>
        /// Unlike IsReadyForInstallation, an install in progress does not block this; only a
        /// download does.
        /// </summary>
        public bool IsReadyForAutomaticAction()
        {
            if (m_model.IsDownloading)
                return false;

            return m_model.IsAnyComponentWaitingForAutomaticAction();
        }

        /// <summary>
        /// Matches the rows to the model in three steps: drop presenters whose ids are gone, show
        /// the empty notice if nothing is visible, then create presenters for new ids and refresh
        /// the existing ones.
        /// </summary>
        private void UpdateList()
        {
            IList<IApplicationType> list = m_model.GetVisibleApplications();

            foreach (long appId in FindRemovedAppIds(list))
            {
                RemoveAppView(appId);
            }

            if (list.Count == 0)
            {
                m_view.DisplayNoUpdates();
            }

            foreach (IApplicationType app in list)
            {
                if (!m_appPresenters.ContainsKey(app.Id))
                    CreateAppView(app);
                else
                    UpdateAppView(app);
            }
        }

        /// <summary>
        /// Ids are collected first because RemoveAppView changes m_appPresenters, and changing a
        /// dictionary while enumerating its Keys throws.
        /// </summary>
        private IList<long> FindRemovedAppIds(IList<IApplicationType> list)
        {
            var removedIds = new List<long>();
            foreach (long id in m_appPresenters.Keys)
            {
                if (!IsApplicationExisting(list, id))
                    removedIds.Add(id);
            }
            return removedIds;
        }

        /// <summary>
        /// Linear scan by id; the list has no dictionary of its own.
        /// </summary>
        private static bool IsApplicationExisting(IList<IApplicationType> list, long appId)
        {
            foreach (IApplicationType app in list)
            {
                if (app.Id == appId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The checked, info and new-component handlers are attached before Initialize, because
        /// Initialize creates the component views and raises NewComponentUpdateEvent for each of
        /// them.
        /// </summary>
        private void CreateAppView(IApplicationType app)
        {
            var view = m_view.AddApplication(app);
            var presenter = new InstallAppPresenter();
            presenter.ComponentCheckedChanged += m_appComponentCheckedChanged;
            presenter.ShowInfoCheckedChanged += m_appShowInfoCheckedChanged;
            presenter.NewComponentUpdateEvent += RaiseNewComponentUpdateEvent;
            m_appPresenters.Add(app.Id, presenter);
            presenter.Initialize(view, app, m_model);
        }

        /// <summary>
        /// Guards by id, so an application without a presenter is ignored.
        /// </summary>
        private void UpdateAppView(IApplicationType app)
        {
            if (m_appPresenters.ContainsKey(app.Id))
                m_appPresenters[app.Id].RefreshView();
        }

        /// <summary>
        /// Detaches the checked and info handlers, so changes from the dropped presenter stop
        /// reaching this one, then removes its row view and its dictionary entry.
        /// </summary>
        private void RemoveAppView(long appId)
        {
            if (m_appPresenters.ContainsKey(appId))
            {
                InstallAppPresenter presenter = m_appPresenters[appId];
                // The view reference is taken before the entry is removed, because the dictionary
                // holds the only reference to the presenter here.
                var view = presenter.View;

                presenter.ComponentCheckedChanged -= m_appComponentCheckedChanged;
                presenter.ShowInfoCheckedChanged -= m_appShowInfoCheckedChanged;

                m_view.RemoveApplication(view);

                m_appPresenters.Remove(appId);
            }
        }

        private void appPresenter_ComponentCheckedChanged(object sender, System.EventArgs e)
        {
            if (ComponentCheckedChanged != null)
                ComponentCheckedChanged(sender, e);
        }

        /// <summary>
        /// Example: version 2.1 gives "2.1 - " followed by the short date; a null version gives the
        /// date alone. The date format follows the current culture.
        /// </summary>
        private string FormatVersion(Version version, DateTime releaseDate)
        {
            if (version == null)
                return releaseDate.ToShortDateString();
            return String.Format("{0} - {1}", version, releaseDate.ToShortDateString());
        }

        #endregion

        #region Handling updates
        /// <summary>
        /// Rebuilds the pane from m_model.ComponentSelectedForDetails; the sender itself is not
        /// used.
        /// </summary>
        private void appPresenter_ShowInfoCheckedChanged(object sender, System.EventArgs e)
        {
            // Updte the whole detail, when a new component is chosen to be displayed!
            UpdateDetails();
        }

        /// <summary>
        /// Copies the delegate into a local, so an unsubscribe between the null test and the call
        /// cannot cause a NullReferenceException.
        /// </summary>
        private void RaiseNewComponentUpdateEvent(object sender, EventArgs.ComponentEventArgs e)
        {
            var handler = NewComponentUpdateEvent;
            if (handler != null)
                handler(sender, e);
        }
#endregion

        #region Detail info

        /// <summary>
        /// Fills each detail field from the selected component, or blanks every field and hides the
        /// pane when nothing is selected. The error text is written only when the selection has a
        /// message; otherwise the field keeps its earlier value.
        /// </summary>
        private void UpdateDetails()
        {
            if (m_model.ComponentSelectedForDetails != null)
            {
                IApplicationComponent comp = m_model.ComponentSelectedForDetails.InstalledComponent;

                // The error line is the component name, a space, and the translated message key.
                if (!String.IsNullOrEmpty(m_model.ComponentSelectedForDetails.ErrorMessage))
                    m_view.DetailErrorMessage = m_model.ComponentSelectedForDetails.InstalledComponent.Name + " " +
                                                Translator.Instance.TranslateText(m_model.ComponentSelectedForDetails.ErrorMessage);


                // Without a latest release, the available-version, name and description fields are
                // blanked.
                if (comp.LatestRelease != null)
                {
                    m_view.DetailAvailableVersion = FormatVersion(comp.LatestRelease.Version, comp.LatestRelease.ReleaseDate);
                    m_view.DetailReleaseName = comp.LatestRelease.Name;
                    m_view.DetailReleaseDescription = comp.LatestRelease.Description;
                }
                else
                {
                    m_view.DetailAvailableVersion = "";
                    m_view.DetailReleaseName = "";
                    m_view.DetailReleaseDescription = "";
                }

                if (comp.InstalledRelease != null)
                {
                    m_view.DetailInstalledVersion = FormatVersion(comp.InstalledRelease.Version, comp.InstalledRelease.ReleaseDate);
                }
                else
                {
                    m_view.DetailInstalledVersion = "";
                }
                // The package can lie in a shared folder or in this user's folder; both are
                // measured and one of them is shown.
                string commonFolder = Utils.GetCommonDownloadFolder();
                long downloadedSizeInCommon = GetSizeOfPackageInFolder(comp.LatestRelease, commonFolder);

                string myOwnFolder = Utils.GetDownloadFolder();
                long downloadedSizeInMyOwn = GetSizeOfPackageInFolder(comp.LatestRelease, myOwnFolder);

                // The shared folder is shown only if it holds more bytes and either the user's
                // folder is empty or the shared copy is complete. Example: server size 1000,
                // shared 1000, own 400 shows the shared folder; shared 600, own 400 shows the
                // user's folder, because the shared copy is partial and own is nonzero.
                if (downloadedSizeInMyOwn < downloadedSizeInCommon &&
                    (downloadedSizeInMyOwn <= 0 || downloadedSizeInCommon == comp.ServerSize))
                {
                    m_view.DetailDownloadedSize = FormatDownloaded(downloadedSizeInCommon, comp.ServerSize);
                    m_view.DetailDownloadedPath = comp.GetDownloadedPath(commonFolder);
                }
                else
                {
                    m_view.DetailDownloadedSize = FormatDownloaded(downloadedSizeInMyOwn, comp.ServerSize);
                    m_view.DetailDownloadedPath = comp.GetDownloadedPath(myOwnFolder);
                }

                m_view.ShowDetails(true);
            }
            else
            {
                m_view.DetailReleaseName = "";
                m_view.DetailReleaseDescription = "";
                m_view.DetailAvailableVersion = "";
                m_view.DetailInstalledVersion = "";
                m_view.DetailDownloadedSize = "";
                m_view.DetailDownloadedPath = "";
                m_view.DetailErrorMessage = "";
                m_view.ShowDetails(false);
            }
        }

        /// <summary>
        /// A downloader bound to the folder reports how many bytes of the release it holds there.
        /// </summary>
        private long GetSizeOfPackageInFolder(IApplicationComponentRelease release, string folder)
        {
            var downloader = DownloaderFactory.CreatDownloader(folder);
            return downloader.GetDownloadedSize(release);
        }

        /// <summary>
        /// Blanks the pane the same way UpdateDetails does with no selection, and also clears the
        /// selection in the model.
        /// </summary>
        private void m_view_HideDetailsClicked(object sender, System.EventArgs e)
        {
            m_model.ComponentSelectedForDetails = null;
            m_view.DetailReleaseName = "";
            m_view.DetailReleaseDescription = "";
            m_view.DetailAvailableVersion = "";
            m_view.DetailInstalledVersion = "";
            m_view.DetailDownloadedSize = "";
            m_view.DetailDownloadedPath = "";
            m_view.DetailErrorMessage = "";
            m_view.ShowDetails(false);
        }

        /// <summary>
        /// Looks only in the user's own download folder, not the shared one; nothing happens unless
        /// a component is selected and its file exists there.
        /// </summary>
        private void m_view_DownloadPathBrowseClicked(object sender, System.EventArgs e)
        {
            IApplicationComponent comp = m_model.ComponentSelectedForDetails?.InstalledComponent;
            String path = comp?.GetDownloadedPath(Utils.GetDownloadFolder());
            if (comp != null && (System.IO.File.Exists(path)))
            {
                // With UseShellExecute and the open verb, the directory path goes to the shell,
                // which opens the folder; disposing the Process object does not close what the
                // shell started.
                using (var p = new System.Diagnostics.Process())
                {
                    p.StartInfo.FileName = System.IO.Path.GetDirectoryName(path);
                    p.StartInfo.UseShellExecute = true;
                    p.StartInfo.Verb = "open";
                    p.Start();
                }
            }
        }

        /// <summary>
        /// Falls back to a fixed English prompt if translation throws; returns true only when the
        /// user clicks Yes.
        /// </summary>
        internal bool GetUserConfirmationForDelete()
        {
            string msg;
            try
            {
                msg = Translator.Instance.TranslateText("VRI:are you sure?");
            }
            catch (Exception)
            {
                msg = "Would you realy delete this texts?";
            }
            return (System.Windows.MessageBox.Show(msg, "Cache deletion", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes);
        }

        /// <summary>
        /// Refused while downloading or when the user declines. An exception from the model is
        /// shown in a message box, and details are refreshed afterwards in either case, so sizes
        /// and paths match what is left.
        /// </summary>
        internal void EmptyDownloadFolder()
        {
            if (m_model.IsDownloading)
                return;

            if (!GetUserConfirmationForDelete())
                return;
            try
            {
                m_model.EmptyDownloadFolder();
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show("Error when removing old downloads: " + e.Message);
            }
            UpdateDetails();
        }

        /// <summary>
        /// Formats "downloaded / total unit" with one decimal place. Both numbers use the unit
        /// chosen from the downloaded size, or from the server size when nothing is downloaded.
        /// Returns an empty string only when both sizes are zero or negative.
        /// </summary>
        internal String FormatDownloaded(long downloadedSize, long serverSize)
        {
            String[] sizeSuffixes = { "B", "KB", "MB", "GB" };

            if (downloadedSize <= 0 && serverSize <= 0)
                return "";
            // unitSize only chooses the unit; both sizes are scaled by the same steps. For example,
            // 5242880 / 5242880 divides once to 5120, then is shown as 5.0 / 5.0 MB. A value of
            // 512000 / 2097152 stays unscaled and is shown as 500.0 / 2048.0 KB.
            long unitSize = downloadedSize <= 0 && serverSize > 0 ? serverSize : downloadedSize;

            int suffixIndex = 0;

            // The loop divides at most twice, up to MB; the step after it adds one fractional
            // division. Example: 5368709120 bytes loops twice to 5120 at index 2 and is then shown
            // as 5.0 GB, and larger values stay in GB, so 5 TB shows as 5120.0 GB.
            while (unitSize >= (1024 * 1024) && suffixIndex < sizeSuffixes.Length - 2)  // Present Kb when reaching 1 MB
            {
                suffixIndex++;
                unitSize /= 1024;
                serverSize /= 1024;
                downloadedSize /= 1024;
            }
            double ds = downloadedSize;
            double ss = serverSize;
            // Values below 1024 are printed in the current unit with no fractional division; 800
            // bytes, for example, gives 800.0 B.
            if (unitSize >= 1024)
            {
                ds = downloadedSize / 1024.0;
                ss = serverSize / 1024.0;
                suffixIndex++;
            }
            return String.Format("{0:F1} / {1:F1} {2}", ds, ss, sizeSuffixes[suffixIndex]);
        }
        #endregion
    }

    /// <summary>
    /// Presenter for one application row. It keeps the model's visible components for that
    /// application and one component presenter per component id, and passes their events up.
    /// </summary>
    class InstallAppPresenter
    {
        #region Private members

        private IInstallAppView m_view;
        private IApplicationType m_application;
        private IDownloadModel m_downloadModel;
        /// <summary>
        /// The last list read from the model; UpdateList compares a fresh read against it by
        /// component id.
        /// </summary>
        private IList<IComponentDownloadState> m_components;
        /// <summary>
        /// Keyed by InstalledComponent.Id and kept in step with m_components.
        /// </summary>
        private Dictionary<long, InstalledComponentPresenter> m_presenterList = new Dictionary<long, InstalledComponentPresenter>();
        #endregion

        #region Events

        public event EventHandler<EventArgs.ComponentEventArgs> NewComponentUpdateEvent;
        public event EventHandler ComponentCheckedChanged;
        public event EventHandler ShowInfoCheckedChanged;
        /// <summary>
        /// Stored "any component marked" result used to detect flips; recomputed after every fill,
        /// refresh and application check change.
        /// </summary>
        private bool m_markedForDownload;

        #endregion
        #region Public functions

        public IInstallAppView View
        {
            get { return m_view; }
        }

        /// <summary>
        /// Must run before other members, which use the fields it sets. The component list is
        /// filled last, so view, application and model are in place when the component presenters
        /// are created.
        /// </summary>
        public void Initialize(IInstallAppView view, IApplicationType application, IDownloadModel downloadModel)
        {
            m_view = view;
            m_application = application;
            m_downloadModel = downloadModel;

            m_view.ApplicationCheckChanged += m_view_ApplicationCheckChanged;

            m_view.ApplicationName = m_application.Name;

            if (application.LocalIconFileName != null)
                m_view.SetApplicationIcon(m_application.LocalIconFileName);

            FillList();
        }

        /// <summary>
        /// Reloads the icon and matches the components against a fresh read from the model.
        /// </summary>
        public void RefreshView()
        {
            if (m_application.LocalIconFileName != null)
                m_view.SetApplicationIcon(m_application.LocalIconFileName);
            UpdateList();
        }

        private bool IsAnyComponentMarkedForDownload()
        {
            foreach (IComponentDownloadState component in m_components)
            {
                if (component.MarkedForDownload)
                    return true;
            }
            return false;
        }

        internal void OnDownloadingStart(long componentId, bool isAutomaticAction)
        {
            if (m_presenterList.ContainsKey(componentId))
                m_presenterList[componentId].OnDownloadingStart(isAutomaticAction);
        }

        internal void OnDownloadingProgress(long componentId, int progress, bool isAutomaticAction)
        {
            if (m_presenterList.ContainsKey(componentId))
                m_presenterList[componentId].OnDownloadingProgress(progress, isAutomaticAction);
        }

        /// <summary>
        /// An id above zero targets one component; zero or -1 completes every component of this
        /// application.
        /// </summary>
        internal void OnDownloadingCompleted(long componentId)
        {
            if (componentId > 0)
            {
                if (m_presenterList.ContainsKey(componentId))
                    m_presenterList[componentId].OnDownloadingCompleted();
            }
            else
            {
                foreach (InstalledComponentPresenter compPresenter in m_presenterList.Values)
                {
                    compPresenter.OnDownloadingCompleted();
                }
            }
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Builds the component views from scratch; the marked flag is computed only after all of
        /// them exist, and each creation raises NewComponentUpdateEvent.
        /// </summary>
        private void FillList()
        {
            m_components = m_downloadModel.GetVisibleComponentsForApplication(m_application.Id);
            m_markedForDownload = false;
            foreach (IComponentDownloadState item in m_components)
            {
                CreateComponentView(item);
            }
            m_markedForDownload = IsAnyComponentMarkedForDownload();
        }

        /// <summary>
        /// First removes views for components the model no longer returns, then creates or updates
        /// views by id, comparing with the previous list, which stays in oldList until both passes
        /// finish.
        /// </summary>
        private void UpdateList()
        {
            IList<IComponentDownloadState> oldList = m_components;
            m_components = m_downloadModel.GetVisibleComponentsForApplication(m_application.Id);

            foreach (IComponentDownloadState comp in oldList)
            {
                if (!IsComponentInList(m_components, comp))
                    RemoveComponentView(comp);
            }

            foreach (IComponentDownloadState item in m_components)
            {
                if (!IsComponentInList(oldList, item))
                    CreateComponentView(item);
                else
                    UpdateComponentView(item);
            }

            m_markedForDownload = IsAnyComponentMarkedForDownload();
        }

        /// <summary>
        /// Matches by InstalledComponent.Id, not by reference, so a new state object for the same
        /// component counts as present.
        /// </summary>
        private static bool IsComponentInList(IList<IComponentDownloadState> list, IComponentDownloadState component)
        {
            long id = component.InstalledComponent.Id;
            foreach (IComponentDownloadState state in list)
            {
                if (state.InstalledComponent.Id == id)
                    return true;
            }
            return false;
        }

        private InstalledComponentPresenter FindComponentPresenter(IComponentDownloadState item)
        {
            long id = item.InstalledComponent.Id;
            if (m_presenterList.ContainsKey(id))
            {
                return m_presenterList[id];
            }
            return null;
        }

        /// <summary>
        /// Dictionary.Add throws on an id that is already present, so callers pass only components
        /// that were absent from the previous list.
        /// </summary>
        private void CreateComponentView(IComponentDownloadState item)
        {
            long id = item.InstalledComponent.Id;

            var installedComponentPresenter = new InstalledComponentPresenter(m_view.AddComponent(item), item, m_downloadModel);
            installedComponentPresenter.ComponentCheckedChanged += compPresenter_ComponentCheckedChanged;
            installedComponentPresenter.ShowInfoCheckedChanged += compPresenter_ShowInfoCheckedChanged;

            m_presenterList.Add(id, installedComponentPresenter);
            RaiseNewComponentEvent(item.InstalledComponent);
        }

        private void RaiseNewComponentEvent(IApplicationComponent comp)
        {
            var handler = NewComponentUpdateEvent;
            if (handler != null)
                handler(this, new EventArgs.ComponentEventArgs(comp));
        }

        private void UpdateComponentView(IComponentDownloadState item)
        {
            InstalledComponentPresenter comp = FindComponentPresenter(item);
            if (comp != null)
            {
                comp.Update();
            }
        }

        /// <summary>
        /// Takes the view before the presenter is detached and removed from the dictionary, then
        /// removes that view from the row.
        /// </summary>
        private void RemoveComponentView(IComponentDownloadState item)
        {
            InstalledComponentPresenter comp = FindComponentPresenter(item);

            if (comp != null)
            {
                var view = comp.View;
                comp.Detach();

                m_presenterList.Remove(item.InstalledComponent.Id);
                m_view.RemoveComponent(view);
            }
        }

        /// <summary>
        /// Returns true only when the stored flag changes. Example: with two components checked,
        /// unchecking one leaves true and returns false; unchecking the second gives false and
        /// returns true.
        /// </summary>
        private bool CheckIfDownloadStatusChanged()
        {
            bool oldStatus = m_markedForDownload;
            m_markedForDownload = IsAnyComponentMarkedForDownload();
            return oldStatus != m_markedForDownload;
        }
        private void compPresenter_ComponentCheckedChanged(object sender, System.EventArgs e)
        {
            if (CheckIfDownloadStatusChanged() && ComponentCheckedChanged != null)
                ComponentCheckedChanged(sender, e);
        }

        private void compPresenter_ShowInfoCheckedChanged(object sender, System.EventArgs e)
        {
            if (ShowInfoCheckedChanged != null)
                ShowInfoCheckedChanged(sender, e);
        }

        /// <summary>
        /// Applies the application checkbox to every visible component and refreshes each component
        /// view so its box matches. ComponentCheckedChanged is raised once, and only if the
        /// any-marked state flipped.
        /// </summary>
        private void m_view_ApplicationCheckChanged(object sender, System.EventArgs e)
        {
            foreach (IComponentDownloadState item in m_components)
            {
                item.MarkedForDownload = m_view.ApplicationChecked;
            }

            // Need to update to update the check box state!
            foreach (InstalledComponentPresenter comp in m_presenterList.Values)
            {
                comp.Update();
            }

            if (CheckIfDownloadStatusChanged() && ComponentCheckedChanged != null)
                ComponentCheckedChanged(sender, e);
        }

        /// <summary>
        /// Ignores ids this application does not own; the parent sends these notices to every
        /// application.
        /// </summary>
        internal void OnPackageInitializationStarted(long componentId)
        {
            if (!m_presenterList.ContainsKey(componentId))
                return;

            m_presenterList[componentId].OnPackageInitializationStarted();
        }

        internal void OnPackageInitializationFinished(long componentId)
        {
            if (!m_presenterList.ContainsKey(componentId))
                return;

            m_presenterList[componentId].OnPackageInitializationFinished();
        }

        internal void OnDownloadingError(long componentId, string errorMessage)
        {
            if (!m_presenterList.ContainsKey(componentId))
                return;

            m_presenterList[componentId].OnDownloadingError(errorMessage);
        }

        #endregion
    }
}
