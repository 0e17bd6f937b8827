using System;
using Galbemex.Services.GalbemexUpdate.Access;
using Galbemex.Services.GalbemexUpdate.Lib.EventArgs;

namespace Galbemex.Services.GalbemexUpdate.Client.Models
{
    /// <summary>
    /// Shared refresh notification for the download and settings models.
    /// </summary>
    public interface IUpdatesModel
    {
        /// <summary>
        /// Triggered when download list refresh completes its job. Passes a list of ComponentDownloadState objects as Event parameter /
        /// </summary>
        event EventHandler<UpdatesRefreshCompletedEventArgs> UpdatesRefreshCompleted;
    }
}
