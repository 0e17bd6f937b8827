/*
 * Checks that the update log database returns only the updates and errors logged after a given
 * moment. The constructor points AppConfig.LogDatabasePath at a file in a new temporary folder, so
 * each test starts with an empty log. The collection attribute runs this class one test at a time
 * with the other classes that change AppConfig.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Galbemex.Core;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils;
using Galbemex.Services.GalbemexUpdate.Lib;
using Xunit;

namespace Tests.UpdateLib
{
    [Collection(AppConfigCollection.Name)]
    public class DBOperationsTests
    {
        public DBOperationsTests()
        {
            AppConfig.LogDatabasePath = Path.Combine(TestData.NewTempFolder(), "UpdateLog.db");
        }

        [Fact]
        public void OnlyEntriesLoggedAfterTheDateAreRead()
        {
            var component = TestData.Component(7, 1, 10);
            DBOperations.Instance.AddUpdate(component, "Download");
            DBOperations.Instance.AddError(ErrorType.ChangeSettingsFailed, "old", Severity.Warning, component, component.LatestRelease);
            // The pauses on both sides of `after` keep each entry's timestamp clearly before or
            // after it, even with a coarse clock.
            Thread.Sleep(20);
            DateTime after = DateTime.Now;
            Thread.Sleep(20);
            DBOperations.Instance.AddUpdate(component, ActionType.Installation.ToString());
            DBOperations.Instance.AddError(ErrorType.InstalationFailed, "exit code 1603", Severity.Error, component, null);

            // DateTime.MinValue is earlier than every entry, so both updates come back.
            Assert.Equal(2, DBOperations.Instance.GetUpdates(DateTime.MinValue).Count);
            var update = DBOperations.Instance.GetUpdates(after).Single();
            Assert.Equal("Installation", update.Type);
            // The component name and the version "2.0" both come from TestData.Component, whose
            // latest release is version 2.0.
            Assert.Equal("Component 7", update.Component);
            Assert.Equal("2.0", update.Version);
            Assert.True(update.Date > after);

            var error = DBOperations.Instance.GetErrors(after).Single();
            Assert.Equal("InstalationFailed", error.Type);
            Assert.Equal("exit code 1603", error.Details);
            // Asking with the error's own date gives nothing, so an entry logged at exactly that
            // moment is excluded.
            Assert.Empty(DBOperations.Instance.GetErrors(error.Date));
        }
    }
}
