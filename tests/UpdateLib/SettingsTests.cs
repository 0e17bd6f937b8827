/*
 * Checks the Settings singleton: how unsaved changes to a component's download mode relate to the
 * stored ones, what happens when storing fails, and how ComponentDownloadSettings works out its
 * last and next run. Before each test, AppConfig.CommonDataFolder points at a new empty folder and
 * the settings are loaded from it, so no test sees another's stored settings. Because
 * Settings.Instance is shared by every test, these tests run one at a time in the AppConfig
 * collection.
 */
using System;
using System.IO;
using Galbemex.Core;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Services.GalbemexUpdate.Lib.EventArgs;
using Galbemex.Services.GalbemexUpdate.Lib.Exceptions;
using Xunit;

namespace Tests.UpdateLib
{
    [Collection(AppConfigCollection.Name)]
    public class SettingsTests
    {
        public SettingsTests()
        {
            AppConfig.CommonDataFolder = TestData.NewTempFolder();
            Settings.Instance.LoadSettings();
        }

        [Fact]
        public void InMemoryChangesAreStoredOnlyBySaveAllSettings()
        {
            Settings.Instance.ChangeInMemoryDownloadModeSettings(101, DownloadMode.AutoDownload, IntervalResolution.Weekly);
            // Reloading with nothing stored keeps the in-memory change: the stored entry is null,
            // yet the effective mode is still AutoDownload.
            Settings.Instance.LoadSettings();

            Assert.Null(Settings.Instance.GetStoredComponentDownloadSettings(101));
            Assert.Equal(DownloadMode.AutoDownload, Settings.Instance.GetComponentDownloadSettings(101).DownloadMode);

            Settings.Instance.SaveAllSettings();
            Settings.Instance.ChangeInMemoryDownloadModeSettings(101, DownloadMode.TurnOff, IntervalResolution.NotSet);
            // Once an entry is stored, reloading makes it the effective one: the unsaved TurnOff
            // is gone, and GetComponentDownloadSettings returns the stored instance itself.
            Settings.Instance.LoadSettings();

            var stored = Settings.Instance.GetStoredComponentDownloadSettings(101);
            Assert.Equal(DownloadMode.AutoDownload, stored.DownloadMode);
            Assert.Equal(IntervalResolution.Weekly, stored.IntervalResolution);
            Assert.Same(stored, Settings.Instance.GetComponentDownloadSettings(101));
        }

        [Fact]
        public void ChangeDownloadModeSettingsStoresAndTakesTheDefaultIntervalForNotSet()
        {
            var component = TestData.Component(102, 1, 1);

            // ChangeDownloadModeSettings stores immediately, unlike the in-memory call. NotSet
            // comes back as Daily, the DefaultIntervalResolution that TestData gives every
            // component.
            Settings.Instance.ChangeDownloadModeSettings(component, DownloadMode.AutoInstall, IntervalResolution.NotSet);
            Settings.Instance.LoadSettings();

            var stored = Settings.Instance.GetStoredComponentDownloadSettings(102);
            Assert.Equal(DownloadMode.AutoInstall, stored.DownloadMode);
            Assert.Equal(IntervalResolution.Daily, stored.IntervalResolution);
        }

        [Fact]
        public void AFailedStoreRaisesChangeSettingsFailedAndKeepsTheChangeInMemory()
        {
            string blocker = Path.Combine(TestData.NewTempFolder(), "file");
            File.WriteAllText(blocker, "");
            // The settings folder would sit beneath a file, so storing can't create it and fails.
            AppConfig.CommonDataFolder = Path.Combine(blocker, "sub");
            var component = TestData.Component(103, 1, 1);
            ReleaseErrorEventArgs failure = null;
            EventHandler<ReleaseErrorEventArgs> handler = (s, e) => failure = e;
            Settings.Instance.ChangeSettingsFailed += handler;
            try
            {
                Settings.Instance.ChangeDownloadModeSettings(component, DownloadMode.TurnOff, IntervalResolution.Hours);
            }
            finally
            {
                // The handler is removed in finally because the singleton outlives this test and
                // would otherwise keep writing to this test's variable.
                Settings.Instance.ChangeSettingsFailed -= handler;
            }

            Assert.Same(component, failure.Component);
            Assert.IsType<SettingsException>(failure.GetException());
            Assert.Null(Settings.Instance.GetStoredComponentDownloadSettings(103));
            // Although storing failed, the change still takes effect in memory.
            Assert.Equal(DownloadMode.TurnOff, Settings.Instance.GetComponentDownloadSettings(103).DownloadMode);
        }

        [Fact]
        public void NextAndLastRunFollowTheIntervalAndTheMode()
        {
            var last = new DateTime(2024, 1, 31, 10, 0, 0);
            DateTime run;

            // Without a last run time, GetLastRun returns false. Under TurnOff there is no next
            // run, even with a last run time.
            Assert.False(new ComponentDownloadSettings(DownloadMode.AutoInstall, IntervalResolution.Daily, null).GetLastRun(out run));
            Assert.False(new ComponentDownloadSettings(DownloadMode.TurnOff, IntervalResolution.Daily, last).GetNextRun(out run));
            Assert.True(new ComponentDownloadSettings(DownloadMode.AutoInstall, IntervalResolution.Weekly, last).GetNextRun(out run));
            // For Weekly, the next run is the last run plus 7 days.
            Assert.Equal(last.AddDays(7), run);
            Assert.True(new ComponentDownloadSettings(DownloadMode.AutoDownload, IntervalResolution.Monthly, last).GetLastRun(out run));
            Assert.Equal(last, run);
        }
    }
}
