/*
 * Shows one component row with a download check box, a name, a progress area with a cancel button,
 * an initialization indicator and an info button. A presenter drives it through
 * IInstalledComponentView, and each of the three buttons is re-raised as an event with the row as
 * sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbemex.Services.GalbemexUpdate.Client.PresenterDownload;

namespace Galbemex.Services.GalbemexUpdate.Client.ViewDownload
{
    public partial class InstalledComponentItemUC : UserControl, IInstalledComponentView
    {
        public InstalledComponentItemUC()
        {
            InitializeComponent();
        }

        public event EventHandler ComponentCheckedChanged;

        public event EventHandler ShowInfoCheckedChanged;

        public event EventHandler CancelDownload;

        public bool ComponentChecked
        {
            // A null (indeterminate) check state reads as false.
            get { return cbDownload.IsChecked == true; }
            set { cbDownload.IsChecked = value; }
        }        

        public string ComponentName
        {
            set { lbComponentName.Content = value; }
        }

        /// <summary>
        /// The one-argument form treats the action as manual, so the cancel button is visible.
        /// </summary>
        public void ShowDownloadProgress(bool show)
        {
            ShowDownloadProgress(show, false);
        }

        /// <summary>
        /// For example, (true, true) shows the progress info and hides the cancel button. The
        /// cancel button's visibility depends only on isAutomaticAction, not on show. A hidden
        /// progress area keeps its layout space.
        /// </summary>
        public void ShowDownloadProgress(bool show, bool isAutomaticAction)
        {
            downloadInfo.Visibility = show == true ? Visibility.Visible : Visibility.Hidden;
            btnCancelDownload.Visibility = isAutomaticAction ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// The presenter passes an int progress, which widens to double here.
        /// </summary>
        public double ProgressbarValue
        {
            set { progressbar.Value = value; }
        }

        public void ShowPackageInitialization(bool show)
        {
            // Unlike the progress area, the indicator collapses and frees its space when hidden.
            progressInitialization.Visibility = show == true ? Visibility.Visible : Visibility.Collapsed;
        }

        private void cbDownload_Checked(object sender, RoutedEventArgs e)
        {
            if (ComponentCheckedChanged != null)
            {
                ComponentCheckedChanged(this, e); 
            }
        }

        private void btnCancelDownload_Click(object sender, RoutedEventArgs e)
        {
            if(CancelDownload != null)
            {
                CancelDownload(this, e);
            }
        }

        private void btnInfo_Click(object sender, RoutedEventArgs e)
        {
            if (ShowInfoCheckedChanged != null)
            {
                ShowInfoCheckedChanged(this, e);
            }
        }

    }
}
