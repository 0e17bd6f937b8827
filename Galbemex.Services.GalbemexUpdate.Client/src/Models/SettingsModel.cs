/*
 * Keeps the component list behind the settings screen in step with the updates model. Each
 * UpdatesRefreshCompleted from the IUpdatesModel given to the constructor replaces
 * InstalledComponents and is raised again with this model as sender. The ISettingsModel members
 * then read or write each component's DownloadSettings through the Settings singleton. Where no
 * settings are stored, they fall back to the component's default download mode and interval
 * resolution.
 */
using System;
using System.Collections.Generic;
using Galbemex.Services.GalbemexUpdate.Client.PresenterSettings;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Services.GalbemexUpdate.Lib.EventArgs;
using Galbemex.Services.GalbemexUpdate.Access;

namespace Galbemex.Services.GalbemexUpdate.Client.Models
{
    internal class SettingsModel : ISettingsModel
    {
        #region Event declarations
        public event EventHandler<UpdatesRefreshCompletedEventArgs> UpdatesRefreshCompleted;
        #endregion

        #region Constructor
        public SettingsModel(IUpdatesModel updatesModel)
        {
            // Each refresh of the given updates model flows through this handler into
            // InstalledComponents.
            updatesModel.UpdatesRefreshCompleted += updatesModel_UpdatesRefreshCompleted;
            // Starts empty, so the settings methods loop over nothing until the first refresh
            // arrives.
            InstalledComponents = new List<IComponentDownloadState>();
        }

        void updatesModel_UpdatesRefreshCompleted(object sender, UpdatesRefreshCompletedEventArgs e)
        {
            // The list is stored before the event is raised, so subscribers that call back into
            // this model already see the new components.
            this.InstalledComponents = e.Components;

            RaiseUpdatesRefreshedCompleted();
        }

        #endregion

        #region Properties

        public IEnumerable<IComponentDownloadState> InstalledComponents { get; private set; }

        #endregion

        #region ISettingsModel Members

        IList<IApplicationType> ISettingsModel.GetInstalledApplications()
        {
            return this.InstalledComponents.FilterVisibleComponents(ComponentVisibilityMode.InstalledAndInstalled).GetApplications();
        }

        /// <summary>
        /// For each component, loads the stored download settings. When none are stored (null), it
        /// builds them from the component's DefaultDownloadMode and DefaultIntervalResolution
        /// through ChangeDownloadModeSettings and keeps the result.
        /// </summary>
        void ISettingsModel.UpdateDownloadSettings()
        {
            foreach (IComponentDownloadState component in InstalledComponents)
            {
                long componentId = component.InstalledComponent.Id;
                component.DownloadSettings = Settings.Instance.GetStoredComponentDownloadSettings(componentId);

                if (component.DownloadSettings == null)
                {
                    DownloadMode mode = component.InstalledComponent.DefaultDownloadMode;
                    IntervalResolution resolution = component.InstalledComponent.DefaultIntervalResolution;
                    component.DownloadSettings = Settings.Instance.ChangeDownloadModeSettings(component.InstalledComponent,
                                                                                                      mode, resolution);
                }
            }
        }

        /// <summary>
        /// Members are explicit interface implementations, hence the cast below to reach
        /// UpdateDownloadSettings. Defaults are set in memory for every component, then saved, then
        /// UpdateDownloadSettings replaces each DownloadSettings with the stored value, so the save
        /// runs before that reload.
        /// </summary>
        void ISettingsModel.SetDefaultDownloadSettings()
        {
            foreach (IComponentDownloadState componentState in InstalledComponents)
            {
                componentState.DownloadSettings = SetDefaultDownloadSettingForComponent(componentState);
            }

            Settings.Instance.SaveAllSettings();

            ((ISettingsModel)this).UpdateDownloadSettings();
        }

        /// <summary>
        /// Returns the in-memory settings built from the component's default mode and resolution;
        /// the caller saves afterwards with SaveAllSettings.
        /// </summary>
        private static IComponentDownloadSettings SetDefaultDownloadSettingForComponent(IComponentDownloadState component)
        {
            long componentId = component.InstalledComponent.Id;
            DownloadMode mode = component.InstalledComponent.DefaultDownloadMode;
            IntervalResolution resolution = component.InstalledComponent.DefaultIntervalResolution;
            return Settings.Instance.ChangeInMemoryDownloadModeSettings(componentId, mode, resolution);
        }

        IList<IComponentDownloadState> ISettingsModel.GetInstalledComponentsForApplication(long applicationId)
        {
            return InstalledComponents.GetComponentsForApplication(applicationId, true);
        }

        void ISettingsModel.ChangeDownloadModeSettings(IComponentDownloadState component,
                                                              DownloadMode newMode, IntervalResolution resolution)
        {
            // Replaces the component's DownloadSettings with what Settings returns for the new
            // mode and resolution.
            component.DownloadSettings = Settings.Instance.ChangeDownloadModeSettings(component.InstalledComponent,
                                                                                              newMode, resolution);
        }

        #endregion

        private void RaiseUpdatesRefreshedCompleted()
        {
            // Skips raising when nobody subscribed; the args carry the current
            // InstalledComponents.
            if (UpdatesRefreshCompleted != null)
                UpdatesRefreshCompleted(this, new UpdatesRefreshCompletedEventArgs(this.InstalledComponents));
        }
    }
}
