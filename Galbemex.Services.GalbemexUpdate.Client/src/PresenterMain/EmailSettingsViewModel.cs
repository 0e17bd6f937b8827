using System;
using System.ComponentModel;
using System.Net;
using System.Net.Mail;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Galbemex.Core.Diagnostics.Log;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Core;

namespace Galbemex.Services.GalbemexUpdate.Client.PresenterMain
{
    /// <summary>
    /// View model for the e-mail alert settings dialog. The constructor loads the global settings,
    /// Test sends one message asynchronously, and Save writes the settings back and raises
    /// RequestClose.
    /// </summary>
    class EmailSettingsViewModel : IDataErrorInfo, INotifyPropertyChanged
    {
        #region Private properties
        private readonly Logger m_log = Galbemex.Core.Services.GetLogger("GalbemexUpdate");

        private ICommand m_saveEmailSettingsCommand;
        private bool m_saveEnabled;
        private ICommand m_testEmailSettingsCommand;
        private bool m_showConnectionStatus;
        private string m_emailConnectionStatus;
        private SolidColorBrush m_emailConnectionStatusColor;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public EmailSettingsViewModel()
        {
            this.EmailAddresses = GlobalApplicationSettings.Instance.EmailAddresses;
            this.EmailServer = GlobalApplicationSettings.Instance.EmailServer;
            this.EmailDomain = GlobalApplicationSettings.Instance.EmailDomain;
            this.EmailUserName = GlobalApplicationSettings.Instance.EmailUserName;
            // The stored password is encrypted, so it is decrypted into plain text for editing
            // here. SaveEmailSettings encrypts it again.
            this.EmailPassword = Utils.ToInsecureString(Utils.DecryptString(GlobalApplicationSettings.Instance.EmailPassword));

            // Save starts out enabled. After that, only the EmailAddresses validation in the
            // indexer changes it.
            this.SaveEnabled = true;
            this.EmailConnectionStatusColor = Brushes.Black;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Emails to be notified when a new update is found (separated by semicolons)
        /// </summary>
        public string EmailAddresses { get; set; }

        /// <summary>
        /// SMTP Server Address
        /// </summary>
        public string EmailServer { get; set; }

        /// <summary>
        /// Domain address to be included in the sender's row
        /// </summary>
        public string EmailDomain { get; set; }

        /// <summary>
        /// Username field for SMTP server credentials
        /// </summary>
        public string EmailUserName { get; set; }

        /// <summary>
        /// Password field for SMTP server credentials
        /// </summary>
        public string EmailPassword { get; set; }

        /// <summary>
        /// Connection status information test message
        /// </summary>
        public string EmailConnectionStatus
        {
            get
            {
                return this.m_emailConnectionStatus;
            }
            set
            {
                this.m_emailConnectionStatus = value;
                this.OnPropertyChanged("EmailConnectionStatus");
            }
        }

        /// <summary>
        /// Connection status information message color
        /// </summary>
        public SolidColorBrush EmailConnectionStatusColor
        {
            get
            {
                return this.m_emailConnectionStatusColor;
            }
            set
            {
                this.m_emailConnectionStatusColor = value;
                this.OnPropertyChanged("EmailConnectionStatusColor");
            }
        }

        /// <summary>
        /// Flag determining if the Save button is enabled.
        /// </summary>
        public bool SaveEnabled
        {
            get
            {
                return this.m_saveEnabled;
            }
            private set
            {
                this.m_saveEnabled = value;
                this.OnPropertyChanged("SaveEnabled");
            }
        }

        /// <summary>
        /// Flag determining if the connection status information message is to be shown.
        /// </summary>
        public bool ShowConnectionStatus
        {
            get
            {
                return this.m_showConnectionStatus;
            }
            private set
            {
                this.m_showConnectionStatus = value;
                this.OnPropertyChanged("ShowConnectionStatus");
            }
        }

        #endregion

        #region Commands

        public event EventHandler RequestClose;

        /// <summary>
        /// Save command
        /// </summary>
        public ICommand SaveEmailSettingsCommand
        {
            get
            {
                // The command is created on first access and the same instance is reused
                // afterwards.
                return m_saveEmailSettingsCommand 
                    ?? (m_saveEmailSettingsCommand= new RelayCommand(SaveEmailSettings, CanSaveEmailSettings));
            }
        }

        /// <summary>
        /// Test command
        /// </summary>
        public ICommand TestEmailSettingsCommand
        {
            get
            {
                return m_testEmailSettingsCommand
                    ?? (m_testEmailSettingsCommand = new RelayCommand(TestEmailSettings, CanTestEmailSettings));
            }
        }

        /// <summary>
        /// Method that retrieves the email settings and tests the connection to the server
        /// </summary>
        private void TestEmailSettings()
        {
            // With no recipient there is nothing to send to, so the notice is shown and no client
            // is created.
            if (string.IsNullOrEmpty(this.EmailAddresses))
            {
                this.EmailConnectionStatus = Translator.Instance.TranslateText("VRI:MessageEmailVerificationStatusNotice");
                this.EmailConnectionStatusColor = Brushes.Red;
                this.ShowConnectionStatus = true;
                return;
            }

            // Server data
            var server = this.EmailServer;
            var userName = this.EmailUserName;
            var password = this.EmailPassword;
            var domain = this.EmailDomain;

            // Compose test message
            var from = "noreply@" + (string.IsNullOrEmpty(domain) ? server : domain);
            // The test message goes only to the first entry in the semicolon-separated list. Split
            // always returns at least one element, so index 0 exists even when there is no
            // semicolon. For example, "a;b" sends only to "a".
            var to = this.EmailAddresses.Split(new char[] { ';' })[0];
            const string subject = "VRI:EmailSubject-TestEmail";
            const string body = "VRI:EmailBody-TestEmail";

            SmtpClient client = null;
            MailMessage message = null;
            try
            {
                // Compose test message
                message = new MailMessage(from, to)
                {
                    Subject = Translator.Instance.TranslateText(subject),
                    Body = Translator.Instance.TranslateText(body),
                };

                // Setup client
                client = new SmtpClient(server);

                // Credentials (only if available)
                if (!string.IsNullOrEmpty(userName))
                {
                    // Credentials are set only when a user name is given. Otherwise the client is
                    // left without explicit credentials.
                    client.Credentials = new NetworkCredential(userName, password, domain);
                }

                // Async callback
                client.SendCompleted += this.TestEmailSendCompleted;

                // Launch the test email asynchronously
                client.SendAsync(message, message);

                // This runs as soon as SendAsync returns, before the send finishes.
                // TestEmailSendCompleted later replaces this text with the result.
                this.EmailConnectionStatus = Translator.Instance.TranslateText("VRI:MessageEmailVerificationStatusSending");
                this.EmailConnectionStatusColor = Brushes.Black;

            }
            catch (Exception)
            {
                // Only errors raised before the send starts end up here, such as an empty server
                // name or a malformed address, which the MailMessage constructor rejects. Delivery
                // errors come back through TestEmailSendCompleted.
                this.EmailConnectionStatus = Translator.Instance.TranslateText("VRI:MessageEmailVerificationStatusFailed");
                this.EmailConnectionStatusColor = Brushes.Red;
                if (client != null)
                    client.Dispose();
                if (message != null)
                    message.Dispose();
            }
            finally
            {
                // The status is shown on both paths, so either the sending text or the failure
                // text becomes visible.
                this.ShowConnectionStatus = true;
            }
        }

        /// <summary>
        /// Callback called when the email has been sent or verification has failed
        /// </summary>
        /// <param name="sender">The caller object</param>
        /// <param name="e">The callback state</param>
        private void TestEmailSendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Dispose the test email and its client
            var message = e.UserState as MailMessage;
            // The message was passed to SendAsync as its user state so that it can be disposed
            // here, once the send has finished. Disposing it in TestEmailSettings would happen
            // while the send is still pending.
            if (message != null)
            {
                message.Dispose();
            }
            ((SmtpClient)sender).Dispose();

            // Display test result
            if (e.Cancelled)
            {
                this.EmailConnectionStatus = Translator.Instance.TranslateText("VRI:MessageEmailVerificationStatusCanceled");
            }
            else if (e.Error != null)
            {
                // The full exception goes to the log, while the user sees only a generic failure
                // message.
                m_log.Error("Email settings verification failed:" + e.Error);

                this.EmailConnectionStatus = Translator.Instance.TranslateText("VRI:MessageEmailVerificationFailed");
                this.EmailConnectionStatusColor = Brushes.Red;
            }
            else
            {
                this.EmailConnectionStatus = Translator.Instance.TranslateText("VRI:MessageEmailVerificationPassed");
                this.EmailConnectionStatusColor = Brushes.Black;
            }

            this.ShowConnectionStatus = true;
        }

