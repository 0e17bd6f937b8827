// Stands in for the remote update server's data and this machine's installed state: reads the catalog file
// (applications, components, releases and their packages, the client profile) and the installed releases file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Galbemex.Services.GalbemexUpdate.Access;
using Galbemex.Services.GalbemexUpdate.Access.Wrappers;
using Galbemex.Services.GalbemexUpdate.Lib;

namespace Galbemex.Services.GalbemexUpdate.StandIn
{
    internal class Catalog
    {
        private readonly string m_installedPath;
        private readonly Dictionary<long, ApplicationComponentRelease> m_releases = new Dictionary<long, ApplicationComponentRelease>();

        public Catalog(string path)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            XElement root = XDocument.Load(path).Root;
            PackageFolder = Path.Combine(folder, (string)root.Attribute("packages"));
            m_installedPath = Path.Combine(folder, (string)root.Attribute("installed"));
            XElement client = root.Element("client");
            Profile = new ClientProfileData
            {
                ClientId = (long)client.Attribute("id"),
                ClientGroups = client.Elements("group").Select(g => new ReleaseGroup { Id = (long)g.Attribute("id"), Name = (string)g.Attribute("name") }).ToList()
            };
            Dictionary<long, ApplicationType> applications = root.Elements("application").Select(a => new ApplicationType
            {
                Id = (long)a.Attribute("id"),
                Name = (string)a.Attribute("name"),
                LocalIconFileName = Path.Combine(folder, (string)a.Attribute("icon"))
            }).ToDictionary(a => a.Id);
            Components = root.Elements("component").Select(c => new ApplicationComponent
            {
                Id = (long)c.Attribute("id"),
                Name = (string)c.Attribute("name"),
                UpgradeCode = (string)c.Attribute("upgradeCode"),
                DefaultDownloadMode = (DownloadMode)Enum.Parse(typeof(DownloadMode), (string)c.Attribute("downloadMode")),
                DefaultIntervalResolution = (IntervalResolution)Enum.Parse(typeof(IntervalResolution), (string)c.Attribute("interval")),
                Applications = ((string)c.Attribute("applications")).Split(',').Select(id => applications[long.Parse(id, CultureInfo.InvariantCulture)]).ToList(),
                LatestRelease = c.Elements("release").Select(ReadRelease).OrderBy(r => r.Version).LastOrDefault()
            }).ToList();
            ReadInstalled();
        }

        /// <summary>The package source; the server counts as reachable while this folder exists.</summary>
        public string PackageFolder { get; private set; }

        public ClientProfileData Profile { get; private set; }

        public List<ApplicationComponent> Components { get; private set; }

        /// <summary>Sets each component's installed release from the installed releases file.</summary>
        public void ReadInstalled()
        {
            Dictionary<long, long> installed = ReadInstalledFile();
            foreach (ApplicationComponent component in Components)
            {
                long releaseId;
                ApplicationComponentRelease release;
                component.InstalledRelease = installed.TryGetValue(component.Id, out releaseId) && m_releases.TryGetValue(releaseId, out release) ? release : null;
            }
        }

        public void SetInstalled(long componentId, long releaseId)
        {
            Dictionary<long, long> installed = ReadInstalledFile();
            installed[componentId] = releaseId;
            File.WriteAllLines(m_installedPath, installed.Select(p => p.Key + "=" + p.Value));
            ReadInstalled();
        }

        /// <summary>The package file of a release in the package source.</summary>
        public string GetPackagePath(long releaseId)
        {
            ApplicationComponentRelease release;
            if (!m_releases.TryGetValue(releaseId, out release))
            {
                throw new FileNotFoundException(string.Format("The server has no package of release {0}", releaseId));
            }
            return release.Url;
        }

        private ApplicationComponentRelease ReadRelease(XElement r)
        {
            var release = new ApplicationComponentRelease
            {
                Id = (long)r.Attribute("id"),
                Name = (string)r.Attribute("name"),
                Description = (string)r.Attribute("description"),
                Version = new Version((string)r.Attribute("version")),
                ReleaseDate = (DateTime)r.Attribute("date"),
                PackageSize = (long)r.Attribute("size"),
                Url = Path.Combine(PackageFolder, (string)r.Attribute("package"))
            };
            m_releases[release.Id] = release;
            return release;
        }

        private Dictionary<long, long> ReadInstalledFile()
        {
            return File.ReadAllLines(m_installedPath).Where(line => !line.StartsWith("#") && line.Contains("="))
                .Select(line => line.Split('='))
                .ToDictionary(p => long.Parse(p[0], CultureInfo.InvariantCulture), p => long.Parse(p[1], CultureInfo.InvariantCulture));
        }
    }
}
