/*
 * Data contract classes that carry components, releases, applications and release groups between
 * the update service and its clients, each one implementing its matching interface.
 * ApplicationComponent exposes its concrete release properties to interface callers and derives
 * the size, the install state and the download path from them. ApplicationComponentRelease sends
 * its Version as text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Galbemex.Services.GalbemexUpdate.Access.Download;
using Galbemex.Services.GalbemexUpdate.Lib;

namespace Galbemex.Services.GalbemexUpdate.Access.Wrappers
{
    /// <summary>
    /// A component as it crosses the service contracts.
    /// </summary>
    [DataContract]
    public class ApplicationComponent : IApplicationComponent
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string UpgradeCode { get; set; }

        [DataMember]
        public DownloadMode DefaultDownloadMode { get; set; }

        [DataMember]
        public IntervalResolution DefaultIntervalResolution { get; set; }

        [DataMember]
        public ApplicationComponentRelease LatestRelease { get; set; }

        [DataMember]
        public ApplicationComponentRelease InstalledRelease { get; set; }

        [DataMember]
        public List<ApplicationType> Applications { get; set; }

        /// <summary>
        /// The serialized property keeps its concrete type for the contract, while interface
        /// callers get it as IApplicationComponentRelease.
        /// </summary>
        IApplicationComponentRelease IApplicationComponent.LatestRelease
        {
            get { return LatestRelease; }
        }

        IApplicationComponentRelease IApplicationComponent.InstalledRelease
        {
            get { return InstalledRelease; }
        }

        public long ServerSize
        {
            // Without a latest release the size is 0.
            get { return LatestRelease == null ? 0 : LatestRelease.PackageSize; }
        }

        public bool IsInstalled()
        {
            // Installed means only that an installed release is present; its version is not
            // compared with the latest.
            return InstalledRelease != null;
        }

        public IEnumerable<IApplicationType> GetApplications()
        {
            // A list the contract left null reads as empty, so callers can enumerate without a
            // null check.
            return Applications ?? new List<ApplicationType>();
        }

        public bool IsComponentPartOfApplication(long applicationId)
        {
            return GetApplications().Any(app => app.Id == applicationId);
        }

        public string GetDownloadedPath(string folder)
        {
            // Uses the same file name as Downloader.GetPackageFileName, so this is the file whose
            // size GetDownloadedSize measures; without a latest release the result is null.
            return LatestRelease == null ? null : Path.Combine(folder, Downloader.GetPackageFileName(LatestRelease));
        }
    }

    /// <summary>
    /// A release of a component as it crosses the service contracts.
    /// </summary>
    [DataContract]
    public class ApplicationComponentRelease : IApplicationComponentRelease
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Version itself is not serialized; VersionText carries it.
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Sent under the name Version in its text form, such as 2.1.0.5. Null passes through both
        /// ways, and text the Version constructor rejects makes deserialization throw.
        /// </summary>
        [DataMember(Name = "Version")]
        private string VersionText
        {
            get { return Version == null ? null : Version.ToString(); }
            set { Version = value == null ? null : new Version(value); }
        }

        [DataMember]
        public DateTime ReleaseDate { get; set; }

        /// <summary>Where the service downloads the package from.</summary>
        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public long PackageSize { get; set; }
    }

    /// <summary>
    /// An application that components belong to.
    /// </summary>
    [DataContract]
    public class ApplicationType : IApplicationType
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string LocalIconFileName { get; set; }
    }

    [DataContract]
    public class ReleaseGroup : IReleaseGroup
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
