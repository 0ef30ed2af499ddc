using System.Collections.Generic;
namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// Описывает схему таблицы: ее имя и столбцы соответствующие схеме БД. В этом классе можно что-нибудь еще добавить .. ведь таблица может иметь что-то кроме столбцов
    /// </summary>
    internal class TableScheme
    {
        /// <summary>
        /// Compared by exact, case-sensitive match with the Name attribute of table elements in
        /// DbMapper.
        /// </summary>
        public string TableName
        {
            get; set;
        }

        /// <summary>
        /// Starts as an empty list, so DbMapper can call Contains without a null check.
        /// </summary>
        public List<string> Columms { get; set; } = new List<string>();
    }
}
