using System;

namespace Galbemex.Services.GalbemexUpdate.WPFLibrary.LanguageSelectionCombo.Interfaces
{
    /// <summary>
    /// The language the user picked, as listed in AvailableLanguages (for example "de" or "en-us").
    /// </summary>
    public class LanguageEventArgs : EventArgs
    {
        public LanguageEventArgs(string languageCode)
        {
            LanguageCode = languageCode;
        }

        public string LanguageCode { get; private set; }
    }
}
