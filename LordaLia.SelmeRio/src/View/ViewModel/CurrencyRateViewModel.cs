/*
 * Exposes currency and exchange-rate data to the view layer by forwarding every call unchanged to
 * the one repository given in the constructor. It adds no checks, caching or error handling of its
 * own. Reads (currencies, rates, conversion ratios, last update date) and writes (add, update,
 * delete, installing a rate batch) all go through that same instance.
 */
using System;
using System.Collections.Generic;
using LordaLia.SelmeRio.Data.DataRepository;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Update;


namespace LordaLia.SelmeRio.View.ViewModel
{
	internal sealed class CurrencyRateViewModel
	{
		readonly CurrencyRateRepository repoCurrencyRate;


		public CurrencyRateViewModel(CurrencyRateRepository repoCurrencyRate) => this.repoCurrencyRate = repoCurrencyRate;


		public IEnumerable<Currency> Currencies => repoCurrencyRate.Currencies;

		public Currency GetCurrency(int currencyId) => repoCurrencyRate.GetCurrency(currencyId);

		public DateTime GetDateLastUpdateRates() => repoCurrencyRate.GetDateLastUpdateRates();

		/// <summary>
		/// Returns the repository's success flag for installing the rate list for onDate; nothing
		/// further is done here when it is false.
		/// </summary>
		public bool InstallRatesUpdate(DateTime onDate, List<RateItem> rates) => repoCurrencyRate.InstallRatesUpdate(onDate, rates);

		public List<CurrencyRate> GetCurrencyRate(Currency currency) => repoCurrencyRate.GetCurrencyRate(currency);

		public List<CurrencyRate> GetCurrencyRate(Currency currency, DateTime? dateFrom, DateTime? dateTo, bool onlyLast) =>
			repoCurrencyRate.GetCurrencyRate(currency, dateFrom, dateTo, onlyLast);

		public decimal GetCurrencyRatio(int currencyIdFrom, int currencyIdTo, DateTime onDate, int costCountry) =>
			repoCurrencyRate.GetCurrencyRatio(currencyIdFrom, currencyIdTo, onDate, costCountry);

		public void CurrencyRateAdd(CurrencyRate newItem) => repoCurrencyRate.CurrencyRateAdd(newItem);

		public void CurrencyRateUpdate(CurrencyRate item) => repoCurrencyRate.CurrencyRateUpdate(item);

		public void CurrencyRateDelete(CurrencyRate item) => repoCurrencyRate.CurrencyRateDelete(item);
	}
}
