using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galbemex.Services.GalbemexUpdate.Lib;

namespace Galbemex.Core.Globalization
{
    /// <summary>
    /// Texts by id and language, read from plain files named after their culture ("en-US.txt"), one
    /// "id=text" a line.
    /// </summary>
    public class ResourceManager
    {
        private const string FallbackCulture = "en-US";
        private static ResourceManager s_defaultInstance;
        private readonly string m_folder;
        private readonly Dictionary<string, Dictionary<string, string>> m_texts =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public ResourceManager(string folder)
        {
            m_folder = folder;
        }

        /// <summary>The texts in the configured text folder.</summary>
        public static ResourceManager DefaultInstance
        {
            get { return s_defaultInstance ?? (s_defaultInstance = new ResourceManager(AppConfig.TextFolder)); }
        }

        /// <summary>Culture names that have a text file.</summary>
        public IEnumerable<string> AvailableLanguages
        {
            get
            {
                if (!Directory.Exists(m_folder))
                {
                    return new string[0];
                }
                return Directory.GetFiles(m_folder, "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToList();
            }
        }

        /// <summary>
        /// The text for a language ("en") and culture ("US"). Without that culture's file another
        /// file of the language is used, then en-US; an id found nowhere comes back as itself.
        /// </summary>
        public string GetText(string textId, string language, string culture)
        {
            if (textId == null)
            {
                return null;
            }
            lock (m_texts)
            {
                string text;
                if (GetTexts(language + "-" + culture).TryGetValue(textId, out text))
                {
                    return text;
                }
                string sameLanguage = AvailableLanguages.FirstOrDefault(n => n.StartsWith(language + "-", StringComparison.OrdinalIgnoreCase));
                if (sameLanguage != null && GetTexts(sameLanguage).TryGetValue(textId, out text))
                {
                    return text;
                }
                return GetTexts(FallbackCulture).TryGetValue(textId, out text) ? text : textId;
            }
        }

        private Dictionary<string, string> GetTexts(string cultureName)
        {
            Dictionary<string, string> texts;
            if (!m_texts.TryGetValue(cultureName, out texts))
            {
                m_texts[cultureName] = texts = KeyValueFile.Read(Path.Combine(m_folder, cultureName + ".txt"));
            }
            return texts;
        }
    }
}
