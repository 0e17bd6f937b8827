using System;
using System.Collections.Generic;
using Galbemex.Services.GalbemexUpdate.Access;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils.Entities;
using System.Timers;
using Galbemex.Services.GalbemexUpdate.Client.PresentorLogs;

namespace Galbemex.Services.GalbemexUpdate.Client.Models
{
    /// <summary>
    /// Model object for LogsView. Do db calls for updates and error logs. Also keeps a background process for auto refreshing logs screen
    /// </summary> 
    internal class LogsModel : ILogModel
    {
        /// <summary>
        /// Polling interval in milliseconds: 30000 ms = 30 seconds.
        /// </summary>
        private const int DBPollingTimer = 30000;

        #region Constructors

        /// <summary>
        /// Sets DB polling loop on
        /// The RefreshLogs event is raised every 30 seconds.
        /// </summary>
        public LogsModel()
        {
            // Polling starts as soon as the model is constructed, so RefreshLogs can fire before
            // any view subscribes.
            DBPolling();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets DB polling loop on
        /// The RefreshLogs event is raised every 30 seconds.
        /// </summary>
        private void DBPolling()
        {
            // The timer is held only in a local variable, and AutoReset keeps its default, so it
            // fires again every interval.
            Timer t = new Timer(DBPollingTimer);
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so handlers must marshal
            // to the UI dispatcher before touching controls.
            t.Elapsed += new ElapsedEventHandler(RaiseRefreshLogs);
            t.Start();
        }

        /// <summary>
        /// Raises the RefreshLogs event
        /// </summary>
        /// <param name="sender">Event fired by the Timer after 30 seconds</param>
        /// <param name="e">Event args for the timer</param>
        private void RaiseRefreshLogs(object sender, EventArgs e)
        {
            // The timer is passed on as the sender and its ElapsedEventArgs as the arguments.
            if (RefreshLogs != null)
                RefreshLogs(sender, e);
        }

        #endregion

        #region Events

        public event EventHandler RefreshLogs;

        #endregion

        #region LogsHandling Methods

        /// <summary>
        /// Calls DBOperations class for querying updates log from VUS database 
        /// See DBOperations.GetUpdates() for more details
        /// </summary>
        /// <param name="latestUpdateDate">controls how many records should be fetched (all records that are over this timestamp, or updated after timestamp)</param>
        /// <returns></returns>
        public List<LogUpdate> GetUpdatesList(DateTime latestUpdateDate)
        {
            // Returns the updates logged after latestUpdateDate, as selected by DBOperations.
            return DBOperations.Instance.GetUpdates(latestUpdateDate);
        }

        /// <summary>
        /// Calls DBOperations class for querying Error log from VUS database 
        /// See DBOperations.GetErrors() for more details
        /// </summary>
        /// <param name="latestUpdateDate">controls how many records should be fetched (all records that are over this timestamp, or updated after timestamp).</param>
        /// <returns></returns>
        public List<Error> GetErrorList(DateTime latestUpdateDate)
        {
            // Returns the errors logged after latestUpdateDate, as selected by DBOperations.
            return DBOperations.Instance.GetErrors(latestUpdateDate);
        }

        #endregion
    }
}
