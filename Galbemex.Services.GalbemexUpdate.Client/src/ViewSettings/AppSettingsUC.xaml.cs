/*
 * View for one application's settings block. It shows the application's name and icon. It also
 * holds a list of component settings controls that the settings presenter adds and removes through
 * IAppSettingsView.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Galbemex.Core.Diagnostics.Log;
using Galbemex.Services.GalbemexUpdate.Client.PresenterSettings;
using Logger = Galbemex.Core.Diagnostics.Log.Logger;

namespace Galbemex.Services.GalbemexUpdate.Client.ViewSettings
{
	/// <summary>
	/// Interaction logic for AppSettingsUC.xaml
	/// </summary>
	public partial class AppSettingsUC : UserControl, IAppSettingsView
	{

		public AppSettingsUC()
		{
			InitializeComponent();
		}


        #region Implementation of IAppSettingsView

        /// <summary>
        /// Creates a fresh component control on each call and appends it to lbComponents. It is
        /// returned as ICompSettingsView so the presenter drives it through the interface.
        /// </summary>
        public ICompSettingsView AddComponent(object item)
        {
            var componentSettingUc = new CompSettingsUC();
            lbComponents.Items.Add(componentSettingUc);

            return componentSettingUc;
        }

        public void RemoveComponent(ICompSettingsView compView)
        {
            // Views of any other type are ignored without error.
            var compUc = compView as CompSettingsUC;
            if (compUc != null)
            {
                lbComponents.Items.Remove(compUc);
            }
        }

		public string ApplicationName
    	{
    		set { appName.Content = value; }
    	}

		public void SetApplicationIcon(string iconPath)
		{
			try
			{

				// Uri throws for a relative or malformed path; the error is logged and the
				// previous icon stays.
				this.appIcon.Source = new BitmapImage(new Uri(iconPath));
			}
			catch (Exception ex)
			{
                Logger log = LogManager.GetLogger("GalbemexUpdate");
                // The application name is included in the log text so a failing icon can be traced
                // to its application.
                log.Error(String.Format("Error in displaying icon file {0} for {1}", iconPath, this.appName.Content), ex);
			}

			
		}

        #endregion
    }
}
