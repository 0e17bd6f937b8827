/*
 * WPF view that shows log entries for the logs presenter. It exposes its dispatcher so updates can
 * be marshalled onto the interface thread.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils.Entities;
using Galbemex.Services.GalbemexUpdate.Client.PresentorLogs;

namespace Galbemex.Services.GalbemexUpdate.Client.ViewLogs
{
    /// <summary>
    /// Interaction logic for Logs.xaml
    /// </summary>
    public partial class LogPage : UserControl, ILogsView
    {
        #region Constructor

        public LogPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Implementation of ILogView

        #region Implementation of ILogsView

        /// <summary>
        /// Implemented explicitly, so it is reachable only through an ILogsView reference.
        /// </summary>
        void ILogsView.Update(IEnumerable<ILogEntry> logs)
        {
            
            // Clearing the source first forces the list to rebind even when the same sequence
            // object is passed again.
            Logs.ItemsSource = null;
            Logs.ItemsSource = logs;
        }
        #endregion

        #region Implementation of IView

        public Dispatcher UiDispacher
        {
            get { return Dispatcher; }
        }

        #endregion

        #endregion

    }
}
