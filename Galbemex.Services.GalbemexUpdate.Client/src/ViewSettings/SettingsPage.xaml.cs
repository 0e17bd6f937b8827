/*
 * Settings page that stacks one application settings control per application in panelSettings. The
 * settings presenter creates and removes these through ISettingsView. The page exposes its
 * dispatcher so the presenter can marshal work onto the interface thread.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Galbemex.Services.GalbemexUpdate.Client.PresenterSettings;

namespace Galbemex.Services.GalbemexUpdate.Client.ViewSettings
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class SettingsPage : UserControl, ISettingsView
    {
        public SettingsPage()
        {
            InitializeComponent();
        }

        #region Implementation of ISettingsView

        /// <summary>
        /// A new control is appended on each call, so applications appear in the order they are
        /// added.
        /// </summary>
        public IAppSettingsView AddApplication(object item)
        {
            var appSettingsUc = new AppSettingsUC();
            panelSettings.Children.Add(appSettingsUc);
            return appSettingsUc;

        }

        public void RemoveApplication(IAppSettingsView appView)
        {
            // Only controls of this page's own type are removed; other views are ignored.
            var appUc = appView as AppSettingsUC;
            if (appUc != null)
            {
                panelSettings.Children.Remove(appUc);
            }
        }

		public IGeneralSettingsView GeneralSettingsView
		{
			get { return null; }
		}
		#endregion
		#region Implementation of IView


		/// <summary>
		/// Returns the page's own dispatcher, the one its child controls also use.
		/// </summary>
		public Dispatcher UiDispatcher
		{
			get { return Dispatcher; }
		}


		#endregion
    }
}
