/*
 * Builds a DbMapper from the embedded DbMapperData XML. The constructor selects the "Group"
 * element whose Name attribute equals the language code. GetMapper then selects that group's "Db"
 * element named after the file and hands its table elements, together with the schema, to
 * DbMapper. Any missing piece yields an empty mapper.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LordaLia.SelmeRio.Properties;

namespace LordaLia.SelmeRio.Data.DataRepository
{
    internal sealed class DbMapperFactory
    {
        public string GroupName { get; } = "Unknown";
        private readonly XElement _xGroup;

        public DbMapperFactory(string twoLetterISOLanguageName)
        {
            // A blank code leaves GroupName as "Unknown" and _xGroup null.
            if (string.IsNullOrWhiteSpace(twoLetterISOLanguageName)) return;
            GroupName = twoLetterISOLanguageName;
            try
            {
                // Load or parse errors are swallowed, leaving _xGroup null, so every GetMapper
                // call then returns an empty mapper.
                using (MemoryStream sr = new MemoryStream(Resources.DbMapperData, false))
                {
                    XDocument xdoc = XDocument.Load(sr);
                    _xGroup = xdoc.Root.Elements().FirstOrDefault(p => p.Name == "Group" && p.HasAttributes && p.Attribute("Name")?.Value == twoLetterISOLanguageName);
                }
            }
            catch
            {
            }
        }

        public DbMapper GetMapper(string dbName, System.Collections.Generic.List<TableScheme> scheme)
        {
            // An empty mapper returns every column name unchanged, so callers need no null checks.
            if (_xGroup == null || dbName == null || scheme == null) return new DbMapper();
            var xTables = _xGroup.Elements().FirstOrDefault(p => p.Name == "Db" && p.HasAttributes && p.Attribute("Name")?.Value == dbName)?.Elements().ToList();
            if (xTables == null || xTables.Count == 0) return new DbMapper();
            return new DbMapper(GroupName, scheme, xTables);
        }
    }
}
