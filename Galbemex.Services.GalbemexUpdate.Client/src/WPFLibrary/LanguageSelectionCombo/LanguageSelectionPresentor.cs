using System;
using System.Collections.Generic;
using Galbemex.Services.GalbemexUpdate.WPFLibrary.LanguageSelectionCombo.Interfaces;

namespace Galbemex.Services.GalbemexUpdate.WPFLibrary.LanguageSelectionCombo
{
    /// <summary>
    /// Holds the languages the title bar's combo offers and tells listeners which one the user picks.
    /// </summary>
    public class LanguageSelectionPresentor
    {
        private static readonly LanguageSelectionPresentor s_instance = new LanguageSelectionPresentor();
        private IList<string> m_availableLanguages = new List<string>();

        public static LanguageSelectionPresentor Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Shown as selected; set it before AvailableLanguages.
        /// </summary>
        public string DefaultLanguage { get; set; }

        /// <summary>
        /// Setting the list makes the control show it.
        /// </summary>
        public IList<string> AvailableLanguages
        {
            get { return m_availableLanguages; }
            set
            {
                m_availableLanguages = value;
                if (LanguagesSet != null)
                    LanguagesSet(this, EventArgs.Empty);
            }
        }

        public event EventHandler<LanguageEventArgs> LanguageChanged;

        internal event EventHandler LanguagesSet;

        internal void SelectLanguage(string languageCode)
        {
            if (LanguageChanged != null)
                LanguageChanged(this, new LanguageEventArgs(languageCode));
        }
    }
}
