using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    /// <summary>
    /// класс для хранения списка замечаний по расчетам
    /// </summary>
    [DataContract]
    public class CalcNotification
    {
        #region члены данных

        /// <summary>
        /// The list itself is the data member, so it is restored with the entries it held.
        /// Notifications only exposes this list; there is no setter.
        /// </summary>
        [DataMember]
        private List<NotificationItem> _notifications = new List<NotificationItem>();

        #endregion

        #region конструкторы

        /// <summary>
        /// cоздать объект CalcNotification
        /// </summary>
        public CalcNotification()
        {
        }

        #endregion

        #region общедоступные свойства

        public List<NotificationItem> Notifications
        {
            get
            {
                return _notifications;
            }
        }
        #endregion
        #region общедоступные методы

        /// <summary>
        /// проверить, что в списке содержится хотя бы 1 элемент заданной категории
        /// </summary>
        /// <param name="category">категория замечания</param>
        /// <returns>true - в списке есть указанная категория, false - нет элементов данной категории</returns>
        public bool Contains(NotificationCategoryEnum category)
        {
            // Category is treated as a flag set. An item matches when its category is one of the
            // bits requested, and items with category Empty never match, even if Empty is requested.
            NotificationItem item = _notifications.FirstOrDefault(p => p.Category != NotificationCategoryEnum.Empty && category.HasFlag(p.Category));
            return item != null;
        }

        /// <summary>
        /// проверить есть ли в списке ситуации категорий Fatal или Critical
        /// </summary>
        /// <returns>true - в списке есть указанная категорий, false - нет</returns>
        public bool IsFatalOrCritical()
        {
            // A single pass checks both flags. The result is true if any item is Critical or
            // Fatal.
            return Contains(NotificationCategoryEnum.Critical | NotificationCategoryEnum.Fatal);
        }

        #endregion

    }
}
