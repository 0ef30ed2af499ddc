/*
 * Stores and reads currency exchange rates in the CurrencyRate table of a user-data SQLite
 * database, and converts between currencies using those rows. Each row holds a country (0 for the
 * country-independent rate), a from/to currency pair, a date, a source and a FromValue/ToValue
 * pair. The public ratio lookup picks a stored direction for the pair, then calls the private
 * date-bounded query helper, falling back from the given country to country 0 and, where needed,
 * to a cross rate through currency 840. Bulk updates replace every row with Source above 0 inside
 * one transaction and record the update time in the RatesLastUpdate property, which is cached in a
 * static field shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using LordaLia.Tariff.TariffProviderContracts;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Update;
using LordaLia.SelmeRio.View;
using CurrencyRate = LordaLia.SelmeRio.DataModel.CurrencyRate;
using Country = LordaLia.SelmeRio.DataModel.Country;

namespace LordaLia.SelmeRio.Data.DataRepository
{
    internal sealed class CurrencyRateRepository
    {
        /// <summary>
        /// Initial list capacity for GetCurrencyRateImpl results.
        /// </summary>
        private const int CurrencyRatesCapacity = 2000;

        #region Fields

        private readonly SQLiteDb _db;
        /// <summary>
        /// Static, so the cached last-update time is shared by every instance in the process; null
        /// means it has not been loaded yet.
        /// </summary>
        private static Nullable<DateTime> _lastUpdateRates;

        private readonly IEnumerable<Country> _countries;
        private readonly IEnumerable<Currency> _currencies;

        private readonly string _className = "CurrencyRateRepository";
        /// <summary>
        /// Defaults to a no-op so logging calls need no null check; the constructor replaces it
        /// only when a delegate is given.
        /// </summary>
        private readonly Action<AppLoggingEnum, string, string> _logAction = (f, n, m) => { };

        #endregion

        public CurrencyRateRepository(SQLiteDb db, IEnumerable<Country> countries, 
            IEnumerable<Currency> currencies, Action<AppLoggingEnum, string, string> logAction)
        {
            // The same ArgumentNullException is thrown when the database is not a UserData
            // context, not only for null arguments.
            if (db == null || db.DataContextType != DataContextTypeEnum.UserData ||
                countries == null || currencies == null)
            {
                throw new ArgumentNullException();
            }

            _db = db;
            _countries = countries;
            _currencies = currencies;

            if (logAction != null)
                _logAction = logAction;
        }

        #region Get data

        public IEnumerable<Currency> Currencies
        {
            get
            {
                return _currencies;
            }
        }

        public Currency GetCurrency(int currencyId)
        {
            // Returns null when no currency has the id.
            return _currencies.FirstOrDefault(p => p.CurrencyId == currencyId);
        }

        /// <summary>
        /// Get last rates update date
        /// </summary>
        public DateTime GetDateLastUpdateRates()
        {
            // Loads once: the first call reads the database, later calls return the cached value,
            // which InstallRatesUpdate also sets.
            if (_lastUpdateRates == null)
            {
                // Fallback used when neither the property nor any Source 1 row gives a date, or
                // when any step below throws.
                DateTime dt = new DateTime(2020, 1, 1, 0, 0, 0);

                try
                {
                    var db = _db.Connection;

                    string sLastUpdate = _db.GetPropertyValue(db, "RatesLastUpdate");
                    if (!String.IsNullOrWhiteSpace(sLastUpdate))
                    {
                        // The property is written as an invariant-culture UTC string, so it is
                        // converted back to local time on read.
                        dt = DateTime.Parse(sLastUpdate, CultureInfo.InvariantCulture).ToLocalTime();
                    }
                    else
                    {
                        // When the property is missing, the newest date among Source 1 rows is
                        // used and then stored as the property so later runs skip this query.
                        using (var cmd = new SQLiteCommand("SELECT MAX(Date) AS LastDate FROM CurrencyRate WHERE Source = 1", db))
                        {
                            // The cast yields null when the table has no Source 1 rows or the
                            // value is not a string, leaving the fallback date.
                            var queryResult = cmd.ExecuteScalar() as string;

                            if (queryResult != null)
                            {
                                dt = DateTime.ParseExact(queryResult, _db.GetDateFormat(), CultureInfo.InvariantCulture);
                            }

                            _db.SetPropertyValue(db, "RatesLastUpdate", dt.ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
                catch { }

                _lastUpdateRates = dt;
            }

            return _lastUpdateRates.Value;
        }

        /// <summary>
        /// Returns false and rolls back instead of throwing, so on failure the previous rows and
        /// property stay as they were.
        /// </summary>
        public bool InstallRatesUpdate(DateTime onDate, List<RateItem> rates)
        {
            var db = _db.Connection;

            using (var tsc = db.BeginTransaction())
            {
                try
                {
                    // delete rates updates
                    int paramCount = 8;
                    // Removes every rate with Source above 0 before inserting the new set; rows
                    // with Source 0 are kept.
                    using (var cmd = new SQLiteCommand("DELETE FROM CurrencyRate WHERE Source>0", db))
                    {
                        cmd.ExecuteNonQuery();

                        // The same command object is reused: its text is switched to the insert
                        // and its eight parameters are refilled for each item.
                        cmd.CommandText = _db.GetInsertString("CurrencyRate", paramCount);
                        _db.SetParameters(cmd, paramCount);

                        // add new
                        foreach (var item in rates)
                        {
                            // Parameters follow the same column order as in CurrencyRateAdd:
                            // country, date, from, to, from value, to value, source, url.
                            cmd.Parameters[0].Value = item.CountryId;
                            cmd.Parameters[1].Value = item.OnDate;
                            cmd.Parameters[2].Value = item.CurrencyFromId;
                            cmd.Parameters[3].Value = item.CurrencyToId;
                            cmd.Parameters[4].Value = item.ValueFrom;
                            cmd.Parameters[5].Value = item.ValueTo;
                            cmd.Parameters[6].Value = item.RateType;
                            cmd.Parameters[7].Value = item.Url;

                            cmd.ExecuteNonQuery();
                        }

                        // The property write is part of the transaction; if it fails the exception
                        // path below rolls back the deleted and inserted rows too.
                        if (_db.SetPropertyValue(db, "RatesLastUpdate", 
                            onDate.ToUniversalTime().ToString(CultureInfo.InvariantCulture)))
                        {
                            _lastUpdateRates = onDate;
                        }
                        else
                        {
                            throw new ApplicationException("Cannot set the property RatesLastUpdate");
                        }

                        tsc.Commit();

                        return true;
                    }
                }
                catch (Exception ex)
                {
                    _logAction(AppLoggingEnum.ApplicationWarning, _className + "_InstallRatesUpdate", ex.Message);

                    tsc?.Rollback();

                    return false;
                }
            }
        }

        /// <summary>
        /// Get currency ratio on date for country location
        /// </summary>
        public decimal GetCurrencyRatio(int cIdFrom, int cIdTo, DateTime onDate, int countryLocation)
        {
            // Returns units of cIdTo per unit of cIdFrom, or 0 when no usable rate is found.
            if (cIdFrom == cIdTo)
                return 1;

            decimal ratio = 0;
            string onDt = _db.GetDateTimeString(onDate);

            // CHF, USD, EUR
            string mainCurrencies = "*756*840*978*";
            // Delimiting each code with asterisks keeps, for example, 56 from matching inside 756.
            bool fromIsMain = mainCurrencies.Contains("*" + cIdFrom + "*");
            bool toIsMain = mainCurrencies.Contains("*" + cIdTo + "*");
            int changed = 0;

            // Between two main currencies only one stored direction is looked up: when the target
            // is not 840 and the source is 840 or 978, the pair is swapped and changed is set so
            // the helper inverts the result. Example: 840 to 978 becomes a lookup of 978 to 840; a
            // row with FromValue 1 and ToValue 1.1 gives 1/1.1.
            if (fromIsMain && toIsMain)
            {
                if (cIdTo != 840 && (cIdFrom == 840 || cIdFrom == 978))
                {
                    changed = cIdFrom;
                    cIdFrom = cIdTo;
                    cIdTo = changed;
                }

                ratio = GetCurrencyRatio(onDt, countryLocation, cIdFrom, cIdTo, changed);
            }
            else if (fromIsMain || toIsMain)
            {
                // With one main currency the lookup is always non-main to main; swapping marks
                // changed so the helper returns the inverse.
                if (!toIsMain)
                {
                    changed = cIdFrom;
                    cIdFrom = cIdTo;
                    cIdTo = changed;
                }

                ratio = GetCurrencyRatio(onDt, countryLocation, cIdFrom, cIdTo, changed);
                // When the direct lookup finds nothing and the main currency is not 840, both
                // currencies are priced in 840 and divided; the division order flips when the pair
                // was swapped. Example: X to 978 with X to 840 at 0.01 and 978 to 840 at 1.1 gives
                // 0.01 / 1.1.
                if (ratio == 0 && cIdTo != 840)
                {
                    // cross rate through USD
                    decimal ratioFromUsd = GetCurrencyRatio(onDt, countryLocation, cIdFrom, 840, 0);
                    decimal ratioToUsd = GetCurrencyRatio(onDt, countryLocation, cIdTo, 840, 0);
                    if (ratioFromUsd != 0 && ratioToUsd != 0)
                    {
                        ratio = (changed == 0) ? ratioFromUsd / ratioToUsd : ratioToUsd / ratioFromUsd;
                    }
                }
            }
            else
            {
                // cross rate through USD
                decimal ratioFromUsd = GetCurrencyRatio(onDt, countryLocation, cIdFrom, 840, 0);
                // Neither is main: both are priced in 840; a missing source rate gives 0 because
                // only the divisor is checked.
                decimal ratioToUsd = GetCurrencyRatio(onDt, countryLocation, cIdTo, 840, 0);
                if (ratioToUsd != 0)
                {
                    ratio = ratioFromUsd / ratioToUsd;
                }
            }

            return ratio;
        }

        /// <summary>
        /// Get for tariffProvider current user rates
        /// </summary>
        public List<CurrencyRate> GetCurrencyRate(Currency currency)
        {
            // A null currency maps to id 0, but GetCurrencyRateImpl returns an empty list for null
            // before querying.
            int currencyId = currency == null ? 0 : currency.CurrencyId;

            // Matches rows on either side of the pair, no older than MinAllowableDate.
            string selectString = "SELECT *, ROWID FROM CurrencyRate " +
                $"WHERE '{_db.GetDateTimeString(App.AppCnf.MinAllowableDate)}' <= Date AND (CurrencyFromId = {currencyId} OR " +
                $"CurrencyToId = {currencyId})";

            return GetCurrencyRateImpl(currency, selectString);
        }

        /// <summary>
        /// Get currency rate for: all or selected date diapason
        /// </summary>
        public List<CurrencyRate> GetCurrencyRate(Currency currency, Nullable<DateTime> dateFrom, Nullable<DateTime> dateTo, bool onlyLast)
        {
            int currencyId = currency == null ? 0 : currency.CurrencyId;

            // {0} is the currency id; the date bounds are appended as {1} and {2} only when given,
            // so all four combinations of open and closed ends are covered.
            string selectString = "SELECT *, ROWID FROM CurrencyRate WHERE (CurrencyFromId = {0} OR CurrencyToId = {0})";

            if (dateFrom.HasValue)
            {
                selectString = dateTo == null ?
                    String.Format(selectString + " AND Date>='{1}'", currencyId, _db.GetDateTimeString(dateFrom.Value)) :
                    String.Format(selectString + " AND Date>='{1}' AND Date<='{2}'", currencyId, _db.GetDateTimeString(dateFrom.Value), _db.GetDateTimeString(dateTo.Value));
            }
            else
            {
                selectString = dateTo == null ? 
                    String.Format(selectString, currencyId) :
                    String.Format(selectString + " AND Date<='{1}'", currencyId, _db.GetDateTimeString(dateTo.Value));
            }

            var result = GetCurrencyRateImpl(currency, selectString);

            // get only last value
            if (onlyLast)
            {
                // Sorting newest first before Distinct keeps the newest of the items that
                // CurrencyRateIEquality treats as equal, since Distinct keeps the first
                // occurrence.
                result = result.OrderByDescending(p => p.Date).
                    Distinct(new CurrencyRateIEquality()).ToList();
            }

            return result;
        }

        /// <summary>
        /// Get actual user currency rates
        /// </summary>
        public LordaLia.Tariff.TariffProviderContracts.CurrencyRate[] GetActualUserCurrencyRates(DateTime onDate)
        {
            var result = new List<LordaLia.Tariff.TariffProviderContracts.CurrencyRate>();

            try
            {
                var dbPath = _db.Connection;
                // The innermost query orders rows up to onDate by date descending and then by
                // source; they are grouped per country and currency pair, and the outer filter
                // keeps only groups whose selected row has Source 0.
                using (var cmd = new SQLiteCommand("SELECT * FROM (SELECT * FROM (SELECT * FROM CurrencyRate WHERE Date<='" + 
                    _db.GetDateTimeString(onDate) +
                    "' ORDER BY Date Desc, Source) GROUP BY CountryId, CurrencyFromId, CurrencyToId) WHERE Source = 0", dbPath))
                {
                    using (var r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            var item = new LordaLia.Tariff.TariffProviderContracts.CurrencyRate
                            {
                                Country = (int)(Int64)r["CountryId"],
                                CurrencyFrom = (int)(Int64)r["CurrencyFromId"],
                                CurrencyTo = (int)(Int64)r["CurrencyToId"],
                                Date = (DateTime)r["Date"],
                                Source = (int)r["Source"],
                                ValueFrom = (decimal)r["FromValue"],
                                ValueTo = (decimal)r["ToValue"]
                            };

                            result.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the error is logged as critical and whatever rows were read so far
                // are returned.
                _logAction(AppLoggingEnum.ApplicationCritical, _className + "_GetActualUserCurrencyRates", ex.Message);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Rewrites each row so CurrencyFrom is always the requested currency. Example: for EUR, a
        /// stored row USD to EUR with FromValue 1.1 and ToValue 1 becomes EUR to USD with ValueFrom
        /// 1 and ValueTo 1.1.
        /// </summary>
        private List<CurrencyRate> GetCurrencyRateImpl(Currency currency, string selectString)
        {
            List<CurrencyRate> result = new List<CurrencyRate>(CurrencyRatesCapacity);

            if (currency == null)
            {
                // A null currency gives an empty list without touching the database.
                return result;
            }

            int currencyId = currency.CurrencyId;

            using (var cmd = new SQLiteCommand(selectString, _db.Connection))
            {
                using (var r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        int countryId = (int)(Int64)r["CountryId"];
                        int currencyFromId = (int)(Int64)r["CurrencyFromId"];
                        int currencyToId = (int)(Int64)r["CurrencyToId"];
                        decimal valueFrom = (decimal)r["FromValue"];
                        decimal valueTo = (decimal)r["ToValue"];

                        // create item
                        var item = new CurrencyRate()
                        {
                            Id = (Int64)r["ROWID"],
                            Date = (DateTime)r["Date"],
                            Source = (CurrencyRateSourceEnum)(int)r["Source"],
                            Url = (string)r["Url"],

                            // country
                            Country = (countryId == 0) ?
                                new Country()
                                {
                                    NameShort = String.Empty
                                } :
                                (from p in _countries where p.CountryId == countryId select p).FirstOrDefault(),

                            CurrencyFrom = currency
                        };
                        // Raw CurrencyFromId is compared to decide whether the row is already in
                        // the requested direction or must have its values and counter-currency
                        // swapped.
                        if ((Int64)r["CurrencyFromId"] == currencyId)
                        {
                            item.ValueFrom = valueFrom;
                            // CurrencyTo is null when the id is not among the known currencies.
                            item.CurrencyTo = (from p in _currencies where p.CurrencyId == currencyToId select p).FirstOrDefault();

                            item.ValueTo = valueTo;
                        }
                        else
                        {
                            item.ValueFrom = valueTo;
                            item.CurrencyTo = (from p in _currencies where p.CurrencyId == currencyFromId select p).FirstOrDefault();

                            item.ValueTo = valueFrom;
                        }

                        result.Add(item);
                    }
                    return result;
                }
            }
        }

        #endregion

        #region Work with rates modifications

        /// <summary>
        /// Add currency rate in db
        /// </summary>
        public void CurrencyRateAdd(CurrencyRate newItem)
        {
            // A row with the same date, currency pair in the same direction, country and source is
            // rejected; the reversed pair is not treated as a duplicate.
            if (IsExistCurrencyRate(newItem))
                throw new ArgumentException(CodeMsg.Cl_DbMM_RateAlreadyExist);

            // Create query
            int paramCount = 8; // exclude parameter @Id
            string insertString = _db.GetInsertString("CurrencyRate", paramCount);
            using (var cmd = new SQLiteCommand(insertString, _db.Connection))
            {
                _db.SetParameters(cmd, paramCount);

                // A null country is stored as 0, the same value used elsewhere for rates not tied
                // to a country.
                cmd.Parameters[0].Value = (newItem.Country == null) ? 0 : newItem.Country.CountryId;
                cmd.Parameters[1].Value = _db.GetDateTimeString(newItem.Date);
                // CurrencyFrom and CurrencyTo must be set; they are dereferenced without a check
                // here and in IsExistCurrencyRate.
                cmd.Parameters[2].Value = newItem.CurrencyFrom.CurrencyId;
                cmd.Parameters[3].Value = newItem.CurrencyTo.CurrencyId;
                cmd.Parameters[4].Value = newItem.ValueFrom;
                cmd.Parameters[5].Value = newItem.ValueTo;
                cmd.Parameters[6].Value = (int)newItem.Source;
                cmd.Parameters[7].Value = newItem.Url;

                cmd.ExecuteNonQuery();

                // Writes the new ROWID back into the item so later update and delete calls can
                // address the row.
                newItem.Id = _db.GetLastInsertRowid(cmd, "CurrencyRate");
            }
        }

        public void CurrencyRateUpdate(CurrencyRate item)
        {
            // build update query
            string[] updateValues = new string[] { "CountryId", "Date", "CurrencyFromId", "CurrencyToId", 
            "FromValue", "ToValue", "Source", "Url"};
            // The row is addressed by ROWID, so item.Id must come from a read or from
            // CurrencyRateAdd; the column list order must match the parameter indexes below.
            string updateString = _db.GetUpdateStringUnnamed("CurrencyRate", updateValues, $"ROWID={item.Id}");

            int paramCount = 8;
            using (var cmd = new SQLiteCommand(updateString, _db.Connection))
            {
                _db.SetParameters(cmd, paramCount);

                cmd.Parameters[0].Value = (item.Country == null) ? 0 : item.Country.CountryId;
                cmd.Parameters[1].Value = _db.GetDateTimeString(item.Date);
                cmd.Parameters[2].Value = item.CurrencyFrom.CurrencyId;
                cmd.Parameters[3].Value = item.CurrencyTo.CurrencyId;
                cmd.Parameters[4].Value = item.ValueFrom;
                cmd.Parameters[5].Value = item.ValueTo;
                cmd.Parameters[6].Value = (int)item.Source;
                cmd.Parameters[7].Value = item.Url;

                cmd.ExecuteNonQuery();
            }
        }

        public void CurrencyRateDelete(CurrencyRate item)
        {
            // Deletes by ROWID only; an Id that matches no row deletes nothing.
            using (var cmd = new SQLiteCommand($"DELETE FROM CurrencyRate WHERE ROWID={item.Id}", _db.Connection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        #endregion

        #region Common

        /// <summary>
        /// Returns the newest matching rate dated from MinAllowableDate up to onDt, as
        /// ToValue/FromValue, or the inverse when changed is non-zero. Example: FromValue 2 and
        /// ToValue 5 give 2.5, or 0.4 when changed.
        /// </summary>
        private decimal GetCurrencyRatio(string onDt, int countryLocation, int cIdFrom, int cIdTo, int changed)
        {
            decimal ratio = 0;

            var selectString = "SELECT * FROM CurrencyRate WHERE Date>='" +
                  _db.GetDateTimeString(App.AppCnf.MinAllowableDate) +
                  "' AND Date<='{0}' AND CountryId={1} AND CurrencyFromId = {2} And CurrencyToId = {3} ORDER BY Date DESC LIMIT 1";

            string stringQuery = String.Format(selectString, onDt, countryLocation, cIdFrom, cIdTo);
            var res = GetCurrencyRate(stringQuery);
            // A missing row comes back as (0, 0), and zero values are treated as missing, which
            // also avoids dividing by zero.
            if (res.Item1 != 0 && res.Item2 != 0)
            {
                ratio = (changed == 0) ? res.Item2 / res.Item1 : res.Item1 / res.Item2;
            }
            else
            if (countryLocation != 0)
            {
                // try to find rate for world rate
                stringQuery = String.Format(selectString, onDt, 0, cIdFrom, cIdTo);
                res = GetCurrencyRate(stringQuery);
                if (res.Item1 != 0 && res.Item2 != 0)
                {
                    ratio = (changed == 0) ? res.Item2 / res.Item1 : res.Item1 / res.Item2;
                }
            }

            return ratio;
        }

        /// <summary>
        /// Reads only the first row of the query, so callers order and limit the query themselves.
        /// </summary>
        private Tuple<decimal,decimal> GetCurrencyRate(string selectString)
        {
            using (var cmd = new SQLiteCommand(selectString, _db.Connection))
            {
                using (var r = cmd.ExecuteReader())
                {
                    if (r.Read())
                    {
                        return new Tuple<decimal, decimal>((decimal)r["FromValue"], (decimal)r["ToValue"]);
                    }
                    else
                    {
                        return new Tuple<decimal, decimal>(0, 0);
                    }
                }
            }
        }

        private bool IsExistCurrencyRate(CurrencyRate item)
        {
            using (var cmd = new SQLiteCommand("SELECT Date FROM CurrencyRate " +
                $"WHERE Date='{_db.GetDateTimeString(item.Date)}' AND CurrencyFromId={item.CurrencyFrom.CurrencyId} AND " +
                    $"CurrencyToId={item.CurrencyTo.CurrencyId} AND " +
                    $"CountryId={((item.Country == null) ? 0 : item.Country.CountryId)} AND Source={(int)item.Source} LIMIT 1", _db.Connection))
            {
                // ExecuteScalar returns null when no row matches, so any returned Date means a
                // duplicate exists.
                return cmd.ExecuteScalar() != null;
            }
        }
        #endregion
    }
}
