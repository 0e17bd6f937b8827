using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Galbemex.Core;
using Galbemex.Services.GalbemexUpdate.Access;
using Galbemex.Services.GalbemexUpdate.Lib.EventArgs;
using Galbemex.Services.GalbemexUpdate.Lib.Exceptions;

namespace Galbemex.Services.GalbemexUpdate.Lib
{
    /// <summary>How and how often a component is updated by itself.</summary>
    public interface IComponentDownloadSettings
    {
        DownloadMode DownloadMode { get; }
        IntervalResolution IntervalResolution { get; }
        /// <summary>False when the component has no automatic action.</summary>
        bool GetNextRun(out DateTime nextRun);
        /// <summary>False when the automatic action has never run.</summary>
        bool GetLastRun(out DateTime lastRun);
    }

    public class ComponentDownloadSettings : IComponentDownloadSettings
    {
        public ComponentDownloadSettings(DownloadMode mode, IntervalResolution resolution, DateTime? lastRun)
        {
            DownloadMode = mode;
            IntervalResolution = resolution;
            LastRun = lastRun;
        }

        public DownloadMode DownloadMode { get; private set; }

        public IntervalResolution IntervalResolution { get; private set; }

        /// <summary>When the automatic action last ran; the update service sets it.</summary>
        public DateTime? LastRun { get; set; }

        /// <summary>One interval after the last run, or now when it never ran.</summary>
        public bool GetNextRun(out DateTime nextRun)
        {
            nextRun = DateTime.MinValue;
            if (DownloadMode == DownloadMode.TurnOff || IntervalResolution == IntervalResolution.NotSet)
            {
                return false;
            }
            if (!LastRun.HasValue)
            {
                nextRun = DateTime.Now;
                return true;
            }
            DateTime last = LastRun.Value;
            switch (IntervalResolution)
            {
                case IntervalResolution.Minutes: nextRun = last.AddMinutes(1); break;
                case IntervalResolution.Hours: nextRun = last.AddHours(1); break;
                case IntervalResolution.Daily: nextRun = last.AddDays(1); break;
                case IntervalResolution.Weekly: nextRun = last.AddDays(7); break;
                default: nextRun = last.AddMonths(1); break;
            }
            return true;
        }

        public bool GetLastRun(out DateTime lastRun)
        {
            lastRun = LastRun ?? DateTime.MinValue;
            return LastRun.HasValue;
        }
    }

    /// <summary>
    /// The machine-wide download settings of the components, stored in ComponentSettings.txt in the
    /// common data folder, one "id=mode;resolution;last run" a line. Settings changed in memory
    /// are stored only by SaveAllSettings.
    /// </summary>
    public class Settings
    {
        private const string FileName = "ComponentSettings.txt";
        private static readonly Settings s_instance = new Settings();
        private readonly object m_lock = new object();
        private Dictionary<long, ComponentDownloadSettings> m_stored = new Dictionary<long, ComponentDownloadSettings>();
        private readonly Dictionary<long, ComponentDownloadSettings> m_inMemory = new Dictionary<long, ComponentDownloadSettings>();

        /// <summary>Storing a component's settings failed.</summary>
        public event EventHandler<ReleaseErrorEventArgs> ChangeSettingsFailed;

        private Settings()
        {
            LoadSettings();
        }

        public static Settings Instance
        {
            get { return s_instance; }
        }

        private static string FilePath
        {
            get { return Path.Combine(AppConfig.CommonDataFolder, FileName); }
        }

        /// <summary>Reads the stored settings; they replace those in memory, others stay.</summary>
        public void LoadSettings()
        {
            lock (m_lock)
            {
                m_stored = new Dictionary<long, ComponentDownloadSettings>();
                foreach (var pair in KeyValueFile.Read(FilePath))
                {
                    string[] parts = pair.Value.Split(';');
                    DateTime lastRun;
                    m_stored[long.Parse(pair.Key, CultureInfo.InvariantCulture)] = new ComponentDownloadSettings(
                        (DownloadMode)Enum.Parse(typeof(DownloadMode), parts[0]),
                        (IntervalResolution)Enum.Parse(typeof(IntervalResolution), parts[1]),
                        DateTime.TryParse(parts[2], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out lastRun) ? lastRun : (DateTime?)null);
                }
                foreach (var pair in m_stored)
                {
                    m_inMemory[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>Stores every setting held in memory.</summary>
        public void SaveAllSettings()
        {
            lock (m_lock)
            {
                var all = new Dictionary<long, ComponentDownloadSettings>(m_inMemory);
                Save(all);
                m_stored = all;
            }
        }

        /// <summary>The stored settings of a component, or null when none are stored.</summary>
        public IComponentDownloadSettings GetStoredComponentDownloadSettings(long componentId)
        {
            lock (m_lock)
            {
                ComponentDownloadSettings settings;
                return m_stored.TryGetValue(componentId, out settings) ? settings : null;
            }
        }

        /// <summary>The current settings of a component, stored or not, or null.</summary>
        public IComponentDownloadSettings GetComponentDownloadSettings(long componentId)
        {
            lock (m_lock)
            {
                ComponentDownloadSettings settings;
                return m_inMemory.TryGetValue(componentId, out settings) ? settings : null;
            }
        }

        /// <summary>
        /// Changes and stores a component's settings; NotSet takes the component's default
        /// interval. When storing fails, ChangeSettingsFailed is raised and the change stays in memory.
        /// </summary>
        public IComponentDownloadSettings ChangeDownloadModeSettings(IApplicationComponent component, DownloadMode mode, IntervalResolution resolution)
        {
            if (resolution == IntervalResolution.NotSet)
            {
                resolution = component.DefaultIntervalResolution;
            }
            var settings = (ComponentDownloadSettings)ChangeInMemoryDownloadModeSettings(component.Id, mode, resolution);
            try
            {
                lock (m_lock)
                {
                    var stored = new Dictionary<long, ComponentDownloadSettings>(m_stored);
                    stored[component.Id] = settings;
                    Save(stored);
                    m_stored = stored;
                }
            }
            catch (Exception ex)
            {
                var failed = ChangeSettingsFailed;
                if (failed != null)
                {
                    failed(this, new ReleaseErrorEventArgs(component, component.LatestRelease,
                        new SettingsException(string.Format("Could not store the download settings of component {0}", component.Id), ex)));
                }
            }
            return settings;
        }

        /// <summary>
        /// Changes a component's settings in memory only; NotSet keeps the interval it had.
        /// </summary>
        public IComponentDownloadSettings ChangeInMemoryDownloadModeSettings(long componentId, DownloadMode mode, IntervalResolution resolution)
        {
            lock (m_lock)
            {
                ComponentDownloadSettings old;
                m_inMemory.TryGetValue(componentId, out old);
                if (resolution == IntervalResolution.NotSet && old != null)
                {
                    resolution = old.IntervalResolution;
                }
                var settings = new ComponentDownloadSettings(mode, resolution, old == null ? null : old.LastRun);
                m_inMemory[componentId] = settings;
                return settings;
            }
        }

        private static void Save(Dictionary<long, ComponentDownloadSettings> settings)
        {
            KeyValueFile.Write(FilePath, settings.OrderBy(p => p.Key).ToDictionary(
                p => p.Key.ToString(CultureInfo.InvariantCulture),
                p => string.Format("{0};{1};{2}", p.Value.DownloadMode, p.Value.IntervalResolution,
                    p.Value.LastRun.HasValue ? p.Value.LastRun.Value.ToString("o", CultureInfo.InvariantCulture) : "")));
        }
    }
}
