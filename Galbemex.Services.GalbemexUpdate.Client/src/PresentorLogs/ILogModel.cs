/*
 * Log data source for the logs screen. LogsModel raises RefreshLogs on a 30-second timer and
 * fetches update and error entries newer than a timestamp.
 */
using System;
using System.Collections.Generic;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils.Entities;

namespace Galbemex.Services.GalbemexUpdate.Client.PresentorLogs
{
    public interface ILogModel
    {
        event EventHandler RefreshLogs;

        List<LogUpdate> GetUpdatesList(DateTime latestUpdateDate);

        List<Error> GetErrorList(DateTime latestUpdateDate);
    }
}
