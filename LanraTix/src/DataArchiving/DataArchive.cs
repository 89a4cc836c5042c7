/*
 * Stores timestamped sensor values in one SQL Server Compact database file, with one table per
 * sensor named with the DATA_ prefix. Each table holds UTC tick timestamps as its primary key and
 * a nullable FLOAT value. The single shared instance, built in the static constructor, points at a
 * default file under the common application data folder. SetDatabaseName can repoint it, creating
 * the file if absent and resetting the cache of known table names. Writes create tables on demand
 * and log failed inserts instead of throwing, while reads return joined, thinned series or
 * per-sensor summaries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Data.SqlServerCe;
using LanraTix.EventLogging;

namespace LanraTix.DataArchiving
{
    /// <summary>
    /// Instances exist only through GetInstance; the private constructor is called once, from the
    /// static constructor.
    /// </summary>
    public class DataArchive
    {
        #region Fields

        private string mDatabaseName;
        /// <summary>
        /// Starts at the default folder, and SetDatabaseName replaces it. Reading the static
        /// default works because the static constructor assigns it before it creates the instance.
        /// </summary>
        private string mDatabasePath = mDefaultDatabaseFilePath;
        private static readonly string _DefaultDatabaseFileName;
        /// <summary>
        /// Passed as the connection's MaxBufferSize, which SQL Server Compact reads in kilobytes,
        /// so 10240 KB is 10 MB.
        /// </summary>
        private const int mDefaultDatabaseMaximumBufferSizeInKB = 10240;
        /// <summary>
        /// Passed as MaxDatabaseSize in megabytes, capping the file just under 4096 MB.
        /// </summary>
        private const int mMaximumDatabaseFileSizeInMB = 4091;
        private static readonly string mDefaultDatabaseFilePath;
        /// <summary>
        /// Every sensor table is this prefix plus the sensor name. GetSensorNames strips the prefix
        /// again, and TruncateDataPoints uses it to pick out sensor tables.
        /// </summary>
        private const string _DataTableNamePrefix = "DATA_";
        /// <summary>
        /// This is 600,000,000 ticks; it turns GetTimestampedDataPoints' minute spacing into the
        /// tick units the tables store.
        /// </summary>
        private const long _TicksPerMinute = TimeSpan.TicksPerMinute;

        private static DataArchive mDataArchiveStatic;

        #endregion //Fields

        #region Constructors

        static DataArchive()
        {
            _DefaultDatabaseFileName = "ENLIGHT";
            mDefaultDatabaseFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LanraTix\\ENLIGHT");
            // Built last so the default name and path above are already set when the instance's
            // field initializers and constructor run. The constructor creates the database file if
            // it does not exist.
            mDataArchiveStatic = new DataArchive();
        }

        // singleton, using GetInstance() static method
        private DataArchive()
        {
            // perform internal setup
            this.SetDatabaseName(DataArchive._DefaultDatabaseFileName);
        }

        //Returns a single instance of this class, enforcing the singleton pattern
        public static DataArchive GetInstance()
        {
            return DataArchive.mDataArchiveStatic;
        }

        #endregion //Constructors

        #region Properties

        public string DatabasePath
        {
            get { return mDatabasePath; }
        }

        public string DatabaseName
        {
            get { return mDatabaseName; }
        }

        public string DatabasePathAndName
        {
            // Example: the name ENLIGHT with the default path gives ENLIGHT.sdf inside the
            // LanraTix\ENLIGHT folder under common application data.
            get { return Path.Combine(DatabasePath, string.Format("{0}.sdf", DatabaseName)); }
        }

        #endregion //Properties

        #region Public Methods

        /// <summary>
        /// Keeps the default folder and changes only the file name.
        /// </summary>
        public void SetDatabaseName(string databaseName)
        {
            this.SetDatabaseName(databaseName, DataArchive.mDefaultDatabaseFilePath);
        }

        public void SetDatabaseName(string databaseName, string databasePath)
        {
            var connectionStringBuilder = new SqlCeConnectionStringBuilder();
            // Name and path must be stored first, because DataSource is read from
            // DatabasePathAndName.
            this.mDatabaseName = databaseName;
            this.mDatabasePath = databasePath;
            connectionStringBuilder.DataSource = this.DatabasePathAndName;
            connectionStringBuilder.MaxBufferSize = mDefaultDatabaseMaximumBufferSizeInKB;
            connectionStringBuilder.MaxDatabaseSize = mMaximumDatabaseFileSizeInMB;
            // Stored before CreateCurrentDatabase, which builds its engine from this string.
            this.mSqlCeConnectionString = connectionStringBuilder.ConnectionString;
            if (!File.Exists(connectionStringBuilder.DataSource))
                this.CreateCurrentDatabase();
            // Cached table names describe the previous file, so they are dropped; the next insert
            // checks the new file's schema instead.
            this.mExistingTableNames.Clear();
        }

        /// <summary>
        /// Writes all points under one shared timestamp through a single connection and command.
        /// The schema table is fetched at most once per call, and only when a name is not cached. A
        /// failed insert, such as a second value for the same sensor and timestamp hitting the
        /// primary key, is logged and the loop moves on. Errors outside the insert, including ones
        /// raised while enumerating namedDataPoints, propagate after the connection is closed.
        /// </summary>
        public void AddDataPoints(DateTime timestamp, IEnumerable<NamedDataPoint> namedDataPoints)
        {
            SqlCeConnection connection = null;
            try
            {
                connection = new SqlCeConnection(this.mSqlCeConnectionString);
                connection.Open();
                var command = connection.CreateCommand();
                System.Data.DataTable tables = null;
                foreach (var namedDataPoint in namedDataPoints)
                {
                    if (!this.mExistingTableNames.Contains(namedDataPoint.Name)) // find out if the sensor follows a new schema
                    {
                        if (tables == null)
                            tables = connection.GetSchema("Tables");
                        if (tables.Select(string.Format("TABLE_NAME = '{0}{1}'", _DataTableNamePrefix, EscapeLiteral(namedDataPoint.Name))).Length == 0)
                        {
                            // the table does not exist, create it
                            command.CommandText = string.Format("CREATE TABLE [{0}{1}] (Timestamp BIGINT PRIMARY KEY, Value FLOAT NULL)", _DataTableNamePrefix, EscapeIdentifier(namedDataPoint.Name));
                            command.ExecuteNonQuery();
                            // Only tables created here are cached; a name whose table already
                            // existed is not added, so its schema lookup repeats on later calls.
                            this.mExistingTableNames.Add(namedDataPoint.Name);
                        }
                    }
                    try
                    {
                        // Ticks are taken in UTC so readers can rebuild them with
                        // DateTimeKind.Utc. NaN becomes SQL NULL. Other values use the invariant
                        // culture, so 3.5 is written as 3.5 even where the current culture would
                        // print 3,5.
                        command.CommandText = string.Format("INSERT INTO [{0}{1}] (Timestamp, Value) VALUES ({2},{3})", _DataTableNamePrefix, EscapeIdentifier(namedDataPoint.Name), timestamp.ToUniversalTime().Ticks, double.IsNaN(namedDataPoint.Value) ? "NULL" : namedDataPoint.Value.ToString(CultureInfo.InvariantCulture.NumberFormat));
                        command.ExecuteNonQuery();
                    }
                    catch (Exception ex) //constraint violation, duplicate keys...
                    {
                        // Logs the value at four decimals plus all nested exception messages; the
                        // exception is not rethrown.
                        this.mDortevikEventLog.AddEvent(this, DortevikEventType.Application, DortevikEventSeverity.Warning, string.Format("Error adding data point '{0} = {1}' to the archive: {2}", namedDataPoint.Name, namedDataPoint.Value.ToString("F4", CultureInfo.InvariantCulture.NumberFormat), DortevikException.GetAllMessages(ex)), DateTime.Now);
                    }
                }
            }
            finally
            {
                // Closes the connection even when schema reading or table creation throws.
                if (connection != null)
                    connection.Close();
            }
        }

        /// <summary>
        /// Same steps as AddDataPoints for one point, but returns false when the insert failed and
        /// was logged. Failures while opening the connection or creating the table are not caught
        /// here and propagate.
        /// </summary>
        public bool AddDataPoint(DateTime timestamp, string name, double value)
        {
            bool result = false;
            SqlCeConnection connection = null;
            try
            {
                connection = new SqlCeConnection(this.mSqlCeConnectionString);
                connection.Open();
                var command = connection.CreateCommand();
                System.Data.DataTable tables = null;
                if (!this.mExistingTableNames.Contains(name)) // find out if the sensor follows a new schema
                {
                    // tables is always null at this point, so the schema is read whenever the name
                    // is not cached.
                    if (tables == null)
                        tables = connection.GetSchema("Tables");
                    if (tables.Select(string.Format("TABLE_NAME = '{0}{1}'", _DataTableNamePrefix, EscapeLiteral(name))).Length == 0)
                    {
                        // the table does not exist, create it
                        command.CommandText = string.Format("CREATE TABLE [{0}{1}] (Timestamp BIGINT PRIMARY KEY, Value FLOAT NULL)", _DataTableNamePrefix, EscapeIdentifier(name));
                        command.ExecuteNonQuery();
                        this.mExistingTableNames.Add(name);
                    }
                }
                try
                {
                    command.CommandText = string.Format("INSERT INTO [{0}{1}] (Timestamp, Value) VALUES ({2},{3})", _DataTableNamePrefix, EscapeIdentifier(name), timestamp.ToUniversalTime().Ticks, double.IsNaN(value) ? "NULL" : value.ToString(CultureInfo.InvariantCulture.NumberFormat));
                    command.ExecuteNonQuery();
                    // Set only after ExecuteNonQuery returns without throwing.
                    result = true;
                }
                catch (Exception ex) //constraint violation, duplicate keys...
                {
                    this.mDortevikEventLog.AddEvent(this, DortevikEventType.Application, DortevikEventSeverity.Warning, string.Format("Error adding data point '{0} = {1}' to the archive: {2}", name, value.ToString("F4", CultureInfo.InvariantCulture.NumberFormat), DortevikException.GetAllMessages(ex)), DateTime.Now);
                }
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Parses tab-separated text whose first line is a header row: column 0 is the timestamp,
        /// and each further header names a sensor. Returns how many data lines were handed to
        /// AddDataPoints without an exception. Text with fewer than two non-blank lines returns 0.
        /// An unknown cultureName throws before any line is read.
        /// </summary>
        public int ImportDataPoints(string text, string cultureName)
        {
            int numberOfRecords = 0;
            // Blank lines are dropped, so they are neither counted nor treated as malformed.
            var lines = text.Split(this._DefaultLineBreakDelimiters, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length > 1)
            {
                var cultureInfo = new CultureInfo(cultureName);
                var headers = lines[0].Split(this._DefaultLineValueDelimiters);
                foreach (var line in lines.Skip(1))
                {
                    var values = line.Split(this._DefaultLineValueDelimiters);
                    // Lines with a different number of columns than the header are skipped
                    // silently.
                    if (values.Length == headers.Length)
                    {
                        try
                        {
                            var timestamp = DateTime.Parse(values[0], cultureInfo.DateTimeFormat);
                            var namedDataPoints = from index in Enumerable.Range(1, headers.Length - 1)
                                                  select new NamedDataPoint(headers[index], Convert.ToDouble(string.IsNullOrEmpty(values[index]) ? "NaN" : values[index], cultureInfo.NumberFormat));
                            this.AddDataPoints(timestamp, namedDataPoints);
                            // Counted even if some inserts failed, since AddDataPoints logs those
                            // instead of throwing.
                            ++numberOfRecords;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return numberOfRecords;
        }

        /// <summary>
        /// Deletes data points from all tables in the SDF file older than the number of specified days from the earliest value present in any table.        /// </summary>
        /// <param name="numberOfDays">The number of days of data to retain after all stored is truncated</param>
        public void TruncateDataPoints(Int32 numberOfDays)
        {
            // Int64.MaxValue marks that no table held any row.
            Int64 minTimestamp = Int64.MaxValue; // find the earliest timestamp
            SqlCeConnection connection = null;
            try
            {
                connection = new SqlCeConnection(this.mSqlCeConnectionString);
                connection.Open();
                // Rows come from the schema, so every table whose name starts with the prefix is
                // scanned, including ones this instance never created.
                var sensorTables = connection.GetSchema("Tables").Select(string.Format("TABLE_NAME LIKE '{0}%'", _DataTableNamePrefix));
                foreach (var row in sensorTables)
                {
                    var command = connection.CreateCommand();
                    command.CommandText = string.Format("SELECT MIN(Timestamp) FROM [{0}]", EscapeIdentifier(row["TABLE_NAME"] as string));
                    var result = command.ExecuteScalar();
                    // MIN over an empty table yields DBNull, which fails the Int64 test and is
                    // ignored.
                    if (result is Int64 && (Int64)result < minTimestamp)
                    {
                        minTimestamp = (Int64)result;
                    }
                }
                if (minTimestamp < Int64.MaxValue)
                {
                    // Example: if the earliest row is at tick T and numberOfDays is 7, the cutoff
                    // is T plus 7 × 864,000,000,000 ticks. A row exactly at the cutoff is kept.
                    // With numberOfDays 0 the cutoff is T, so nothing is deleted.
                    minTimestamp += TimeSpan.FromDays(numberOfDays).Ticks; // remove the provided number of days
                    foreach (var row in sensorTables)
                    {
                        var command = connection.CreateCommand();
                        command.CommandText = String.Format("DELETE FROM [{0}] WHERE Timestamp < {1}", EscapeIdentifier(row["TABLE_NAME"] as string), minTimestamp);
                        command.ExecuteNonQuery();
                    }
                    // Logged whenever any table had a row, even if no rows were removed; the
                    // cutoff is shown as a UTC short date.
                    this.mDortevikEventLog.AddEvent(this, DortevikEventType.Application, DortevikEventSeverity.Warning, string.Format("The data archive has reached its max allowable size and all data before {0:d} has been deleted.", new DateTime(minTimestamp, DateTimeKind.Utc)), DateTime.Now);
                }
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }
        }

        /// <summary>
        /// Returns the named sensors' values side by side at timestamps present in every listed
        /// table, ascending and thinned to at least deltaInMinutes apart. names[0] drives the
        /// query: its timestamps are range-filtered and the other tables are inner-joined to it. So
        /// names needs at least one entry, and a timestamp missing from any table is dropped.
        /// </summary>
        public TimestampedDataSet GetTimestampedDataPoints(string[] names, double deltaInMinutes = 1.0, DateTime startDate = default(DateTime), DateTime stopDate = default(DateTime), bool removeRowsWithNaN = false, bool convertToLocalTime = false)
        {
            TimestampedDataSet result = null;
            // The default value and dates outside the SqlDateTime range are clamped to that
            // range's ends before conversion to UTC ticks.
            if (startDate == default(DateTime) || startDate < System.Data.SqlTypes.SqlDateTime.MinValue.Value)
                startDate = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            if (stopDate == default(DateTime) || stopDate > System.Data.SqlTypes.SqlDateTime.MaxValue.Value)
                stopDate = System.Data.SqlTypes.SqlDateTime.MaxValue.Value;
            // Zero or negative spacing becomes 1e-6 minutes, which is 600 ticks.
            deltaInMinutes = Math.Max(deltaInMinutes, 1e-6);
            var startTimestamp = startDate.ToUniversalTime().Ticks;
            var stopTimestamp = stopDate.ToUniversalTime().Ticks;
            SqlCeConnection connection = null;
            SqlCeCommand command = null;
            SqlCeDataReader dataReader = null;
            try
            {
                connection = new SqlCeConnection(this.mSqlCeConnectionString);
                connection.Open();
                command = connection.CreateCommand();
                command.CommandText = string.Format("SELECT [{0}{1}].Timestamp", _DataTableNamePrefix, EscapeIdentifier(names[0]));
                for (int index = 0; index < names.Length; ++index)
                    command.CommandText += string.Format(", [{0}{1}].Value", _DataTableNamePrefix, EscapeIdentifier(names[index]));
                command.CommandText += string.Format(" FROM [{0}{1}]", _DataTableNamePrefix, EscapeIdentifier(names[0]));
                for (int index = 1; index < names.Length; ++index)
                    command.CommandText += string.Format(" INNER JOIN [{0}{1}] ON [{0}{1}].Timestamp = [{0}{2}].Timestamp", _DataTableNamePrefix, EscapeIdentifier(names[index]), EscapeIdentifier(names[0]));
                command.CommandText += string.Format(" WHERE ( [{0}{1}].Timestamp BETWEEN {2} AND {3} )", _DataTableNamePrefix, EscapeIdentifier(names[0]), startTimestamp, stopTimestamp);
                if (removeRowsWithNaN)
                {
                    for (int index = 0; index < names.Length; ++index)
                        command.CommandText += string.Format(" AND [{0}{1}].Value IS NOT NULL", _DataTableNamePrefix, EscapeIdentifier(names[index]), EscapeIdentifier(names[0]));
                }
                command.CommandText += string.Format(" ORDER BY [{0}{1}].Timestamp ASC", _DataTableNamePrefix, EscapeIdentifier(names[0]));
                // CloseConnection makes closing the reader also close the connection.
                dataReader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                var timestampsInTicks = new List<Int64>();
                var data = new List<double>[names.Length];
                for (int index = 0; index < names.Length; ++index)
                    data[index] = new List<double>();
                // Starting at 0 keeps the first row unless deltaTimestamp exceeds its tick count.
                Int64 lastTimestamp = 0;
                Int64 deltaTimestamp = (Int64)(deltaInMinutes * _TicksPerMinute);
                while (dataReader.Read())
                {
                    Int64 currentTimestamp = dataReader.GetInt64(0);
                    // Thinning with deltaInMinutes 1: rows at 0:00:00, 0:00:30, 0:01:00 and
                    // 0:02:10 keep the first, third and fourth. Spacing is measured from the last
                    // kept row, not the last row read.
                    if (currentTimestamp - lastTimestamp >= deltaTimestamp)
                    {
                        // Only the returned timestamp is converted to local time; the spacing
                        // check stays in UTC ticks.
                        timestampsInTicks.Add(convertToLocalTime ? new DateTime(currentTimestamp, DateTimeKind.Utc).ToLocalTime().Ticks : currentTimestamp);
                        for (int index = 0; index < names.Length; ++index)
                            data[index].Add(dataReader.IsDBNull(index + 1) ? double.NaN : dataReader.GetDouble(index + 1));
                        lastTimestamp = currentTimestamp;
                    }
                }
                if (timestampsInTicks.Count > 0)
                {
                    // Laid out as [series, timestamp]. Every list has one entry per kept
                    // timestamp, so the array is fully filled.
                    var dataAsArray = new double[names.Length, timestampsInTicks.Count];
                    for (int seriesIndex = 0; seriesIndex < names.Length; ++seriesIndex)
                    {
                        for (int timestampIndex = 0; timestampIndex < data[seriesIndex].Count; ++timestampIndex)
                            dataAsArray[seriesIndex, timestampIndex] = data[seriesIndex][timestampIndex];
                    }
                    result = new TimestampedDataSet(names, timestampsInTicks.ToArray(), dataAsArray);
                }
                else // return empty dataset
                {
                    // No matching rows yields empty arrays rather than null, with the names kept.
                    result = new TimestampedDataSet(names, new Int64[0], new double[0, 0]);
                }
            }
            finally
            {
                // Releases reader, command and connection in reverse order of creation.
                if (connection != null)
                {
                    if (command != null)
                    {
                        if (dataReader != null)
                        {
                            if (!dataReader.IsClosed)
                                dataReader.Close();
                            dataReader.Dispose();
                            dataReader = null;
                        }
                        command.Dispose();
                        command = null;
                    }
                    connection.Close();
                    connection = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns table names with the prefix removed, sorted ascending. A non-empty filter keeps
        /// names containing it, ignoring case under the current culture. The schema rows are read
        /// before the connection closes, but sorting and filtering run only when the caller
        /// enumerates the result.
        /// </summary>
        public IEnumerable<string> GetSensorNames(string filter)
        {
            SqlCeConnection connection = null;
            try
            {
                connection = new SqlCeConnection(this.mSqlCeConnectionString);
                connection.Open();
                // Only the leading prefix is removed; the filter guarantees every name begins with it.
                var result = from row in connection.GetSchema("Tables").Select(string.Format("TABLE_NAME LIKE '{0}%'", _DataTableNamePrefix))
                             let name = ((string)row["TABLE_NAME"]).Substring(_DataTableNamePrefix.Length)
                             orderby name ascending
                             select name;
                if (string.IsNullOrEmpty(filter))
                    return result;
                else
                    return from n in result where (n.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) > -1) select n;
            }
            finally
            {
                if (connection != null)
                    connection.Close();
            }
        }

        /// <summary>
        /// Iterator: sensors are produced lazily as the caller enumerates. Without a summary, only
        /// names are returned and no further query runs. With a summary, each sensor gets its own
        /// connection. Because the yield sits inside the try, that connection stays open until the
        /// caller asks for the next item or disposes the enumerator.
        /// </summary>
        public IEnumerable<Sensor> GetSensors(string filter, bool isSummaryIncluded, bool convertToLocalTime = false)
        {
            // The name list is itself deferred and is evaluated once, here, by the foreach.
            var sensorNames = this.GetSensorNames(filter);
            foreach (var sensorName in sensorNames)
            {
                SqlCeConnection connection = null;
                SqlCeCommand command = null;
                SqlCeDataReader dataReader = null;
                if (isSummaryIncluded)
                {
                    try
                    {
                        connection = new SqlCeConnection(this.mSqlCeConnectionString);
                        connection.Open();
                        command = connection.CreateCommand();
                        // An empty table gives NULL for the MIN and MAX columns and 0 for the
                        // count, so the timestamps become DateTime.MinValue and the values NaN.
                        command.CommandText = string.Format("SELECT MIN(Timestamp), MAX(Timestamp), MIN(Value), MAX(Value), Count(*) FROM [{0}{1}]", _DataTableNamePrefix, EscapeIdentifier(sensorName));
                        dataReader = command.ExecuteReader(System.Data.CommandBehavior.SingleRow);
                        if (dataReader.Read())
                        {
                            // Without conversion, the stored UTC ticks are wrapped in a DateTime
                            // of unspecified kind.
                            yield return new Sensor()
                            {
                                Name = sensorName,
                                MinimumTimestamp = dataReader.IsDBNull(0) ? DateTime.MinValue : (convertToLocalTime ? new DateTime(dataReader.GetInt64(0), DateTimeKind.Utc).ToLocalTime() : new DateTime(dataReader.GetInt64(0))),
                                MaximumTimestamp = dataReader.IsDBNull(0) ? DateTime.MinValue : (convertToLocalTime ? new DateTime(dataReader.GetInt64(1), DateTimeKind.Utc).ToLocalTime() : new DateTime(dataReader.GetInt64(1))),
                                MinimumValue = dataReader.IsDBNull(2) ? double.NaN : dataReader.GetDouble(2),
                                MaximumValue = dataReader.IsDBNull(3) ? double.NaN : dataReader.GetDouble(3),
                                NumberOfPoints = dataReader.GetInt32(4)
                            };
                        }
                    }
                    finally
                    {
                        if (connection != null)
                        {
                            if (command != null)
                            {
                                if (dataReader != null)
                                {
                                    if (!dataReader.IsClosed)
                                        dataReader.Close();
                                    dataReader.Dispose();
                                    dataReader = null;
                                }
                                command.Dispose();
                                command = null;
                            }
                            connection.Close();
                            connection = null;
                        }
                    }
                }
                else
                    yield return new Sensor() { Name = sensorName };
            }
        }

        /// <summary>
        /// Same summary as GetSensors for one name. If the reader returns no row, an exception
        /// naming the sensor is thrown. The finally block still releases everything after the
        /// return value is built.
        /// </summary>
        public Sensor GetSensor(string name, bool convertToLocalTime = false)
        {
            SqlCeConnection connection = null;
            SqlCeCommand command = null;
            SqlCeDataReader dataReader = null;
            try
            {
                connection = new SqlCeConnection(this.mSqlCeConnectionString);
                connection.Open();
                command = connection.CreateCommand();
                command.CommandText = string.Format("SELECT MIN(Timestamp), MAX(Timestamp), MIN(Value), MAX(Value), Count(*) FROM [{0}{1}]", _DataTableNamePrefix, EscapeIdentifier(name));
                dataReader = command.ExecuteReader(System.Data.CommandBehavior.SingleRow);
                if (dataReader.Read())
                {
                    return new Sensor()
                    {
                        Name = name,
                        MinimumTimestamp = dataReader.IsDBNull(0) ? DateTime.MinValue : (convertToLocalTime ? new DateTime(dataReader.GetInt64(0), DateTimeKind.Utc).ToLocalTime() : new DateTime(dataReader.GetInt64(0))),
                        MaximumTimestamp = dataReader.IsDBNull(0) ? DateTime.MinValue : (convertToLocalTime ? new DateTime(dataReader.GetInt64(1), DateTimeKind.Utc).ToLocalTime() : new DateTime(dataReader.GetInt64(1))),
                        MinimumValue = dataReader.IsDBNull(2) ? double.NaN : dataReader.GetDouble(2),
                        MaximumValue = dataReader.IsDBNull(3) ? double.NaN : dataReader.GetDouble(3),
                        NumberOfPoints = dataReader.GetInt32(4)
                    };
                }
                else
                    throw new Exception(string.Format("Sensor '{0}' does not exist", name));
            }
            finally
            {
                if (connection != null)
                {
                    if (command != null)
                    {
                        if (dataReader != null)
                        {
                            if (!dataReader.IsClosed)
                                dataReader.Close();
                            dataReader.Dispose();
                            dataReader = null;
                        }
                        command.Dispose();
                        command = null;
                    }
                    connection.Close();
                    connection = null;
                }
            }
        }

        /// <summary>
        /// Drops the sensor's table if GetSensorNames lists the name, compared ignoring case;
        /// otherwise returns false without touching the database. Removing the name from the cache
        /// makes the next insert for it check the schema and create a fresh table.
        /// </summary>
        public bool DeleteSensor(string name)
        {
            bool result = false;
            if (this.GetSensorNames(null).ToArray().Contains(name, StringComparer.CurrentCultureIgnoreCase))
            {
                SqlCeConnection connection = null;
                try
                {
                    connection = new SqlCeConnection(this.mSqlCeConnectionString);
                    connection.Open();
                    var command = connection.CreateCommand();
                    command.CommandText = string.Format("DROP TABLE [{0}{1}]", _DataTableNamePrefix, EscapeIdentifier(name));
                    command.ExecuteNonQuery();
                    this.mExistingTableNames.Remove(name);
                    result = true;
                }
                finally
                {
                    if (connection != null)
                        connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes rows whose UTC ticks fall in the range, both ends included, after the same
        /// case-insensitive existence check as DeleteSensor. Returns true once the DELETE runs,
        /// even if it matched no rows.
        /// </summary>
        public bool DeleteSensorData(string name, DateTime startDateTime, DateTime stopDateTime)
        {
            bool result = false;
            if (this.GetSensorNames(null).ToArray().Contains(name, StringComparer.CurrentCultureIgnoreCase))
            {
                SqlCeConnection connection = null;
                try
                {
                    connection = new SqlCeConnection(this.mSqlCeConnectionString);
                    connection.Open();
                    var command = connection.CreateCommand();
                    command.CommandText = string.Format("DELETE FROM [{0}{1}] WHERE Timestamp BETWEEN {2} AND {3}", _DataTableNamePrefix, EscapeIdentifier(name), startDateTime.ToUniversalTime().Ticks, stopDateTime.ToUniversalTime().Ticks);
                    command.ExecuteNonQuery();
                    result = true;
                }
                finally
                {
                    if (connection != null)
                        connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Measures the .sdf file on disk and returns 0 when it does not exist.
        /// </summary>
        public Int64 GetTotalSizeInBytes()
        {
            long result = 0;
            if (File.Exists(this.DatabasePathAndName))
            {
                var fileInfo = new FileInfo(this.DatabasePathAndName);
                result = fileInfo.Length;
            }
            return result;
        }

        /// <summary>
        /// Repairs the file in place, recovering corrupted rows, then compacts it, both with the
        /// current connection string.
        /// </summary>
        public void CompactAndRepair()
        {
            var engine = new SqlCeEngine(this.mSqlCeConnectionString);
            engine.Repair(this.mSqlCeConnectionString, RepairOption.RecoverCorruptedRows);
            engine.Compact(this.mSqlCeConnectionString);
        }

        /// <summary>
        /// The folder is created first because the engine creates only the file; the engine is
        /// disposed right after.
        /// </summary>
        private void CreateCurrentDatabase()
        {
            if (!Directory.Exists(DatabasePath))
                Directory.CreateDirectory(DatabasePath);
            var sqlEngine = new SqlCeEngine(this.mSqlCeConnectionString);
            sqlEngine.CreateDatabase();
            sqlEngine.Dispose();
        }

        private static string EscapeIdentifier(string name)
        {
            // Doubles ']' so the name stays inside its brackets, e.g. A]B becomes A]]B; null is
            // passed through.
            return name == null ? name : name.Replace("]", "]]");
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes for the DataTable filter literals run against the schema, e.g.
            // O'Brien becomes O''Brien; null is passed through.
            return value == null ? value : value.Replace("'", "''");
        }

        #endregion //Private Methods

        #region Type Member Variables

        /// <summary>
        /// Splits import text on Windows, old Mac and Unix line ends.
        /// </summary>
        private readonly string[] _DefaultLineBreakDelimiters = new string[] { "\r\n", "\r", "\n" };
        /// <summary>
        /// Import columns are separated by tabs only.
        /// </summary>
        private readonly char[] _DefaultLineValueDelimiters = new char[] { '\t' };
        /// <summary>
        /// Shared log that receives the warnings for failed inserts and truncations.
        /// </summary>
        private DortevikEventLog mDortevikEventLog = DortevikEventLog.GetInstance(); // used for logging
        /// <summary>
        /// Names of sensors whose tables this instance created in the current file, letting inserts
        /// skip the schema lookup. Cleared by SetDatabaseName and trimmed by DeleteSensor; lookups
        /// are case-sensitive.
        /// </summary>
        private HashSet<string> mExistingTableNames = new HashSet<string>();
        /// <summary>
        /// Built by SetDatabaseName and used by every connection and engine in the class.
        /// </summary>
        private string mSqlCeConnectionString;

        #endregion //Type Member Variables
    }
}
