/*
 * Summarises one calculation result for storage: route lengths, the total with VAT and its
 * currency, plus the full result serialized into SerObject. GetLightObject restores the result and
 * reattaches the Id, which is kept outside the data contract. It then defaults a blank culture and
 * walks the cost tree, filling zero CostCountryId values from the enclosing country. The equality
 * operators compare the summary fields, not the stored bytes.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using LordaLia.SelmeRio.Data;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class DocCalcTitleElement
    {
        #region properties

        /// <summary>
        /// Excluded from the data contract; it comes from the constructor or the caller and is
        /// copied onto the restored result.
        /// </summary>
        [IgnoreDataMember]
        public long Id { get; set; }

        [DataMember]
        public string IdCons { get; set; }

        [DataMember]
        public DateTime DateDocCreated { get; set; }

        [DataMember]
        public DateTime OnDate { get; set; }

        [DataMember]
        public int LenReal { get; set; }

        [DataMember]
        public int LenTariff { get; set; }

        [DataMember]
        public int LenRealBack { get; set; }

        [DataMember]
        public int LenTariffBack { get; set; }

        [DataMember]
        public decimal Total { get; set; }

        [DataMember]
        public int TotalCurCode { get; set; }

        [DataMember]
        public string TotalCurAbb { get; set; }

        [DataMember]
        public byte[] SerObject { get; set; }

        [DataMember]
        public string AppVersion { get; set; }

        [DataMember]
        public string DataVersion { get; set; }

        [IgnoreDataMember]
        public string ErrorLastName { get; protected set; }

        #endregion

        #region constructors

        /// <summary>
        /// Records the running package and user-data versions; DataContractSerializer does not call
        /// this when reading.
        /// </summary>
        public DocCalcTitleElement()
        {
            AppVersion = App.AppInfo.ProductPackageVersion.ToString();
            DataVersion = App.GetDataVersion(Data.DataRepository.DataContextTypeEnum.UserData).ToString();
        }

        public DocCalcTitleElement(long id) : this()
        {
            Id = id;
        }

        /// <summary>
        /// Lengths stay 0 for a missing leg, and a zero back length is what DocArchiveTitleElement
        /// treats as one-way.
        /// </summary>
        public DocCalcTitleElement(ConsCalcResult calcResult) : this(calcResult.Id)
        {
            IdCons = calcResult.SourceConsId;
            DateDocCreated = calcResult.DateCreated;
            OnDate = calcResult.CalculationOnDate;
            if (calcResult.Route.RouteTo != null)
            {
                LenReal = calcResult.Route.RouteTo.RouteLength;
                LenTariff = calcResult.Route.RouteTo.RouteTariffLength;
            }
            if (calcResult.Route.RouteBack != null)
            {
                LenRealBack = calcResult.Route.RouteBack.RouteLength;
                LenTariffBack = calcResult.Route.RouteBack.RouteTariffLength;
            }
            // Total is the cost including VAT; the currency abbreviation is resolved from the code
            // once, here.
            Total = calcResult.Tariff.CostVat;
            TotalCurCode = calcResult.Tariff.CurrencyId;
            TotalCurAbb = App.DsApp.GetCurrencyAbb(TotalCurCode);
            // On a serializer error the message is kept in ErrorLastName and SerObject stays null,
            // so GetLightObject will later return null.
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    DataContractSerializer ser = new DataContractSerializer(typeof(ConsCalcResult));
                    ser.WriteObject(ms, calcResult);
                    SerObject = ms.ToArray();
                }
            }
            catch (Exception exc)
            {
                ErrorLastName = exc.Message;
            }
        }

        #endregion
        
        #region operators

        /// <summary>
        /// Value equality over the consignment id, route lengths, dates, total and currency code;
        /// Id, SerObject, TotalCurAbb and the versions are ignored. The non-short-circuit &amp;
        /// evaluates every comparison. The casts to object keep the null checks from calling this
        /// operator again.
        /// </summary>
        public static bool operator ==(DocCalcTitleElement a, DocCalcTitleElement b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if ((object) a == null || (object) b == null)
            {
                return false;
            }
            return (a.IdCons == b.IdCons & a.LenReal == b.LenReal & a.LenRealBack == b.LenRealBack &
                    a.LenTariff == b.LenTariff & a.LenTariffBack == b.LenTariffBack & a.OnDate == b.OnDate &
                    a.DateDocCreated == b.DateDocCreated & a.Total == b.Total & a.TotalCurCode == b.TotalCurCode);
        }

        public static bool operator !=(DocCalcTitleElement a, DocCalcTitleElement b)
        {
            return !(a == b);
        }
        #endregion

        #region methods

        /// <summary>
        /// Any failure, such as a null SerObject or an unreadable stream, returns null with the
        /// message in ErrorLastName. The culture and cost corrections run only on a result that was
        /// read successfully.
        /// </summary>
        public ConsCalcResult GetLightObject()
        {
            ErrorLastName = string.Empty;
            ConsCalcResult result = null;
            try
            {
                using (MemoryStream ms = new MemoryStream(SerObject, false))
                {
                    DataContractSerializer ser = new DataContractSerializer(typeof(ConsCalcResult));
                    result = (ConsCalcResult)ser.ReadObject(ms);
                    // присвоить id из таблицы
                    result.Id = Id;
                }
                // поправки на CultureName
                if (string.IsNullOrWhiteSpace(result.CultureName))
                {
                    // Only a null, empty or whitespace culture is replaced; any other stored value
                    // is kept.
                    result.CultureName = "uk-UA";
                }
                // корректировка старых расчетов что б в результ расчета была Cost + Vat
                CostOldCorrection(result);
            }
            catch (Exception exc)
            {
                ErrorLastName = exc.Message;
            }
            return result;
        }

        /// <summary>
        /// Each CountryUnit passes its own CountryId down its log tree, and its
        /// Tariff.CostCountryId is overwritten unconditionally. A country result gets a new
        /// CostValue if its Tariff is null, and receives its CountryId only while the id is still
        /// 0. CountryResults, CountryUnits and each unit's Tariff are dereferenced without checks.
        /// </summary>
        private void CostOldCorrection(ConsCalcResult result)
        {
            foreach (CountryResult calcCountry in result.CountryResults)
            {
                foreach (CountryUnit unit in calcCountry.CountryUnits)
                {
                    // поправка Cost в LogUnitResult
                    CostOldCorrectionLog(unit.Childs, unit.CountryId);
                    // поправка в CountryUnit
                    unit.Tariff.CostCountryId = unit.CountryId;
                }
                {
                    // поправка в CountryResult
                    var t = calcCountry.Tariff ?? (calcCountry.Tariff = new CostValue());
                    if (calcCountry.Tariff.CostCountryId == 0)
                    {
                        calcCountry.Tariff.CostCountryId = calcCountry.CountryId;
                    }
                }
            }
        }

        /// <summary>
        /// Walks the log tree depth-first. TariffResult and CoeffUnit nodes get costCountryId only
        /// in cost values whose id is 0, so ids already set are kept; other node types are only
        /// descended into. Children inherit the same country id, and a null or empty list ends the
        /// recursion.
        /// </summary>
        private void CostOldCorrectionLog(System.Collections.Generic.List<LogUnitResult> logUnits, int costCountryId)
        {
            if (logUnits == null || logUnits.Count == 0)
            {
                return;
            }
            foreach (LogUnitResult unit in logUnits)
            {
                // поправка Cost
                TariffResult tariff = unit as TariffResult;
                if (tariff != null)
                {
                    if (tariff.Tariff.CostCountryId == 0)
                    {
                        tariff.Tariff.CostCountryId = costCountryId;
                    }
                    if (tariff.TariffUnit.CostCountryId == 0)
                    {
                        tariff.TariffUnit.CostCountryId = costCountryId;
                    }
                }
                else
                {
                    CoeffUnit unitCoeff = unit as CoeffUnit;
                    if (unitCoeff != null)
                    {
                        if (unitCoeff.Value.CostCountryId == 0)
                        {
                            unitCoeff.Value.CostCountryId = costCountryId;
                        }
                        if (unitCoeff.ValueUnit.CostCountryId == 0)
                        {
                            unitCoeff.ValueUnit.CostCountryId = costCountryId;
                        }
                        if (unitCoeff.OriginalValue.CostCountryId == 0)
                        {
                            unitCoeff.OriginalValue.CostCountryId = costCountryId;
                        }
                        if (unitCoeff.OriginalValueUnit.CostCountryId == 0)
                        {
                            unitCoeff.OriginalValueUnit.CostCountryId = costCountryId;
                        }
                    }
                }
                CostOldCorrectionLog(unit.Childs, costCountryId);
            }
        }

        #endregion
    }
}
