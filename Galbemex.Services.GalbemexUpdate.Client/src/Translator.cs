/*
 * Singleton that owns the client's interface language. Its constructor picks a culture and applies
 * it to the calling thread. That culture is the saved user setting, or the default input language
 * when nothing is saved, which is then saved. Initialize fills the language selection control,
 * falling back to en-us if the culture is not available, and subscribes to its changes. A change
 * updates the thread cultures and the saved setting, refreshes text bindings and raises
 * LanguageChangedEvent. TranslateText derives a language and a culture code from the thread
 * culture and asks the resource manager for the text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Galbemex.Core.Globalization;
using WpfControlLibrary.Localization;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Services.GalbemexUpdate.WPFLibrary.LanguageSelectionCombo;
using Galbemex.Services.GalbemexUpdate.WPFLibrary.LanguageSelectionCombo.Interfaces;
using Logger = Galbemex.Core.Diagnostics.Log.Logger;
using LogManager = Galbemex.Core.Diagnostics.Log.LogManager;

namespace Galbemex.Services.GalbemexUpdate.Client
{
	public class Translator
	{
		static Logger s_log = LogManager.GetLogger("GalbemexUpdate");
		/// <summary>
		/// The static initializer runs the constructor, so the thread that first touches Translator
		/// has its culture set.
		/// </summary>
		private static Translator m_instance = new Translator();
		/// <summary>
		/// Used when neither the chosen culture nor its parent culture is among the available
		/// languages.
		/// </summary>
		private const string FallbackLanguageName = "en-us";
		public static Translator Instance
		{
			get { return m_instance; }
		}
		
		/// <summary>
		/// A public delegate field, not an event; raised only after the cultures are switched and
		/// bindings refreshed.
		/// </summary>
		public EventHandler LanguageChangedEvent = null;

		private CultureInfo m_defaultCulture;

		private Translator()
		{
			SetDefaultCulture();
		}

		public void Initialize()
		{
			TextBinding.Refresh();

			SetLanguageSelectionControlLanguages(m_defaultCulture);
			// Each call adds another subscription, so calling Initialize twice would run the
			// change handler twice per change.
			LanguageSelectionPresentor.Instance.LanguageChanged += LanguageSelectionPresentor_LanguageChanged;
		}

		private void SetLanguageSelectionControlLanguages(CultureInfo defaultCulture)
		{
			var availableLanguages = new List<string>(ResourceManager.DefaultInstance.AvailableLanguages);

			if (IsDefaultCultureSuported(availableLanguages, defaultCulture))
			{
				LanguageSelectionPresentor.Instance.DefaultLanguage = defaultCulture.Name;
			}
			else
			{
				LanguageSelectionPresentor.Instance.DefaultLanguage = FallbackLanguageName;
				// The fallback is also saved, so the next start reads en-us from settings instead
				// of the unsupported culture.
				UserApplicationSettings.Instance.LanguageSetting = new CultureInfo(FallbackLanguageName);
			}

			LanguageSelectionPresentor.Instance.AvailableLanguages = availableLanguages;
		}

		private bool IsDefaultCultureSuported(IEnumerable<string> langs, CultureInfo defaultCulture)
		{
		    // Evaluated lazily inside Any; a language name that CultureInfo does not recognise
		    // throws here.
		    var cultures = langs.Select(lang => new CultureInfo(lang));

			// Example: a default of de-AT matches an available de through its parent, but an
			// available de-DE does not match de-AT.
			return cultures.Any(culture => culture.Equals(defaultCulture) || culture.Equals(defaultCulture.Parent));
		}

		private void SetDefaultCulture()
		{
			m_defaultCulture = UserApplicationSettings.Instance.LanguageSetting;
		    if (m_defaultCulture == null)
		    {
                // Reached only when nothing is saved; the keyboard's culture becomes the saved
                // setting for later starts.
                m_defaultCulture = InputLanguage.DefaultInputLanguage.Culture;
                UserApplicationSettings.Instance.LanguageSetting = m_defaultCulture;
		    }
			// Only the calling thread is changed; other threads keep their own cultures.
			Thread.CurrentThread.CurrentCulture = m_defaultCulture;
			Thread.CurrentThread.CurrentUICulture = m_defaultCulture;
		}

		public string TranslateText(string textId)
		{
			try
			{
				string language, culture;
				GetCurrentLanguageAndCulture(out language, out culture);
				return ResourceManager.DefaultInstance.GetText(textId, language, culture);
			}
			catch (Exception ex)
			{
				s_log.Error("Error in translating a text ", ex);
				// Rethrown after logging, so callers still see the lookup failure.
				throw;
			}
		}

        private static void GetCurrentLanguageAndCulture(out string language, out string culture)
		{
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            // CurrentCulture is read; this class always sets CurrentUICulture to the same value.
            language = currentCulture.TwoLetterISOLanguageName;

            // Example: en-US is five characters, giving language en and culture US; a neutral name
            // such as de is too short and gets the fixed code iv.
            if (currentCulture.ToString().Length > 4)
                culture = currentCulture.ToString().Substring(3, 2);
            else
                culture = "iv";

		}

		void LanguageSelectionPresentor_LanguageChanged(object sender, LanguageEventArgs e)
		{
			try
			{
				// An unknown code throws before anything is changed, so the thread cultures and
				// saved setting stay as they were.
				var ci = new CultureInfo(e.LanguageCode);
				Thread.CurrentThread.CurrentCulture = ci;
				Thread.CurrentThread.CurrentUICulture = ci;
                UserApplicationSettings.Instance.LanguageSetting = ci;
				// Bindings are refreshed before LanguageChangedEvent, so listeners already see
				// translated text.
				TextBinding.Refresh();
                if (LanguageChangedEvent != null)
                {
                    LanguageChangedEvent(this, EventArgs.Empty);
                }

			}
			catch (ArgumentException ex)
			{
				s_log.Error(
					String.Format("Error in interprieting language {0}", e.LanguageCode),
					ex);
			}
            catch (NotSupportedException ns)
            {
                s_log.Error(String.Format("Error in setting language {0} as currentCulture", e.LanguageCode), ns);
            }
		}
	}
}
