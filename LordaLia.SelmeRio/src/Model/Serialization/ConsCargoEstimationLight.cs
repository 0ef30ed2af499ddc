/*
 * Holds a cargo estimate as an amount, a currency pair and an abbreviation. It counts as empty
 * unless both the amount and the currency id are nonzero.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class ConsCargoEstimationLight
    {
        [DataMember]
        public KeyValuePair<string, int> CurrencyId { get; set; } = new KeyValuePair<string,int>(string.Empty, 0);

        [DataMember]
        public int Value { get; set; } = 0;

        [DataMember]
        public string Abbreviation { get; set; } = string.Empty;

        public bool IsEmpty()
        {
            // Either zero is enough: Value 1500 with currency id 0 is still empty.
            if (Value == 0 || CurrencyId.Value == 0)
                return true;
            return false;
        }

        public override string ToString()
        {
            // Example: Value 1500, currency id 7 and abbreviation "abc" give "1500 abc".
            if (!IsEmpty())
                return string.Format("{0} {1}", Value, Abbreviation);
            return string.Empty;
        }
    }
}
