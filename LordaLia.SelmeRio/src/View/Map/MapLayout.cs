using System;
using System.Runtime.Serialization;
using System.Drawing;

namespace LordaLia.SelmeRio.View.Map
{
    /// <summary>
    /// Name, LayoutView, Operative and Default are persisted. DataContractSerializer does not run
    /// constructors, so a loaded layout takes these values only from the data.
    /// </summary>
    [DataContract]
    class MapLayout
    {
        [DataMember]
        public String Name { get; set; } = String.Empty;
        [DataMember]
        public LayoutView LayoutView { get; set; } = new LayoutView();
        public MapLayout()
        {
            // The default name is the localized prefix plus the current local time in general
            // format.
            Name = String.Format("{0} - {1:G}", CodeMsg.Cl_MapLayout_New, DateTime.Now);
        }
        /// <summary>
        /// Признак того, что оперативный слой
        /// </summary>
        [DataMember]
        public Boolean Operative { get; set; }
        /// <summary>
        /// Признак того, что вид по умолчанию
        /// </summary>
        [DataMember]
        public Boolean Default { get; set; }
        /// <summary>
        /// Можно ли удалять макет
        /// </summary>
        /// <returns>Возможно ли удаление макета</returns>
        public Boolean IsRemovable()
        {
            // Operative and default layouts cannot be removed. A default layout can still be
            // renamed.
            return !Operative && !Default;
        }
        /// <summary>
        /// Можно ли переименовывать макет
        /// </summary>
        /// <returns>Возможно ли переименование макета</returns>
        public Boolean IsRenamable()
        {
            return !Operative;
        }
        public override string ToString()
        {
            return Name;
        }
    }
    [DataContract]
    class LayoutView
    {
        [DataMember]
        public RectangleF Layout { get; set; }
        /// <summary>
        /// Not persisted, so it is null after loading.
        /// </summary>
        [IgnoreDataMember]
        public LayoutView LastView { get; set; }
    }

}
