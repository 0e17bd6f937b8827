/*
 * Shared test helpers: the xUnit collection that makes tests changing AppConfig run one at a time,
 * unique temporary folders, and an ApplicationComponent factory whose installed release id decides
 * whether it is up to date, has an update, or isn't installed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Galbemex.Services.GalbemexUpdate.Access.Wrappers;
using Galbemex.Services.GalbemexUpdate.Lib;
using Xunit;

namespace Tests.UpdateLib
{
    /// <summary>Tests that point Galbemex.Core.AppConfig at temporary folders run one at a time.</summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class AppConfigCollection
    {
        /// <summary>
        /// Test classes join the collection by this name in their Collection attribute, so the name
        /// must match exactly.
        /// </summary>
        public const string Name = "UpdateLib AppConfig";
    }

    internal static class TestData
    {
        public static string NewTempFolder()
        {
            // A new GUID per call gives each caller its own folder; the folders are not deleted
            // here.
            string folder = Path.Combine(Path.GetTempPath(), "UpdateLibTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>A component of the given applications; latest release 2, installed release 1 or 2 (or none).</summary>
        public static ApplicationComponent Component(long id, long? installedReleaseId, params long[] applicationIds)
        {
            var apps = new List<ApplicationType>();
            foreach (long appId in applicationIds)
            {
                // Each application id becomes its own ApplicationType, named "App " plus the id.
                apps.Add(new ApplicationType { Id = appId, Name = "App " + appId });
            }
            // The latest release always has Id 2 and version 2.0; the installed release has only
            // an Id. Passing 1 therefore gives an outdated component, 2 an up-to-date one, and
            // null one that isn't installed.
            return new ApplicationComponent
            {
                Id = id,
                Name = "Component " + id,
                DefaultDownloadMode = DownloadMode.AutoDownload,
                DefaultIntervalResolution = IntervalResolution.Daily,
                LatestRelease = new ApplicationComponentRelease { Id = 2, Version = new Version(2, 0) },
                InstalledRelease = installedReleaseId.HasValue ? new ApplicationComponentRelease { Id = installedReleaseId.Value } : null,
                Applications = apps
            };
        }
    }
}
