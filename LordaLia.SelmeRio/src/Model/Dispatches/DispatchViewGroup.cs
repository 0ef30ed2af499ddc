/*
 * Lazily loads the dispatch display groups from the embedded AppData.xml resource and builds the
 * matching list of dispatch instances. Both static lists are filled together on first access to
 * Groups or AvailableDispatches, and both properties test only _groups to decide whether loading
 * is still needed. Dispatches are created by reflection, attached to their group and sorted by
 * OrderId. Lookups return clones of these shared instances. If loading fails, an error is logged
 * and both lists go back to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    /// <summary>
    /// Группа диспозиций для визуального отображения
    /// </summary>
    public class DispatchViewGroup
    {
        /// <summary>
        /// Null means not loaded yet or the last load failed, so the next property access tries to
        /// load again.
        /// </summary>
        private static List<DispatchViewGroup> _groups;
        private static List<Dispatch> _availableDispatches;

        /// <summary>
        /// Идентификатор группы
        /// </summary>
        public readonly int GroupId;

        /// <summary>
        /// Индекс сортировки
        /// </summary>
        public readonly int OrderId;

        /// <summary>
        /// Название группы
        /// </summary>
        public readonly string Name;

        /// <summary>
        /// Описание группы
        /// </summary>
        public readonly string Description;

        /// <summary>
        /// Список доступных групп
        /// </summary>
        public static List<DispatchViewGroup> Groups
        {
            get
            {
                if (_groups == null)
                {
                    LoadDispatches();
                }
                return _groups;
            }
        }

        /// <summary>
        /// Список доступных диспозиций
        /// </summary>
        public static List<Dispatch> AvailableDispatches
        {
            get
            {
                if (_groups == null)
                {
                    LoadDispatches();
                }
                return _availableDispatches;
            }
        }

        /// <summary>
        /// Получение диспозиции по умолчанию
        /// </summary>
        /// <returns></returns>
        public static Dispatch GetDefaultDispatch()
        {
            // The list is sorted by OrderId, so the dispatch with the lowest OrderId acts as the
            // default.
            return AvailableDispatches[0].Clone();
        }

        /// <summary>
        /// Получение диспозиции по упрощенному объекту диспозиции
        /// </summary>
        /// <returns></returns>
        public static Dispatch GetDispatch(DispatchLight light)
        {
            // Reading AvailableDispatches here also triggers loading, which is why the fallback
            // below can read the field directly.
            var dispatch = AvailableDispatches.FirstOrDefault(p =>
                p.DispatchKey == light.DispatchKey);

            if (dispatch == null)
            {
                // Fallback when no key matches: the first dispatch with the same base type whose
                // immediate base class is named "Dispatch", compared by type name.
                var baseType = (DispatchBaseTypeEnum)light.DispatchBaseType;
                var baseTypeName = typeof(Dispatch).Name;
                dispatch = _availableDispatches.FirstOrDefault(p =>
                    p.DispatchBaseType == baseType && p.GetType().BaseType.Name == baseTypeName);
            }

            return dispatch.Clone();
        }

        private static IEnumerable<Dispatch> GetAllDispatches()
        {
            // Only concrete, non-public subclasses of Dispatch in this assembly are taken, each
            // built through its parameterless constructor, so every call yields fresh instances.
            return Assembly.GetExecutingAssembly()
                .GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && !t.IsPublic && typeof(Dispatch).IsAssignableFrom(t))
                .Select(p => (Dispatch)Activator.CreateInstance(p, null));
        }

        /// <summary>
        /// Загрузка диспозиций из AppData.xml
        /// </summary>
        private static void LoadDispatches()
        {
            if (_groups != null)
            {
                return;
            }

            // Culture suffix selects localized elements, for example "Name_ru-RU" under the ru-RU
            // culture.
            var cultName = "_" + App.CurrentUICulture.Name;
            var xmlFileName = "LordaLia.SelmeRio.Model.AppData.xml";

            try
            {
                using (var xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(xmlFileName))
                {
                    _groups = XDocument.Load(xmlStream)
                        .Descendants("DispatchGroups").First()
                        .Descendants("Group")
                        .Select(group =>
                        {
                            // When the localized element is missing, the en-US element is read
                            // instead.
                            var name = group.Element("Name" + cultName) == null ? "Name_en-US" : "Name" + cultName;
                            var desc = group.Element("Description" + cultName) == null ? "Description_en-US" : "Description" + cultName;
                            var item = (DispatchViewGroup)Activator.CreateInstance(
                                Type.GetType(typeof(DispatchViewGroup).Namespace + ".DispatchViewGroup"),
                                int.Parse(group.Element("GroupId").Value),
                                int.Parse(group.Element("OrderId").Value),
                                group.Element(name).Value,
                                group.Element(desc).Value.Trim()
                            );

                            // Convert.ToBoolean accepts "true" or "false" in any case; any other
                            // text throws, and the catch below handles it.
                            item.WizardVisible = Convert.ToBoolean(group.Element("WizardVisible").Value);

                            return item;
                        }).OrderBy(p => p.OrderId).ToList();
                }

                // A dispatch is kept only if its GroupId matches a loaded group and
                // UItypeSupported is non-zero; kept ones get ViewGroup set, which also sets
                // GroupId from that group.
                _availableDispatches = GetAllDispatches().Where(p =>
                {
                    var group = _groups.FirstOrDefault(g => g.GroupId == p.GroupId);
                    if (group != null && p.UItypeSupported != 0)
                    {
                        p.ViewGroup = group;
                        return true;
                    }
                    return false;
                }).ToList();

                // Subtraction orders ascending by OrderId: 3 and 5 give -2, so 3 comes first.
                _availableDispatches.Sort((p, q) => p.OrderId - q.OrderId);
            }
            catch (Exception e)
            {
                // Any failure ends up here, including a missing resource or a missing or
                // non-numeric GroupId or OrderId element.
                App.LogSave(AppLoggingEnum.ApplicationCritical, nameof(DispatchViewGroup), $"AppData.xml is corrupted. ({e.Message})");

                // Clearing both lists means a load that parsed the groups but failed while
                // creating dispatches does not count as loaded.
                _groups = null;
                _availableDispatches = null;
            }
        }

        /// <summary>
        /// Отображать в wizard
        /// </summary>
        public bool WizardVisible { get; set; }

        /// <summary>
        /// Конструктор класса (по умолчанию)
        /// </summary>
        private DispatchViewGroup()
        {
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="groupId">Уникальный идентификатор типа диспозиции</param>
        /// <param name="orderId">Порядок сортировки типа диспозиции</param>
        /// <param name="name">Наименование типа диспозиции</param>
        /// <param name="description">Описание типа диспозиции</param>
        public DispatchViewGroup(int groupId, int orderId, string name, string description)
        {
            GroupId = groupId;
            OrderId = orderId;
            Name = name;
            Description = description;
        }
    }
}
