using System;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterDownload
{
    /// <summary>
    /// Child view in the updates treeview. Represents components in applications in the treeview
    /// </summary>
    public interface IInstalledComponentView
    {
        /// <summary>
        /// Gets / Sets component UI checked value
        /// </summary>
        bool ComponentChecked { get; set; }

        /// <summary>
        /// Sets component UI name value
        /// </summary>
        string ComponentName { set; }

        /// <summary>
        /// Method to Show or hide UI download progress. if automatic action is true, shows Automatic action progress, if false shows normal download progress
        /// </summary>
        /// <param name="show">Show progress if true, hides if false</param>
        /// <param name="isAutomaticAction">if true show automatic action progress acording to UI specs</param>
        void ShowDownloadProgress(bool show, bool isAutomaticAction);

        /// <summary>
        /// Method to Show or hide UI download progress
        /// </summary>
        /// <param name="show">Show progress if true, hides if false</param>
        void ShowDownloadProgress(bool show);

        /// <summary>
        /// Sets UI progressbar value.
        /// </summary>
        double ProgressbarValue { set;}

        /// <summary>
        /// Triggers event back to presenter
        /// </summary>
        event EventHandler CancelDownload;

        /// <summary>
        /// Triggers event back to presenter
        /// </summary>
        event EventHandler ComponentCheckedChanged;

        /// <summary>
        /// Raised when the user toggles the details display for this component.
        /// </summary>
        event EventHandler ShowInfoCheckedChanged;

        /// <summary>
        /// Method to Show or hide progress. ! this is a soccasional progress (nitificaction) shown while installing or checking for updates.
        /// </summary>
        /// <param name="show">Show progress if true, hides if false</param>
        void ShowPackageInitialization(bool show);
    }
}
