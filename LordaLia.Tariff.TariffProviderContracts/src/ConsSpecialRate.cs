using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    [DataContract]
    public class ConsSpecialRate
    {
        [DataMember] public int Sender { get; set; }                                   // отправитель
        [DataMember] public int Recipient { get; set; }                                // получатель
        [DataMember] public int Forwarder { get; set; }                                // экспедитор
        [DataMember] public float UserRatePaymentUseWagon { get; set; }              // ухс снижение пользовательской платы за использование вагонов при погрузке
        [DataMember] public float UserCoeffEmptyWagonMileage { get; set; }            // ухс пробег порожних вагонов для назначения пользовательских коэффициентов
        /// <summary>
        /// True when sender, recipient and forwarder are all 0. The two float settings are not
        /// checked, so they may be nonzero.
        /// </summary>
        public bool IsDefault()
        {
            return (Sender == 0) && (Recipient == 0) && (Forwarder == 0);
        }
    }
}
