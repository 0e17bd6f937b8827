using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Galbemex.Services.GalbemexUpdate.Access.Wrappers;
using Galbemex.Services.GalbemexUpdate.Lib;

namespace Galbemex.Services.GalbemexUpdate.Access
{
    /// <summary>
    /// A component of one or more applications, with its latest and its installed release.
    /// </summary>
    public interface IApplicationComponent
    {
        long Id { get; }
        string Name { get; }
        /// <summary>The upgrade code of the component's package.</summary>
        string UpgradeCode { get; }
        DownloadMode DefaultDownloadMode { get; }
        IntervalResolution DefaultIntervalResolution { get; }
        /// <summary>The newest release on the server, or null.</summary>
        IApplicationComponentRelease LatestRelease { get; }
        /// <summary>The release installed on this machine, or null.</summary>
        IApplicationComponentRelease InstalledRelease { get; }
        /// <summary>Bytes of the latest release's package on the server.</summary>
        long ServerSize { get; }

        bool IsInstalled();
        IEnumerable<IApplicationType> GetApplications();
        bool IsComponentPartOfApplication(long applicationId);
        /// <summary>Where the latest release's package is put in a download folder (null without a release).</summary>
        string GetDownloadedPath(string folder);
    }

    public interface IApplicationComponentRelease
    {
        long Id { get; }
        string Name { get; }
        string Description { get; }
        Version Version { get; }
        DateTime ReleaseDate { get; }
    }

    /// <summary>A group of clients that a release is rolled out to.</summary>
    public interface IReleaseGroup
    {
        long Id { get; }
        string Name { get; }
    }

    /// <summary>
    /// Who this client is to the update server.
    /// </summary>
    [DataContract]
    public class ClientProfileData
    {
        [DataMember]
        public long ClientId { get; set; }

        [DataMember]
        public List<ReleaseGroup> ClientGroups { get; set; }
    }
}
