/*
 * Keeps a single newest-first list of update and error log entries and shows either its first 13
 * entries or all of it, with errors optionally hidden. Init loads what exists and subscribes to
 * the model's refresh event and to language changes. Each refresh asks the model for entries using
 * the latest date already held and merges them into the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Galbemex.Core.Diagnostics.Log;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils.Entities;

namespace Galbemex.Services.GalbemexUpdate.Client.PresentorLogs
{
    public class LogsPresentor
    {
        private ILogsView m_view;
        private const int COUNT_PARTIAL_LOGS = 13;
        /// <summary>
        /// Date of the newest entry held. It is default(DateTime) until the first batch arrives and
        /// is passed to the model on each fetch.
        /// </summary>
        private DateTime m_latestUpdateDate;
        private bool m_showError = true;
        private bool m_showFull;
        private ILogModel m_logModel;
        private List<ILogEntry> m_listFullLogs = new List<ILogEntry>();

        public LogsPresentor(ILogModel logModel,ILogsView view)
        {
            m_logModel = logModel;
            m_view = view;
        }

        public void Init()
        {
            CheckNewLogs();
            m_logModel.RefreshLogs += Refresh;
            Translator.Instance.LanguageChangedEvent += Translator_LanguageChangedEvent;
        }

        private void Refresh(object sender, EventArgs e)
        {
            // Send is the highest dispatcher priority, and Invoke blocks the raising thread until
            // CheckNewLogs has run on the UI thread.
            m_view.UiDispacher.Invoke(DispatcherPriority.Send, new Action(() => CheckNewLogs()));
        }

        private void Translator_LanguageChangedEvent(object sender, EventArgs e)
        {
            UpdateView();
        }

        public void CheckNewLogs()
        {
            try
            {
                bool hasChanged = false;
                IEnumerable<LogUpdate> updates = m_logModel.GetUpdatesList(m_latestUpdateDate);
                IList<Error> errors = m_logModel.GetErrorList(m_latestUpdateDate);

                if (updates.Count() > 0)
                {
                    hasChanged = true;
                    m_listFullLogs.InsertRange(0, updates.Cast<ILogEntry>());
                }
                if (errors.Count > 0)
                {
                    hasChanged = true;
                    m_listFullLogs.InsertRange(0, errors.Cast<ILogEntry>());
                }
                if (hasChanged)
                {
                    // Both batches were inserted at the front, not sorted relative to each other,
                    // so the whole list is resorted by Date descending. The list is non-empty
                    // here, so FirstOrDefault yields the newest entry, whose Date becomes the next
                    // cutoff.
                    m_listFullLogs = m_listFullLogs.OrderByDescending(log => log.Date).ToList();
                    m_latestUpdateDate = m_listFullLogs.FirstOrDefault().Date;
                    UpdateView();
                }
            }
            catch (Exception ex)
            {
                s_log.Error("Could not retrive Updates from Logs DB ", ex);
            }
        }

        private void UpdateView()
        {
            if (!m_showFull)
            {
                // With 20 entries the first 13, which are the newest, are copied; with 5 entries
                // all 5 are. Errors are filtered after this cut, so with errors hidden fewer than
                // 13 entries can be shown.
                int count = COUNT_PARTIAL_LOGS;
                if (m_listFullLogs.Count < COUNT_PARTIAL_LOGS)
                {
                    count = m_listFullLogs.Count;
                }
                ILogEntry[] arr = new ILogEntry[count];

                if (count > 0)
                {
                    m_listFullLogs.CopyTo(0, arr, 0, count);
                }
                m_view.Update(FilterError(arr));
                return;
            }
            m_view.Update(FilterError(m_listFullLogs));
        }

        private IEnumerable<ILogEntry> FilterError(IEnumerable<ILogEntry> logs)
        {
            if (m_showError)
            {
                return logs;
            }
            else
            {
                return logs.Where(logEntry => !(logEntry is Error));
            }
        }

        internal void ShowErrorLogChecked(bool showError)
        {
            m_showError = showError;
            UpdateView();
        }

        internal void ShowFullLogChecked(bool showFull)
        {
            m_showFull = showFull;
            UpdateView();
        }
        private static readonly Logger s_log = LogManager.GetLogger("GalbemexUpdate");
    }
}
