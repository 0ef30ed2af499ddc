/*
 * Converts and adds cost values between currencies through a rate function supplied by the caller,
 * which is evaluated on a settable date. ConvertTo and Sum both rely on the private Convert.
 * Convert multiplies cost, VAT and cost-with-VAT by the ratio returned for the source currency,
 * target currency, date and cost country. ConvertTo works on a new CostValue. Sum changes its
 * first argument in place.
 */
using System;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.Model
{
    public class CostConverter : ICostConverter
    {
        /// <summary>
        /// Швейцарский франк (ID в технологическом справочнике)
        /// </summary>
        public const int SwitzFrankId = 756;
        /// <summary>
        /// Доллар США (ID в технологическом справочнике)
        /// </summary>
        public const int DollarId = 840;
        /// <summary>
        /// Takes source currency id, target currency id, date and cost country id, and returns the
        /// factor that amounts are multiplied by. When it is null, as after the protected
        /// constructor, Convert does nothing.
        /// </summary>
        readonly Func<int, int, DateTime, int, decimal> _getRatio;
        DateTime _onDate = DateTime.Today;

        protected CostConverter(){}
        public CostConverter(DateTime onDate, Func<int,int,DateTime,int,decimal> getRatio)
        {
            _onDate = onDate;
            _getRatio = getRatio;
        }
        /// <summary>
        /// Дата, на которую следует определить курс конвертации
        /// </summary>
        public DateTime Ondate
        {
            get { return _onDate; }
            set { _onDate = value; }
        }

        /// <summary>
        /// A null cost gives null. Otherwise the result is always a new CostValue built from cost,
        /// so the argument's currency and amounts stay as they were.
        /// </summary>
        public CostValue ConvertTo(CostValue cost, int toCurrencyId)
        {
            if (cost == null) return null;
            if(cost.CurrencyId == toCurrencyId)
                return new CostValue(cost);
            var result = new CostValue(cost);
            Convert(result, toCurrencyId);
            return result;
        }

        /// <summary>
        /// Accumulates addValue into sumCost. An empty or null addValue is ignored. An empty
        /// sumCost takes every field from addValue. Matching currencies are added directly.
        /// Differing ones are first brought to a common currency.
        /// </summary>
        public void Sum(CostValue sumCost, CostValue addValue)
        {
            if (addValue == null || addValue.IsEmpty())
                return;
            if (sumCost.IsEmpty())
            {
                sumCost.CurrencyId = addValue.CurrencyId;
                sumCost.CostCountryId = addValue.CostCountryId;
                sumCost.Round = addValue.Round;
                sumCost.Cost = addValue.Cost;
                sumCost.Vat = addValue.Vat;
                sumCost.CostVat = addValue.CostVat;
                return;
            }
            if(sumCost.CurrencyId == addValue.CurrencyId)
            {
                sumCost.Cost += addValue.Cost;
                sumCost.Vat += addValue.Vat;
                sumCost.CostVat += addValue.CostVat;
                // Once amounts from different cost countries are mixed, the country is reset to 0.
                if (sumCost.CostCountryId != addValue.CostCountryId)
                    sumCost.CostCountryId = 0;
            }
            else
            {
                // The Swiss franc wins if either side uses it, otherwise the dollar is used. For
                // example, a sum in 840 plus a value in 756 converts the sum to 756. Two
                // currencies that are neither both go to 840.
                int currency = CostConverter.DollarId;
                if (sumCost.CurrencyId == CostConverter.SwitzFrankId || addValue.CurrencyId == CostConverter.SwitzFrankId)
                    currency = CostConverter.SwitzFrankId;
                else if (sumCost.CurrencyId == CostConverter.DollarId || addValue.CurrencyId == CostConverter.DollarId)
                    currency = CostConverter.DollarId;
                if (sumCost.CurrencyId != currency)
                    Convert(sumCost, currency);
                // addValue itself is never changed; ConvertTo works on a new value.
                var cv = addValue.CurrencyId == currency ? addValue : ConvertTo(addValue, currency);
                sumCost.Cost += cv.Cost;
                sumCost.Vat += cv.Vat;
                sumCost.CostVat += cv.CostVat;
            }
        }
        void Convert(CostValue cost, int currencyIdTo)
        {
            // Returns without change for target 0, a null or empty value, the same currency, or no
            // rate function.
            if(currencyIdTo == 0 || cost == null || cost.IsEmpty() || cost.CurrencyId == currencyIdTo || _getRatio == null)
                return;
            var exrate = _getRatio(cost.CurrencyId, currencyIdTo, _onDate, cost.CostCountryId);
            cost.CurrencyId = currencyIdTo;
            cost.Cost *= exrate;
            cost.CostVat *= exrate;
            cost.Vat *= exrate;
        }
    }
}
