/*
 * View for one component's row inside an application's settings. It shows the component name with
 * its description as a tooltip and a combo box of download modes. Every selection change raises
 * ComponentDownloadModeChanged, and listeners read the new value through
 * CurrentComponentDownloadMode. It also registers a read-only attached IsAdmin property whose
 * default comes from SettingsCompPresenter.IsAdmin.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galbemex.Services.GalbemexUpdate.Client.PresenterSettings;

namespace Galbemex.Services.GalbemexUpdate.Client.ViewSettings
{
    /// <summary>
    /// Interaction logic for CompSettingsUC.xaml
    /// </summary>
    public partial class CompSettingsUC : UserControl, ICompSettingsView
    {
        public CompSettingsUC()
        {
            InitializeComponent();
        }
        #region Implementation of IAppSettingsView

        public event EventHandler ComponentDownloadModeChanged;

        /// <summary>
        /// The default is the value of IsAdmin at type initialization; later changes to
        /// SettingsCompPresenter.IsAdmin do not alter it.
        /// </summary>
        private static readonly DependencyPropertyKey IsAdminPropertyKey =
		DependencyProperty.RegisterAttachedReadOnly("IsAdmin", typeof(bool), typeof(CompSettingsUC),
		new FrameworkPropertyMetadata(IsAdmin));
        /// <summary>
        /// Must stay after IsAdminPropertyKey, since static fields initialize in textual order and
        /// this one reads the key.
        /// </summary>
        public static readonly DependencyProperty IsAdminProperty = IsAdminPropertyKey.DependencyProperty;

        /// <summary>
        /// Only a getter is public; the key is private, so the value cannot be set from outside
        /// this class.
        /// </summary>
        public static bool GetIsAdmin(DependencyObject element)
        {
            return (bool)element.GetValue(IsAdminProperty);
        }

        internal static bool IsAdmin
        {
            get { return SettingsCompPresenter.IsAdmin; }
        }

        #region Implementation of ICompSettingsView

        /// <summary>
        /// Works on the selected item object itself; assigning an item not in the list leaves no
        /// selection.
        /// </summary>
        public object CurrentComponentDownloadMode
        {
            get { return comboUpdateSetting.SelectedItem; }
            set { comboUpdateSetting.SelectedItem = value; }
        }

        #endregion

        /// <summary>
        /// The event carries empty arguments, so handlers must read CurrentComponentDownloadMode
        /// for the chosen mode.
        /// </summary>
        private void comboUpdateSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComponentDownloadModeChanged != null)
            {
                ComponentDownloadModeChanged(this, new EventArgs());
            }
        }
        public string ComponentName
        {
            set { lbComponentName.Content = value; }
        }
        public string SettingsDescription
        {
            set { lbComponentName.ToolTip = value; }
        }

        public bool IsDownloadModeEnabled
        {
            set { comboUpdateSetting.IsEnabled = value; }
        }

        public void SetDownloadMode(IEnumerable<DownloadModeComboItem> downloadModes)
        {
            // Clearing the source first forces a rebind even when the same collection is passed
            // again.
            this.comboUpdateSetting.ItemsSource = null;
            comboUpdateSetting.ItemsSource = downloadModes;
        }
        public void ResetDownloadModes()
        {
            // WPF allows Items.Clear only while ItemsSource is null; this clears only items that
            // were added directly.
            comboUpdateSetting.Items.Clear();
        }

		#endregion
    }
}
