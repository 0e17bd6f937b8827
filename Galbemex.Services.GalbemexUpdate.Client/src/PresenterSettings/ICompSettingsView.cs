using System.Collections.Generic;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterSettings
{
    /// <summary>
    /// View component in the settings screen. Contains download mode for a single component
    /// </summary>
    public interface ICompSettingsView
    {
        /// <summary>
        /// Set component name into the UI human legible name
        /// </summary>
        string ComponentName { set; }

        /// <summary>
        /// Set component UI setting description/help
        /// </summary>
        string SettingsDescription { set; }
        
        /// <summary>
        /// Controls UI download mode combo enable state.
        /// </summary>
        bool IsDownloadModeEnabled { set; }

        /// <summary>
        /// Gets / sets for the current UI component download mode.
        /// </summary>
        object CurrentComponentDownloadMode { get; set; }

        /// <summary>
        /// Sets the available component download modes
        /// </summary>
        /// <param name="downloadModes">Items that are used to fill the UI Combo Box</param>
        void SetDownloadMode(IEnumerable<DownloadModeComboItem> downloadModes);

        /// <summary>
        /// Reset available download modes.
        /// </summary>
        void ResetDownloadModes();

        /// <summary>
        /// Handles <see cref="ComponentDownloadModeChanged"/> event
        /// </summary>
        event System.EventHandler ComponentDownloadModeChanged;
    }
}
