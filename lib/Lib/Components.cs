using System.Collections.Generic;
using System.Linq;
using Galbemex.Services.GalbemexUpdate.Access;
using Galbemex.Services.GalbemexUpdate.Access.Wrappers;

namespace Galbemex.Services.GalbemexUpdate.Lib
{
    /// <summary>An application that components belong to.</summary>
    public interface IApplicationType
    {
        long Id { get; }
        string Name { get; }
        /// <summary>Path of the application's icon on this machine, or null.</summary>
        string LocalIconFileName { get; }
    }

    /// <summary>
    /// A component as the client shows it: marked for download or not, its download settings and
    /// the last error.
    /// </summary>
    public interface IComponentDownloadState
    {
        IApplicationComponent InstalledComponent { get; }
        bool MarkedForDownload { get; set; }
        IComponentDownloadSettings DownloadSettings { get; set; }
        string ErrorMessage { get; set; }

        void Update(IApplicationComponent component);
        bool IsSameComponent(IApplicationComponent component);
        bool IsWaitingForAutomaticAction(bool isApplicationInstalled);
    }

    public class ComponentDownloadState : IComponentDownloadState
    {
        public ComponentDownloadState(IApplicationComponent component)
        {
            InstalledComponent = component;
        }

        public IApplicationComponent InstalledComponent { get; private set; }

        public bool MarkedForDownload { get; set; }

        public IComponentDownloadSettings DownloadSettings { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>Takes the newer data of the same component.</summary>
        public void Update(IApplicationComponent component)
        {
            InstalledComponent = component;
        }

        public bool IsSameComponent(IApplicationComponent component)
        {
            return component != null && component.Id == InstalledComponent.Id;
        }

        /// <summary>
        /// True when the component is set to install or download by itself and has a release to
        /// take, and it or its application is installed here.
        /// </summary>
        public bool IsWaitingForAutomaticAction(bool isApplicationInstalled)
        {
            if (DownloadSettings == null || DownloadSettings.DownloadMode == DownloadMode.TurnOff)
            {
                return false;
            }
            return ComponentListExtensions.HasUpdate(InstalledComponent) && (InstalledComponent.IsInstalled() || isApplicationInstalled);
        }
    }

    /// <summary>
    /// Filters and groupings of component lists.
    /// </summary>
    public static class ComponentListExtensions
    {
        public static IList<IComponentDownloadState> FilterVisibleComponents(this IEnumerable<IComponentDownloadState> components, ComponentVisibilityMode mode)
        {
            switch (mode)
            {
                case ComponentVisibilityMode.UpdatesOnly:
                    return components.Where(c => c.InstalledComponent.IsInstalled() && HasUpdate(c.InstalledComponent)).ToList();
                case ComponentVisibilityMode.InstalledAndInstalled:
                    return components.Where(c => c.InstalledComponent.IsInstalled()).ToList();
                default:
                    return components.ToList();
            }
        }

        /// <summary>The applications of the components, each once, in the order first met.</summary>
        public static IList<IApplicationType> GetApplications(this IEnumerable<IComponentDownloadState> components)
        {
            var applications = new List<IApplicationType>();
            foreach (var app in components.SelectMany(c => c.InstalledComponent.GetApplications()))
            {
                if (!applications.Any(a => a.Id == app.Id))
                {
                    applications.Add(app);
                }
            }
            return applications;
        }

        /// <summary>The components of an application; with installedOnly, just those installed here.</summary>
        public static IList<IComponentDownloadState> GetComponentsForApplication(this IEnumerable<IComponentDownloadState> components, long applicationId, bool installedOnly = false)
        {
            return components.Where(c => c.InstalledComponent.IsComponentPartOfApplication(applicationId)
                                         && (!installedOnly || c.InstalledComponent.IsInstalled())).ToList();
        }

        /// <summary>The marked components, as the download service takes them.</summary>
        public static List<ApplicationComponent> GetComponentsMarkedForDownload(this IEnumerable<IComponentDownloadState> components)
        {
            return components.Where(c => c.MarkedForDownload).Select(c => (ApplicationComponent)c.InstalledComponent).ToList();
        }

        /// <summary>A release newer than the installed one (or any release when none is installed).</summary>
        internal static bool HasUpdate(IApplicationComponent component)
        {
            return component.LatestRelease != null &&
                   (component.InstalledRelease == null || component.LatestRelease.Id != component.InstalledRelease.Id);
        }
    }
}
