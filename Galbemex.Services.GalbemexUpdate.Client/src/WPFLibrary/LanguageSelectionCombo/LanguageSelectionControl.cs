using System;
using System.Linq;
using System.Windows.Controls;

namespace Galbemex.Services.GalbemexUpdate.WPFLibrary.LanguageSelectionCombo
{
    /// <summary>
    /// The title bar's combo of LanguageSelectionPresentor.AvailableLanguages; picking one raises
    /// LanguageChanged, filling it does not.
    /// </summary>
    public class LanguageSelectionControl : ComboBox
    {
        private bool m_filling;

        public LanguageSelectionControl()
        {
            LanguageSelectionPresentor.Instance.LanguagesSet += (sender, e) => Fill();
            Fill();
        }

        private void Fill()
        {
            var presentor = LanguageSelectionPresentor.Instance;
            string language = presentor.DefaultLanguage ?? "";
            m_filling = true;
            ItemsSource = presentor.AvailableLanguages;
            // A default of de-AT selects a listed "de" when "de-AT" itself is not listed.
            SelectedItem = presentor.AvailableLanguages.FirstOrDefault(l => string.Equals(l, language, StringComparison.OrdinalIgnoreCase))
                ?? presentor.AvailableLanguages.FirstOrDefault(l => language.StartsWith(l + "-", StringComparison.OrdinalIgnoreCase));
            m_filling = false;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!m_filling && SelectedItem != null)
                LanguageSelectionPresentor.Instance.SelectLanguage((string)SelectedItem);
        }
    }
}
