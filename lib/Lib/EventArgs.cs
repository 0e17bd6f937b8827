/*
 * Event argument types for the update client's events. Each holds values fixed in its constructor
 * behind private setters, except IsAutomaticAction, which the raiser sets afterwards. The three
 * download classes derive from DownloadComponentEventArgs, so a handler written for the base gets
 * the component and the automatic flag from any of them. Settings raises its ChangeSettingsFailed
 * event with ReleaseErrorEventArgs carrying a SettingsException that wraps the storage error.
 */
using System;
using System.Collections.Generic;
using Galbemex.Services.GalbemexUpdate.Access;

namespace Galbemex.Services.GalbemexUpdate.Lib.EventArgs
{
    /// <summary>A refresh brought this list of components.</summary>
    public class UpdatesRefreshCompletedEventArgs : System.EventArgs
    {
        public UpdatesRefreshCompletedEventArgs(IEnumerable<IComponentDownloadState> components)
        {
            Components = components;
        }

        /// <summary>
        /// Holds the sequence passed in, not a copy, so a lazy query is evaluated again by every
        /// reader that enumerates it.
        /// </summary>
        public IEnumerable<IComponentDownloadState> Components { get; private set; }
    }

    /// <summary>Something happened to the download of a component.</summary>
    public class DownloadComponentEventArgs : System.EventArgs
    {
        public DownloadComponentEventArgs(IApplicationComponent component)
        {
            DownloadingComponent = component;
        }

        public IApplicationComponent DownloadingComponent { get; private set; }

        /// <summary>Whether the service started the job by itself rather than the user.</summary>
        public bool IsAutomaticAction { get; set; }
    }

    /// <summary>
    /// Adds a percentage to the base's component and IsAutomaticAction; the value is stored as
    /// given, with nothing here keeping it between 0 and 100.
    /// </summary>
    public class DownloadProgressEventArgs : DownloadComponentEventArgs
    {
        public DownloadProgressEventArgs(IApplicationComponent component, int percentCompleted)
            : base(component)
        {
            PercentCompleted = percentCompleted;
        }

        public int PercentCompleted { get; private set; }
    }

    public class DownloadErrorEventArgs : DownloadComponentEventArgs
    {
        public DownloadErrorEventArgs(IApplicationComponent component, string errorMessage)
            : base(component)
        {
            ErrorMsg = errorMessage;
        }

        public string ErrorMsg { get; private set; }
    }

    public class DownloadCompletedEventArgs : DownloadComponentEventArgs
    {
        public DownloadCompletedEventArgs(IApplicationComponent component, string packagePath)
            : base(component)
        {
            PackagePath = packagePath;
        }

        public string PackagePath { get; private set; }
    }

    /// <summary>A download or installation of a component ended.</summary>
    public class ActionCompletedEventArgs : System.EventArgs
    {
        public ActionCompletedEventArgs(IApplicationComponent component, ActionType action)
        {
            Component = component;
            Action = action;
        }

        public IApplicationComponent Component { get; private set; }

        public ActionType Action { get; private set; }
    }

    public class ComponentEventArgs : System.EventArgs
    {
        public ComponentEventArgs(IApplicationComponent component)
        {
            Component = component;
        }

        public IApplicationComponent Component { get; private set; }
    }

    /// <summary>Work on a release of a component failed.</summary>
    public class ReleaseErrorEventArgs : System.EventArgs
    {
        /// <summary>
        /// Kept in a field and returned by GetException rather than exposed as a property; for a
        /// settings failure it is a SettingsException whose inner exception is the error from
        /// writing the file.
        /// </summary>
        private readonly Exception m_exception;

        public ReleaseErrorEventArgs(IApplicationComponent component, IApplicationComponentRelease release, Exception exception)
        {
            Component = component;
            Release = release;
            m_exception = exception;
        }

        public IApplicationComponent Component { get; private set; }

        /// <summary>
        /// Settings fills this with the component's LatestRelease, which can be null when the
        /// component has no release.
        /// </summary>
        public IApplicationComponentRelease Release { get; private set; }

        public Exception GetException()
        {
            return m_exception;
        }
    }

    /// <summary>The application has to close, as when its own package is being installed.</summary>
    public class CloseApplicationEventArgs : System.EventArgs
    {
    }
}
