using System;
using System.Collections.Generic;
using LordaLia.SelmeRio.Model;

namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// A rate between two currencies on a date (table CurrencyRate of SelmeRio.user), oriented to
    /// the currency it was asked for: CurrencyFrom is that currency.
    /// </summary>
    public class CurrencyRate
    {
        #region Public properties
        /// <summary>
        /// ROWID of the row
        /// </summary>
        public long Id { get; set; }
        public DateTime Date { get; set; }
        public CurrencyRateSourceEnum Source { get; set; }
        /// <summary>
        /// Address of the document the rate comes from
        /// </summary>
        public string Url { get; set; } = string.Empty;
        /// <summary>
        /// The country the rate is for; a country with id 0 for any country
        /// </summary>
        public Country Country { get; set; }
        public Currency CurrencyFrom { get; set; }
        public Currency CurrencyTo { get; set; }
        public decimal ValueFrom { get; set; }
        public decimal ValueTo { get; set; }
        #endregion
    }

    /// <summary>
    /// Rates are the same rate, of whatever date, when they are for the same country and the same
    /// pair of currencies.
    /// </summary>
    public class CurrencyRateIEquality : IEqualityComparer<CurrencyRate>
    {
        public bool Equals(CurrencyRate x, CurrencyRate y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return GetKey(x).Equals(GetKey(y));
        }

        public int GetHashCode(CurrencyRate obj)
        {
            return obj == null ? 0 : GetKey(obj).GetHashCode();
        }

        private static Tuple<int, int, int> GetKey(CurrencyRate rate)
        {
            return Tuple.Create(rate.Country?.CountryId ?? 0, rate.CurrencyFrom?.CurrencyId ?? 0, rate.CurrencyTo?.CurrencyId ?? 0);
        }
    }
}
