/*
 * Holds four integer oversize measures for serialization, compares two instances with nulls
 * allowed, and reports whether any measure is nonzero, which decides if the string form is empty.
 */
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class OversizeLight
    {
        /// <summary>
        /// Two nulls are equal and one null is unequal; otherwise all four fields must match.
        /// </summary>
        public static bool Compaire(OversizeLight oversize1, OversizeLight oversize2)
        {
            if (oversize1 == null && oversize2 == null)
                return true;
            if (oversize1 == null || oversize2 == null)
                return false;
            return oversize1.Bottom == oversize2.Bottom && oversize1.Side == oversize2.Side
                   && oversize1.Top == oversize2.Top && oversize1.Extra == oversize2.Extra;

        }

        [DataMember] public int Bottom { get; set; }

        [DataMember] public int Side { get; set; }

        [DataMember] public int Top { get; set; }

        [DataMember] public int Extra { get; set; }

        public bool IsOversized()
        {
            return Bottom != 0 || Side != 0 || Top != 0 || Extra != 0;
        }

        public override string ToString()
        {
            if (!IsOversized())
                return string.Empty;
            // Values are joined without separators: Bottom 1, Side 0, Top 2, Extra 0 gives "1020".
            return $"{Bottom}{Side}{Top}{Extra}";
        }
    }
}
