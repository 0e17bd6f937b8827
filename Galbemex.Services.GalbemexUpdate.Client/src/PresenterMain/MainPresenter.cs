/*
 * Connects the updater's main window with its download and settings presenters. View events (start
 * download, install, empty cache, reset settings, show, hide, close) are passed to those
 * presenters or handled by the view itself. Presenter events and model refreshes update which
 * action buttons are enabled, set the notify icon state and tooltip, and raise popup
 * notifications. The only state outside the injected objects is a one-time subscription flag. The
 * constructor wires all events before it computes the initial button and icon state. Model
 * refreshes may arrive off the UI thread, so their icon updates are run on the view's dispatcher.
 */
using System;
using System.Windows.Threading;
using Galbemex.Core.Diagnostics.Log;
using Galbemex.Services.GalbemexUpdate.Client.Models;
using Galbemex.Services.GalbemexUpdate.Client.PresenterDownload;
using Galbemex.Services.GalbemexUpdate.Client.PresenterSettings;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Services.GalbemexUpdate.Lib.EventArgs;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterMain
{
    public class MainPresenter
    {
        #region Members

        private readonly IMainView m_view;
        private readonly DownloadPresenter m_downloadPresenter;
        private readonly SettingsPresenter m_settingsPresenter;
        private readonly TaskBarIconContextMenuFactory m_taskbarContextMenu;
        private readonly IUpdatesModel m_model;
        /// <summary>
        /// Set on the first model refresh so the new-updates popup handler is attached to the
        /// download presenter exactly once; without it every refresh would add another handler and
        /// each new update would show repeated popups.
        /// </summary>
        private bool m_isSubscribedToNewUpdates;
        private Logger m_log = LogManager.GetLogger("GalbemexUpdate");

        #endregion

        public MainPresenter(IUpdatesModel model, IMainView view, DownloadPresenter downloadPresenter, SettingsPresenter settingsPresenter)
        {
            m_view = view;
            m_model = model;
            m_downloadPresenter = downloadPresenter;
            m_settingsPresenter = settingsPresenter;

            // Handlers are attached before the initial button and icon state is computed, so the
            // later calls only need to run once here.
            AttachToEvents();
            UpdateActionButtonsEnableState();
            UpdateTaskbarIcon();
            // The context menu is built on the view after the icon is set;
            // Translator_LanguageChangedEvent later retranslates this same instance.
            m_taskbarContextMenu = new TaskBarIconContextMenuFactory();
            m_taskbarContextMenu.CreateTaskBarIconContextMenu(m_view);
        }

        /// <summary>
        /// Passes straight through to Utils.IsAdmin; it is static, so it can be read without a
        /// presenter instance.
        /// </summary>
        public static bool IsAdmin
        {
            get { return Utils.IsAdmin; }
        }



        #region Methods

        private void AttachToEvents()
        {
            m_view.TabSelectionChangeEvent += m_view_TabSelectionChangeEvent;
            m_view.StartInstallationEvent += m_view_StartInstallationEvent;
            m_view.StartDownloadEvent += m_view_StartDownloadEvent;
            m_view.EmptyDownloadFolderEvent += m_view_EmptyDownloadFolderEvent;
            m_view.ResetSettingsEvent += m_view_ResetSettingsEvent;
            m_view.ShowEvent += m_view_ShowEvent;
            m_view.HideEvent += m_view_HideEvent;
            m_view.CloseAppEvent += m_view_CloseAppEvent;

            m_downloadPresenter.ComponentCheckedChanged += m_downloadPresenter_ComponentCheckedChanged;
            m_downloadPresenter.DownloadsStartedEvent += m_downloadPresenter_DownloadsStartedEvent;
            m_downloadPresenter.JobCompletedEvent += m_downloadPresenter_JobCompletedEvent;

            Translator.Instance.LanguageChangedEvent += Translator_LanguageChangedEvent;
            // Refresh is the one handler here that checks for a call from another thread and moves
            // its work onto the UI dispatcher.
            m_model.UpdatesRefreshCompleted+=Refresh;
        }



        private void Refresh(object sender, UpdatesRefreshCompletedEventArgs e)
        {
            // Subscribing only after the first refresh completes means component-update events
            // raised by the download presenter before then produce no new-updates popup.
            if (!m_isSubscribedToNewUpdates)
            {
                m_isSubscribedToNewUpdates = true;
                m_downloadPresenter.NewComponentUpdateEvent += NotifyUserInCaseNewUpdatesJustAppeared;
            }

            try
            {
                // CheckAccess is true only on the dispatcher's own thread; elsewhere Invoke runs
                // UpdateTaskbarIcon synchronously on the UI thread and blocks the caller until it
                // returns.
                if (m_view.UiDispacher.CheckAccess())
                {
                    UpdateTaskbarIcon();
                }
                else
                {
                    m_view.UiDispacher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        UpdateTaskbarIcon();
                    }));
                }
            }
            catch (Exception exc)
            {
                // Exceptions from the icon update, including those surfacing through Invoke, are
                // logged and swallowed, so they do not propagate back into the model's refresh
                // event.
                m_log.Error("Error in refreshing updates", exc);
            }
        }

        void NotifyUserInCaseNewUpdatesJustAppeared(object sender, EventArgs eventArgs)
        {
            m_view.NotificationPopupText(
                    Translator.Instance.TranslateText("VRI:NotificationPopup_NewUpdatesTitle"),
                    Translator.Instance.TranslateText("VRI:NotificationPopup_NewUpdatesMsg"));
        }



        void Translator_LanguageChangedEvent(object sender, EventArgs e)
        {
            UpdateTaskbarIcon();
            m_taskbarContextMenu.TranslateContextMenu();
        }

        void m_view_CloseAppEvent(object sender, EventArgs e)
        {
            m_view.ExitApplication();
        }

        void m_view_HideEvent(object sender, EventArgs e)
        {
            // Before the window is hidden, a popup tells the user the application is still
            // running, since hiding only calls ShowUI(false) and does not exit.
            m_view.NotificationPopupText(
                Translator.Instance.TranslateText("VRI:NotificationPopup_StillRuningTitle"),
                Translator.Instance.TranslateText("VRI:NotificationPopup_StillRuningMsg"));
            m_view.ShowUI(false);
        }

        void m_view_ShowEvent(object sender, EventArgs e)
        {
            m_view.ShowUI(true);
        }

        void m_downloadPresenter_ComponentCheckedChanged(object sender, EventArgs e)
        {
            UpdateActionButtonsEnableState();
        }

        void m_downloadPresenter_DownloadsStartedEvent(object sender, EventArgs e)
        {
            UpdateActionButtonsEnableState();
            UpdateTaskbarIcon();
        }

        void m_downloadPresenter_JobCompletedEvent(object sender, EventArgs args)
        {
            UpdateActionButtonsEnableState();
            UpdateTaskbarIcon();
            // The type test and the null-component check guard the cast below; any other EventArgs
            // only refresh the buttons and icon, with no popup.
            if (args != null && args is ActionCompletedEventArgs && ((ActionCompletedEventArgs)args).Component != null)
            {
                var actionCompletedEventArgs = args as ActionCompletedEventArgs;
                // Show notification:
                string titleMessageId = null;
                string textId = null;
                // For any action other than Download or Installation, both ids stay null and are
                // passed to TranslateText as they are.
                switch (actionCompletedEventArgs.Action)
                {
                    case ActionType.Download:
                        titleMessageId = "VRI:Notification_TitleDownloadFinished";
                        textId = "VRI:Notification_DownloadFinished";
                        break;
                    case ActionType.Installation:
                        titleMessageId = "VRI:Notification_TitleInstallFinished";
                        textId = "VRI:Notification_InstallFinished";
                        break;
                }
                // Example: after a download of a component named "Viewer", the popup text is the
                // translated download-finished message, a space, then "Viewer".
                m_view.NotificationPopupText(
                    Translator.Instance.TranslateText(titleMessageId),
                    string.Format("{0} {1}",
                                  Translator.Instance.TranslateText(textId),
                                  actionCompletedEventArgs.Component.Name));
            }
        }

        void m_view_StartInstallationEvent(object sender, EventArgs e)
        {
            m_downloadPresenter.StartInstalling();
        }

        void m_view_StartDownloadEvent(object sender, EventArgs e)
        {
            m_downloadPresenter.StartDownloading();
        }

        void m_view_ResetSettingsEvent(object sender, EventArgs e)
        {
            m_settingsPresenter.ResetSettingsToDefault();
        }

        void m_view_TabSelectionChangeEvent(object sender, EventArgs e)
        {
            // These locals are never changed. As a result, the all-components checkbox on the
            // download tab and the empty-cache button on the settings tab are always hidden.
            bool isAllComponentsVisible = false;
            bool isEmptyCacheButtonVisible = false; 

            // Leaving the update log tab clears the full-log checkbox, so that tab always reopens
            // with the checkbox unchecked.
            if (!m_view.IsUpdateLogTab)
            {
                m_view.UncheckShowFullLog();
            }

            if (m_view.IsDownloadTab)
            {
                m_view.ShowInstallButton(true);
                m_view.ShowDownloadButton(true);
                m_view.ShowEmptyCacheButton(false);
                m_view.ShowRestoreDefaultButton(false);
                m_view.ShowAllComponentsChechbox(isAllComponentsVisible);
                m_view.ShowFullLogCheckBox(false);
                m_view.ShowErrorLogCheckBox(false);
                m_view.ShowCheckUpdatesButton(true);


            }
            else if (m_view.IsUpdateLogTab)
            {
                m_view.ShowInstallButton(false);
                m_view.ShowDownloadButton(false);
                m_view.ShowCheckUpdatesButton(false);
                m_view.ShowEmptyCacheButton(false);
                m_view.ShowRestoreDefaultButton(false);
                m_view.ShowAllComponentsChechbox(false);
                m_view.ShowFullLogCheckBox(true);
                m_view.ShowErrorLogCheckBox(true);

            }
            else
            {
                if (m_view.IsSettingsTab)
                {
                    m_view.ShowInstallButton(false);
                    m_view.ShowDownloadButton(false);
                    m_view.ShowCheckUpdatesButton(false);
                    m_view.ShowEmptyCacheButton(isEmptyCacheButtonVisible);
                    m_view.ShowRestoreDefaultButton(true);
                    m_view.ShowAllComponentsChechbox(false);
                    m_view.ShowFullLogCheckBox(false);
                    m_view.ShowErrorLogCheckBox(false);

                }
                else
                {
                    // For a tab that is none of download, log or settings, only these four buttons
                    // are hidden. The check-updates button and the checkboxes keep whatever
                    // visibility the previously selected tab gave them.
                    m_view.ShowInstallButton(false);
                    m_view.ShowDownloadButton(false);
                    m_view.ShowEmptyCacheButton(false);
                    m_view.ShowRestoreDefaultButton(false);
                }

            }
        }

        void m_view_EmptyDownloadFolderEvent(object sender, EventArgs e)
        {
            m_downloadPresenter.EmptyDownloadFolder();
        }



        /// <summary>
        /// Install and download are both enabled by IsReadyForInstallation. Emptying the cache and
        /// restoring defaults are enabled only while no download is in progress. This runs on
        /// construction and on every checked-change, download-start and job-completed event.
        /// </summary>
        private void UpdateActionButtonsEnableState()
        {
            bool isDownloading = m_downloadPresenter.IsDownloading();
            bool hasSomethingToInstall = m_downloadPresenter.IsReadyForInstallation();
            m_view.EnableInstallButton(hasSomethingToInstall);
            m_view.EnableDownloadButton(hasSomethingToInstall);
            m_view.EnableEmptyCacheButton(!isDownloading);
            m_view.EnableRestoreDefaultButton(!isDownloading);
        }

        /// <summary>
        /// Checks run in priority order: an active download beats available updates, which beat up
        /// to date. For example, while downloading with other updates still pending, the icon shows
        /// Downloading. The tooltip is translated on every call, which is why a language change
        /// calls this again.
        /// </summary>
        private void UpdateTaskbarIcon()
        {
            if (m_downloadPresenter.IsDownloading())
            {
                m_view.IconState = NotifyIconState.Downloading;
                m_view.NotificationTooltipText = Translator.Instance.TranslateText("VRI:Notification_Downloading");
            }
            else if (m_downloadPresenter.HasAnyVisibleComponentAvailableDownloads())
            {
                m_view.IconState = NotifyIconState.NewUpdates;
                m_view.NotificationTooltipText = Translator.Instance.TranslateText("VRI:Notification_NewUpdates");
            }
            else
            {
                m_view.IconState = NotifyIconState.Default;
                m_view.NotificationTooltipText = Translator.Instance.TranslateText("VRI:Notification_IsUpToDate");
            }
        }

        #endregion


    }
}
