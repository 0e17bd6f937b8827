using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using Galbemex.Core;

namespace Galbemex.Services.GalbemexUpdate.Lib
{
    public static class Utils
    {
        /// <summary>Whether this user may change machine-wide settings.</summary>
        public static bool IsAdmin
        {
            get { return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator); }
        }

        /// <summary>
        /// A number from a configuration section of key/value pairs (NameValueSectionHandler), or
        /// the default when the section or key is missing or not a number.
        /// </summary>
        public static double GetDoubleFromSettings(string section, string key, double defaultValue)
        {
            var values = ConfigurationManager.GetSection(section) as NameValueCollection;
            double value;
            if (values != null && double.TryParse(values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>This user's download folder.</summary>
        public static string GetDownloadFolder()
        {
            return Path.Combine(AppConfig.DataFolder, "Downloads");
        }

        /// <summary>The machine-wide download folder.</summary>
        public static string GetCommonDownloadFolder()
        {
            return Path.Combine(AppConfig.CommonDataFolder, "Downloads");
        }

        /// <summary>Encrypts for this machine (DPAPI) and gives Base64.</summary>
        public static string EncryptString(SecureString input)
        {
            byte[] data = Encoding.UTF8.GetBytes(ToInsecureString(input));
            return Convert.ToBase64String(ProtectedData.Protect(data, null, DataProtectionScope.LocalMachine));
        }

        /// <summary>Decrypts what EncryptString gave; empty for an empty text.</summary>
        public static SecureString DecryptString(string encryptedData)
        {
            if (string.IsNullOrEmpty(encryptedData))
            {
                return new SecureString();
            }
            byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(encryptedData), null, DataProtectionScope.LocalMachine);
            return ToSecureString(Encoding.UTF8.GetString(data));
        }

        public static SecureString ToSecureString(string input)
        {
            var secure = new SecureString();
            foreach (char c in input ?? string.Empty)
            {
                secure.AppendChar(c);
            }
            secure.MakeReadOnly();
            return secure;
        }

        public static string ToInsecureString(SecureString input)
        {
            IntPtr ptr = Marshal.SecureStringToBSTR(input);
            try
            {
                return Marshal.PtrToStringBSTR(ptr);
            }
            finally
            {
                Marshal.ZeroFreeBSTR(ptr);
            }
        }

        /// <summary>The ';'-separated addresses without blanks around them and without empty entries.</summary>
        public static string TrimAdresses(string addresses)
        {
            if (string.IsNullOrEmpty(addresses))
            {
                return string.Empty;
            }
            return string.Join(";", addresses.Split(';').Select(a => a.Trim()).Where(a => a.Length > 0).ToArray());
        }

        /// <summary>An error text naming the first invalid address, or null when all are valid.</summary>
        public static string ValidateEmailAddresses(string addresses)
        {
            foreach (string address in TrimAdresses(addresses).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!IsValidEmailAddress(address))
                {
                    return string.Format("Invalid e-mail address: {0}", address);
                }
            }
            return null;
        }

        /// <summary>Whether the upgrade code is the update client's own.</summary>
        public static bool IsGalbemexUpdate(string upgradeCode)
        {
            return upgradeCode != null &&
                   string.Equals(upgradeCode.Trim('{', '}', ' '), AppConfig.GalbemexUpdateUpgradeCode.Trim('{', '}', ' '), StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsValidEmailAddress(string address)
        {
            try
            {
                var mail = new MailAddress(address);
                return mail.Address == address;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
