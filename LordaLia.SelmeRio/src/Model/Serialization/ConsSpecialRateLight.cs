/*
 * Holds special-rate parties and user rate values for a consignment. It counts as default while no
 * party is chosen.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class ConsSpecialRateLight
    {
        /// <summary>
        /// All three parties default to a placeholder label with id 0, which IsDefault reads as no
        /// party chosen.
        /// </summary>
        [DataMember]
        public KeyValuePair<string, int> Sender { get; set; } = new KeyValuePair<string, int>(" <<<  Any  >>>", 0);

        [DataMember]
        public KeyValuePair<string, int> Recipient { get; set; } = new KeyValuePair<string, int>(" <<<  Any  >>>", 0);

        [DataMember]
        public KeyValuePair<string, int> Forwarder { get; set; } = new KeyValuePair<string, int>(" <<<  Any  >>>", 0);

        [DataMember]
        public float UserRatePaymentUseWagon { get; set; }

        [DataMember]
        public float UserCoeffEmptyWagonMileage { get; set; }

        /// <summary>
        /// Checks only the three party ids; the two user rate values do not affect it.
        /// </summary>
        public bool IsDefault()
        {
            if (Sender.Value == 0 && Recipient.Value == 0 && Forwarder.Value == 0)
                return true;
            return false;
        }

        public override string ToString()
        {
            // Example: sender 5, no recipient and forwarder 12 give "5,0,12"; the default gives an
            // empty string.
            if (!IsDefault())
                return string.Format("{0},{1},{2}", Sender.Value, Recipient.Value, Forwarder.Value);
            return string.Empty;
        }
    }
}
