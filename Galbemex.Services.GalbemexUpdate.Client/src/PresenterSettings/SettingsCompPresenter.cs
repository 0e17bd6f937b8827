/*
 * Binds one component's download-mode combo in a settings view to the settings model. The
 * constructor sets the name and the combo's enabled state, fills the combo and the current mode
 * while its change handler is off, then attaches the combo and language handlers. When the user
 * picks a mode that differs from the component's current one, it goes to the model, and the
 * description and combo are rewritten from the component's DownloadSettings. A language change
 * reruns Refresh, which rebuilds the translated description. Detach removes both handlers, so a
 * presenter whose view was dropped stops reacting.
 */
using System;
using System.Collections.Generic;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Services.GalbemexUpdate.Lib.Exceptions;
namespace Galbemex.Services.GalbemexUpdate.Client.PresenterSettings
{
    /// <summary>
    /// Connects one component's download-mode combo to the settings model, and keeps the
    /// description text current when the language changes.
    /// </summary>
    internal class SettingsCompPresenter
    {
        private ICompSettingsView m_view;
        private IComponentDownloadState m_component;
        private ISettingsModel m_downloadModel;
        /// <summary>
        /// Null until AttachEventHandlers runs. Refresh and DetachEventHandlers unsubscribe the
        /// view event through this field, so they must use the value it holds while attached.
        /// </summary>
        private EventHandler m_componentDownloadModeChanged;
        /// <summary>
        /// Shared by all instances; the same two-item list, AutoInstall and AutoDownload, is handed
        /// to every view.
        /// </summary>
        private static List<DownloadModeComboItem> s_downloadModes;

        /// <summary>
        /// A static constructor runs once, before the first instance is created, so the shared list
        /// is built a single time.
        /// </summary>
        static SettingsCompPresenter()
        {
            SetComboModes();
        }

        public SettingsCompPresenter(ICompSettingsView view, IComponentDownloadState component, ISettingsModel downloadModel)
        {
            m_view = view;
            m_component = component;
            m_downloadModel = downloadModel;
            // Refresh fills the view without the change handler, so filling it does not send a
            // mode change to the model.
            InitializeView();
            Refresh();
            // Attaching last means the first Refresh cannot send the initial combo value to the
            // model as a user change.
            AttachEventHandlers();
        }

        private void InitializeView()
        {
            m_view.ComponentName = m_component.InstalledComponent.Name;
            // Runs only once, at construction; a mode changed later does not re-enable or disable
            // the combo.
            IsComponentGalbemexUpdate();
        }

        public ICompSettingsView View
        {
            get { return m_view; }
        }
        
        public static bool IsAdmin
        {
            get { return Utils.IsAdmin; }
        }
         
        public void Detach()
        {
            DetachEventHandlers();
        }
        
        /// <summary>
        /// The handler is wrapped in a delegate field so that Detach removes the same delegate
        /// instance it added.
        /// </summary>
        private void AttachEventHandlers()
        {
            // The field is set first, and then its current value is subscribed to the view's
            // event.
            m_componentDownloadModeChanged += m_view_ComponentDownloadModeChanged;
            m_view.ComponentDownloadModeChanged += m_componentDownloadModeChanged;
            // Translator is a singleton, so this subscription keeps the presenter referenced until
            // DetachEventHandlers removes it.
            Translator.Instance.LanguageChangedEvent += Translator_LanguageChangedEvent;
        }

        private void DetachEventHandlers()
        {
            // The view is unsubscribed while the field still holds the delegate. Clearing the
            // field first would leave it null, the view's removal would match nothing, and the
            // handler would stay on the view.
            m_view.ComponentDownloadModeChanged -= m_componentDownloadModeChanged;
            m_componentDownloadModeChanged -= m_view_ComponentDownloadModeChanged;
            Translator.Instance.LanguageChangedEvent -= Translator_LanguageChangedEvent;
        }

