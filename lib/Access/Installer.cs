using System;
using System.Diagnostics;
using Galbemex.Core;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Services.GalbemexUpdate.Lib.EventArgs;

namespace Galbemex.Services.GalbemexUpdate.Access.InstallerTools
{
    public interface IInstaller
    {
        /// <summary>The installer program has started on the package.</summary>
        event EventHandler PackageInitializationFinished;
        /// <summary>The installer program ended successfully.</summary>
        event EventHandler PackageInstalationFinished;
        event EventHandler<ReleaseErrorEventArgs> InstalationFailed;
        /// <summary>The package replaces the running update client, which has to close.</summary>
        event EventHandler<CloseApplicationEventArgs> CloseApplicationEvent;

        void StartInstall(string packagePath, IApplicationComponent component);
    }

    /// <summary>
    /// Installs a package with the configured installer program (msiexec by default).
    /// </summary>
    public class Installer : IInstaller
    {
        public event EventHandler PackageInitializationFinished;
        public event EventHandler PackageInstalationFinished;
        public event EventHandler<ReleaseErrorEventArgs> InstalationFailed;
        public event EventHandler<CloseApplicationEventArgs> CloseApplicationEvent;

        /// <summary>
        /// Runs the installer program and waits for it, except for the update client's own package:
        /// then the client is told to close so that the package can replace it.
        /// </summary>
        public void StartInstall(string packagePath, IApplicationComponent component)
        {
            Process process;
            try
            {
                var startInfo = new ProcessStartInfo(AppConfig.InstallerProgram, string.Format(AppConfig.InstallerArguments, packagePath))
                {
                    UseShellExecute = false
                };
                process = Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                RaiseFailed(component, ex);
                return;
            }

            using (process)
            {
                Raise(PackageInitializationFinished, System.EventArgs.Empty);
                if (Utils.IsGalbemexUpdate(component.UpgradeCode))
                {
                    var close = CloseApplicationEvent;
                    if (close != null)
                    {
                        close(this, new CloseApplicationEventArgs());
                    }
                    return;
                }

                process.WaitForExit();
                // 3010: installed, a restart is needed.
                if (process.ExitCode == 0 || process.ExitCode == 3010)
                {
                    Raise(PackageInstalationFinished, System.EventArgs.Empty);
                }
                else
                {
                    RaiseFailed(component, new InvalidOperationException(string.Format(
                        "Installing {0} failed: the installer ended with code {1}", packagePath, process.ExitCode)));
                }
            }
        }

        private void RaiseFailed(IApplicationComponent component, Exception exception)
        {
            var failed = InstalationFailed;
            if (failed != null)
            {
                failed(this, new ReleaseErrorEventArgs(component, component.LatestRelease, exception));
            }
        }

        private void Raise(EventHandler handler, System.EventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
