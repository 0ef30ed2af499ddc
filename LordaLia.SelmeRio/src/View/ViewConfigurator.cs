/*
 * Stores per-view UI settings (grid columns, menus, forms and so on) as a dictionary keyed by
 * config name. The dictionary is written to a file in the data folder with DataContractSerializer.
 * The constructor loads the file when it exists; if reading throws, the dictionary stays empty.
 * Callers find a config with GetConfigurator, register new ones with AddConfigurator, and save
 * everything with Flush. Because the dictionary is declared with the base type, each derived
 * config must be listed in KnownType on ViewConfigBase to round-trip. DgvConfig records and
 * reapplies DataGridView column order, visibility and width.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using LordaLia.SelmeRio.Model.RouteModel;
// ReSharper disable ConstantConditionalAccessQualifier
// ReSharper disable ConstantNullCoalescingCondition

namespace LordaLia.SelmeRio.View
{
    /// <summary>
    /// Конфигуратор
    /// </summary>
    [KnownType(typeof(DgvConfig))]
    [KnownType(typeof(MenuCheckedConfig))]
    [KnownType(typeof(FormConfig))]
    [KnownType(typeof(ModuleLicenseConfig))]
    [KnownType(typeof(GuideMapSelectedItemsConfig))]
    [KnownType(typeof(GuideMapTemplateItemsConfig))]
    [KnownType(typeof(StnSearchExtConfig))]
    [DataContract]
    abstract class ViewConfigBase
    {
        /// <summary>
        /// The field itself is not serialized; the name travels through the Name property, which
        /// carries DataMember.
        /// </summary>
        [IgnoreDataMember] private string _name = string.Empty;

        [DataMember]
        public string Name
        {
            get => _name;
            protected set => _name = value;
        }
    }

    internal class ViewConfigurator
    {
        /// <summary>
        /// Keyed by ViewConfigBase.Name. It is replaced by the loaded dictionary when the file
        /// reads without error.
        /// </summary>
        private readonly Dictionary<string, ViewConfigBase> _dic = new Dictionary<string, ViewConfigBase>();
        private readonly string _filePath;

        #region Construction

        private ViewConfigurator()
        {
        }

        /// <summary>
        /// Uses the fixed file name ViewConfigurator.dat. A missing file leaves the dictionary
        /// empty, and a later Flush creates the file.
        /// </summary>
        public ViewConfigurator(string dataPath) : this()
        {
            try
            {
                _filePath = Path.Combine(dataPath, "ViewConfigurator.dat");
                if (!File.Exists(_filePath)) return;

                using var fs = new FileStream(_filePath, FileMode.Open);

                var dcs = new DataContractSerializer(typeof(Dictionary<string, ViewConfigBase>));
                _dic = (Dictionary<string, ViewConfigBase>)dcs.ReadObject(fs);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Same as the other constructor but with a caller-chosen file name, so several independent
        /// stores can exist in one folder.
        /// </summary>
        public ViewConfigurator(string dataPath, string fileName) : this()
        {
            try
            {
                _filePath = Path.Combine(dataPath, fileName);
                if (!File.Exists(_filePath)) return;

                using var fs = new FileStream(_filePath, FileMode.Open);

                var dcs = new DataContractSerializer(typeof(Dictionary<string, ViewConfigBase>));
                _dic = (Dictionary<string, ViewConfigBase>)dcs.ReadObject(fs);
            }
            catch
            {
                // ignored
            }
        }
        #endregion Construction

        #region Methods



        /// <summary>
        /// Returns null for an unknown name. The caller casts the result to the expected config
        /// type.
        /// </summary>
        public ViewConfigBase GetConfigurator(string cfgName)
        {
            _dic.TryGetValue(cfgName, out var configurator);
            return configurator;
        }

        /// <summary>
        /// A duplicate name is rejected with false and the existing entry is kept. The stored
        /// instance is what Flush writes, so it is the one to change.
        /// </summary>
        public bool AddConfigurator(ViewConfigBase configurator)
        {
            if (_dic.ContainsKey(configurator.Name))
            {
                return false;
            }

            _dic.Add(configurator.Name, configurator);
            return true;
        }

        /// <summary>
        /// Overwrites the whole file with every entry. An I/O or serialization error is logged as
        /// IoAccessWarning and reported as false.
        /// </summary>
        public bool Flush()
        {
            bool res = true;

            try
            {
                using var fs = new FileStream(_filePath, FileMode.Create);
                var dcs = new DataContractSerializer(typeof(Dictionary<string, ViewConfigBase>));
                dcs.WriteObject(fs, _dic);
            }
            catch (System.Exception err)
            {
                App.LogSave(AppLoggingEnum.IoAccessWarning, nameof(ViewConfigurator), err.Message);
                res = false;
            }

            return res;
        }
        #endregion Methods
    }

    #region DevGridConfig

    /// <summary>
    /// Список для представления конфигурации <code>DgvConfig '</code>
    /// </summary>
    [DataContract]
    class DgvConfig : ViewConfigBase
    {
        /// <summary>
        /// Not persisted, so the owner must set it again after each load. Column indexes are
        /// matched as two-digit text inside this string.
        /// </summary>
        [IgnoreDataMember] private string _columnIgnorStringIndexes = string.Empty;
        /// <summary>
        /// Not persisted. DataContractSerializer runs no field initializers, so after a load this
        /// field is null, and the getter below recreates it.
        /// </summary>
        [IgnoreDataMember] private List<ColumnConfigItem> _columnDefaultItems = new();
        /// <summary>
        /// The only column list written to the file.
        /// </summary>
        [DataMember] private List<ColumnConfigItem> _columnConfigItems = new();

        #region Construction

        /// <summary>
        /// Sets the dictionary key through the protected setter of the base class.
        /// </summary>
        public DgvConfig(string cfgName)
            => Name = cfgName;

        #endregion Construction

        #region Properties

        /// <summary>
        /// Индексы столбцов которые не принимают учасия в конфигурировании
        /// </summary>
        public string ColumnIgnorStringIndexes
        {
            get => _columnIgnorStringIndexes;
            set => _columnIgnorStringIndexes = value;
        }

        /// <summary>
        /// Не изменяемая - первоначальная конфигурация элементов
        /// </summary>
        public List<ColumnConfigItem> ColumnDefaultItems
        {
            get
            {
                if (_columnDefaultItems == null)
                {
                    _columnDefaultItems = new List<ColumnConfigItem>();
                }

                return _columnDefaultItems;
            }
            private set => _columnDefaultItems = value;
        }

        /// <summary>
        /// Конфигурация элементов
        /// </summary>
        public List<ColumnConfigItem> ColumnConfigItems
        {
            get => _columnConfigItems;
            private set => _columnConfigItems = value;
        }

        #endregion Properties

        #region Method Core

        /// <summary>
        /// Установить представление как
        /// первоначальное предствление <see cref='ColumnDefaultItems'/>
        /// </summary>
        /// <param name="grid">Data grid view element</param>
        public void SetAsDefault(DataGridView grid)
        {
            // Replaces the defaults with a fresh snapshot of the grid's current columns.
            ColumnDefaultItems = new List<ColumnConfigItem>();
            Save(grid, ColumnDefaultItems);
        }

        /// <summary>
        /// Save column setting to <see cref='ColumnConfigItems'/>
        /// </summary>
        /// <param name="grid">Grid element</param>
        public void Save(DataGridView grid) => Save(grid, _columnConfigItems);

        /// <summary>
        /// Restore the current configuration column <see cref='ColumnConfigItems'/>
        /// </summary>
        /// <param name="grid">Grid element</param>
        public void Restore(DataGridView grid) => Restore(grid, _columnConfigItems);

        /// <summary>
        /// Restore the default configuration  <see cref='ColumnDefaultItems'/>
        /// </summary>
        /// <param name="grid">Grid element</param>
        public void RestoreDefault(DataGridView grid) => Restore(grid, ColumnDefaultItems);

        /// <summary>
        /// Определяет флаг игнорирования
        /// </summary>
        /// <returns>is ignor flag</returns>
        public bool IsColumnIgnored(int columnIndex)
        {
            // This is a substring test, not a parse. For example, "0512" contains "05" and "12",
            // and also "51".
            return !string.IsNullOrWhiteSpace(_columnIgnorStringIndexes) && _columnIgnorStringIndexes.Contains(columnIndex.ToString("D2"));
        }

        private void Save(DataGridView grid, List<ColumnConfigItem> lst)
        {
            // The list is cleared first, so it reflects only the grid's current columns; ignored
            // columns are left out.
            lst.Clear();
            foreach (DataGridViewColumn item in grid.Columns)
            {
                if (IsColumnIgnored(item.Index))
                {
                    continue;
                }

                lst.Add(new ColumnConfigItem()
                {
                    ColumnName = item.Name,
                    DisplayIndex = item.DisplayIndex,
                    Visible = item.Visible,
                    Width = item.Width
                });
            }
        }

        /// <summary>
        /// A null list, such as one missing from the loaded file, leaves the grid unchanged.
        /// </summary>
        private void Restore(DataGridView grid, List<ColumnConfigItem> lst)
        {
            if (lst == null)
            {
                return;
            }

            // Layout is suspended while many columns change; ResumeLayout(true) then runs one
            // layout pass at the end.
            grid.SuspendLayout();

            foreach (ColumnConfigItem item in lst)
            {
                try
                {
                    // Columns are found by name, so saved entries still apply after columns are
                    // added or reordered. Unknown names give null and are skipped. A failing
                    // assignment is swallowed so that the other columns are still restored.
                    var column = grid.Columns[item.ColumnName];

                    if (column == null || IsColumnIgnored(column.Index))
                    {
                        continue;
                    }

                    // Setting DisplayIndex shifts the other columns, so entries are applied in
                    // list order, which is the grid's column order when saved.
                    column.DisplayIndex = item.DisplayIndex;
                    column.Visible = item.Visible;
                    column.Width = item.Width;
                }
                catch
                {
                    // ignored
                }
            }

            grid.ResumeLayout(true);
        }

        #endregion Method Core
    }

    #endregion DevGridConfig
}
