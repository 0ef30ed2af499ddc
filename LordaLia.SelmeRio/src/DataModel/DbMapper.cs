using System;
using System.Collections.Generic;
// ReSharper disable CheckNamespace

namespace LordaLia.SelmeRio.DataModel
{
    using System.Linq;
    using System.Xml.Linq;
    using ValueMap = ValueTuple<string, string>;

    /// <summary>
    /// Класс для хранения соответствия "столбец таблицы" - "столбец XML" из файла с рассылками.
    /// Каждый экземпляр класса хранит информацию (соответствия) для одной группы рассылки.
    /// Фактически, "прообраз" таблицы содержащей маппинг соответствий для группы рассылки
    /// </summary>
    internal sealed class DbMapper
    {
        /// <summary>
        /// Пустая или нет таблица соответсвтия... 
        /// </summary>
        public bool IsEmpty
        {
            get;
        } = true;

        /// <summary>
        /// Имя группы рассылки, для которой хранится соответствие
        /// </summary>
        public string GroupName
        {
            get;
        } = "Unknown";

        /// <summary>
        /// Таблица со всеми соответствиями "столбец таблицы" - "поле в XML" для группы рассылки
        /// </summary>
        private readonly Dictionary<string, List<ValueMap>> _tables = new Dictionary<string, List<ValueMap>>();

        /// <summary>
        /// Конструктор по умолчанию ... таблица пустая ...
        /// </summary>
        public DbMapper()
        {

        }

        /// <summary>
        /// Конструктор создания экземпляра класса для данной группы рассылки с учетом того, что в файле рассылки 
        /// !!! Список таблиц базы данных до версии 1.0.8, не содержит информацию по имени столбца в XML !!!
        /// </summary>
        /// <param name="groupName">Имя группы рассылки</param>
        /// <param name="scheme">Схема БД</param>
        /// <param name="xTables">Список таблиц базы данных, где перечислены столбцы с полями из XML</param>
        public DbMapper(string groupName, List<TableScheme> scheme, List<XElement> xTables)
        {
            // GroupName keeps the value passed here even if no mapping is found, and IsEmpty then
            // stays true.
            GroupName = groupName;


            foreach (XElement xTb in xTables)
            {
                var tmpList = new List<ValueMap>();

                // Table elements without a Name attribute or absent from the schema are skipped.
                var tbName = xTb.Attribute("Name")?.Value;
                if (tbName == null) continue;

                // ищем таблицу в схеме
                var schemeTable = scheme.FirstOrDefault(p => p.TableName == tbName);
                if (schemeTable == null) continue;

                // ФОРМИРУЕМ соответствия столбца таблицы и XML
                foreach (XElement xColumn in xTb.Elements())
                {
                    // The element text is the key used by GetColumnName and the element name is
                    // the stored result; only the text is checked against the schema columns.
                    var columnName = xColumn.Name.LocalName;
                    var columnValue = xColumn.Value;

                    // если схема таблицы содержит столбец с таким именем, то добавим к списку соответствия
                    if (schemeTable.Columms.Contains(columnValue))
                    {
                        // Files from before 1.0.8 lack these column elements, so their tables
                        // yield no entries.
                        tmpList.Add((columnName, columnValue));
                    }
                }

                // Tables without any valid mapping are not stored, so lookups for them fall back
                // to the given column name.
                if (tmpList.Count > 0)
                {
                    // если есть хоть одно соответствие, добавим новое в таблицу
                    _tables[tbName] = tmpList;

                    // индекатор того что маппинг НЕ пустой
                    IsEmpty = false;

                }
            }
        }

        /// <summary>
        /// Узнать имя столбца (в XML файле) в одной из таблиц для данной группы рассылки
        /// </summary>
        /// <param name="tableName">Имя таблицы такое же как в XML файле</param>
        /// <param name="columnName">Имя столбца которое</param>
        /// <returns>Возращает имя столбца которое должно быть в XML</returns>
        /// <exception cref="ArgumentNullException">tableName или columnName равно null</exception>
        public string GetColumnName(string tableName, string columnName)
        {

            // Null names are rejected even when the mapping is empty.
            if (tableName == null || columnName == null)
                throw new ArgumentNullException("Table or column is null");

            if (IsEmpty)
            {
                // маппинг данной группы пустой ... (данные группы еще не загружены при открытии dispatch.db)
                return columnName;
            }


            // если есть таблица, то возможно в ней есть такое имя столбца
            if (_tables.TryGetValue(tableName, out var dic))
            {
                // Only the first entry with a matching key is used if keys repeat.
                var map = dic.FirstOrDefault(p => p.Item2 == columnName);

                // A default tuple has both items null, which marks no match; a found entry never
                // has a null value because XElement.Value is never null.
                if (map.Item1 == null && map.Item2 == null)
                {
                    // соответствия для столбца в таблице НЕ найдено, вернем имя столбца
                    return columnName;
                }
                else
                {
                    // найдено и возвращаем
                    return map.Item1;
                }
            }
            else
            {
                // такой таблицы нет, вернем имя столбца
                return columnName;
            }
        }
    }
}
