/*
 * Pairs a DownloadMode with a description string for display in a combo box. ToString returns that
 * description, and the two shared static items give each mode a single instance, so an item
 * returned by GetItem is the same object as AutoInstall or AutoDownload.
 */
using Galbemex.Services.GalbemexUpdate.Lib;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterSettings
{
    public class DownloadModeComboItem
    {
        public DownloadMode DownloadMode { get; private set; }
        private string m_description;
        
        public static DownloadModeComboItem AutoInstall = new DownloadModeComboItem(DownloadMode.AutoInstall, "VRI:DownloadMode_AutoInstall");
        public static DownloadModeComboItem AutoDownload = new DownloadModeComboItem(DownloadMode.AutoDownload, "VRI:DownloadMode_AutoDownload");

        public DownloadModeComboItem(DownloadMode mode, string description)
        {
            DownloadMode = mode;
            m_description = description;
        }

        /// <summary>
        /// Any mode other than AutoDownload maps to the AutoInstall item, including values outside
        /// the two handled cases.
        /// </summary>
        public static DownloadModeComboItem GetItem(DownloadMode mode)
        {
            switch (mode)
            {
                case DownloadMode.AutoInstall:
                    return AutoInstall;
                case DownloadMode.AutoDownload:
                    return AutoDownload;
                default:
                    return AutoInstall;
        }
        }

        public string Description
        {
            get { return m_description; }
        }

        public override string ToString()
        {
            return m_description;
        }

 }
}
