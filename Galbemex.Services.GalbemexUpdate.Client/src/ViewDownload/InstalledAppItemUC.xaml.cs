/*
 * Shows one application row with a check box, a name, an icon and a list of component rows.
 * AddComponent creates an InstalledComponentItemUC, adds it to the list and hands it back as
 * IInstalledComponentView for a presenter to drive. The check box is re-raised as
 * ApplicationCheckChanged with the row as sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Galbemex.Core.Diagnostics.Log;
using Galbemex.Services.GalbemexUpdate.Client.PresenterDownload;

namespace Galbemex.Services.GalbemexUpdate.Client.ViewDownload
{
    public partial class InstalledAppItemUC : UserControl, IInstallAppView
    {
        public InstalledAppItemUC()
        {
            InitializeComponent();
        }

        public event EventHandler ApplicationCheckChanged;

        public bool ApplicationChecked 
        {
            // A null (indeterminate) check state reads as false.
            get { return cbApplication.IsChecked == true; }
            set { cbApplication.IsChecked = value; }
        }

        public string ApplicationName
        {
            set { appName.Content = value; }
        }

        /// <summary>
        /// The item argument is not used; the row is appended to lbComponents.
        /// </summary>
        public IInstalledComponentView AddComponent(object item)
        {
            InstalledComponentItemUC newComponentItem = new InstalledComponentItemUC();
            lbComponents.Items.Add(newComponentItem);

            return newComponentItem;
        }

        public void RemoveComponent(IInstalledComponentView compView)
        {
            // Removal is by reference, so only the exact view returned by AddComponent is removed.
            lbComponents.Items.Remove(compView);
        }

        /// <summary>
        /// iconPath must form an absolute URI. Exceptions thrown while building the image are
        /// logged with the path and application name, and the previous icon stays.
        /// </summary>
        public void SetApplicationIcon(string iconPath)
        {
            try
            {
                appIcon.Source = new BitmapImage(new Uri(iconPath));
            }
            catch (Exception ex)
            {
                LogManager.GetLogger("GalbemexUpdate").Error(string.Format("Error in displaying icon file {0} for {1}", iconPath, appName.Content), ex);
            }
            
        }
        private void cbApplication_Checked(object sender, RoutedEventArgs e)
        {
            if (ApplicationCheckChanged != null)
            {
                ApplicationCheckChanged(this, e);
            }
        }

    }
}
