namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// Represents a highway service administration (aka "Betriebsdienstleitung")
    /// </summary>
    public class RwAdminService
    {
        #region Public properties
        /// <summary>
        /// ID from db
        /// </summary>
        public int RwAdminId { get; set; }
        /// <summary>
        /// The "???" defaults mark values not loaded from the database.
        /// </summary>
        public string Name { get; set; } = "???";
        public string Abbreviation { get; set; } = "???";
        /// <summary>
        /// Bit mask of services
        /// </summary>
        public int MaskService { get; set; }
        #endregion
    }
}
