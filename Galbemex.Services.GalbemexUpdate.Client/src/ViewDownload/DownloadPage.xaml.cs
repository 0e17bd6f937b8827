/*
 * Provides the WPF download page behind IDownloadView. It holds the list of application rows, a
 * detail panel, a progress bar for server refreshes, and two warnings: one for an offline server
 * and one for a lost service connection. Callers fill the details through write-only properties
 * and add or remove application rows. Button clicks are re-raised as HideDetailsClicked and
 * DownloadPathBrowseClicked. SetServerState and SetServiceState each hide the other's warning and
 * stop the refresh indicator when their link is down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Galbemex.Services.GalbemexUpdate.Client.PresenterDownload;

namespace Galbemex.Services.GalbemexUpdate.Client.ViewDownload
{
    public partial class DownloadPage : UserControl, IDownloadView
    {
        public DownloadPage()
        {
            InitializeComponent();
        }
        #region IDownloadView Members
        
        public event EventHandler HideDetailsClicked;
        public event EventHandler DownloadPathBrowseClicked;

        public void ShowDetails(bool show)
        {
            if (show)
            {
                detailPanel.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                detailPanel.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// If isServerOnline is false, the grid collapses, ServerOfflineWarning shows and
        /// ServiceComunicationProblem goes Hidden. Hidden still reserves layout space, unlike
        /// Collapsed.
        /// </summary>
        public void SetServerState(bool isServerOnline)
        {
            DownloadPageGrid.Visibility = isServerOnline ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            ServiceComunicationProblem.Visibility = System.Windows.Visibility.Hidden;
            ServerOfflineWarning.Visibility = !isServerOnline ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            
            // StopRefreshWithServerUpdates is an explicit interface member, so it is reachable
            // only through the IDownloadView cast.
            if (!isServerOnline)
            {
                ((IDownloadView)this).StopRefreshWithServerUpdates();
            }
        }

        /// <summary>
        /// This mirrors SetServerState with the two warnings swapped. Whichever call comes last
        /// decides the grid's visibility.
        /// </summary>
        public void SetServiceState(bool isComunicationToServiceUp)
        {
            DownloadPageGrid.Visibility = isComunicationToServiceUp ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            ServerOfflineWarning.Visibility = System.Windows.Visibility.Hidden;
            ServiceComunicationProblem.Visibility = !isComunicationToServiceUp ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            if (!isComunicationToServiceUp)
            {
                ((IDownloadView)this).StopRefreshWithServerUpdates();
            }
        }

        public string DetailReleaseName
        {
            set { lbDetailReleaseName.Content = value; }
        }

        public string DetailReleaseDescription
        {
            set { lbDetailReleaseDescription.Content = value; }
        }

        public string DetailInstalledVersion
        {
            set { lbInstalledVersion.Content = value; }
        }

        public string DetailDownloadedSize
        {
            set { lbDownloadSize.Content = value; }
        }

        public string DetailDownloadedPath
        {
            set { lbDownloadPath.Text = value; }
        }

        public string DetailAvailableVersion
        {
            set { lbAvailableVersion.Content = value; }
        }

        public string DetailErrorMessage
        {
            // The value is treated as a translation key and passed through Translator before
            // display.
            set { textDetailErrorMessage.Text = Translator.Instance.TranslateText(value); }
        }

        /// <summary>
        /// The item argument is not used. The new row is appended at the end, and the "no updates"
        /// text is hidden because the list is no longer empty.
        /// </summary>
        public IInstallAppView AddApplication(object item)
        {
            InstalledAppItemUC newAppItem = new InstalledAppItemUC();            
            panelAvailable.Children.Add(newAppItem);
            textNoUpdates.Visibility = System.Windows.Visibility.Collapsed;

            return newAppItem;
        }

        /// <summary>
        /// Views that are not an InstalledAppItemUC are ignored. Removing the last row does not
        /// show textNoUpdates again; DisplayNoUpdates does that.
        /// </summary>
        public void RemoveApplication(IInstallAppView appView)
        {
            InstalledAppItemUC item = appView as InstalledAppItemUC;

            if (item != null)
            {
                panelAvailable.Children.Remove(item);
            }
        }

        /// <summary>
        /// This touches controls directly, so it must run on the UI thread.
        /// </summary>
        void IDownloadView.StartRefreshWithServerUpdates()
        {
            progressBar.IsIndeterminate = true;
            progressBar.Visibility = System.Windows.Visibility.Visible;
            textNoUpdates.Visibility = System.Windows.Visibility.Collapsed;
        }

        void IDownloadView.StopRefreshWithServerUpdates()
        {
            // BeginInvoke queues the change on the page's dispatcher, so this may be called from
            // any thread. It returns before the bar is actually hidden.
            progressBar.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        progressBar.IsIndeterminate = false;
                        progressBar.Visibility = System.Windows.Visibility.Collapsed; 
                    })
            );
        }

        public void DisplayNoUpdates()
        {
            textNoUpdates.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Callers can use this dispatcher to run view updates on the UI thread.
        /// </summary>
        public Dispatcher UiDispacher
        {
            get { return this.Dispatcher; }
        }

        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnHideDetails_Click(object sender, RoutedEventArgs e)
        {
            if (HideDetailsClicked != null)
            {
                HideDetailsClicked(sender, e);
            }
        }

        /// <summary>
        /// The page is passed as sender, while btnHideDetails_Click forwards the button itself.
        /// </summary>
        private void buttonPath_Click(object sender, RoutedEventArgs e)
        {
            if (DownloadPathBrowseClicked != null)
            {
                DownloadPathBrowseClicked(this, e);
            }
        }
    }
}
