/*
 * Runs the Installer against a two-line shell script instead of a real installer program, then
 * checks which events the Installer raises and in what order. The script writes a ".done" marker
 * beside the package and exits with the number stored in the package file, so each test picks
 * success or failure through Package. NewInstaller records each event name in m_events in the
 * order it arrives and keeps the failure arguments. The constructor resets AppConfig's installer
 * settings because the program test points them at a missing file.
 */
using System.Collections.Generic;
using System.IO;
using Galbemex.Core;
using Galbemex.Services.GalbemexUpdate.Access.InstallerTools;
using Galbemex.Services.GalbemexUpdate.Lib.EventArgs;
using Xunit;

namespace Tests.UpdateLib
{
    /// <summary>The installer program is a shell script that ends with the code written in the package.</summary>
    [Collection(AppConfigCollection.Name)]
    public class InstallerTests
    {
        private readonly string m_folder = TestData.NewTempFolder();
        private readonly List<string> m_events = new List<string>();
        private ReleaseErrorEventArgs m_failure;

        public InstallerTests()
        {
            string script = Path.Combine(m_folder, "install.sh");
            // The first argument is the package path; `cat "$1"` reads the exit code that Package
            // wrote there.
            File.WriteAllText(script, "echo installed > \"$1.done\"\nexit $(cat \"$1\")\n");
            AppConfig.InstallerProgram = "/bin/sh";
            // {0} is filled with the package path; the path is quoted so that spaces in the
            // temporary folder path don't split it.
            AppConfig.InstallerArguments = "\"" + script + "\" \"{0}\"";
        }

        private Installer NewInstaller()
        {
            var installer = new Installer();
            installer.PackageInitializationFinished += (s, e) => m_events.Add("initialized");
            installer.PackageInstalationFinished += (s, e) => m_events.Add("finished");
            installer.InstalationFailed += (s, e) => { m_events.Add("failed"); m_failure = e; };
            installer.CloseApplicationEvent += (s, e) => m_events.Add("close");
            return installer;
        }

        private string Package(string exitCode)
        {
            // Every package in a test has the same name, so calling Package again overwrites the
            // previous exit code.
            string path = Path.Combine(m_folder, "2.msi");
            File.WriteAllText(path, exitCode);
            return path;
        }

        [Fact]
        public void ASuccessfulInstallerReportsInitializationAndFinish()
        {
            string package = Package("0");

            NewInstaller().StartInstall(package, TestData.Component(5, 1, 10));

            Assert.Equal(new[] { "initialized", "finished" }, m_events);
            // The marker file shows that the script actually ran, with the package path as its
            // argument.
            Assert.True(File.Exists(package + ".done"));
        }

        [Fact]
        public void AFailingInstallerReportsTheFailureWithComponentAndRelease()
        {
            var component = TestData.Component(5, 1, 10);

            NewInstaller().StartInstall(Package("3"), component);

            Assert.Equal(new[] { "initialized", "failed" }, m_events);
            Assert.Same(component, m_failure.Component);
            Assert.Same(component.LatestRelease, m_failure.Release);
            // For package content "3", the script exits with 3 and the failure message includes
            // that code.
            Assert.Contains("code 3", m_failure.GetException().Message);
        }

        [Fact]
        public void AMissingInstallerProgramReportsAFailure()
        {
            AppConfig.InstallerProgram = Path.Combine(m_folder, "missing-installer");

            NewInstaller().StartInstall(Package("0"), TestData.Component(5, 1, 10));

            // When the program can't be started, "initialized" is never raised, so the failure is
            // the only event.
            Assert.Equal(new[] { "failed" }, m_events);
        }

        [Fact]
        public void InstallingTheUpdateClientItselfClosesTheApplication()
        {
            var component = TestData.Component(5, 1, 10);
            // The upgrade code is the configured one in lower case with its braces removed. Given
            // that code, the installer raises close where a normal install raises finished.
            component.UpgradeCode = AppConfig.GalbemexUpdateUpgradeCode.ToLowerInvariant().Trim('{', '}');

            NewInstaller().StartInstall(Package("0"), component);

            Assert.Equal(new[] { "initialized", "close" }, m_events);
        }
    }
}
