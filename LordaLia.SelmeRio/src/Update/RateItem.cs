using System;

namespace LordaLia.SelmeRio.Update
{
    /// <summary>
    /// One currency rate of a downloaded rates update, as CurrencyRateRepository.InstallRatesUpdate
    /// writes it into the CurrencyRate table.
    /// </summary>
    public class RateItem
    {
        public int CountryId { get; set; }
        public DateTime OnDate { get; set; }
        public int CurrencyFromId { get; set; }
        public int CurrencyToId { get; set; }
        public decimal ValueFrom { get; set; }
        public decimal ValueTo { get; set; }
        /// <summary>
        /// CurrencyRateSourceEnum value of the rate (above 0 for downloaded rates)
        /// </summary>
        public int RateType { get; set; }
        public string Url { get; set; } = string.Empty;
    }
}
