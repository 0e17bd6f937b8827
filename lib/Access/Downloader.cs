using System.IO;

namespace Galbemex.Services.GalbemexUpdate.Access.Download
{
    public static class DownloaderFactory
    {
        public static Downloader CreatDownloader(string folder)
        {
            return new Downloader(folder);
        }
    }

    /// <summary>
    /// Packages downloaded into one folder.
    /// </summary>
    public class Downloader
    {
        private readonly string m_folder;

        internal Downloader(string folder)
        {
            m_folder = folder;
        }

        /// <summary>Bytes of the release's package file in the folder, 0 when it is absent.</summary>
        public long GetDownloadedSize(IApplicationComponentRelease release)
        {
            if (release == null)
            {
                return 0;
            }
            var file = new FileInfo(Path.Combine(m_folder, GetPackageFileName(release)));
            return file.Exists ? file.Length : 0;
        }

        /// <summary>The package file of a release: its id with the MSI extension.</summary>
        internal static string GetPackageFileName(IApplicationComponentRelease release)
        {
            return release.Id + ".msi";
        }
    }
}
