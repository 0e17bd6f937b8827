/*
 * Checks the extension methods that filter, group and pick component download states, and the rule
 * for when a component waits for an automatic download or install. States builds three components
 * whose installed release, compared with latest release 2 from TestData, gives one with an update
 * available, one up to date and one not installed. The cases then check which of them each
 * visibility mode keeps, how they group by application, and which are marked for download.
 */
using System.Collections.Generic;
using System.Linq;
using Galbemex.Services.GalbemexUpdate.Lib;
using Xunit;

namespace Tests.UpdateLib
{
    public class ComponentsTests
    {
        private static List<IComponentDownloadState> States()
        {
            // Component 2 belongs to applications 10 and 20, so application 20 contains one
            // installed, up-to-date component, and application 30 contains only the uninstalled
            // component 3.
            return new List<IComponentDownloadState>
            {
                new ComponentDownloadState(TestData.Component(1, 1, 10)),      // installed, update available
                new ComponentDownloadState(TestData.Component(2, 2, 10, 20)),  // installed, up to date
                new ComponentDownloadState(TestData.Component(3, null, 30))    // not installed
            };
        }

        [Theory]
        [InlineData(ComponentVisibilityMode.UpdatesOnly, new long[] { 1 })]
        [InlineData(ComponentVisibilityMode.InstalledAndInstalled, new long[] { 1, 2 })]
        [InlineData(ComponentVisibilityMode.ShowAll, new long[] { 1, 2, 3 })]
        public void FilterVisibleComponentsKeepsWhatTheModeShows(ComponentVisibilityMode mode, long[] expectedIds)
        {
            // The ids must match in content and in order, so the filter has to keep the input
            // order.
            Assert.Equal(expectedIds, States().FilterVisibleComponents(mode).Select(c => c.InstalledComponent.Id));
        }

        [Fact]
        public void ComponentsAreGroupedByApplication()
        {
            var states = States();

            // Applications are listed once each, in the order they first appear: 10 from component
            // 1, 20 from component 2, 30 from component 3.
            Assert.Equal(new long[] { 10, 20, 30 }, states.GetApplications().Select(a => a.Id));
            Assert.Equal(new long[] { 1, 2 }, states.GetComponentsForApplication(10).Select(c => c.InstalledComponent.Id));
            Assert.Single(states.GetComponentsForApplication(30));
            // With true, component 3 is left out; it is the only component that isn't installed,
            // so application 30 has nothing left.
            Assert.Empty(states.GetComponentsForApplication(30, true));
        }

        [Fact]
        public void OnlyMarkedComponentsAreSentForDownload()
        {
            var states = States();
            // Only the third state is marked, so a component that is installed or has an update
            // still isn't picked unless it is marked.
            states[2].MarkedForDownload = true;

            // Same means the method returns the state's own ApplicationComponent instance, not a
            // copy.
            Assert.Same(states[2].InstalledComponent, states.GetComponentsMarkedForDownload().Single());
        }

        /// <summary>
        /// Release 1 against latest release 2 waits under either automatic mode, whether or not the
        /// application is installed. TurnOff and an up-to-date release never wait. A component that
        /// isn't installed waits only when its application is installed.
        /// </summary>
        [Theory]
        [InlineData(DownloadMode.AutoInstall, 1L, false, true)]
        [InlineData(DownloadMode.AutoDownload, 1L, false, true)]
        [InlineData(DownloadMode.TurnOff, 1L, true, false)]
        [InlineData(DownloadMode.AutoInstall, 2L, true, false)]     // up to date
        [InlineData(DownloadMode.AutoInstall, null, true, true)]    // new component of an installed application
        [InlineData(DownloadMode.AutoInstall, null, false, false)]
        public void WaitingForAutomaticAction(DownloadMode mode, long? installedReleaseId, bool isApplicationInstalled, bool expected)
        {
            var state = new ComponentDownloadState(TestData.Component(1, installedReleaseId, 10))
            {
                DownloadSettings = new ComponentDownloadSettings(mode, IntervalResolution.Daily, null)
            };

            Assert.Equal(expected, state.IsWaitingForAutomaticAction(isApplicationInstalled));
        }

        [Fact]
        public void WithoutDownloadSettingsNothingWaits()
        {
            // With DownloadSettings unset, nothing waits, even when the application is installed
            // and an update is available.
            Assert.False(new ComponentDownloadState(TestData.Component(1, 1, 10)).IsWaitingForAutomaticAction(true));
        }
    }
}
