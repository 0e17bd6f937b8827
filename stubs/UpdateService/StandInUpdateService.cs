// Stands in for the local update service (the Windows service the update client talks to over WCF) and for the
// remote update server it asks: hosts the client's IGalbemexUpdateService and IDownloadService contracts on net.tcp
// at the addresses of the client endpoints in this program's configuration (the client's App.config), serves the
// components of a catalog file, copies packages from the catalog's package folder and writes the update log database.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Threading;
using Galbemex.Services.GalbemexUpdate.Access;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils;
using Galbemex.Services.GalbemexUpdate.Access.InstallerTools;
using Galbemex.Services.GalbemexUpdate.Access.Wrappers;
using Galbemex.Services.GalbemexUpdate.Client.DownloadServiceReference;
using Galbemex.Services.GalbemexUpdate.Client.GalbemexUpdateService;
using Galbemex.Services.GalbemexUpdate.Lib;

namespace Galbemex.Services.GalbemexUpdate.StandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class StandInUpdateService : IGalbemexUpdateService, IDownloadService, IDisposable
    {
        private const int ChunkSize = 1024;
        /// <summary>Milliseconds each chunk of ChunkSize bytes takes, as from a remote server.</summary>
        private const int ChunkDelay = 20;
        private readonly string m_catalogPath;
        private readonly ServiceHost[] m_hosts;
        private readonly HashSet<long> m_cancelled = new HashSet<long>();
        private Catalog m_catalog;

        public StandInUpdateService(string catalogPath)
        {
            m_catalogPath = catalogPath;
            m_catalog = new Catalog(catalogPath);
            // One host a contract: under Mono a host listens only on its first endpoint's port.
            m_hosts = new[]
            {
                Host(typeof(IGalbemexUpdateService), "GalbemexUpdateService.IGalbemexUpdateService"),
                Host(typeof(IDownloadService), "DownloadServiceReference.IDownloadService")
            };
        }

        public void Dispose()
        {
            foreach (ServiceHost host in m_hosts)
            {
                host.Abort();
            }
        }

        public void UpdateComponentsFromServer()
        {
            m_catalog = new Catalog(m_catalogPath);
        }

        public void UpdateComponentsLocalStatus()
        {
            m_catalog.ReadInstalled();
        }

        public List<ApplicationComponent> UpdateComponents()
        {
            return m_catalog.Components;
        }

        public ConnectionState GetServerConnectionState()
        {
            return Directory.Exists(m_catalog.PackageFolder) ? ConnectionState.Open : ConnectionState.Broken;
        }

        /// <summary>The first component whose stored download settings are due and that waits for its automatic action, else -1.</summary>
        public long IsAutomaticAction()
        {
            Settings.Instance.LoadSettings();
            List<ApplicationComponent> components = m_catalog.Components;
            foreach (ApplicationComponent component in components)
            {
                IComponentDownloadSettings settings = Settings.Instance.GetStoredComponentDownloadSettings(component.Id);
                DateTime nextRun;
                bool applicationInstalled = components.Any(c => c.IsInstalled() && c.GetApplications().Any(a => component.IsComponentPartOfApplication(a.Id)));
                if (settings != null && settings.GetNextRun(out nextRun) && nextRun <= DateTime.Now &&
                    new ComponentDownloadState(component) { DownloadSettings = settings }.IsWaitingForAutomaticAction(applicationInstalled))
                {
                    return component.Id;
                }
            }
            return -1;
        }

        public ClientProfileData GetClientProfile()
        {
            return m_catalog.Profile;
        }

        public void LogInfo(ApplicationComponent component, string infoType)
        {
            DBOperations.Instance.AddUpdate(component, infoType);
        }

        public void LogError(ErrorType error, string details, Severity severity, ApplicationComponent applicationComponent, ApplicationComponentRelease applicationComponentRelease)
        {
            DBOperations.Instance.AddError(error, details, severity, applicationComponent, applicationComponentRelease);
        }

        public void StartDownload(List<ApplicationComponent> downloadList, string locationFolder)
        {
            Run(downloadList, locationFolder, false, false);
        }

        public void CancelDownload(long componentId)
        {
            lock (m_cancelled)
            {
                m_cancelled.Add(componentId);
            }
        }

        /// <summary>Runs the automatic action of a component into the common download folder and marks it as run.</summary>
        public void HookToDownload(long componentId)
        {
            var settings = (ComponentDownloadSettings)Settings.Instance.GetStoredComponentDownloadSettings(componentId);
            if (settings != null)
            {
                settings.LastRun = DateTime.Now;
                Settings.Instance.SaveAllSettings();
            }
            Run(m_catalog.Components.Where(c => c.Id == componentId).ToList(), Utils.GetCommonDownloadFolder(), true,
                settings != null && settings.DownloadMode == DownloadMode.AutoInstall);
        }

        private void Run(List<ApplicationComponent> components, string folder, bool automatic, bool install)
        {
            var callback = OperationContext.Current.GetCallbackChannel<IDownloadServiceCallback>();
            lock (m_cancelled)
            {
                m_cancelled.ExceptWith(components.Select(c => c.Id));
            }
            new Thread(() => components.ForEach(c => Try(() => Download(callback, c, folder, automatic, install)))) { IsBackground = true }.Start();
        }

        private void Download(IDownloadServiceCallback callback, ApplicationComponent component, string folder, bool automatic, bool install)
        {
            string target = null;
            try
            {
                string source = m_catalog.GetPackagePath(component.LatestRelease.Id);
                Directory.CreateDirectory(folder);
                callback.ComponentDownloadStarted(component, automatic);
                target = component.GetDownloadedPath(folder);
                using (FileStream input = File.OpenRead(source), output = File.Create(target))
                {
                    var buffer = new byte[ChunkSize];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        Thread.Sleep(ChunkDelay);
                        lock (m_cancelled)
                        {
                            if (m_cancelled.Contains(component.Id))
                            {
                                throw new OperationCanceledException("The download was cancelled");
                            }
                        }
                        output.Write(buffer, 0, read);
                        callback.ComponentDownloadProgress(component, (int)(100 * input.Position / input.Length), automatic);
                    }
                }
                callback.ComponentDownloadCompleted(component, target, automatic, install);
            }
            catch (Exception ex)
            {
                if (target != null)
                {
                    File.Delete(target);
                }
                callback.ComponentDownloadError(component, ex.Message, automatic);
                return;
            }
            Try(() => DBOperations.Instance.AddUpdate(component, ActionType.Download.ToString()));
            if (install)
            {
                Install(callback, component, target);
            }
        }

        private void Install(IDownloadServiceCallback callback, ApplicationComponent component, string package)
        {
            var installer = new Installer();
            installer.CloseApplicationEvent += (s, e) => callback.CloseApplication();
            installer.InstalationFailed += (s, e) =>
            {
                Try(() => DBOperations.Instance.AddError(ErrorType.InstalationFailed, e.GetException().Message, Severity.Error, component, component.LatestRelease));
                callback.ComponentDownloadError(component, e.GetException().Message, true);
            };
            installer.PackageInstalationFinished += (s, e) =>
            {
                m_catalog.SetInstalled(component.Id, component.LatestRelease.Id);
                Try(() => DBOperations.Instance.AddUpdate(component, ActionType.Installation.ToString()));
                callback.ComponentInstallCompleted(component);
            };
            installer.StartInstall(package, component);
        }

        private static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Update service stand-in: " + ex.Message);
            }
        }

        /// <summary>Hosts a contract at the address of its client endpoint in this program's configuration.</summary>
        private ServiceHost Host(Type contract, string configurationName)
        {
            var client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            var host = new ServiceHost(this);
            host.AddServiceEndpoint(contract, new NetTcpBinding(SecurityMode.None),
                client.Endpoints.Cast<ChannelEndpointElement>().First(e => e.Contract == configurationName).Address);
            host.Open();
            return host;
        }

        /// <summary>Usage: mono UpdateService.exe [catalog file, Catalog/Catalog.xml beside the program]</summary>
        public static void Main(string[] args)
        {
            string catalog = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Catalog", "Catalog.xml");
            var service = new StandInUpdateService(catalog);
            Console.WriteLine("Update service stand-in, catalog " + Path.GetFullPath(catalog));
            foreach (ServiceHost host in service.m_hosts)
            {
                Console.WriteLine(host.Description.Endpoints[0].Contract.ConfigurationName + " at " + host.Description.Endpoints[0].Address);
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
