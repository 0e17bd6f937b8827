/*
 * Test doubles for the update client's presenters: each view or model only records or forwards
 * what a presenter passes in, so a test can drive a presenter and then inspect these objects.
 * SettingsView creates and keeps the AppView objects, each AppView creates and keeps its CompView
 * objects, and removal looks them up by instance. UpdatesModel hands the states given to Refresh
 * straight back through its completion event. Views that ask for a Dispatcher get the calling
 * thread's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils.Entities;
using Galbemex.Services.GalbemexUpdate.Client.Models;
using Galbemex.Services.GalbemexUpdate.Client.PresenterSettings;
using Galbemex.Services.GalbemexUpdate.Client.PresentorLogs;
using Galbemex.Services.GalbemexUpdate.Lib;
using Galbemex.Services.GalbemexUpdate.Lib.EventArgs;

namespace Tests.UpdateClient
{
    // The client's views are WPF; these record what the presenters tell them.

    internal class UpdatesModel : IUpdatesModel
    {
        public event EventHandler<UpdatesRefreshCompletedEventArgs> UpdatesRefreshCompleted;

        public void Refresh(params IComponentDownloadState[] components)
        {
            // The event is raised synchronously on the caller's thread, so a subscribed presenter
            // has handled the states before Refresh returns.
            UpdatesRefreshCompleted(this, new UpdatesRefreshCompletedEventArgs(components));
        }
    }

    internal class SettingsView : ISettingsView
    {
        public readonly List<AppView> Apps = new List<AppView>();
        public IGeneralSettingsView GeneralSettingsView { get { return null; } }
        /// <summary>
        /// Dispatcher.CurrentDispatcher belongs to the thread that reads this property, so anything
        /// a presenter queues on it runs on the test's thread.
        /// </summary>
        public Dispatcher UiDispatcher { get { return Dispatcher.CurrentDispatcher; } }
        /// <summary>
        /// The item is ignored; the new view is kept in Apps and returned so the presenter can fill
        /// in its name and components.
        /// </summary>
        public IAppSettingsView AddApplication(object item) { var view = new AppView(); Apps.Add(view); return view; }
        /// <summary>
        /// The cast means only AppView instances made by AddApplication can be passed here.
        /// </summary>
        public void RemoveApplication(IAppSettingsView appView) { Apps.Remove((AppView)appView); }
    }

    internal class AppView : IAppSettingsView
    {
        public readonly List<CompView> Components = new List<CompView>();
        public string ApplicationName { get; set; }
        public ICompSettingsView AddComponent(object item) { var view = new CompView(); Components.Add(view); return view; }
        public void RemoveComponent(ICompSettingsView compView) { Components.Remove((CompView)compView); }
        public void SetApplicationIcon(string iconPath) { }
    }

    internal class CompView : ICompSettingsView
    {
        public string ComponentName { get; set; }
        public string SettingsDescription { get; set; }
        public bool IsDownloadModeEnabled { get; set; }
        public void SetDownloadMode(IEnumerable<DownloadModeComboItem> downloadModes) { }
        public void ResetDownloadModes() { }
        public event EventHandler ComponentDownloadModeChanged;

        /// <summary>As the WPF combo, a change is raised when code sets the item too, not only on a user's pick.</summary>
        public object CurrentComponentDownloadMode
        {
            get { return m_mode; }
            // The event is raised on every set, including when the same value is set again.
            set { m_mode = value; ComponentDownloadModeChanged?.Invoke(this, EventArgs.Empty); }
        }
        private object m_mode;
    }

    internal class LogsView : ILogsView
    {
        public List<ILogEntry> Shown;
        /// <summary>
        /// ToList copies the entries at call time, so Shown holds what the presenter passed in its
        /// most recent call.
        /// </summary>
        public void Update(IEnumerable<ILogEntry> logs) { Shown = logs.ToList(); }
        public Dispatcher UiDispacher { get { return Dispatcher.CurrentDispatcher; } }
    }
}
