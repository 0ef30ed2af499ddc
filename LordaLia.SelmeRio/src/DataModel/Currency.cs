namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// A currency by its ISO 4217 numeric code (table Currency of SelmeRio.db3).
    /// </summary>
    public class Currency
    {
        #region Public properties
        public int CurrencyId { get; set; }
        public string Name { get; set; } = "???";
        /// <summary>
        /// 3 letter code (e.g. EUR)
        /// </summary>
        public string AbbreviationLat { get; set; } = "???";
        public Country Country { get; set; }
        #endregion

        public override string ToString()
        {
            return AbbreviationLat;
        }
    }
}
