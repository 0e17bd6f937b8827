/*
 * Logs screen surface that receives log entries to show and exposes its Dispatcher so updates can
 * run on the UI thread.
 */
using System.Collections.Generic;
using System.Windows.Threading;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils.Entities;

namespace Galbemex.Services.GalbemexUpdate.Client.PresentorLogs
{
    public interface ILogsView
    {
        void Update(IEnumerable<ILogEntry> logs);


        Dispatcher UiDispacher { get; }
    }
}
