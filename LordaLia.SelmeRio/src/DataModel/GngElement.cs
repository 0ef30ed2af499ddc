namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// A cargo of the GNG classifier (table Gng8 of SelmeRio.db3).
    /// </summary>
    public class GngElement
    {
        #region Public properties
        public int GNG { get; set; }
        public string Name { get; set; } = "???";
        public string Ett { get; set; } = string.Empty;
        /// <summary>
        /// Search key: the code padded to 8 digits and the upper-case name
        /// </summary>
        public string TransformedName { get; set; } = string.Empty;
        #endregion

        public override string ToString()
        {
            return string.Format("{0:D8} {1}", GNG, Name);
        }
    }
}
