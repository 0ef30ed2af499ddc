/*
 * Wraps one SQLiteConnection for a data file. Open builds the connection string, adding a password
 * when an IDbCriptor supplies one, then opens the file and reads DataVersion from the
 * s_DataProperty name/value table; Close resets that state. Helper methods build positional or
 * named INSERT and UPDATE text and read or upsert properties. A list of tables and their columns
 * is cached on demand and dropped through the connection's StateChange event once the connection
 * stops being usable; that event is also forwarded to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace LordaLia.SelmeRio.Data.DataRepository
{
    /// <summary>
    /// Name of one table plus the column names GetDBShemeImp read for it. Columms starts as an
    /// empty list, so it is not null unless a caller sets it so.
    /// </summary>
    internal class TableScheme
    {
        public TableScheme()
        {
        }

        public string TableName { get; set; }

        public List<string> Columms { get; set; } = new List<string>();
    }


    internal class SQLiteDb
    {
        private readonly SQLiteConnection _cnn;

        /// <summary>
        /// Returns the Value column of the first s_DataProperty row with the given name. It returns
        /// null when the connection is not open, when no row matches, or when anything throws,
        /// including the string cast of a NULL value.
        /// </summary>
        public string GetPropertyValue(SQLiteConnection conn, string propertyName)
        {
            if (conn.State != ConnectionState.Open) return null;

            try
            {
                using (var cmd = new SQLiteCommand("SELECT * FROM s_DataProperty WHERE PropertyName=@propertyName LIMIT 1", conn))
                {
                    cmd.Parameters.AddWithValue("@propertyName", propertyName);
                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                            return (string)reader["Value"];
                    }
                }
            }
            catch
            { }
            return null;
        }

        /// <summary>
        /// Upsert of one property. The UPDATE text is "UPDATE s_DataProperty SET Value=? WHERE
        /// PropertyName=?", so parameter 0 is the value and parameter 1 the name. Only when no row
        /// changed is the same command rerun as an INSERT, and any exception yields false.
        /// </summary>
        public bool SetPropertyValue(SQLiteConnection conn, string propertyName, string newValue)
        {
            if (conn.State != ConnectionState.Open || string.IsNullOrWhiteSpace(propertyName))
                return false;

            bool r = false;

            try
            {
                using (var cmd = new SQLiteCommand(GetUpdateStringUnnamed("s_DataProperty", new[] { "Value" }, "PropertyName=?"), conn))
                {
                    cmd.Parameters.Add(cmd.CreateParameter());
                    cmd.Parameters.Add(cmd.CreateParameter());
                    cmd.Parameters[0].Value = newValue;
                    cmd.Parameters[1].Value = propertyName;

                    r = cmd.ExecuteNonQuery() > 0;

                    if (!r)
                    {
                        // The INSERT fills columns by position with two unnamed parameters, so the
                        // values are swapped to put the name first. This relies on s_DataProperty
                        // having exactly two columns, PropertyName then Value.
                        cmd.CommandText = GetInsertString("s_DataProperty", 2);
                        cmd.Parameters[0].Value = propertyName;
                        cmd.Parameters[1].Value = newValue;
                        r = cmd.ExecuteNonQuery() > 0;
                    }
                }
            }
            catch
            {
            }

            return r;
        }

        public void SetParameters(SQLiteCommand cmd, int paramCount)
        {
            for (var i = 0; i < paramCount; i++)
                cmd.Parameters.Add(cmd.CreateParameter());
        }

        public void SetParameters(SQLiteCommand cmd, string[] fieldNames)
        {
            if (fieldNames == null || fieldNames.Length == 0)
                return;
            for (var i = 0; i < fieldNames.Length; i++)
            {
                var par = cmd.CreateParameter();
                par.ParameterName = fieldNames[i];
                cmd.Parameters.Add(par);
            }
        }

        /// <summary>
        ///     Для случаев, когда поля базы названы по зарезервированным словам и
        ///     невозможно или нелья использовать способ "имена параметров
        ///     отличаются от имен полей"
        /// </summary>
        public string GetInsertString(string tableName, int parameterNumber)
        {
            if (parameterNumber <= 0 || string.IsNullOrEmpty(tableName))
                return string.Empty;

            // Не используем имена полей, а только
            // порядковый номер. Параметров (parameterNumber)
            // столько сколько полей и без имени.
            var r = string.Empty;
            // Example: parameterNumber 3 runs the loop twice, giving "?, ?, " and then "?)". The
            // opening parenthesis comes from the returned format string, so the result is "INSERT
            // INTO t VALUES (?, ?, ?)".
            for (var i = 0; i < parameterNumber - 1; i++)
                r += "?, ";
            r += "?)";

            return $"INSERT INTO {tableName} VALUES ({r}";
        }

        public string GetInsertString(string tableName, string[] fieldNames)
        {
            if (fieldNames == null || fieldNames.Length == 0 || string.IsNullOrWhiteSpace(tableName))
                return string.Empty;
            // Example: fields {A, B} give names "A','B" and parms "A,@B", so the text is "INSERT
            // INTO t ('A','B') VALUES (@A,@B)". Null or empty fields, or a blank table name, give
            // an empty string.
            var names = string.Join("','", fieldNames);
            var parms = string.Join(",@", fieldNames);

            return $"INSERT INTO {tableName} ('{names}') VALUES (@{parms})";
        }

        /// <summary>
        /// fieldName must not be null, since its Length is read before any check. Example: {A, B}
        /// with whereExp "id=?" give "UPDATE t SET A=?, B=? WHERE id=?". whereExp is copied
        /// verbatim, so a caller can end it with "rowid=" and append a value itself.
        /// </summary>
        public string GetUpdateStringUnnamed(string tableName, string[] fieldName, string whereExp)
        {
            var qty = fieldName.Length;
            if (qty == 0 || string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(whereExp))
                return string.Empty;

            var s = string.Empty;
            for (var i = 0; i < qty - 1; i++)
                s = s + fieldName[i] + "=?, ";
            s = s + fieldName[qty - 1] + "=?";

            return $"UPDATE {tableName} SET {s} WHERE {whereExp}";
        }

        public string GetDateFormat()
        {
            return "yyyy-MM-dd HH:mm:ss";
        }
        public string GetDateTimeString(DateTime dateTostring)
        {
            // The ".999" suffix is literal: every value ends in the last millisecond of its second,
            // e.g. 2024-01-02 13:04:05.999, so a "<=" bound takes in the whole second.
            return dateTostring.ToString(GetDateFormat() + ".999");
        }
        /// <summary>
        /// Swaps in a last_insert_rowid() query, takes its first value and puts the previous text
        /// back so the command can be reused. The function is per connection, and the FROM clause
        /// only makes the query yield one row per row of tableName.
        /// </summary>
        public long GetLastInsertRowid(SQLiteCommand cmd, string tableName)
        {
            var s = cmd.CommandText;
            cmd.CommandText = "SELECT last_insert_rowid() from " + tableName;
            var r = (long)cmd.ExecuteScalar();
            cmd.CommandText = s;
            return r;
        }

        public event StateChangeEventHandler ConnectionStateChanged;
        /// <summary>
        /// Drops the cached table list once the connection is no longer open, executing or
        /// fetching, then forwards the event with this object as sender.
        /// </summary>
        private void OnConnectionStateChanged(object sender, StateChangeEventArgs e)
        {
            if (IsOk() == false)
                _scheme = null;

            ConnectionStateChanged?.Invoke(this, e);
        }

        private SQLiteDb() { }

        public SQLiteDb(DataContextTypeEnum ctxType)
        {
            DataContextType = ctxType;
            _cnn = new SQLiteConnection();
            _cnn.StateChange += OnConnectionStateChanged;
        }

        public DataContextTypeEnum DataContextType { get; }

        public SQLiteConnection Connection => _cnn;

        public Version DataVersion { get; private set; }

        public string PathName { get; private set; }

        public DbMapper Mapper { get; set; }

        /// <summary>
        /// Close skips its reset when the connection is already closed, so DataVersion is cleared
        /// here as well. It stays null if opening or the version read fails.
        /// </summary>
        public void Open(string dbSource, IDbCriptor dbCriptor, string cnnSettings)
        {
            Close();
            DataVersion = null;
            PathName = dbSource;
            string dbPassword = (dbCriptor == null) ? string.Empty : dbCriptor.GetDbPassword();
            dbPassword = dbPassword ?? string.Empty;
            // The password is wrapped in double quotes inside the connection string and left out when
            // empty (SQLite without a codec refuses any key, even an empty one); cnnSettings is
            // appended unchanged.
            string cnnStr = $"Data Source={dbSource}; " + (dbPassword.Length > 0 ? $"Password=\"{dbPassword}\"; " : string.Empty) + cnnSettings;
            _cnn.ConnectionString = cnnStr;
            _cnn.Open();
            // A missing DataVersion property gives null here, and the Version constructor then
            // throws, as it does for text that is not a dotted version. The connection stays open
            // with DataVersion null.
            DataVersion = new Version(GetPropertyValue(_cnn, "DataVersion"));
        }

        /// <summary>
        /// Returns early when already closed. Otherwise it clears the version and the table cache
        /// before closing.
        /// </summary>
        public void Close()
        {
            if (_cnn.State == ConnectionState.Closed)
                return;

            DataVersion = null;
            _scheme = null;
            _cnn.Close();
        }

        public bool IsOk()
        {
            return (_cnn.State == ConnectionState.Open || _cnn.State == ConnectionState.Executing ||
                    _cnn.State == ConnectionState.Fetching);
        }

        private List<TableScheme> _scheme;
        /// <summary>
        /// Builds the list only when the connection is usable and nothing is cached, whereas
        /// RefreshScheme rebuilds it whenever the connection is usable. Callers receive the cached
        /// list instance itself.
        /// </summary>
        public List<TableScheme> GetScheme()
        {
            if (IsOk() && _scheme == null)
                _scheme = GetDBShemeImp();

            return _scheme;
        }

        public List<TableScheme> RefreshScheme()
        {
            if (IsOk())
                _scheme = GetDBShemeImp();

            return _scheme;
        }

        private List<TableScheme> GetDBShemeImp()
        {
            if (!IsOk()) return null;
            
            List<TableScheme> r = new List<TableScheme>();
            using (SQLiteCommand cmd = new SQLiteCommand(@"SELECT name FROM sqlite_master WHERE type = 'table'", _cnn))
            {
                using (SQLiteDataReader rdr = cmd.ExecuteReader(CommandBehavior.KeyInfo))
                {
                    while (rdr.Read())
                    {
                        r.Add(new TableScheme { TableName = (string)rdr[0]});
                    }
                }

                foreach (TableScheme table in r)
                {
                    cmd.CommandText = $"SELECT * FROM '{table.TableName}'";
                    using (SQLiteDataReader rdr = cmd.ExecuteReader(CommandBehavior.KeyInfo))
                    {
                        // Column names come from the reader's schema table, and only when the
                        // table has at least one row, so an empty table keeps an empty Columms
                        // list.
                        if (rdr.Read())
                        {
                            foreach (DataRow drow in rdr.GetSchemaTable().Rows)
                                table.Columms.Add((string)drow["ColumnName"]);
                        }
                    }
                }
                return r;
            }
        }
    }
}
