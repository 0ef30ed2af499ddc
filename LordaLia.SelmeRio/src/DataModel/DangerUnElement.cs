namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// A dangerous substance by its UN number (table DangerUnClass of SelmeRio.db3).
    /// </summary>
    public class DangerUnElement
    {
        #region Public properties
        public int DangerUnCode { get; set; }
        public string Name { get; set; } = "???";
        public int DangerClass { get; set; }
        public int DangerSubClass { get; set; }
        /// <summary>
        /// Classification code
        /// </summary>
        public string DangerMark { get; set; } = string.Empty;
        /// <summary>
        /// Packing group
        /// </summary>
        public string Prohibited { get; set; } = string.Empty;
        #endregion

        public override string ToString()
        {
            return string.Format("UN {0:D4} {1}", DangerUnCode, Name);
        }
    }
}
