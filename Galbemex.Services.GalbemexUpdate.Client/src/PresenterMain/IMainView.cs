using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterMain
{

    /// <summary>
    /// Selects which tray icon the main view shows.
    /// </summary>
    public enum NotifyIconState
    {
        Default,
        NewUpdates,
        Downloading
    }

    /// <summary>
    /// Main window and tray view: button states, tab queries, notifications, and window lifetime
    /// events.
    /// </summary>
    public interface IMainView
    {

        #region Methods
        /// <summary>
        /// Controls UI buttons enable state
        /// </summary>
        /// <param name="enable"></param>
        void EnableInstallButton(bool enable);
        /// <summary>
        /// Controls UI buttons enable state
        /// </summary>
        void EnableDownloadButton(bool enable);
        /// <summary>
        /// Controls UI buttons enable state
        /// </summary>
        void EnableEmptyCacheButton(bool enable);
        /// <summary>
        /// Controls UI buttons enable state
        /// </summary>
        void EnableRestoreDefaultButton(bool enable);

        /// <summary>
        /// Controls UI buttons visibliity
        /// </summary>
        void ShowInstallButton(bool show);
        /// <summary>
        /// Controls UI buttons visibliity
        /// </summary>
        void ShowDownloadButton(bool show);

        /// <summary>
        /// Shows or hides the check-for-updates button.
        /// </summary>
        void ShowCheckUpdatesButton(bool show);
        /// <summary>
        /// Controls UI buttons visibliity
        /// </summary>
        void ShowEmptyCacheButton(bool show);
        /// <summary>
        /// Controls UI buttons visibliity
        /// </summary>
        void ShowRestoreDefaultButton(bool show);

        /// <summary>
        /// Shows or hides the checkbox that switches between all components and installed ones
        /// only.
        /// </summary>
        void ShowAllComponentsChechbox(bool show);

        /// <summary>
        /// Shows or hides the full-log checkbox.
        /// </summary>
        void ShowFullLogCheckBox(bool show);

        /// <summary>
        /// Shows or hides the error-log checkbox.
        /// </summary>
        void ShowErrorLogCheckBox(bool show);
        /// <summary>
        /// Controls UI visibility
        /// </summary>
        void ShowUI(bool show);

        /// <summary>
        /// Closes the application.
        /// </summary>
        void ExitApplication();

        #endregion

        #region UI Properties

        /// <summary>
        /// Write-only; the view switches the tray icon to match the state.
        /// </summary>
        NotifyIconState IconState { set; }

        string NotificationTooltipText { set; }

        /// <summary>
        /// Current state of the show-all-components checkbox.
        /// </summary>
        bool ShowAllComponents { get; }

        /// <summary>
        /// True while the download tab is the one selected.
        /// </summary>
        bool IsDownloadTab { get; }

        bool IsSettingsTab { get; }

        bool IsUpdateLogTab { get; }

        /// <summary>
        /// Context menu attached to the tray icon.
        /// </summary>
        ContextMenu NotifyIconContextMenu { set; }

        /// <summary>
        /// Dispatcher of the UI thread, used to marshal calls from background threads.
        /// </summary>
        Dispatcher UiDispacher { get; }

        /// <summary>
        /// Shows a tray pop-up with the given title and text.
        /// </summary>
        void NotificationPopupText(string title, string text);


        #endregion

        #region Events

        event EventHandler StartInstallationEvent;

        event EventHandler StartDownloadEvent;

        event EventHandler ResetSettingsEvent;

        event EventHandler EmptyDownloadFolderEvent;

        event EventHandler TabSelectionChangeEvent;

        event EventHandler HideEvent;

        event EventHandler ShowEvent;

        event EventHandler CloseAppEvent;

        #endregion

        /// <summary>
        /// Matches the RoutedEventHandler signature so it can be wired straight to WPF controls;
        /// raises ShowEvent.
        /// </summary>
        void RaiseShowEvent(object sender, RoutedEventArgs e);

        void RaiseHideEvent(object sender, RoutedEventArgs e);

        void RaiseCloseAppEvent(object sender, RoutedEventArgs e);

        /// <summary>
        /// Clears the full-log checkbox from code.
        /// </summary>
        void UncheckShowFullLog();
    }
}
