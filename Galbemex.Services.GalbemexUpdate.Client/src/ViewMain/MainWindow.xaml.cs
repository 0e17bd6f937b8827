/*
 * MainWindow is the main view for the update client. It builds the shared Model, hands it to the
 * download, settings and logs presenters, and creates the MainPresenter last, passing it this
 * window as IMainView together with the download and settings presenters. Button clicks, tab
 * changes and tray double-clicks are passed out as events for the presenters. The presenters drive
 * the window back through the Enable/Show methods and the tray icon setters, which marshal onto
 * the icon's dispatcher when called from another thread.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using System.Reflection;

using WPFTaskbarNotifier;

using Galbemex.Services.GalbemexUpdate.Client.PresenterMain;
using Galbemex.Services.GalbemexUpdate.Client.PresenterDownload;
using Galbemex.Services.GalbemexUpdate.Client.PresenterSettings;
using Galbemex.Services.GalbemexUpdate.Client.PresentorLogs;
using Galbemex.Services.GalbemexUpdate.Client.ViewLogs;
using Galbemex.Services.GalbemexUpdate.Client.Models;
using Galbemex.Services.GalbemexUpdate.Client.ViewSettings;
using Galbemex.Services.GalbemexUpdate.Client.ViewDownload;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.ComponentModel;

using Galbemex.Core.Diagnostics.Log;

namespace Galbemex.Services.GalbemexUpdate.Client.ViewMain
{
	public partial class MainWindow : Window, IMainView, INotifyPropertyChanged
	{
		public MainWindow()
		{
			InitializeComponent();

			// The translator is initialized before the model so that the failure message below can
			// already be translated.
			Translator.Instance.Initialize();
			// Icons are loaded before any presenter exists, so IconState always has bitmaps to
			// switch between unless loading failed.
			CreateTaskbarIcons();

			titleBar.CloseEvent += titleBar_CloseEvent;
			m_model = new Models.Model();
			try
			{
				// A WebException is swallowed so the window can still open with a partly loaded
				// model. Any other failure is logged, shown, and shutdown is requested. Shutdown
				// does not return from this constructor, so the presenters below are still
				// constructed.
				m_model.Initialize();
			}
			catch (System.Net.WebException)
			{
				//exception should be caught in presenter. models will be updated after GUI is responsive.
			}
			catch (Exception ex)
			{
				m_log.Fatal("Error when initializing data models", ex);
				MessageBox.Show(Translator.Instance.TranslateText("VRI:err_UnknownApplicationFail"), "Error", System.Windows.MessageBoxButton.OK);
				App.Current.Shutdown();
			}

			m_downloadPresenter = new DownloadPresenter(downloadPage, m_model);

			SettingsModel settingsModel = new SettingsModel(m_model);
			m_settingsPresenter = new SettingsPresenter(settingsPage, settingsModel);

			LogsModel logModel = new LogsModel();
			m_logsPresentor = new LogsPresentor(logModel, logsPage);
			// The logs presenter is initialized here because it is not passed to MainPresenter.
			m_logsPresentor.Init();

			// Created last because it takes the already-built download and settings presenters.
			m_mainPresenter = new MainPresenter(m_model, this, m_downloadPresenter, m_settingsPresenter);

			RegisterAboutBoxShortcut();
		}

		#region private
		/// <summary>
		/// Ctrl+H opens the about box. The InputBinding maps the key gesture to the command, and
		/// the CommandBinding maps the command to the handler; both are needed for the shortcut to
		/// work.
		/// </summary>
		private void RegisterAboutBoxShortcut()
		{
			RoutedCommand aboutCommand = new RoutedCommand();
			KeyGesture aboutCommandGesture = new KeyGesture(Key.H, ModifierKeys.Control);
			System.Windows.Input.InputBinding aboutCommandShortcut = new System.Windows.Input.InputBinding(aboutCommand, aboutCommandGesture);

			this.InputBindings.Add(aboutCommandShortcut);

			CommandBinding aboutBoxCommandBinding = new CommandBinding(aboutCommand);
			aboutBoxCommandBinding.Executed += DisplayAboutBox;
			this.CommandBindings.Add(aboutBoxCommandBinding);
		}

		private void DisplayAboutBox(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			ShowAboutBox();
		}
		#endregion

		#region IsAdmin attached property

		/// <summary>
		/// The default value is read from MainPresenter.IsAdmin once, when this class is first
		/// initialized. The key is private and nothing here sets the property, so later changes to
		/// MainPresenter.IsAdmin are not reflected.
		/// </summary>
		static private readonly DependencyPropertyKey IsAdminPropertyKey =
			DependencyProperty.RegisterAttachedReadOnly("IsAdmin", typeof(bool), typeof(MainWindow),
				new FrameworkPropertyMetadata(IsAdmin));

		static public readonly DependencyProperty IsAdminProperty = IsAdminPropertyKey.DependencyProperty;

		/// <summary>
		/// Static getter that lets XAML read the attached IsAdmin value from any element.
		/// </summary>
		static public bool GetIsAdmin(DependencyObject element)
		{
			return (bool)element.GetValue(IsAdminProperty);
		}

		static internal bool IsAdmin
		{
			get { return MainPresenter.IsAdmin; }
		}
		#endregion

		#region IMainView implementation
		public event EventHandler StartInstallationEvent;
		public event EventHandler StartDownloadEvent;
		public event EventHandler TabSelectionChangeEvent;
		public event EventHandler ResetSettingsEvent;
		public event EventHandler EmptyDownloadFolderEvent;

		public event EventHandler HideEvent;
		public event EventHandler ShowEvent;
		public event EventHandler CloseAppEvent;

		public Dispatcher UiDispacher
		{
			get { return this.Dispatcher; }
		}

		public bool ShowAllComponents
		{
			// An indeterminate (null) check state counts as unchecked.
			get { return checkBoxShowAll.IsChecked ?? false; }
		}

		public void EnableInstallButton(bool enable)
		{
			btnInstall.IsEnabled = enable;
		}

		public void EnableDownloadButton(bool enable)
		{
			btnDownload.IsEnabled = enable;
		}

		public void EnableEmptyCacheButton(bool enable)
		{
			btnEmptyCache.IsEnabled = enable;
		}

		public void EnableRestoreDefaultButton(bool enable)
		{
			btnRestoreSettings.IsEnabled = enable;
		}

		private void ShowControl(Control control, bool show)
		{
			if (show)
			{
				control.Visibility = Visibility.Visible;
			}
			else
			{
				control.Visibility = Visibility.Collapsed;
			}
		}

		public void ShowInstallButton(bool show)
		{
			ShowControl(btnInstall, show);
		}

		public void ShowCheckUpdatesButton(bool show)
		{
			ShowControl(btnCheckUpdates, show);
		}

		public void ShowDownloadButton(bool show)
		{
			ShowControl(btnDownload, show);
		}

		public void ShowEmptyCacheButton(bool show)
		{
			ShowControl(btnEmptyCache, show);
		}

		public void ShowRestoreDefaultButton(bool show)
		{
			ShowControl(btnRestoreSettings, show);
		}

		public void ShowAllComponentsChechbox(bool show)
		{
			ShowControl(checkBoxShowAll, show);
		}

		public void ShowFullLogCheckBox(bool show)
		{
			ShowControl(checkBoxShowFullLog, show);
		}

		public void ShowErrorLogCheckBox(bool show)
		{
			ShowControl(checkBoxShowErrorLog, show);
		}

		public bool IsDownloadTab
		{
			// The tab checks rely on XAML tab order: 0 download, 1 update log, 2 settings.
			// Reordering the tabs changes what these properties report.
			get { return tabControl1.SelectedIndex == 0; }
		}

		public bool IsUpdateLogTab
		{
			get { return tabControl1.SelectedIndex == 1; }
		}

		public bool IsSettingsTab
		{
			get { return tabControl1.SelectedIndex == 2; }
		}

		public void ShowUI(bool show)
		{
			if (show)
			{
				ShowUI();
			}
			else
			{
				HideUI();
			}
		}

		public void ExitApplication()
		{
			this.Close();
		}

		/// <summary>
		/// Write-only and safe to set from worker threads: on the UI thread it applies directly,
		/// otherwise Invoke blocks the caller until the icon is changed.
		/// </summary>
		public NotifyIconState IconState
		{
			set
			{
				if (notifyIcon.Dispatcher.CheckAccess())
				{
					SetIconState(value);
				}
				else
				{
					notifyIcon.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
						new Action(() => { SetIconState(value); }));
				}
			}
		}

		private void SetIconState(NotifyIconState value)
		{
			switch (value)
			{
				case NotifyIconState.Default:
					notifyIcon.Icon = m_icon;
					break;
				case NotifyIconState.NewUpdates:
					notifyIcon.Icon = m_iconNewUpdates;
					break;
				case NotifyIconState.Downloading:
					notifyIcon.Icon = m_iconDownloading;
					break;
				// Any other state keeps whatever icon is currently shown.
				default:
					//no icon for other states
					break;
			}

		}

		public ContextMenu NotifyIconContextMenu
		{
			set { notifyIcon.ContextMenu = value; }
		}

		/// <summary>
		/// Uses the same dispatcher marshalling as IconState.
		/// </summary>
		public string NotificationTooltipText
		{
			set
			{
				if (notifyIcon.Dispatcher.CheckAccess())
				{
					notifyIcon.Text = value;
				}
				else
				{
					notifyIcon.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal
						, new Action(() => { notifyIcon.Text = value; }));
				}
				
			}
		}

		public void NotificationPopupText(string title, string text)
		{
			// Unlike the setters above, this call does not marshal to the icon's dispatcher. It
			// reuses the icon's current balloon icon.
			notifyIcon.ShowBalloonTip(16, title, text, notifyIcon.BalloonTipIcon);
		}

		/// <summary>
		/// Explicit interface implementation, so it can only be called through IMainView.
		/// </summary>
		void IMainView.UncheckShowFullLog()
		{
			this.checkBoxShowFullLog.IsChecked = false;
		}

		public void ShowAboutBox()
		{
			// Modal with this window as owner; ShowDialog blocks until the about box closes.
			var aboutBox = new AboutBox()
			{
				Owner = this
			};
			aboutBox.ShowDialog();
		}

		/// <summary>
		/// Public so that the tray menu or XAML can use it as a handler. The delegate is copied
		/// first so that an unsubscribe between the check and the call cannot null it.
		/// </summary>
		public void RaiseShowEvent(object sender, RoutedEventArgs e)
		{
			var eh = ShowEvent;
			if (eh != null)
			{
				eh(sender, e);
			}
		}

		public void RaiseHideEvent(object sender, RoutedEventArgs e)
		{
			var eh = HideEvent;
			if (eh != null)
			{
				eh(sender, e);
			}
		}

		public void RaiseCloseAppEvent(object sender, RoutedEventArgs e)
		{
			var eh = CloseAppEvent;
			if (eh != null)
			{
				eh(sender, e);
			}
		}
		#endregion

		private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (TabSelectionChangeEvent != null)
			{
				TabSelectionChangeEvent(this, e);
			}
			// Only IsSettingsTab is announced, so bindings on IsDownloadTab or IsUpdateLogTab are
			// not refreshed by a tab change.
			this.OnPropertyChanged("IsSettingsTab");
		}

		private void btnInstall_Click(object sender, RoutedEventArgs e)
		{
			if (StartInstallationEvent != null)
			{
				StartInstallationEvent(this, e);
			}		
		}

		private void btnDownload_Click(object sender, RoutedEventArgs e)
		{
			if (StartDownloadEvent != null)
			{
				StartDownloadEvent(this, e);
			}
		}

		private void buttonEmptyCache_Click(object sender, RoutedEventArgs e)
		{
			if (EmptyDownloadFolderEvent != null)
			{
				EmptyDownloadFolderEvent(this, e);
			}
		}

		private void btnRestoreSettings_Click(object sender, RoutedEventArgs e)
		{
			if (ResetSettingsEvent != null)
			{
				ResetSettingsEvent(this, e);
			}
		}
		
		void titleBar_CloseEvent(object sender, EventArgs e)
		{
			// Closing from the title bar shuts down the whole application without raising
			// CloseAppEvent.
			App.Current.Shutdown();
		}

		private void notifyIcon_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// The tray icon is passed as sender rather than the window.
			if (ShowEvent != null)
			{
				ShowEvent(sender, e);
			}
		}

		private void checkBoxShowAll_Checked(object sender, RoutedEventArgs e)
		{
			// Passes the current check state, so the handler works for both checking and
			// unchecking.
			m_downloadPresenter.ChangeUpdatesViewMode(ShowAllComponents);
		}

		private void btnCheckUpdates_Click(object sender, RoutedEventArgs e)
		{
			m_downloadPresenter.UpdateComponents(true);
		}

		private void TitleBar_LeftMouseButtonDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove only works while the left mouse button is down, which this handler
			// guarantees.
			Application.Current.MainWindow.DragMove();
		}

		private void ShowFullLog_Checked(object sender, RoutedEventArgs e)
		{
			// IsChecked.Value throws if the checkbox is ever in the indeterminate state.
			bool bChecked = ((CheckBox)sender).IsChecked.Value;
			m_logsPresentor.ShowFullLogChecked(bChecked);
		}

		private void ShowErrorLog_Checked(object sender, RoutedEventArgs e)
		{
			bool bChecked = ((CheckBox)sender).IsChecked.Value;
			// Guarded because this handler can fire during InitializeComponent, before the logs
			// presenter has been assigned.
			if (m_logsPresentor != null)
			{
				m_logsPresentor.ShowErrorLogChecked(bChecked);
			}
		}

		#region Private
		private void CreateTaskbarIcons()
		{
			// One failure skips the remaining icons, leaving those fields null.
			try
			{
				m_icon = CreateTaskbarIcon("Product.ico");
				m_iconNewUpdates = CreateTaskbarIcon("NewUpdate.ico");
				m_iconDownloading = CreateTaskbarIcon("Download.ico");
			}
			catch (Exception ex) //there is no need to be exception safe
			{
				m_log.Error("Failed to load icon files", ex);
			}
		}

		private BitmapImage CreateTaskbarIcon(string iconName)
		{
			Uri uriSource = new Uri(string.Format("{0}{1}", m_resourcePath, iconName));
			return new BitmapImage(uriSource);
		}

		private void ShowUI()
		{
			// Show comes first so that the state and taskbar changes apply to a visible window.
			// Activate then brings it to the front. HideUI undoes these steps in reverse order.
			this.Show();
			this.WindowState = System.Windows.WindowState.Normal;
			this.ShowInTaskbar = true;
			this.Activate();
		}

		private void HideUI()
		{
			this.ShowInTaskbar = false;
			this.WindowState = System.Windows.WindowState.Minimized;
			this.Hide();
		}

		#endregion

		#region Private

		private void btnAboutBox_Click(object sender, RoutedEventArgs e)
		{
			ShowAboutBox();
		}

		private void textEmailSettings_Click(object sender, RoutedEventArgs e)
		{
			// A fresh view model is created each time. Its RequestClose is hooked to the window,
			// so the view model can close the dialog.
			var emailSettingsWindow = new EmailSettings()
			{
				Owner = this

			};
			var emailSettingsViewModel = new EmailSettingsViewModel();

			emailSettingsWindow.DataContext = emailSettingsViewModel;
			emailSettingsViewModel.RequestClose += emailSettingsWindow.RequestClose;

			emailSettingsWindow.ShowDialog();
		}
		#endregion

		#region Member variables

		private DownloadPresenter m_downloadPresenter;
		private SettingsPresenter m_settingsPresenter;
		private LogsPresentor m_logsPresentor;
		private MainPresenter m_mainPresenter;

		private Models.Model m_model;

		/// <summary>
		/// Uses the full assembly name, including version, culture and public key token, in the
		/// pack URI.
		/// </summary>
		private readonly string m_resourcePath = "pack://application:,,,/" + System.Reflection.Assembly.GetExecutingAssembly().FullName + ";component/Resources/";

		private BitmapImage m_icon;
		private BitmapImage m_iconNewUpdates;
		private BitmapImage m_iconDownloading;
		private Logger m_log = LogManager.GetLogger("GalbemexUpdate");
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The handler is copied to a local before the null check, the same pattern as the Raise
		/// methods.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
