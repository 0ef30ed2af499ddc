/*
 * Builds the top table row for a whole calculation, with one child row per country result. It can
 * re-total the summary tariff in another currency from the children's original tariffs.
 */
using System;
using System.Linq;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.View
{
    /// <summary>
    /// Удобная структура для просмотра результата в таблице
    /// </summary>
    internal class ResultShortViewElement : ResultShortViewElementBase
    {
        CostValue _summarizedTariff = new CostValue();

        public DateTime CalculationOnDate { get; }
        public ICostConverter CurrencyConverter { get; }
        public float CargoWeight { get; } = float.NaN;
        public CostValue SummarizedTariff { get { return _summarizedTariff; } }

        /// <summary>
        /// Констктр
        /// </summary>
        /// <param name="source"></param>
        public ResultShortViewElement(ConsCalcResult source) : base()
        {
            this.CalculationOnDate = source.CalculationOnDate;
            this.CargoWeight = source.CargoWeight;
            this.ReasonCalculation = source.ReasonCalculation;
            this.Tariff = source.Tariff;
            this.RouteLength = source.GetRouteLength();
            this.TravelTime = source.TravelTime;
            this.TravelTimeBack = source.TravelTimeBack;
            this.CurrencyConverter = source.CurrencyConverter;
            // The summary starts as the same object as the original tariff, so it already fits the
            // tariff's own currency.
            _summarizedTariff = source.Tariff;

            source.CountryResults.ForEach(p => Childs.Add(new CountryResultShortViewElement(p, source.CurrencyConverter)));
        }

        public void SetSummarizedTariffCurrency(int currencyId)
        {
            if (_summarizedTariff.CurrencyId == currencyId)
                return;

            // Going back to the original currency reuses the original tariff instead of summing
            // again.
            if (TariffOrig.CurrencyId == currencyId)
            {
                _summarizedTariff = TariffOrig;
                return;
            }

            // Otherwise the summary is rebuilt from zero by converting each country's original
            // tariff and adding it. The cast holds because the constructor adds only country rows.
            _summarizedTariff = new CostValue();
            foreach (CountryResultShortViewElement country in this.Childs.Cast<CountryResultShortViewElement>())
            {
                CostValue tariff = CurrencyConverter.ConvertTo(country.TariffOrig, currencyId);
                CurrencyConverter.Sum(_summarizedTariff, tariff);
            }
        }
    }
}
