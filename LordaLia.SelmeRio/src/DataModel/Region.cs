/*
 * Links a named region to its country, which stays null until assigned.
 */
namespace LordaLia.SelmeRio.DataModel
{
    public class Region
    {
        #region Publi properties
        public int RegionId { get; set; }
        public string Name { get; set; } = "???";        
        public Country Country { get; set; }
        #endregion

    }
}
