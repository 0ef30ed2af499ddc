/*
 * Holds a country's ids, names, codes, flag and membership flag, with placeholder defaults for
 * unset text. It also sorts countries by short name, which ToString returns as the display text.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LordaLia.SelmeRio.DataModel
{
    public class Country : IComparer<Country>
    {
        #region Public properties
        public int CountryId { get; set; }
        public string Name { get; set; } = "???";
        /// <summary>
        /// Short name
        /// </summary>
        public string NameShort { get; set; } = "???";
        /// <summary>
        /// 2 letter country code (e.g. DE)
        /// </summary>
        public string Abbreviation2 { get; set; } = "??";
        /// <summary>
        /// 3 letter country code (e.g. DEU)
        /// </summary>
        public string Abbreviation3 { get; set; } = "???";
        /// <summary>
        /// Unset flags default to one shared 1x1 bitmap, so the property is not null unless set
        /// that way.
        /// </summary>
        public Image CountryFlag { get; set; } = _imageNull;
        public bool IsTaMember { get; set; }
        #endregion

        #region Public Method
        public override string ToString()
        {
            return NameShort;
        }

        /// <summary>
        /// Null sorts before any country and two nulls count as equal. Otherwise string.Compare
        /// orders by NameShort, so ordering needs some Country instance as comparer.
        /// </summary>
        public int Compare(Country x, Country y)
        {
            if (x == null)
            {
                return y == null ? 0 : -1;
            }
            return y == null ? 1 : string.Compare(x.NameShort, y.NameShort); 
        }
        #endregion

        private static readonly Image _imageNull = new Bitmap(1,1);
    }
}
