/*
 * A custom title bar user control. Close raises CloseEvent, which MainWindow turns into an
 * application shutdown. Minimize and about act directly on the application's main window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Galbemex.Services.GalbemexUpdate.Client.ViewMain
{
    /// <summary>
    /// Interaction logic for TitleBarUC.xaml
    /// </summary>
    public partial class TitleBarUC : UserControl
    {
        public TitleBarUC()
        {
            InitializeComponent();


        }//constructor


        public string AssemblyVersion
        {
            get
            {
                System.Reflection.AssemblyName assemName = System.Reflection.Assembly.GetAssembly(this.GetType()).GetName();
                return string.Format("{0}.{1}", assemName.Version.Major, assemName.Version.Minor);
            }
        }


        #region events

        public event EventHandler CloseEvent;
        #endregion


        #region private

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers, clicking close does nothing.
            if (CloseEvent != null)
                CloseEvent(this, e);
        }

        private void minimizeButton_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
        }

        private void aboutButton_Click(object sender, RoutedEventArgs e)
        {
            Window mainWindow = Application.Current.MainWindow;
            // The about box opens only when the application's main window is a MainWindow.
            if (mainWindow is MainWindow)
            {
                (mainWindow as MainWindow).ShowAboutBox();
            }
        }
        #endregion

    }
}
