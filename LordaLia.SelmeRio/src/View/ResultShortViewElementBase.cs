/*
 * Holds what all result rows share: tariff, times, route length, reason flags and child rows, plus
 * an original and a view currency with a rate between them. Money values are stored in the
 * original currency and converted on read by GetViewValue.
 */
using System.Collections.Generic;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.View
{
    /// <summary>
    /// Удобная структура для просмотра результата в таблице
    /// </summary>
    internal class ResultShortViewElementBase
    {
        /// <summary>
        /// Currency id 0 means not set; GetViewValue then returns values unconverted.
        /// </summary>
        private int _currencyIdOrig = 0;
        private int _currencyIdView = 0;
        private CostValue _tariff = new CostValue();
        private decimal _currencyRateView = 1;

        public ReasonCalculationEnum ReasonCalculation { get; protected set; } = ReasonCalculationEnum.DirectRoute;

        public CostValue Tariff
        {
            get
            {
                return GetViewValue(_tariff);
            }
            protected set
            {
                _tariff = value;
                if (value != null)
                { _currencyIdOrig = value.CurrencyId; }
                // Setting a tariff resets the view to the original currency with rate 1. A null
                // tariff keeps the previous original currency id.
                SetCurrencyIdView(_currencyIdOrig, 1);
            }
        }
        public CostValue TariffOrig { get { return _tariff; } }
        public int TravelTime { get; protected set; }
        public int TravelTimeBack { get; protected set; }
        public int RouteLength { get; protected set; }
        public List<ResultShortViewElementBase> Childs { get; } = new List<ResultShortViewElementBase>();

        public int CurrencyIdOrig { get => _currencyIdOrig; private set => _currencyIdOrig = value; }
        public int CurrencyIdView { get => _currencyIdView; private set => _currencyIdView = value; }
        public decimal CurrencyRateView { get => _currencyRateView; private set => _currencyRateView = value; }

        public virtual void SetCurrencyIdView(int currencyIdView, decimal currencyRateView)
        {
            _currencyIdView = currencyIdView;
            _currencyRateView = currencyRateView;
        }

        protected CostValue GetViewValue(CostValue value)
        {
            // No conversion when the currencies match, either id is 0 or the value is empty.
            if (_currencyIdOrig == _currencyIdView || _currencyIdOrig == 0 || _currencyIdView == 0 || value.IsEmpty())
                return value;

            // Otherwise cost, VAT and cost with VAT are multiplied by the rate into a new object.
            // For example, rate 0.5 turns a cost of 100 into 50 in the view currency.
            return new CostValue(_currencyIdView, value.CostCountryId, value.Round, _currencyRateView * value.Cost, _currencyRateView * value.Vat, _currencyRateView * value.CostVat);
        }
    }
}
