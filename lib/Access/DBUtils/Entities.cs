using System;

namespace Galbemex.Services.GalbemexUpdate.Access.DBUtils.Entities
{
    /// <summary>
    /// One row of the update log as the log grid shows it.
    /// </summary>
    public interface ILogEntry
    {
        DateTime Date { get; }
        string Component { get; }
        string Version { get; }
        /// <summary>What was done (Download, Installation) or what failed.</summary>
        string Type { get; }
        string Details { get; }
    }

    /// <summary>A row of the update log.</summary>
    public abstract class LogEntry : ILogEntry
    {
        public DateTime Date { get; set; }
        public string Component { get; set; }
        public string Version { get; set; }
        public string Type { get; set; }
        public string Details { get; set; }
    }

    /// <summary>Something the update service did to a component.</summary>
    public class LogUpdate : LogEntry
    {
    }

    /// <summary>A failure reported to the update log.</summary>
    public class Error : LogEntry
    {
    }
}
