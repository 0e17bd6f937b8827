/*
 * Stores the user's language and the machine-wide e-mail settings in key/value text files through
 * KeyValueFile. User settings are read from disk on every get and rewritten on every set. Global
 * settings are loaded into a dictionary once, when the single instance is made, are served from
 * it, and the whole dictionary is written back on save.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Galbemex.Core;

namespace Galbemex.Services.GalbemexUpdate.Lib
{
    /// <summary>
    /// This user's settings, stored in UserSettings.txt in the user's data folder.
    /// </summary>
    public class UserApplicationSettings
    {
        private const string LanguageKey = "Language";
        private static readonly UserApplicationSettings s_instance = new UserApplicationSettings();

        private UserApplicationSettings()
        {
        }

        public static UserApplicationSettings Instance
        {
            get { return s_instance; }
        }

        private static string FilePath
        {
            get { return Path.Combine(AppConfig.DataFolder, "UserSettings.txt"); }
        }

        /// <summary>The user's language, null until set.</summary>
        public CultureInfo LanguageSetting
        {
            get
            {
                string name;
                // An absent key or an empty value gives null, and a name that CultureInfo does not
                // know throws.
                return KeyValueFile.Read(FilePath).TryGetValue(LanguageKey, out name) && name.Length > 0 ? new CultureInfo(name) : null;
            }
            set
            {
                var values = KeyValueFile.Read(FilePath);
                // The file is read, changed and written, so its other keys are kept. Null is
                // stored as empty text, which the getter reads back as null.
                values[LanguageKey] = value == null ? "" : value.Name;
                KeyValueFile.Write(FilePath, values);
            }
        }
    }

    /// <summary>
    /// The machine-wide e-mail settings as a whole.
    /// </summary>
    public class GlobalSettings
    {
        /// <summary>Addresses separated by ';'.</summary>
        public string EmailAddresses { get; set; }
        public string EmailServer { get; set; }
        public string EmailDomain { get; set; }
        public string EmailUserName { get; set; }
        /// <summary>Encrypted with Utils.EncryptString.</summary>
        public string EmailPassword { get; set; }
        /// <summary>The culture name the e-mails are written in.</summary>
        public string EmailLanguage { get; set; }
    }

    /// <summary>
    /// The machine-wide settings, stored in GlobalSettings.txt in the common data folder.
    /// </summary>
    public class GlobalApplicationSettings
    {
        private static readonly GlobalApplicationSettings s_instance = new GlobalApplicationSettings();
        private readonly Dictionary<string, string> m_values;

        private GlobalApplicationSettings()
        {
            // Loaded only once, so AppConfig.CommonDataFolder must be set before the type is first
            // used, and later changes made to the file from outside are not seen.
            m_values = KeyValueFile.Read(FilePath);
        }

        public static GlobalApplicationSettings Instance
        {
            get { return s_instance; }
        }

        private static string FilePath
        {
            get { return Path.Combine(AppConfig.CommonDataFolder, "GlobalSettings.txt"); }
        }

        public string EmailAddresses { get { return Get("EmailAddresses"); } }
        public string EmailServer { get { return Get("EmailServer"); } }
        public string EmailDomain { get { return Get("EmailDomain"); } }
        public string EmailUserName { get { return Get("EmailUserName"); } }
        /// <summary>The encrypted password.</summary>
        public string EmailPassword { get { return Get("EmailPassword"); } }

        public void SaveEmailSettings(GlobalSettings settings)
        {
            // The lock stops a save from interleaving with reads in this process. All six keys are
            // set even when null, and the whole dictionary is written to the file.
            lock (m_values)
            {
                m_values["EmailAddresses"] = settings.EmailAddresses;
                m_values["EmailServer"] = settings.EmailServer;
                m_values["EmailDomain"] = settings.EmailDomain;
                m_values["EmailUserName"] = settings.EmailUserName;
                m_values["EmailPassword"] = settings.EmailPassword;
                m_values["EmailLanguage"] = settings.EmailLanguage;
                KeyValueFile.Write(FilePath, m_values);
            }
        }

        private string Get(string key)
        {
            lock (m_values)
            {
                string value;
                // A missing key gives empty text, not null.
                return m_values.TryGetValue(key, out value) ? value : string.Empty;
            }
        }
    }
}
