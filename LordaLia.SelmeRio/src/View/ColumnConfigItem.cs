/*
 * Data contract recording one grid column's layout (its name, display position, width and
 * visibility) so the layout can be serialized and reapplied.
 */
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace LordaLia.SelmeRio.View
{
    [DataContract]
    internal sealed class ColumnConfigItem
    {
        [DataMember]
        public string ColumnName { get; set; }
        [DataMember]
        public int DisplayIndex { get; set; }
        [DataMember]
        public int Width { get; set; }
        [DataMember]
        public bool Visible { get; set; }
    }
}
