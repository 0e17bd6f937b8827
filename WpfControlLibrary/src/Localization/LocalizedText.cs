/*
 * Holds one translation table per culture and answers text lookups for the library. The static
 * constructor registers the tables and selects en-GB before any member can run. Initialize can add
 * a resolver that Get asks first; Get then falls back to the current table and finally to the id
 * itself.
 */
using System;
using System.Collections.Generic;

namespace WpfControlLibrary.Localization
{
   public static class LocalizedText
   {
      private readonly static string DefaultLanguage = "en-GB";
      private static Func<string, string, string> _resolveTextIdFunc = null;

      private static Dictionary<string, Dictionary<string, string>> _translations = new Dictionary<string, Dictionary<string, string>>();
      private static string _currentLanguage;
      private static Dictionary<string, string> _currentLanguageText;

      static LocalizedText()
      {
         RegisterTranslations();
         SetCurrentLanguage(DefaultLanguage);
      }

      public static void SetCurrentLanguage(string cultureName)
      {
         // An unknown culture falls back to en-GB without error, so "de-DE" selects the English
         // table. A null name makes ContainsKey throw.
         if (!_translations.ContainsKey(cultureName))
         {
            cultureName = DefaultLanguage;
         }

         _currentLanguage = cultureName;
         // Only the lookup table changes here. Texts already on screen change when their bindings
         // read TextValue again, for example after TextBinding.Refresh.
         _currentLanguageText = _translations[cultureName];
      }

      public static void Initialize(Func<string, string, string> resolveTextIdFunc)
      {
         _resolveTextIdFunc = resolveTextIdFunc;
      }

      public static string Get(string id)
      {
         return Get(id, null);
      }

      public static string Get(string id, string domainName)
      {
         string result = null;

         if (_resolveTextIdFunc != null)
            result = _resolveTextIdFunc(id, domainName);

         // A null or empty answer from the resolver counts as no answer. Example: with no resolver
         // and sv-SE active, "Cut" is not in the table, so "Cut" is returned.
         if (String.IsNullOrEmpty(result))
         {
            if (!_currentLanguageText.TryGetValue(id, out result))
            {
               result = id;
            }
         }

         return result;
      }

      private static void RegisterTranslations()
      {
         var englishTranslations = EnglishText.GetTranslations();
         _translations.Add("en-GB", englishTranslations);
         _translations.Add("en-US", englishTranslations); // Fallback for your language-settings in Windows

         var swedishTranslations = SwedishText.GetTranslations();
         _translations.Add("sv-SE", swedishTranslations);
      }
   }
}
