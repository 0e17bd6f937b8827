using System;
using System.Configuration;
using System.IO;

namespace Galbemex.Core
{
    /// <summary>
    /// Folders, files and programs the layers use. Each is read from the running program's
    /// AppSettings, falls back to a default, and can be set from code (tests use temporary folders).
    /// </summary>
    public static class AppConfig
    {
        private static string s_dataFolder, s_commonDataFolder, s_textFolder, s_logDatabasePath;
        private static string s_installerProgram, s_installerArguments, s_upgradeCode;

        /// <summary>This user's folder: the log file, the language setting and the downloads.</summary>
        public static string DataFolder
        {
            get { return s_dataFolder ?? Read("DataFolder", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Galbemex", "GalbemexUpdate")); }
            set { s_dataFolder = value; }
        }

        /// <summary>The machine-wide folder: component download settings, e-mail settings, common downloads.</summary>
        public static string CommonDataFolder
        {
            get { return s_commonDataFolder ?? Read("CommonDataFolder", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Galbemex", "GalbemexUpdate")); }
            set { s_commonDataFolder = value; }
        }

        /// <summary>The folder of the text files, one per language.</summary>
        public static string TextFolder
        {
            get { return s_textFolder ?? Read("TextFolder", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Texts")); }
            set { s_textFolder = value; }
        }

        /// <summary>The update log database (SQLite).</summary>
        public static string LogDatabasePath
        {
            get { return s_logDatabasePath ?? Read("LogDatabasePath", Path.Combine(CommonDataFolder, "UpdateLog.db")); }
            set { s_logDatabasePath = value; }
        }

        /// <summary>The program that installs a package.</summary>
        public static string InstallerProgram
        {
            get { return s_installerProgram ?? Read("InstallerProgram", "msiexec"); }
            set { s_installerProgram = value; }
        }

        /// <summary>The installer program's arguments; {0} is the package path.</summary>
        public static string InstallerArguments
        {
            get { return s_installerArguments ?? Read("InstallerArguments", "/i \"{0}\" /passive"); }
            set { s_installerArguments = value; }
        }

        /// <summary>The upgrade code of the update client's own package.</summary>
        public static string GalbemexUpdateUpgradeCode
        {
            get { return s_upgradeCode ?? Read("GalbemexUpdateUpgradeCode", "{6D1E2C3A-5B47-4F0E-9A8D-3C2B1F4E7A60}"); }
            set { s_upgradeCode = value; }
        }

        private static string Read(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? defaultValue : Environment.ExpandEnvironmentVariables(value);
        }
    }
}