        private static void SetComboModes()
        {
            s_downloadModes = new List<DownloadModeComboItem>();
            s_downloadModes.Add(DownloadModeComboItem.AutoInstall);
            s_downloadModes.Add(DownloadModeComboItem.AutoDownload);
        }

        internal void Refresh()
        {
            // Setting the combo items and the current mode can raise the view's change event. With
            // the handler removed, that programmatic change does not reach the model.
            m_view.ComponentDownloadModeChanged -= m_componentDownloadModeChanged;
            // The items are set before the current mode, so the mode to select is already in the
            // combo.
            UpdateComboDownloadModes();
            UpdateDownloadSettingFile();
            m_view.ComponentDownloadModeChanged += m_componentDownloadModeChanged;
        }

        private void UpdateDownloadSettingFile()
        {
            if (m_component.DownloadSettings != null)
            {
                m_view.CurrentComponentDownloadMode = DownloadModeComboItem.GetItem(m_component.DownloadSettings.DownloadMode);
                m_view.SettingsDescription = MakeSettingsDescription(m_component.DownloadSettings);
                return;
            }
            // With no settings, the combo shows AutoInstall while the description is left as it
            // was.
            m_view.CurrentComponentDownloadMode = DownloadModeComboItem.AutoInstall;
        }

        private void IsComponentGalbemexUpdate()
        {
            // Locks the combo for this product's own update component when it is set to
            // AutoInstall. Without DownloadSettings the combo stays enabled.
            if (IsGalbemexUpdate() && m_component.DownloadSettings != null && m_component.DownloadSettings.DownloadMode == DownloadMode.AutoInstall)
            {
                m_view.IsDownloadModeEnabled = false;
            }
            else
            {
                m_view.IsDownloadModeEnabled = true;
            }
        }

        private void UpdateComboDownloadModes()
        {
            // Every view receives the same static list instance, not a copy.
            m_view.SetDownloadMode(s_downloadModes);
        }

        private bool IsGalbemexUpdate()
        {
            return Utils.IsGalbemexUpdate(m_component.InstalledComponent.UpgradeCode);
        }

        private string GetNextRunString(IComponentDownloadSettings componentDownloadSettings)
        {
            DateTime nextRunFromTrigger;
            // When GetNextRun returns false there is no next run, and a plain "-" is shown.
            if (componentDownloadSettings.GetNextRun(out nextRunFromTrigger))
            {
                // The next run always shows both date and time, unlike the last run, which goes
                // through FormatDateTime.
                return string.Format("{0} {1}", nextRunFromTrigger.ToShortDateString(), nextRunFromTrigger.ToShortTimeString());
            }
            return "-";
        }

        private string GetLastRunString(IComponentDownloadSettings componentDownloadSettings)
        {
            DateTime lastRunFromTrigger;
            if (componentDownloadSettings.GetLastRun(out lastRunFromTrigger))
            {
                return FormatDateTime(lastRunFromTrigger);
            }
            return "-";
        }

        private string GetIntervalDescription(IComponentDownloadSettings componentDownloadSettings)
        {
            // The default case covers NotSet and any other resolution value, giving the
            // Frequency_Unknown text.
            switch (componentDownloadSettings.IntervalResolution)
            {
                case IntervalResolution.Minutes:
                    return Translator.Instance.TranslateText("VRI:Frequency_Minute");
                case IntervalResolution.Hours:
                    return Translator.Instance.TranslateText("VRI:Frequency_Hour");
                case IntervalResolution.Daily:
                    return Translator.Instance.TranslateText("VRI:Frequency_Day");
                case IntervalResolution.Weekly:
                    return Translator.Instance.TranslateText("VRI:Frequency_Week");
                case IntervalResolution.Monthly:
                    return Translator.Instance.TranslateText("VRI:Frequency_Month");
                default:
                    return Translator.Instance.TranslateText("VRI:Frequency_Unknown");
            }
        }

