/*
 * Translates application column names into the real column names of one database for one language
 * group. The constructor keeps only the XML tables and columns that exist in the supplied schema.
 * GetColumnName returns the input name whenever no mapping applies, so an empty mapper leaves
 * names unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LordaLia.SelmeRio.Data.DataRepository
{
    internal sealed class DbMapper
    {
        public bool IsEmpty { get; } = true;
        public string GroupName { get; } = "Unknown";

        /// <summary>
        /// Keyed by table name; each pair holds the XML element's local name as the application
        /// name and its text as the database column.
        /// </summary>
        private readonly Dictionary<string, List<(string appName, string dbName)>> _tables =
            new Dictionary<string, List<(string appName, string dbName)>>();

        public DbMapper() { }

        public DbMapper(string groupName, List<TableScheme> scheme, List<XElement> xTables)
        {
            GroupName = groupName;
            foreach (XElement xTable in xTables)
            {
                List<(string appName, string dbName)> columns = new List<(string appName, string dbName)>();
                string tbName = xTable.Attribute("Name")?.Value ?? null;
                if (tbName == null) continue;
                var ts = scheme.FirstOrDefault(p => p.TableName == tbName);        // real table
                // Tables missing from the schema are skipped, and so are tables left with no
                // columns, so IsEmpty stays true when nothing matched.
                if (ts == null) continue;
                foreach (var xColumn in xTable.Elements())
                {
                    string appName = xColumn.Name.LocalName;
                    string dbName = xColumn.Value;
                    // For example, an element <Title>name_en</Title> is kept only if the schema's
                    // table lists a column "name_en".
                    if (ts.Columms.Contains(dbName)) columns.Add((appName, dbName));
                }
                if (columns.Count > 0)
                {
                    _tables[tbName] = columns;
                    IsEmpty = false;
                }
            }
        }

        public string GetColumnName(string tableName, string columnName)
        {
            // Null names are rejected rather than passed back unchanged.
            if (tableName == null || columnName == null)
                throw new ArgumentNullException("Table or column is null");

            if (IsEmpty || !_tables.TryGetValue(tableName, out var columns))  // no data available. use input params
                return columnName;

            var mapping = columns.FirstOrDefault(p => p.appName == columnName);
            // FirstOrDefault over a list of value tuples yields (null, null) when nothing matches,
            // which this test detects.
            if (mapping.appName == null && mapping.dbName == null)    // no mapping for params. use input params
                return columnName;

            return mapping.dbName;
        }
    }
}
