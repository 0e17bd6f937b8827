/*
 * Keeps the update service's log of actions and errors in a SQLite file and reads it back for
 * display. Each public call opens its own connection through Open, which creates the folder and
 * runs the embedded schema first, so no connection or other state is held between calls. Writes go
 * through Execute, which stamps the current local time and uses NULL for any missing component,
 * release, severity or details. Reads go through Query, which maps five fixed columns onto a log
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Galbemex.Core;
using Galbemex.Services.GalbemexUpdate.Access.DBUtils.Entities;
using Galbemex.Services.GalbemexUpdate.Lib;
using Microsoft.Data.Sqlite;

namespace Galbemex.Services.GalbemexUpdate.Access.DBUtils
{
    /// <summary>
    /// Reads and writes the update log database (SQLite) at the configured path; its tables are
    /// created from the schema UpdateLog.sql when missing.
    /// </summary>
    public class DBOperations
    {
        /// <summary>
        /// Dates are stored as invariant text in this fixed-width, zero-padded form, so text
        /// comparison and ORDER BY in SQL give the same order as the times do. ReadDate parses with
        /// the same format, so every writer must use it.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.fffffff";
        /// <summary>
        /// The one instance, reached through Instance; the private constructor stops others being
        /// made.
        /// </summary>
        private static readonly DBOperations s_instance = new DBOperations();

        private DBOperations()
        {
        }

        public static DBOperations Instance
        {
            get { return s_instance; }
        }

        /// <summary>The updates logged after the given time, oldest first.</summary>
        public List<LogUpdate> GetUpdates(DateTime after)
        {
            // Log updates have no details column, so NULL fills the fifth position that Query
            // reads into Details.
            return Query<LogUpdate>("SELECT Date, ComponentName, ReleaseVersion, InfoType, NULL FROM LogUpdate WHERE Date > @after ORDER BY Date", after);
        }

        /// <summary>The errors logged after the given time, oldest first.</summary>
        public List<Error> GetErrors(DateTime after)
        {
            return Query<Error>("SELECT Date, ComponentName, ReleaseVersion, ErrorType, Details FROM Error WHERE Date > @after ORDER BY Date", after);
        }

        /// <summary>Logs what was done to a component now (the service's LogInfo).</summary>
        public void AddUpdate(IApplicationComponent component, string infoType)
        {
            // The component's latest release is logged as the release, and severity and details go
            // in as NULL.
            Execute("INSERT INTO LogUpdate (Date, ComponentId, ComponentName, ReleaseId, ReleaseVersion, InfoType) " +
                    "VALUES (@date, @componentId, @componentName, @releaseId, @releaseVersion, @type)",
                component, component == null ? null : component.LatestRelease, infoType, null, null);
        }

        /// <summary>Logs a failure now (the service's LogError).</summary>
        public void AddError(ErrorType error, string details, Severity severity, IApplicationComponent component, IApplicationComponentRelease release)
        {
            Execute("INSERT INTO Error (Date, ErrorType, Severity, Details, ComponentId, ComponentName, ReleaseId, ReleaseVersion) " +
                    "VALUES (@date, @type, @severity, @details, @componentId, @componentName, @releaseId, @releaseVersion)",
                component, release, error.ToString(), severity.ToString(), details);
        }

        /// <summary>
        /// Both insert statements draw on this one parameter set. A missing component gives NULL id
        /// and name, and a missing release or a release without a Version gives NULL for its
        /// columns.
        /// </summary>
        private void Execute(string sql, IApplicationComponent component, IApplicationComponentRelease release, string type, string severity, string details)
        {
            using (var connection = Open())
            using (var command = new SqliteCommand(sql, connection))
            {
                command.Parameters.AddWithValue("@date", DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture));
                command.Parameters.AddWithValue("@componentId", component == null ? (object)DBNull.Value : component.Id);
                command.Parameters.AddWithValue("@componentName", component == null ? (object)DBNull.Value : component.Name);
                command.Parameters.AddWithValue("@releaseId", release == null ? (object)DBNull.Value : release.Id);
                command.Parameters.AddWithValue("@releaseVersion", release == null || release.Version == null ? (object)DBNull.Value : release.Version.ToString());
                command.Parameters.AddWithValue("@type", type);
                // The cast to object lets the null-coalescing operator pick DBNull, so an absent
                // severity or details is stored as SQL NULL.
                command.Parameters.AddWithValue("@severity", (object)severity ?? DBNull.Value);
                command.Parameters.AddWithValue("@details", (object)details ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Reads rows of Date, Component, Version, Type and Details.</summary>
        private List<T> Query<T>(string sql, DateTime after) where T : LogEntry, new()
        {
            var entries = new List<T>();
            using (var connection = Open())
            using (var command = new SqliteCommand(sql, connection))
            {
                // The bound uses the stored format so the text comparison follows time order; a
                // row at exactly this time is left out.
                command.Parameters.AddWithValue("@after", after.ToString(DateFormat, CultureInfo.InvariantCulture));
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Columns are read by position, so each SELECT must list date, component,
                        // version, type and details in that order.
                        entries.Add(new T
                        {
                            Date = ReadDate(reader, 0),
                            Component = ReadText(reader, 1),
                            Version = ReadText(reader, 2),
                            Type = ReadText(reader, 3),
                            Details = ReadText(reader, 4)
                        });
                    }
                }
            }
            return entries;
        }

        private static SqliteConnection Open()
        {
            string path = AppConfig.LogDatabasePath;
            // The database file's folder is made first, because SQLite does not create missing
            // folders.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            var connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            // The schema runs on every open, before the caller's command, so it must leave
            // existing tables and rows untouched.
            using (var command = new SqliteCommand(ReadSchema(), connection))
            {
                command.ExecuteNonQuery();
            }
            return connection;
        }

        private static string ReadSchema()
        {
            // The lookup depends on this exact resource name; if the resource is renamed or moved,
            // no stream is found.
            using (var stream = typeof(DBOperations).Assembly.GetManifestResourceStream("UpdateLib.UpdateLog.sql"))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        private static DateTime ReadDate(IDataRecord record, int index)
        {
            // ParseExact throws on any stored date not exactly in DateFormat, which ends the whole
            // read.
            return DateTime.ParseExact(record.GetString(index), DateFormat, CultureInfo.InvariantCulture);
        }

        private static string ReadText(IDataRecord record, int index)
        {
            // GetValue with ToString turns numbers and other column types into text; NULL becomes
            // null.
            return record.IsDBNull(index) ? null : record.GetValue(index).ToString();
        }
    }
}
