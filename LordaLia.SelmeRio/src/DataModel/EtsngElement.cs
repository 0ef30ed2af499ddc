using LordaLia.SelmeRio.Model;

namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// A cargo of the ETSNG classifier of one administration (table Etsng of SelmeRio.db3).
    /// </summary>
    public class EtsngElement
    {
        #region Public properties
        public int Id { get; set; }
        public int ETSNG { get; set; }
        public RwAdmin EtsngRwAdmin { get; set; }
        public string Name { get; set; } = "???";
        public CargoClassEnum CargoClass { get; set; }
        public string TariffClass { get; set; } = string.Empty;
        public int DangerClass { get; set; }
        public int DangerSubClass { get; set; }
        /// <summary>
        /// Minimal weight of a wagonload (t)
        /// </summary>
        public float WeightMin { get; set; }
        public int RollingStockId { get; set; }
        /// <summary>
        /// Search key: the code padded to 6 digits and the upper-case name
        /// </summary>
        public string TransformedName { get; set; } = string.Empty;
        #endregion

        public override string ToString()
        {
            return string.Format("{0:D6} {1}", ETSNG, Name);
        }
    }
}
