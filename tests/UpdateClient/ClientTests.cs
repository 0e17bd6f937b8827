/*
 * Drives the update client's presenters against plain view objects and the Settings, DBOperations
 * and Translator singletons, checking what the views show and what ends up stored. The constructor
 * gives every test its own data folders and reloads settings, and the AppConfigCollection
 * collection keeps these tests from running in parallel with the others in it that set the same
 * static AppConfig members. Stored state is checked by calling Settings.Instance.LoadSettings
 * again and then reading GetStoredComponentDownloadSettings, so an assertion sees settings as
 * reloaded and not only as held in memory.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Galbemex.Core;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils.Entities;
using Galbemex.Services.GalbemexUpdate.Client;
using Galbemex.Services.GalbemexUpdate.Client.Models;
using Galbemex.Services.GalbemexUpdate.Client.PresenterSettings;
using Galbemex.Services.GalbemexUpdate.Client.PresentorLogs;
using Galbemex.Services.GalbemexUpdate.Lib;
using Tests.UpdateLib;
using Xunit;

namespace Tests.UpdateClient
{
    [Collection(AppConfigCollection.Name)]
    public class ClientTests
    {
        public ClientTests()
        {
            // New folders for each test, so settings written by an earlier test are not picked up
            // by LoadSettings.
            AppConfig.DataFolder = TestData.NewTempFolder();
            AppConfig.CommonDataFolder = TestData.NewTempFolder();
            Settings.Instance.LoadSettings();
            // Several assertions compare English texts and en-US date and time formats, and the
            // last test changes the culture, so it is set back here.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        /// <summary>
        /// Gives each component AutoDownload with Daily frequency; the first test expects a
        /// component with a null installed release to be left out of the settings view.
        /// </summary>
        private static IComponentDownloadState State(long id, long? installedReleaseId, long appId)
        {
            var component = TestData.Component(id, installedReleaseId, appId);
            return new ComponentDownloadState(component)
            {
                DownloadSettings = Settings.Instance.ChangeInMemoryDownloadModeSettings(id, DownloadMode.AutoDownload, IntervalResolution.Daily)
            };
        }

        [Fact]
        public void SettingsShowInstalledComponentsStoreAModeChangeAndRestoreDefaults()
        {
            var updates = new UpdatesModel();
            var view = new SettingsView();
            var presenter = new SettingsPresenter(view, new SettingsModel(updates));

            // 901 and 903 are installed in apps 90 and 91, while 902 is in app 90 with no
            // installed release, so app 90 is expected to list only 901.
            updates.Refresh(State(901, 1, 90), State(902, null, 90), State(903, 2, 91));

            Assert.Equal(new[] { "App 90", "App 91" }, view.Apps.Select(a => a.ApplicationName));
            Assert.Equal(new[] { "Component 901" }, view.Apps[0].Components.Select(c => c.ComponentName));
            CompView comp = view.Apps[0].Components[0];
            Assert.Same(DownloadModeComboItem.AutoDownload, comp.CurrentComponentDownloadMode);
            Assert.StartsWith("Downloaded automatically - Update frequency : Daily", comp.SettingsDescription);

            // Setting the combo item is expected to save at once: the reload below reads
            // AutoInstall back, and the description switches to the install wording.
            comp.CurrentComponentDownloadMode = DownloadModeComboItem.AutoInstall;
            Settings.Instance.LoadSettings();
            Assert.Equal(DownloadMode.AutoInstall, Settings.Instance.GetStoredComponentDownloadSettings(901).DownloadMode);
            Assert.StartsWith("Installed automatically", comp.SettingsDescription);

            // Reset is expected to store AutoDownload again for 901 and to move the view back to
            // the same combo item instance, which Assert.Same checks.
            presenter.ResetSettingsToDefault();
            Settings.Instance.LoadSettings();
            Assert.Equal(DownloadMode.AutoDownload, Settings.Instance.GetStoredComponentDownloadSettings(901).DownloadMode);
            Assert.Same(DownloadModeComboItem.AutoDownload, comp.CurrentComponentDownloadMode);
        }

        [Fact]
        public void LanguageSwitchKeepsATurnedOffComponentTurnedOff()
        {
            var component = TestData.Component(905, 1, 90);
            var state = new ComponentDownloadState(component)
            {
                DownloadSettings = Settings.Instance.ChangeDownloadModeSettings(component, DownloadMode.TurnOff, IntervalResolution.Daily)
            };
            // The presenter is not kept in a variable; the language event is raised right after,
            // and the stored TurnOff must come through it unchanged.
            new SettingsCompPresenter(new CompView(), state, new SettingsModel(new UpdatesModel()));

            Translator.Instance.LanguageChangedEvent(Translator.Instance, EventArgs.Empty);

            Settings.Instance.LoadSettings();
            Assert.Equal(DownloadMode.TurnOff, Settings.Instance.GetStoredComponentDownloadSettings(905).DownloadMode);
        }

        /// <summary>
        /// AutoInstall without an upgrade code stays editable, AutoInstall with this upgrade code
        /// is locked, and TurnOff with the same code is editable again, so in these rows only that
        /// code together with AutoInstall locks the mode.
        /// </summary>
        [Theory]
        [InlineData(DownloadMode.AutoInstall, null, true, "Installed automatically - Update frequency : Daily \nNext run: {0},\nLast run : {1}")]
        [InlineData(DownloadMode.AutoInstall, "{6D1E2C3A-5B47-4F0E-9A8D-3C2B1F4E7A60}", false, "Installed automatically - Update frequency : Daily \nNext run: {0},\nLast run : {1}")]
        [InlineData(DownloadMode.TurnOff, "{6D1E2C3A-5B47-4F0E-9A8D-3C2B1F4E7A60}", true, "Automatic updates are turned off")]
        public void ComponentSettingsDescribeTheModeAndLockTheClientsOwnAutoInstall(DownloadMode mode, string upgradeCode, bool enabled, string description)
        {
            // A last run today at 10:00 with Daily frequency gives a next run one day later; the
            // description shows that next run with date and time, but the last run with its time
            // only, for example 10:00 AM in en-US.
            DateTime lastRun = DateTime.Today.AddHours(10), nextRun = lastRun.AddDays(1);
            var component = TestData.Component(904, 1, 90);
            component.UpgradeCode = upgradeCode;
            var state = new ComponentDownloadState(component) { DownloadSettings = new ComponentDownloadSettings(mode, IntervalResolution.Daily, lastRun) };
            var view = new CompView();

            new SettingsCompPresenter(view, state, new SettingsModel(new UpdatesModel()));

            Assert.Equal(enabled, view.IsDownloadModeEnabled);
            Assert.Equal(string.Format(description, nextRun.ToShortDateString() + " " + nextRun.ToShortTimeString(), lastRun.ToShortTimeString()),
                view.SettingsDescription);
        }

        [Fact]
        public void ClientsOwnComponentWithoutDownloadSettingsCanBeChanged()
        {
            var component = TestData.Component(906, 1, 90);
            component.UpgradeCode = "{6D1E2C3A-5B47-4F0E-9A8D-3C2B1F4E7A60}";
            var view = new CompView();

            // No DownloadSettings at all, with the same upgrade code the locked row uses, still
            // leaves the mode editable.
            new SettingsCompPresenter(view, new ComponentDownloadState(component), new SettingsModel(new UpdatesModel()));

            Assert.True(view.IsDownloadModeEnabled);
        }

        [Fact]
        public void LogShowsNewestFirst13OrAllWithErrorsHiddenOrShownAndAddsOnlyNewEntries()
        {
            // A new database file, so only the 16 rows added below are read back.
            AppConfig.LogDatabasePath = Path.Combine(TestData.NewTempFolder(), "UpdateLog.db");
            for (int i = 1; i <= 15; i++)
            {
                DBOperations.Instance.AddUpdate(TestData.Component(i, 1, 90), "Download");
            }
            // The error is added last, so it is the newest entry and heads the list.
            DBOperations.Instance.AddError(ErrorType.InstalationFailed, "exit code 1603", Severity.Error, TestData.Component(16, 1, 90), null);
            var view = new LogsView();
            var presenter = new LogsPresentor(new LogsModel(), view);

            // Init is expected to show the 13 newest of the 16 entries, newest first.
            presenter.Init();
            Assert.Equal(13, view.Shown.Count);
            Assert.IsType<Error>(view.Shown[0]);
            Assert.Equal(view.Shown.OrderByDescending(e => e.Date), view.Shown);
            // Hiding errors drops the error from those 13, which leaves 12.
            presenter.ShowErrorLogChecked(false);
            Assert.Equal(12, view.Shown.Count);
            // The full log with errors still hidden gives the 15 updates, and showing errors
            // afterwards gives all 16.
            presenter.ShowFullLogChecked(true);
            Assert.Equal(15, view.Shown.Count);
            presenter.ShowErrorLogChecked(true);
            Assert.Equal(16, view.Shown.Count);

            DBOperations.Instance.AddUpdate(TestData.Component(17, 1, 90), "Installation");
            // CheckNewLogs is expected to bring in the row just added, giving 17 entries with
            // Component 17 on top as the newest.
            presenter.CheckNewLogs();
            Assert.Equal(17, view.Shown.Count);
            Assert.Equal("Component 17", view.Shown[0].Component);
        }

        [Theory]
        [InlineData("en-US", "Daily")]
        [InlineData("sv-SE", "Varje dag")]
        [InlineData("sv", "Varje dag")]
        public void TextsAreTranslatedForTheThreadsCulture(string culture, string text)
        {
            Translator translator = Translator.Instance;
            // The neutral "sv" culture is expected to give the same Swedish text as sv-SE.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);

            Assert.Equal(text, translator.TranslateText("VRI:Frequency_Day"));
        }
    }
}
