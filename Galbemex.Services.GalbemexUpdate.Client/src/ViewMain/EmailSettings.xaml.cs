using System;
using System.Windows;
using Galbemex.Services.GalbemexUpdate.Client.PresenterMain;

namespace Galbemex.Services.GalbemexUpdate.Client.ViewMain
{
    /// <summary>
    /// Edits the e-mail alert settings of its EmailSettingsViewModel; Save closes it through
    /// RequestClose, Cancel or Esc closes it unsaved.
    /// </summary>
    public partial class EmailSettings : Window
    {
        public EmailSettings()
        {
            InitializeComponent();
            // PasswordBox.Password cannot be bound, so it is copied in here and out on each change.
            DataContextChanged += (sender, e) => passwordBox.Password = ViewModel.EmailPassword ?? "";
        }

        private EmailSettingsViewModel ViewModel
        {
            get { return (EmailSettingsViewModel)DataContext; }
        }

        private void passwordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.EmailPassword = passwordBox.Password;
        }

        public void RequestClose(object sender, EventArgs e)
        {
            Close();
        }
    }
}
