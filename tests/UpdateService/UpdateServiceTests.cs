/*
 * Runs the client's WCF proxies, configured from the client's App.config, against
 * StandInUpdateService, which is hosted on a fresh copy of the shipped catalog. Refresh and Call
 * each open a new proxy to the update service. Downloads go through one duplex
 * DownloadServiceClient, whose callbacks are queued as text lines in Callback and read in order
 * with Until. The constructor points AppConfig's settings and log paths into the test folder, and
 * Dispose resets them and deletes the folder, so each test starts from the shipped catalog with no
 * settings or log.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Linq;
using Galbemex.Core;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils.Entities;
using Galbemex.Services.GalbemexUpdate.Access.Wrappers;
using Galbemex.Services.GalbemexUpdate.Client.DownloadServiceReference;
using Galbemex.Services.GalbemexUpdate.Client.GalbemexUpdateService;
using Galbemex.Services.GalbemexUpdate.Client.Models;
using Galbemex.Services.GalbemexUpdate.Client.PresenterMain;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Services.GalbemexUpdate.StandIn;
using Tests.UpdateLib;
using Xunit;

namespace Tests.UpdateService
{
    /// <summary>
    /// The client's proxies, built from the client's App.config (this test assembly's configuration) as Model builds
    /// them, against the update service stand-in hosted here on a temporary copy of its catalog.
    /// </summary>
    [Collection(AppConfigCollection.Name)]
    public class UpdateServiceTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "UpdateServiceTests", Guid.NewGuid().ToString("N"));
        private readonly string m_downloads;
        private readonly StandInUpdateService m_service;
        private readonly Callback m_callback = new Callback();
        private readonly DownloadServiceClient m_download;

        public UpdateServiceTests()
        {
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Catalog");
            foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                // Cutting the shipped root off each file path keeps the file's relative path, so
                // the copy has the same folder layout.
                string copy = m_folder + file.Substring(shipped.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            m_downloads = Path.Combine(m_folder, "downloads");
            AppConfig.CommonDataFolder = Path.Combine(m_folder, "common");
            AppConfig.LogDatabasePath = Path.Combine(m_folder, "UpdateLog.db");
            // The InstanceContext tells the duplex proxy where to deliver the service's callbacks.
            m_download = new DownloadServiceClient(new InstanceContext(m_callback));
            // The service reads the copied catalog, so a test can edit or delete files without
            // touching the shipped ones.
            m_service = new StandInUpdateService(Path.Combine(m_folder, "Catalog.xml"));
        }

        public void Dispose()
        {
            try
            {
                // Abort closes the proxy without waiting on the service. The finally block still
                // disposes the service, resets the paths and deletes the folder if Abort throws.
                m_download.Abort();
            }
            finally
            {
                m_service.Dispose();
                AppConfig.CommonDataFolder = null;
                AppConfig.LogDatabasePath = null;
                Directory.Delete(m_folder, true);
            }
        }

        [Fact]
        public void RefreshDeliversTheCatalogComponentsAndReportsAMissingPackageSource()
        {
            List<ApplicationComponent> components = Refresh(false);

            // The components arrive in catalog order; component 10 has installed release 101 and
            // latest version 1.1.
            Assert.Equal(new long[] { 10, 11, 20 }, components.Select(c => c.Id));
            ApplicationComponent core = components[0];
            Assert.Equal(new Version(1, 1, 0, 0), core.LatestRelease.Version);
            Assert.Equal(4096, core.LatestRelease.PackageSize);
            Assert.Equal(101, core.InstalledRelease.Id);
            Assert.False(components[1].IsInstalled());
            // Refresh also puts the application icon in a local file.
            Assert.True(File.Exists(core.GetApplications().Single().LocalIconFileName));

            // The server drops a component: seen once a refresh asks the server.
            string catalog = Path.Combine(m_folder, "Catalog.xml");
            XDocument changed = XDocument.Load(catalog);
            changed.Root.Elements("component").Last().Remove();
            changed.Save(catalog);
            // After the last component is removed from the catalog, a refresh without
            // triggerServerUpdate still returns 3 components. Only true asks the server, which
            // then returns just 10 and 11.
            Assert.Equal(3, Refresh(false).Count);
            Assert.Equal(new long[] { 10, 11 }, Refresh(true).Select(c => c.Id));

            Directory.Delete(Path.Combine(m_folder, "packages"), true);
            // Without the packages folder, the refresh reports ConnectToServerFailed, which
            // RefreshCallback turns into null.
            Assert.Null(Refresh(true)); // ConnectToServerFailed
        }

        [Fact]
        public void DownloadsTwoComponentsIntoTheFolderWithProgress()
        {
            List<ApplicationComponent> components = Refresh(false);

            // Components 10 and 20 are downloaded in one call; the expected events show that 20
            // starts only after 10 completes.
            m_download.StartDownload(new List<ApplicationComponent> { components[0], components[2] }, m_downloads);

            // Each download is named after the id of its latest release, not the package name in
            // the catalog.
            string core = Path.Combine(m_downloads, "102.msi"), agent = Path.Combine(m_downloads, "201.msi");
            Assert.Equal(new[]
            {
                "started 10", "progress 10 25", "progress 10 50", "progress 10 75", "progress 10 100", "completed 10 " + core,
                "started 20", "progress 20 40", "progress 20 80", "progress 20 100", "completed 20 " + agent
            }, m_callback.Until("completed 20"));
            // The downloaded bytes must equal the shipped package exactly.
            Assert.Equal(File.ReadAllBytes(Path.Combine(m_folder, "packages", "StudioCore-1.1.msi")), File.ReadAllBytes(core));
            Assert.Equal(File.ReadAllBytes(Path.Combine(m_folder, "packages", "MonitorAgent-3.2.msi")), File.ReadAllBytes(agent));
        }

        [Fact]
        public void DueAutomaticDownloadRunsIntoTheCommonDownloadFolder()
        {
            ApplicationComponent core = Refresh(false)[0];
            Settings.Instance.LoadSettings();
            // Storing AutoDownload with a daily interval makes component 10 due for an automatic
            // action.
            Settings.Instance.ChangeDownloadModeSettings(core, DownloadMode.AutoDownload, IntervalResolution.Daily);

            // IsAutomaticAction returns the id of the due component, here 10, and -1 when nothing
            // is due.
            long due = Call(proxy => proxy.IsAutomaticAction());
            m_download.HookToDownload(due);

            Assert.Equal(10, due);
            // An automatic download goes to the common download folder instead of a chosen one and
            // is marked " automatic" in the recorded line.
            Assert.Equal("completed 10 " + Path.Combine(Utils.GetCommonDownloadFolder(), "102.msi") + " automatic",
                m_callback.Until("completed 10").Last());
            // After the download, the next daily run is a day away, so nothing is due.
            Assert.Equal(-1, Call(proxy => proxy.IsAutomaticAction())); // next run in a day
        }

        [Fact]
        public void AboutBoxShowsTheClientProfile()
        {
            var about = new AbouBoxViewModel();

            Assert.Equal("20431", about.ClientId);
            Assert.Equal(new[] { "Pilot sites", "Service engineers" }, about.ClientRoles.Select(r => r.Name));
        }

        [Fact]
        public void LoggedErrorIsListedByTheLogsModel()
        {
            ApplicationComponent core = Refresh(false)[0];

            // The error is logged through the service; LogsModel then reads it back from the log
            // database that AppConfig.LogDatabasePath points to.
            Call(proxy => proxy.LogError(ErrorType.InstalationFailed, "exit code 1603", Severity.Error, core, core.LatestRelease));

            // Asking for errors since a minute ago includes the one just logged and none from
            // earlier tests.
            Error error = new LogsModel().GetErrorList(DateTime.Now.AddMinutes(-1)).Single();
            Assert.Equal(new[] { "Studio Core", "1.1.0.0", "InstalationFailed", "exit code 1603" }, new[] { error.Component, error.Version, error.Type, error.Details });
        }

        private static List<ApplicationComponent> Refresh(bool triggerServerUpdate)
        {
            var callback = new RefreshCallback();
            // The result arrives on the callback, possibly on another thread, so the
            // TaskCompletionSource carries it back to this one.
            new GalbemexUpdateServiceClient().UpdateApplicationsInBackgroundWorker(callback, triggerServerUpdate);
            // Wait returns false after 10 s with no callback, which fails the test instead of
            // hanging it. Reading Result rethrows the exception set by ConnectToServiceFailed.
            Assert.True(callback.Result.Task.Wait(TimeSpan.FromSeconds(10)));
            return callback.Result.Task.Result;
        }

        private static T Call<T>(Func<GalbemexUpdateServiceClient, T> call)
        {
            var proxy = new GalbemexUpdateServiceClient();
            try
            {
                return call(proxy);
            }
            finally
            {
                // The proxy is closed in finally, so it is released even when the call throws.
                proxy.Close();
            }
        }

        private static void Call(Action<GalbemexUpdateServiceClient> call)
        {
            // Wraps an action returning nothing into the generic overload by returning a dummy 0.
            Call(proxy => { call(proxy); return 0; });
        }

        private class RefreshCallback : IGalbemexUpdateServiceCallback
        {
            /// <summary>
            /// TrySetResult and TrySetException make only the first callback count; any later
            /// callback is ignored.
            /// </summary>
            public readonly TaskCompletionSource<List<ApplicationComponent>> Result = new TaskCompletionSource<List<ApplicationComponent>>();

            public void UpdateComponentsCompleted(List<ApplicationComponent> list) { Result.TrySetResult(list); }
            public void ConnectToServerFailed() { Result.TrySetResult(null); }
            public void ConnectToServiceFailed() { Result.TrySetException(new CommunicationException("service not reached")); }
        }

        /// <summary>Records the download callbacks as text.</summary>
        private class Callback : IDownloadServiceCallback
        {
            /// <summary>
            /// A thread-safe queue: callbacks add from the service's threads while Until takes from
            /// the test thread in arrival order.
            /// </summary>
            private readonly BlockingCollection<string> m_events = new BlockingCollection<string>();

            /// <summary>The events up to the first that starts with the text, waiting at most 10 s for each.</summary>
            public List<string> Until(string text)
            {
                var events = new List<string>();
                string next;
                do
                {
                    // On timeout, the assertion message lists the events seen so far, to show
                    // where the sequence stopped.
                    Assert.True(m_events.TryTake(out next, TimeSpan.FromSeconds(10)), "no callback after " + string.Join(", ", events));
                    events.Add(next);
                } while (!next.StartsWith(text));
                return events;
            }

            public void ConnectToServerFailed() { m_events.Add("server failed"); }
            public void ComponentDownloadStarted(ApplicationComponent c, bool automatic) { m_events.Add("started " + c.Id); }
            public void ComponentDownloadProgress(ApplicationComponent c, int percent, bool automatic) { m_events.Add("progress " + c.Id + " " + percent); }
            public void ComponentDownloadCompleted(ApplicationComponent c, string path, bool automatic, bool install)
            {
                // The path is recorded with optional " automatic" and " install" suffixes, so a
                // test can check the destination and both flags on one line.
                m_events.Add("completed " + c.Id + " " + path + (automatic ? " automatic" : "") + (install ? " install" : ""));
            }
            public void ComponentInstallCompleted(ApplicationComponent c) { m_events.Add("installed " + c.Id); }
            public void ComponentDownloadError(ApplicationComponent c, string message, bool automatic) { m_events.Add("error " + c.Id + " " + message); }
            public void CloseApplication() { m_events.Add("close"); }
        }
    }
}
