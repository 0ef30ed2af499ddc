using System.Drawing;

namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// A class of dangerous goods (table DangerClass of SelmeRio.db3).
    /// </summary>
    public class DangerClassifierElement
    {
        #region Public properties
        public int DangerClass { get; set; }
        public int DangerSubClass { get; set; }
        public string Name { get; set; } = "???";
        public string NameFull { get; set; } = "???";
        public Image Image { get; set; }
        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
}
