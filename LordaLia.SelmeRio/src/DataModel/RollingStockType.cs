using System.Drawing;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Dispatches;

namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// A type of rolling stock: wagon, locomotive or container (table RollingStock of SelmeRio.db3).
    /// </summary>
    public class RollingStockType
    {
        #region Public properties
        public int RollingStockId { get; set; }
        public string Name { get; set; } = "???";
        /// <summary>
        /// Short name of the box type
        /// </summary>
        public string NameShort { get; set; } = "???";
        public CargoClassEnum AllowedCargo { get; set; }
        public Dispatch.DispatchTypeIdEnum AllowedDispatch { get; set; }
        public PurposeWagonUsingEnum AllowedWagonUsing { get; set; }
        public RsReplacesEnum Replaces { get; set; }
        public BoxTypeEnum BoxType { get; set; }
        /// <summary>
        /// Load capacity (t)
        /// </summary>
        public float FreightCapacity { get; set; }
        public int AxisMin { get; set; }
        public int AxisMax { get; set; }
        public int Length { get; set; }
        /// <summary>
        /// Tare weight (t)
        /// </summary>
        public float Weight { get; set; }
        public int CodeEtsng { get; set; }
        public string WagonNumber { get; set; } = string.Empty;
        public int Urod { get; set; }
        public Icon WagonImage { get; set; }
        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
}