        /// <summary>
        /// Determines if the Test button's action can be called.
        /// </summary>
        /// <returns>True for allowing calling, false otherwise.</returns>
        protected bool CanTestEmailSettings()
        {
            // This always returns true, so the command itself never disables the Test button.
            return true;
        }


        /// <summary>
        /// Determines if the Save button's action can be called.
        /// </summary>
        /// <returns>True for allowing calling, false otherwise.</returns>
        protected bool CanSaveEmailSettings()
        {
            // The command always allows saving. Whether Save is enabled is controlled through
            // SaveEnabled instead.
            return true;
        }

        private void SaveEmailSettings()
        {
            // Null fields from the form are saved as empty strings. The password is encrypted only
            // when it is non-empty, so an empty password is stored as an empty string. The
            // language comes from the current user's setting, not from this dialog.
            GlobalSettings settings = new GlobalSettings 
            {
                EmailAddresses = Utils.TrimAdresses(this.EmailAddresses),
                EmailDomain = string.IsNullOrEmpty(this.EmailDomain) ? string.Empty : this.EmailDomain,
                EmailPassword = string.IsNullOrEmpty(this.EmailPassword) ? string.Empty : 
                                              Utils.EncryptString(Utils.ToSecureString(this.EmailPassword)),
                EmailServer = string.IsNullOrEmpty(this.EmailServer) ? string.Empty : this.EmailServer,
                EmailUserName = string.IsNullOrEmpty(this.EmailUserName) ? string.Empty : this.EmailUserName,
                EmailLanguage = UserApplicationSettings.Instance.LanguageSetting.ToString()
            };

            GlobalApplicationSettings.Instance.SaveEmailSettings(settings);

            // RequestClose lets the view close the dialog after saving. If there is no handler,
            // the dialog stays open.
            if (this.RequestClose != null)
            {
                this.RequestClose(this, EventArgs.Empty);
            }
        }
        #endregion

        #region IDataErrorInfo

        public string Error { get { return null; } }

        /// <summary>
        /// Enables validation messages to be shown in the Warning Panel of the edit window.
        /// </summary>
        /// <param name="propertyName">Name of the property to be validated.</param>
        /// <returns>The validation error if existing or null.</returns>
        public string this[string propertyName]
        {
            get
            {
                // EmailAddresses is the only property that is validated. Every other property
                // returns null, which means no error.
                string result = null;

                // handle specific properties
                if (propertyName == "EmailAddresses")
                {
                    result = Utils.ValidateEmailAddresses(EmailAddresses);

                    // WPF reads this indexer whenever it validates the bound EmailAddresses, so
                    // the Save button's enabled state always follows the latest address
                    // validation. An empty or null result means the addresses are valid.
                    this.SaveEnabled = string.IsNullOrEmpty(result);
                }

                // return result
                return result;
            }
        }

        #endregion
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Method that notifies all observers that a property has been modified and its view should be updated.
        /// </summary>
        /// <param name="propertyName">The modified property name.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