        /// <summary>
        /// For example, a last run earlier today shows only its short time, such as "14:30" in a
        /// 24-hour culture. A run on yesterday's date shows its short date followed by that time.
        /// </summary>
        private static string FormatDateTime(DateTime date)
        {
            // Today's time shows without a date; an earlier or later day shows both date and time.
            if (date.Date != DateTime.Today)
            {
                return string.Format("{0} {1}", date.ToShortDateString(), date.ToShortTimeString());
            }
            return string.Format("{0}", date.ToShortTimeString());
        }

        private string MakeSettingsDescription(IComponentDownloadSettings componentDownloadSettings)
        {
            string description;
            switch (componentDownloadSettings.DownloadMode)
            {
                case DownloadMode.AutoInstall:
                    // Produces three lines: "<mode> - <frequency label> : <interval> ", then
                    // "<next run label>: <next>,", then "<last run label> : <last>". This
                    // AutoInstall branch and the AutoDownload branch differ only in their first
                    // translation key.
                    description = string.Format("{0} - {1} : {2} \n{3}: {4},\n{5} : {6}",
                        Translator.Instance.TranslateText("VRI:ComponentState_AutoInstall"),
                        Translator.Instance.TranslateText("VRI:UpdateFrequency"),
                        GetIntervalDescription(componentDownloadSettings),
                        Translator.Instance.TranslateText("VRI:NextRun"),
                        GetNextRunString(componentDownloadSettings),
                        Translator.Instance.TranslateText("VRI:LastRun"),
                        GetLastRunString(componentDownloadSettings));
                    break;
                case DownloadMode.AutoDownload:
                    description = string.Format("{0} - {1} : {2} \n{3}: {4},\n{5} : {6}",
                        Translator.Instance.TranslateText("VRI:ComponentState_AutoDownload"),
                        Translator.Instance.TranslateText("VRI:UpdateFrequency"),
                        GetIntervalDescription(componentDownloadSettings),
                        Translator.Instance.TranslateText("VRI:NextRun"),
                        GetNextRunString(componentDownloadSettings),
                        Translator.Instance.TranslateText("VRI:LastRun"),
                        GetLastRunString(componentDownloadSettings));
                    break;
                case DownloadMode.TurnOff:
                    // TurnOff shows only a state label, without the frequency or the run times.
                    description = Translator.Instance.TranslateText("VRI:ComponentState_TurnOff");
                    break;
                default:
                    description = Translator.Instance.TranslateText("VRI:ComponentState_Unknown");
                    break;
            }

            return description;
        }

        private void m_view_ComponentDownloadModeChanged(object sender, EventArgs e)
        {
            // The as cast yields null when nothing is selected or when the view returns another
            // type, and the change is then ignored.
            DownloadModeComboItem newDownloadModeItem = m_view.CurrentComponentDownloadMode as DownloadModeComboItem;
            if (newDownloadModeItem != null)
            {
                DownloadMode newMode = newDownloadModeItem.DownloadMode;
                // Not same download mode?
                if (m_component.DownloadSettings == null || m_component.DownloadSettings.DownloadMode != newMode)
                {
                    // NotSet is passed as the interval, leaving the choice of interval to the
                    // model.
                    m_downloadModel.ChangeDownloadModeSettings(m_component, newMode, IntervalResolution.NotSet);
                    // This expects ChangeDownloadModeSettings to leave DownloadSettings set on the
                    // component.
                    m_view.SettingsDescription = MakeSettingsDescription(m_component.DownloadSettings);
                    // This runs with the combo handler attached. If the model stored newMode, an
                    // event raised again by setting the combo finds equal modes and makes no
                    // second model call.
                    UpdateDownloadSettingFile();
                }
            }
        }

        private void Translator_LanguageChangedEvent(object sender, EventArgs e)
        {
            // Refresh re-sets the combo items and rebuilds the description with TranslateText, so
            // both show the new language's text.
            Refresh();
        }

     }
}
