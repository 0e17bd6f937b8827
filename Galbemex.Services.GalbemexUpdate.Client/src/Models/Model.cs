/*
 * Keeps a client-side list of component download states in step with the component list the update
 * service reports, starts downloads and installs through a duplex download service, and passes the
 * service callbacks on to its listeners as events. This object is the callback target for both
 * services: each download client is built on InstanceContext(this), and each refresh call passes
 * it to the update service. Three timers run background work: a periodic refresh, a reconnect loop
 * that starts only when a channel faults, and a poll for automatic actions that pauses while an
 * action is running. Initialize should run after construction, because the installer and settings
 * handlers are attached only there. State such as m_downloadCount, m_relesesToInstall and the two
 * client fields is changed from service callbacks, timer threads and a BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using Galbemex.Core.Diagnostics.Log;
using Galbemex.Services.GalbemexUpdate.Access;
using Galbemex.Services.GalbemexUpdate.Access.InstallerTools;
using Galbemex.Services.GalbemexUpdate.Access.Wrappers;
using Galbemex.Services.GalbemexUpdate.Client.DownloadServiceReference;
using Galbemex.Services.GalbemexUpdate.Client.PresenterDownload;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Services.GalbemexUpdate.Lib.EventArgs;
using App = Galbemex.Core.Services;
using EventArgs = System.EventArgs;
using Timer = System.Timers.Timer;

namespace Galbemex.Services.GalbemexUpdate.Client.Models
{
    /// <summary>
    /// The attribute asks for single-threaded dispatch, but the System.Timers handlers and the
    /// BackgroundWorker run on other threads and are not serialized by it.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single)]//ensure serial calls
    public class Model : IDownloadModel, IUpdatesModel, GalbemexUpdateService.IGalbemexUpdateServiceCallback, IDownloadServiceCallback
    {
        /// <summary>
        /// Client for downloads and installs the user starts. Each StartDownloading or
        /// StartInstalling call replaces it, and it is closed once m_downloadCount reaches zero or
        /// its channel faults.
        /// </summary>
        private DownloadServiceClient m_downloadServiceReference;
        /// <summary>
        /// Client hooked to an action the service reports as automatic. The poll creates it, and it
        /// is torn down after an error, a fault or the delayed teardown.
        /// </summary>
        private DownloadServiceClient m_automaticDownloadReference;
        /// <summary>
        /// Holds one state per component the service last reported, matched with IsSameComponent.
        /// InstalledComponents exposes this same list, so callers see it change in place on every
        /// refresh.
        /// </summary>
        private readonly IList<IComponentDownloadState> m_installComponents; //list of installed components 

        private IInstaller m_installer;

        /// <summary>
        /// Ids of the latest releases queued for install. When a download completes for a component
        /// whose latest release id is listed here, it is installed rather than only reported.
        /// StartInstalling adds ids without duplicates, and InstallAfterDownloadCompleteAsync
        /// removes them.
        /// </summary>
        private IList<Int64> m_relesesToInstall;

        public event EventHandler<DownloadProgressEventArgs> ComponentDownloadProgressEvent;
        public event EventHandler<DownloadCompletedEventArgs> ComponentDownloadCompletedEvent;
        public event EventHandler<DownloadErrorEventArgs> ComponentDownloadErrorEvent;
        public event EventHandler<DownloadComponentEventArgs> ComponentDownloadStartedEvent;
        public event EventHandler ComponentJobCompletedEvent;
        public event EventHandler ConnectToServiceFail;
        public event EventHandler ConnectToServerFail;
        public event EventHandler<UpdatesRefreshCompletedEventArgs> UpdatesRefreshCompleted;
        public event EventHandler<DownloadComponentEventArgs> PackageInitializationStarted;
        public event EventHandler PackageInitializationFinished;

        /// <summary>
        /// 1000 * 60 * 10 = 600000 ms. System.Timers intervals are in milliseconds.
        /// </summary>
        private const double timerRefreshWithServerUpdatesInterval = 1000 * 60 * 10;//10 minutes
        private const double timerReconnectInterval = 1000 * 60; //1 minute
        private const double timerCheckAutomaticActionInterval = 1000 * 60; //1 minute
        /// <summary>
        /// Milliseconds passed to Thread.Sleep in Initialize after the first connection attempt
        /// fails.
        /// </summary>
        private static readonly int timeToWaitAfterFirstFailConnectToService;
        private System.Timers.Timer m_timerRefreshWithServerUpdates;
        private System.Timers.Timer m_timerReconnect;
        private Timer m_timerCheckAutomaticAction;
        /// <summary>
        /// Completion or error callbacks still expected for user-started downloads. Each one
        /// decrements it, and at zero m_downloadServiceReference is closed.
        /// </summary>
        private int m_downloadCount;
        private Logger m_log = Galbemex.Core.Services.GetLogger("GalbemexUpdate");
        static Model()
        {
            // 3000 ms is the fallback passed to the settings lookup. The result is truncated, so a
            // stored 2500.9 becomes 2500.
            timeToWaitAfterFirstFailConnectToService = 3000;
            timeToWaitAfterFirstFailConnectToService = (int)Math.Truncate(Utils.GetDoubleFromSettings("Intervals", "WaitForService", timeToWaitAfterFirstFailConnectToService));
        }
        
        public Model()
        {
            m_log.Info("Package manager started!" + Application.ResourceAssembly.FullName);
            m_installComponents = new List<IComponentDownloadState>();
            m_installer = new Installer();
            m_relesesToInstall = new List<long>();

            // The timers start in the constructor, so a refresh or an automatic-action poll can
            // fire before Initialize runs.
            InitializeTimer();
        }

        private void InitializeTimer()
        {
            m_timerRefreshWithServerUpdates = new Timer(timerRefreshWithServerUpdatesInterval) { AutoReset = true };
            m_timerRefreshWithServerUpdates.Elapsed += TimerRefreshWithServerUpdatesElapsed;
            m_timerRefreshWithServerUpdates.Start();
            // Created but not started. Only ServiceConnection_Faulted starts it, and
            // TimerReconnectElapsed stops it.
            m_timerReconnect = new Timer(timerReconnectInterval) { AutoReset = true };
            m_timerReconnect.Elapsed += TimerReconnectElapsed;
            // AutoReset keeps its default of true. The handler stops the timer on entry and
            // restarts it only as needed, so polls never overlap.
            m_timerCheckAutomaticAction = new Timer(timerCheckAutomaticActionInterval);
            m_timerCheckAutomaticAction.Elapsed += TimerCheckAutomaticActionElapsed;
            m_timerCheckAutomaticAction.Start();
        }

        private void TimerCheckAutomaticActionElapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping first keeps another tick from polling while this one is blocked on the
            // service call.
            m_timerCheckAutomaticAction.Stop();
            bool successfullStartOfAction = false;
            GalbemexUpdateService.GalbemexUpdateServiceClient proxy = null;
            try
            {
                proxy = new GalbemexUpdateService.GalbemexUpdateServiceClient();
                long actionId = proxy.IsAutomaticAction();
                // A negative id means nothing is pending. For any id of 0 or more, the automatic
                // client hooks to that action and the timer stays stopped until
                // ComponentDownloadError or DelayAbortServiceReference restarts it.
                if (actionId > -1)
                {
                    successfullStartOfAction = true;
                    // Each hooked action gets a new client whose callbacks return to this instance
                    // with isAutomaticAction set by the service.
                    m_automaticDownloadReference = InitializeDownloadServiceConnection();
                    m_automaticDownloadReference.HookToDownload(actionId);
                }
            }
            catch (Exception ex)
            {
                m_log.Error("Exception while checking for automatic actions",ex);
            }
            finally
            {
                // Polling resumes only when nothing was hooked, which includes the case where
                // IsAutomaticAction or HookToDownload threw.
                if (!successfullStartOfAction)
                {
                    m_timerCheckAutomaticAction.Start();
                }

                if (proxy != null)
                {
                    try
                    {
                        // Close can throw on a faulted channel. Abort then tears it down without
                        // the graceful shutdown.
                        proxy.Close();
                    }
                    catch (Exception ex)
                    {
                        m_log.Error("Exception when closing the connection to the service", ex);
                        proxy.Abort();
                    }
                }
            }
        }

        private void TimerRefreshWithServerUpdatesElapsed(object sender, ElapsedEventArgs e)
        {
            // The result comes back later through the update service callbacks, such as
            // UpdateComponentsCompleted.
            RefreshWithServerUpdates(false);//do not send a refresh call to the servers
        }


        private DownloadServiceClient InitializeDownloadServiceConnection()
        {
            // InstanceContext(this) routes the duplex callbacks (started, progress, completed,
            // error, install completed) to this model.
            DownloadServiceClient downloadService =new DownloadServiceClient(new InstanceContext(this));
            // AbortServiceReference removes this subscription again, so closing a client on
            // purpose does not start the reconnect loop.
            downloadService.ChannelFactory.Faulted += ServiceConnection_Faulted;
            return downloadService;
        }

        /// <summary>
        /// Initializes this model
        /// </summary>
        public void Initialize()
        {
            // TryConnectToService returns true on failure. In that case the thread sleeps and
            // sends one more refresh, without waiting for its outcome.
            if (TryConnectToService())
            {
                m_log.Error(
                    String.Format(
                        "Failed to connect to service on first attempt - will try agian after {0} seconds",
                        timeToWaitAfterFirstFailConnectToService));
                Thread.Sleep(timeToWaitAfterFirstFailConnectToService);
                RefreshWithServerUpdates(false);
            }

            // These handlers are attached only after the connection attempt, so installer events
            // raised earlier are not handled here.
            m_installer.CloseApplicationEvent += Installer_CloseApplicationEvent;
            m_installer.PackageInitializationFinished += Installer_PackageInitializationFinished;
            m_installer.InstalationFailed += Installer_InstalationFailed;
            m_installer.PackageInstalationFinished += Intaller_PackageInstalationFinished;

            Settings.Instance.ChangeSettingsFailed += Settings_ChangeSettingsFailed;
        }

        private void Settings_ChangeSettingsFailed(object sender, ReleaseErrorEventArgs e)
        {
            ServiceLogError(ErrorType.ChangeSettingsFailed, Severity.Warning, e);
        }

        private void Installer_InstalationFailed(object sender, ReleaseErrorEventArgs e)
        {
            ServiceLogError(ErrorType.InstalationFailed, Severity.Warning, e);
        }

        /// <summary>
        /// Opens a short-lived update service client for each error report and always releases it
        /// in finally.
        /// </summary>
        private void ServiceLogError(ErrorType error, Severity severity , ReleaseErrorEventArgs e)
        {
            GalbemexUpdateService.GalbemexUpdateServiceClient proxy = null;
            try
            {
                proxy = new GalbemexUpdateService.GalbemexUpdateServiceClient();
                // The component and release are cast to the service reference
                // types. This cast throws if the event carries any other runtime type, and that
                // exception is caught and logged below.
                proxy.LogError(error, e.GetException().ToString(), severity, (ApplicationComponent)e.Component,
                    (ApplicationComponentRelease)e.Release);
            }
            catch (Exception ex)
            {
                m_log.Error("Exception while checking for automatic actions", ex);
            }
            finally
            {
                if (proxy != null)
                {
                    try
                    {
                        proxy.Close();
                    }
                    catch (Exception ex)
                    {
                        m_log.Error("Exception when closing the connection to the service", ex);
                        proxy.Abort();
                    }
                }
            }
            
        }

        /// <summary>
        /// Returns true only if ConnectToServiceFail fires while the handlers are attached. A
        /// refresh that completes, or one that is still pending after 500 ms, both give false.
        /// </summary>
        private bool TryConnectToService()
        {
            ManualResetEvent signal = new ManualResetEvent(false);
            bool failed = false;
            EventHandler<UpdatesRefreshCompletedEventArgs> completeEvent 
                    = (sender, e) => { signal.Set();};
            EventHandler connectionFailedEvent = (sender, e) => { failed = true; signal.Set(); };
            try
            {
                UpdatesRefreshCompleted += completeEvent;
                ConnectToServiceFail += connectionFailedEvent;
                RefreshWithServerUpdates(false);
                // The result of WaitOne is ignored, so a timeout leaves failed at false.
                signal.WaitOne(500);
            }
            finally
            {
                // The lambdas are detached even if RefreshWithServerUpdates throws, so later
                // refreshes do not touch this signal or flag.
                UpdatesRefreshCompleted -= completeEvent;
                ConnectToServiceFail -= connectionFailedEvent;
            }
            return failed;
        }

        private void Intaller_PackageInstalationFinished(object sender, EventArgs e)
        {
            GalbemexUpdateService.GalbemexUpdateServiceClient proxy = new GalbemexUpdateService.GalbemexUpdateServiceClient();
            // Passes this model as the callback target after a package finishes installing. The
            // proxy is not kept.
            proxy.UpdateComponentsLocalStatusInBackground(this);
        }

        private void Installer_PackageInitializationFinished(object sender, EventArgs e)
        {
            RaiseEvent(PackageInitializationFinished, EventArgs.Empty);
        }

        private void Installer_CloseApplicationEvent(object sender, CloseApplicationEventArgs e)
        {
            CloseApplication();
        }

        /// <summary>
        /// Gets or sets a truth value that determines if the application is downloading.
        /// </summary>
        public bool IsDownloading { get; private set; }

        /// <summary>
        /// Gets or sets a truth value that determines if the application is installing.
        /// </summary>
        public bool IsInstalling { get; private set; }

        /// <summary>
        /// Gets the colleciton of installed components.
        /// </summary>
        public IList<IComponentDownloadState> InstalledComponents 
        {
            get { return m_installComponents; }
        }

        /// <summary>
        /// Settable by callers but readable only here, where it drives FilterVisibleComponents.
        /// </summary>
        public ComponentVisibilityMode ComponentVisibilityMode { private get; set; }
        public IComponentDownloadState ComponentSelectedForDetails { get; set; }

        public IList<IApplicationType> GetVisibleApplications()
        {
            return m_installComponents.FilterVisibleComponents(ComponentVisibilityMode).GetApplications();
        }

        public IList<IComponentDownloadState> GetVisibleComponentsForApplication(long appId)
        {
            return m_installComponents.FilterVisibleComponents(ComponentVisibilityMode).GetComponentsForApplication(appId);
        }

        public bool IsAnyVisibleComponentsMarkedForDownload()
        {
            foreach (var component in m_installComponents.FilterVisibleComponents(ComponentVisibilityMode))
            {
                if (component.MarkedForDownload)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true at the first component that is waiting. For each component,
        /// IsApplicationInstalled first scans the whole list, so the cost grows with the square of
        /// the list size.
        /// </summary>
        public bool IsAnyComponentWaitingForAutomaticAction()
        {
            foreach (var component in InstalledComponents)
            {
                bool isApplicationInstalled = IsApplicationInstalled(component.InstalledComponent);
                if (component.IsWaitingForAutomaticAction(isApplicationInstalled))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as any installed component belongs to an application that
        /// thisComponent is also part of. An installed thisComponent can match itself.
        /// </summary>
        private bool IsApplicationInstalled(IApplicationComponent thisComponent)
        {
            foreach (var component in InstalledComponents)
            {
                if (component.InstalledComponent.IsInstalled())
                {
                    foreach (var app in component.InstalledComponent.GetApplications())
                    {
                        if (thisComponent.IsComponentPartOfApplication(app.Id))
                        {
                            return true;
                        }
                    }    
                }
            }
            return false;
        }

        public bool HasAnyVisibleComponentAvailableDownloads()
        {
            // Counts visible components only and does not check whether any has a newer release.
            return m_installComponents.FilterVisibleComponents(ComponentVisibilityMode).Count > 0;
        }

        public void RefreshWithServerUpdates(bool triggerServerRefresh)
        {
            // A new proxy is created for each refresh. The component list arrives later through
            // UpdateComponentsCompleted on this callback object.
            GalbemexUpdateService.GalbemexUpdateServiceClient proxy = new GalbemexUpdateService.GalbemexUpdateServiceClient();
            proxy.UpdateApplicationsInBackgroundWorker(this, triggerServerRefresh);
        }

        /// <summary>
        /// Cancels the download of the component file.
        /// </summary>
        /// <param name="component">Component to cancel the download of.</param>
        public void CancelDownload(IApplicationComponent component)
        {
            CancelDownload(component.Id);
        }

        public void CancelDownload(long componentId)
        {
            // Only an open user download client can cancel. With no download running, or after the
            // client is closed, the call does nothing.
            if (m_downloadServiceReference != null && m_downloadServiceReference.State == CommunicationState.Opened)
            {
                try
                {
                    m_downloadServiceReference.CancelDownload(componentId);
                }
                catch (Exception ex)
                {
                    m_log.Error(String.Format("Exception while canceling the download for component {0}", componentId),ex);
                }
            }
        }

        /// <summary>
        /// Starts the download of the component file associated with this object.
        /// </summary>
        public void StartDownloading()
        {
            var componentsMarkedForDownload = InstalledComponents.GetComponentsMarkedForDownload();
            // Sets how many callbacks must arrive before the user download client closes. For
            // example, 3 marked components give a count of 3.
            m_downloadCount = componentsMarkedForDownload.Count;
            // Replaces any earlier client reference. Callbacks for that earlier client still
            // arrive at this instance.
            m_downloadServiceReference = InitializeDownloadServiceConnection();
            try
            {
                m_downloadServiceReference.StartDownload(componentsMarkedForDownload, Utils.GetDownloadFolder());
            }
            catch (Exception e)
            {
                m_log.Error(
                    String.Format(
                        "Exception while starting the download for: {0}",
                        string.Join(",", componentsMarkedForDownload.Select(x => x.Id.ToString()).ToArray())), e );
            }
        }

        public void StartInstalling()
        { // find the release belonging to this component
            // Uses the same marked set as StartDownloading, but first queues each latest release
            // id so its completion triggers an install.
            var componentsMarkedForInstall = InstalledComponents.GetComponentsMarkedForDownload();
            foreach (var component in componentsMarkedForInstall)
            {
                // Example: A with release 7 and B with release 9 are marked, giving {7, 9}. When
                // A's download completes, 7 is removed and A installs.
                long releaseComponentId = component.LatestRelease.Id;
                if (!m_relesesToInstall.Contains(releaseComponentId))
                {
                    m_relesesToInstall.Add(releaseComponentId);
                }  
            }

            m_downloadServiceReference = InitializeDownloadServiceConnection();
            try
            {
                m_downloadCount = componentsMarkedForInstall.Count;
                m_downloadServiceReference.StartDownload(componentsMarkedForInstall, Utils.GetDownloadFolder());
            }
            catch (Exception e)
            {
                m_log.Error(
                    String.Format(
                        "Exception while starting the download for: {0}",
                        string.Join(",", componentsMarkedForInstall.Select(x => x.Id.ToString()).ToArray())), e );
            }
        }

        /// <summary>
        /// Installs the current component, using the specified path
        /// </summary>
        /// <param name="pathToComponentPackage">The path of the MSI package.</param>
        private void InstallAfterDownloadCompleteAsync(string pathToComponentPackage, ApplicationComponent componenToInstall)
        {
            // The id is removed before installing, so a later download of the same release is only
            // reported and not installed again.
            m_relesesToInstall.Remove(componenToInstall.LatestRelease.Id);

            IsInstalling = true;
            RaiseEvent(PackageInitializationStarted,
                       new DownloadComponentEventArgs(componenToInstall));

            // Installation runs on a worker thread, so the download callback returns without
            // waiting for it.
            var bw = new BackgroundWorker();
            bw.DoWork += (sender, e) =>
                             {
                                 // m_installer is passed as the worker argument. Any argument that
                                 // is not an IInstaller skips the work.
                                 if (e.Argument is IInstaller)
                                 {
                                 	var proxy = new GalbemexUpdateService.GalbemexUpdateServiceClient();                                 	
                                 	// The install is logged to the service before it starts. If
                                 	// LogInfo throws, StartInstall is never reached and the
                                 	// exception surfaces as e.Error.
                                 	proxy.LogInfo(componenToInstall, ActionType.Installation.ToString());
                                 	proxy.Close();
                                    (e.Argument as IInstaller).StartInstall(pathToComponentPackage, componenToInstall);
                                 } 
                                 
                             };
            bw.RunWorkerCompleted += (sender, e) =>
                                         {
                                             // Exceptions thrown in DoWork, including from
                                             // StartInstall, arrive here as e.Error and are
                                             // reported through the download error event.
                                             if(null != e.Error)
                                             {
                                                 string errorMessage = String.Format("Failed instalation of component {0} due to: {1}",
                                                                                         componenToInstall.Name, e.Error.Message);
                                                 RaiseErrorEvent(componenToInstall, errorMessage);
                                             }
                                             // The flag is reset and the job-completed event is
                                             // raised whether or not installation failed.
                                             IsInstalling = false;
                                            
                                            RaiseJobCompletedEvent(new ActionCompletedEventArgs(componenToInstall,ActionType.Installation));
                                         };
            bw.RunWorkerAsync(m_installer);
        }

        /// <summary>
        /// Empties the download folder and all it's content.
        /// </summary>
        public void EmptyDownloadFolder()
        {
            string downloadFolder = Utils.GetDownloadFolder();
            if(!Directory.Exists(downloadFolder))
            {
                // A missing folder means there is nothing to delete.
                return;
            }
            var folder = new DirectoryInfo(downloadFolder);
            if (folder.Exists)
            {
                foreach (var subDir in folder.GetDirectories())
                {
                    // Deletes each subfolder recursively. A locked file throws out of the method,
                    // leaving the remaining items in place.
                    subDir.Delete(true);
                }
                foreach (var file in folder.GetFiles())
                {
                    file.Delete();
                }
            }
        }

        private void UpdateAvailableComponentUpdates(IList<ApplicationComponent> allComponents)
        {
            // A null or empty list clears every state. Otherwise the method drops states with no
            // match on the server, updates states that match, and adds new ones. Example: memory
            // {A, B} and server {B, C} give A removed, B updated and C added.
            if(null != allComponents && allComponents.Count > 0)
            {
                // Settings are reloaded first, so UpdateComponent and AddNewComponent read the
                // currently stored settings.
                Settings.Instance.LoadSettings();
                var removedComponents = FindRemovedComponents(allComponents);
                foreach (var removedComponent in removedComponents)
                {
                    RemoveComponent(removedComponent);
                }
        
                foreach (var comp in allComponents)
                {
                    var match = GetComponent(comp);
                    if (null != match)
                    {
                        UpdateComponent(match, comp);
                    }
                    else
                    {
                        AddNewComponent(comp);
                    }
                }    
            }
            else
            {
                // Removes from the front until the list is empty, which avoids changing the list
                // while enumerating it.
                while (m_installComponents.Count > 0)
                {
                    var component = m_installComponents[0];
                    RemoveComponent(component);
                }
            }
        }

        private List<IComponentDownloadState> FindRemovedComponents(IList<ApplicationComponent> list)
        {
            var removedComponents = new List<IComponentDownloadState>();
            // Matches are collected into a separate list because m_installComponents cannot be
            // changed inside this foreach.
            foreach (var componentInMemory in m_installComponents)
            {
                var foundMatch = false;
                foreach (var componentFromServer in list)
                {
                    if(componentInMemory.IsSameComponent(componentFromServer))
                    {
                        foundMatch = true;
                        break;
                    }
                }
                if(!foundMatch)
                {
                    removedComponents.Add(componentInMemory);
                }     
            }
            return removedComponents;
        }

        private IComponentDownloadState GetComponent(IApplicationComponent comp)
        {
            // Linear search that returns the first state IsSameComponent accepts, or null.
            foreach (var installedComponent in m_installComponents)
            {
                if (installedComponent.IsSameComponent(comp))
                {
                    return installedComponent;
                }
            }
            return null;
        }

        private void AddNewComponent(IApplicationComponent comp)
        {
            //the list item doesn't contain a DownloadSettings object, creates a new one
            IComponentDownloadSettings settings =  Settings.Instance.GetStoredComponentDownloadSettings(comp.Id);
            // With no stored settings, an admin persists the component defaults, while other users
            // keep them only in memory.
            if (null == settings)
            {
                settings = Utils.IsAdmin ?
                               Settings.Instance.ChangeDownloadModeSettings(comp, comp.DefaultDownloadMode, comp.DefaultIntervalResolution) :
                               Settings.Instance.ChangeInMemoryDownloadModeSettings(comp.Id, comp.DefaultDownloadMode,
                                                                                    comp.DefaultIntervalResolution);
    }
            var newInstalledComponent = 
                new ComponentDownloadState(comp)
                    {
                        DownloadSettings = settings
                    };
            m_installComponents.Add(newInstalledComponent);
        }

        private void UpdateComponent(IComponentDownloadState compState, IApplicationComponent comp)
        {
            compState.Update(comp);
            // Settings are read again on every refresh, replacing whatever the state held before.
            compState.DownloadSettings = Settings.Instance.GetComponentDownloadSettings(comp.Id);
        }

        private void RemoveComponent(IComponentDownloadState comp)
        {
            m_installComponents.Remove(comp);
        }

        #region IGalbemexUpdateServiceCallback

        #region Refreshing possible downloads

        public void UpdateComponentsCompleted(List<ApplicationComponent> componentsList)
        {
            // The list is updated before the event is raised, so handlers, including the one in
            // TryConnectToService, see the refreshed components.
            UpdateAvailableComponentUpdates(componentsList);
            // Copying the delegate to a local keeps a handler that unsubscribes between the null
            // check and the call from causing a null invocation.
            var localRefreshComplete = UpdatesRefreshCompleted;
            if (localRefreshComplete != null)
            {
                localRefreshComplete(this, new UpdatesRefreshCompletedEventArgs(InstalledComponents));
            }
        }

        public void ConnectToServerFailed()
        {
            var localConnectFailed = ConnectToServerFail;
            if (localConnectFailed != null)
            {
                localConnectFailed(this, EventArgs.Empty);
            }
        }

        public void CloseApplication()
        {
            if(Application.Current.Dispatcher.CheckAccess())
            {
                // This thread, which is an executing WCF thread, can access
                // the WPF elements with no problems so just shut down directly
                Application.Current.Shutdown();
            }
            else
            {   
                // Send is the highest dispatcher priority. BeginInvoke queues the shutdown without
                // waiting for it.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (Action)(() => Application.Current.Shutdown()));
            } 
        }

        #endregion

        #region IDownloadServiceCallback

        public void ComponentDownloadStarted(ApplicationComponent component, bool isAutomaticAction)
        {
            // A single flag shared by all downloads. The first completion or error clears it, even
            // while others are still running.
            IsDownloading = true;
            var localStarted = ComponentDownloadStartedEvent;
            if (null != localStarted)
            {
                localStarted(this,new DownloadComponentEventArgs(component){IsAutomaticAction = isAutomaticAction});
            }
        }

        public void ComponentDownloadProgress(ApplicationComponent component, int procentageCompleted, bool isAutomaticAction)
        {
            var localProgress = ComponentDownloadProgressEvent;
            if(null != localProgress)
            {
                localProgress(this, new DownloadProgressEventArgs(component, procentageCompleted) { IsAutomaticAction = isAutomaticAction });
            }
        }

        public void ComponentDownloadCompleted(ApplicationComponent component, string pathOfDownloadedPackage, bool isAutomaticAction, bool isInstallAction)
        {
            IsDownloading = false;
            var localComplete = ComponentDownloadCompletedEvent;
            if (null != localComplete)
            {
                localComplete(this, new DownloadCompletedEventArgs(component, pathOfDownloadedPackage));
            }

            // Example: with {7} queued, a component whose latest release is 7 installs, while one
            // at release 9 only raises a download job-completed event.
            if (m_relesesToInstall.Count > 0 && m_relesesToInstall.Contains(component.LatestRelease.Id))
            {
                InstallAfterDownloadCompleteAsync(pathOfDownloadedPackage, component);
            }
            else
            {
                RaiseJobCompletedEvent(new ActionCompletedEventArgs(component,ActionType.Download));
            }

            // Only user-started downloads count down. The && stops automatic ones from
            // decrementing. With a count of 3, the third callback brings it to 0 and closes the
            // client.
            if (!isAutomaticAction && --m_downloadCount <= 0)
            {
                AbortServiceReference(ref m_downloadServiceReference);    
            }
            //we want to limit traffic between client and service, installing is synch and therefor doesn't need 2 channels
            if(isAutomaticAction && !isInstallAction)
            {
               DelayAbortServiceReference();  
            }
        }

        public void ComponentInstallCompleted(ApplicationComponent component)
        {
            RaiseJobCompletedEvent(new ActionCompletedEventArgs(component, ActionType.Installation));
            //we want to limit traffic between client and service, installing is sync and therefor doesn't need 2 channels
            DelayAbortServiceReference();
        }

        public void ComponentDownloadError(ApplicationComponent component, string errorMessage, bool isAutomaticAction)
        {
            IsDownloading = false;
            RaiseErrorEvent(component, errorMessage);
            // Raised with EventArgs.Empty rather than ActionCompletedEventArgs, so handlers get no
            // component from this path.
            RaiseJobCompletedEvent(EventArgs.Empty);
            if (!isAutomaticAction && --m_downloadCount <= 0)
            {
                AbortServiceReference(ref m_downloadServiceReference);    
            }
            // The automatic client is dropped at once and polling resumes, so the next tick can
            // pick up another action.
            if(isAutomaticAction)
            {
                AbortServiceReference(ref m_automaticDownloadReference);
                m_timerCheckAutomaticAction.Start();
            }
            
        }

        private void RaiseErrorEvent(IApplicationComponent component, string errorMessage)
        {
            var localError = ComponentDownloadErrorEvent;
            if (null != localError)
            {
                localError(this, new DownloadErrorEventArgs(component, errorMessage));
            }
        }

        private void RaiseJobCompletedEvent(EventArgs e)
        {
            EventHandler localComplete = ComponentJobCompletedEvent;
            if (null != localComplete)
            {
                localComplete(this, e);
            } 
        }

        /// <summary>
        /// The sender is the ChannelFactory that faulted, not the client wrapping it.
        /// </summary>
        private void ServiceConnection_Faulted(object sender, EventArgs e)
        {
            m_log.Error("Connection with the service entered in a Faulted state");
            ConnectToServiceFailed();
            var channelSender = sender as ICommunicationObject;
            if (null != channelSender)
            {
                channelSender.Abort();
            }
            // Each client's factory is compared with the sender, so only the reference that
            // faulted is cleared and the other stays usable.
            if(null != m_downloadServiceReference && m_downloadServiceReference.ChannelFactory == sender)
            {
                AbortServiceReference(ref m_downloadServiceReference);
            }
            if(null != m_automaticDownloadReference && m_automaticDownloadReference.ChannelFactory == sender)
            {
                AbortServiceReference(ref m_automaticDownloadReference);
            }
            // Repeats every minute until TimerReconnectElapsed stops it.
            m_timerReconnect.Start();
        }

        #endregion

        #endregion

        /// <summary>
        /// Also raised for faulted channels, which TryConnectToService counts as a failed
        /// connection.
        /// </summary>
        public void ConnectToServiceFailed()
        {
            EventHandler failedEvent = ConnectToServiceFail;
            if(null!=failedEvent)
            {
                failedEvent(this,EventArgs.Empty);
            }
        }

        private void TimerReconnectElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            m_log.Error("Attempting to reconnect to service");
            // Recreates only the references that AbortServiceReference cleared. A client that
            // still exists is kept.
            if (null == m_downloadServiceReference)
            {
                m_downloadServiceReference = InitializeDownloadServiceConnection();
            }
            if (null==m_automaticDownloadReference)
            {
                m_automaticDownloadReference = InitializeDownloadServiceConnection();
            }
            if (null!=m_downloadServiceReference || null!=m_automaticDownloadReference)
            {
                m_log.Error("Reconnecting sucessfull");
                m_timerReconnect.Stop();
            }
        }

        /// <summary>
        /// Polling pauses during the wait. After 60000 ms a one-shot timer restarts polling and
        /// closes the automatic client.
        /// </summary>
        private void DelayAbortServiceReference()//need wait time before teardown, to avoid unrecoverable OperationCanceledException if we teardown before client gets call.
        {
            m_timerCheckAutomaticAction.Stop();
            // Reuses the reconnect interval of one minute. AutoReset false makes it fire once.
            Timer t = new Timer(timerReconnectInterval) { AutoReset = false };
            t.Elapsed += (sender, e) =>
                             {
                                 m_timerCheckAutomaticAction.Start();
                                 AbortServiceReference(ref m_automaticDownloadReference);
                             };
            t.Start();
        }

        /// <summary>
        /// Taking the client by ref lets the caller's field be set to null. Detaching the Faulted
        /// handler first means this teardown does not start a reconnect.
        /// </summary>
        private void AbortServiceReference(ref DownloadServiceClient proxy)
        {
            if(null == proxy)
            {
                return;
            }
            proxy.ChannelFactory.Faulted -= ServiceConnection_Faulted;

            try
            {
                proxy.Close();
            }
            catch (Exception )
            {
                proxy.Abort();
            }
            proxy = null;

        }

        /// <summary>
        /// Receives a snapshot of the delegate, so the null check and the call use the same handler
        /// list.
        /// </summary>
        private void RaiseEvent(EventHandler eventToBeRaised, EventArgs arguments)
        {
            if ( null != eventToBeRaised)
            {
                eventToBeRaised(this,arguments);
            }

        }

        private void RaiseEvent(EventHandler<DownloadComponentEventArgs> eventToBeRaised, DownloadComponentEventArgs arguments)
        {
            if ( null != eventToBeRaised)
            {
                eventToBeRaised(this,arguments);
            }

        }
    }
}
