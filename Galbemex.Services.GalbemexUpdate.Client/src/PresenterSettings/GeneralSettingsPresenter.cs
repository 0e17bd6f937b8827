/*
 * Holds a settings view and model, and offers two static helpers that convert between a list of
 * email addresses and one semicolon-separated string.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterSettings
{
    public class GeneralSettingsPresenter
    {
        private ISettingsModel m_model;
        private IGeneralSettingsView m_view;

        public GeneralSettingsPresenter(IGeneralSettingsView view, ISettingsModel model)
        {
            m_view = view;
            m_model = model;
        }

        /// <summary>
        /// A null list gives an empty string. Otherwise the items are joined with ';' and no
        /// trailing separator, so ["a@x", "b@y"] becomes "a@x;b@y".
        /// </summary>
        public static string MergeEmailAddresses(IList<string> list)
        {
            if (list == null)
            {
                return "";
            }

            StringBuilder emailAddress = new StringBuilder();
            bool first = true;
            foreach (string item in list)
            {
                if (!first)
                {
                    emailAddress.Append(';');
                }
                else
                {
                    first = false;
                }
                
                emailAddress.Append(item);
            }
            return emailAddress.ToString();
        }

        /// <summary>
        /// Each piece between semicolons becomes one entry, empty ones included: "a@x;;b@y" gives
        /// three items and "" gives one empty item. A null argument throws.
        /// </summary>
        public static IList<string> SplitEmailAddresses(string emailAddress)
        {
            char[] separatorCharacters = ";".ToCharArray();
            string[] items = emailAddress.Split(separatorCharacters);
            List<string> list = new List<string>(items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                list.Add(items[i]);
            }
            return list;
        }

    }
}
