/*
 * Turns a ConsCalcResult into a tree of LogViewItem nodes for display. The tree holds a Total node
 * and one node per country; under each country come its route segments, then optional wagon
 * groups, then the converted log entries. The country and segment levels are built directly.
 * Deeper LogUnitResult nodes go through GetLogUnitResult, which picks a converter from a static
 * table by the exact runtime type and recurses into the children. Amounts become "N2" strings and
 * currency ids become abbreviations through App.DsApp, so the tree holds only display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaLia.SelmeRio.Model.Serialization;

using CountryResult = LordaLia.SelmeRio.Model.Serialization.CountryResult;
using LogUnitResult = LordaLia.SelmeRio.Model.Serialization.LogUnitResult;
using CountryUnit = LordaLia.SelmeRio.Model.Serialization.CountryUnit;

namespace LordaLia.SelmeRio.View
{
    /// <summary>
    /// Представление расчетных данных для отображения
    /// </summary>
    public class ResultLogView
    {
        /// <summary>
        /// Picks the icon of a node. Only country nodes (Flag) and segment nodes set it here; every
        /// other node keeps None.
        /// </summary>
        public enum LogItemImageTypeEnum
        {
            None = 0, Flag = 1, DirectRoute = 2, BackRoute = 3, WagonsSupply = 4
        }

        /// <summary>
        /// Looked up by the exact runtime type. A subclass of one of these types does not match and
        /// is shown as the "unknown log" node.
        /// </summary>
        private static readonly Dictionary<Type, Func<LogUnitResult, LogViewItem>> _dicLogUnitConverter =
            new Dictionary<Type, Func<LogUnitResult, LogViewItem>>
            {
                { typeof(TariffResult), ConvertTariffResult },
                { typeof(TariffUnitResult), ConvertTariffUnitResult },
                { typeof(TariffUnitBasic), ConvertTariffUnitBasic },
                { typeof(CoeffUnit), ConvertCoeffUnit },
                { typeof(CoeffValueUnit), ConvertCoeffValueUnit }
            };

        #region Properties

        /// <summary>
        /// Filled by the constructor with one node per CountryResult, in source order.
        /// </summary>
        public List<LogViewItem> Countries { get; } = new();

        #endregion Properties


        #region Construction

        public ResultLogView(ConsCalcResult source)
        {
            #region ResultLogViewElement TotalView

            // Shows the total cost with VAT in the currency of the overall tariff. The travel time
            // is added below as a sub-line in days.
            Total = new LogViewItem
            {
                Name = CodeMsg.Cl_Excel_Total,
                Value = source.Tariff.CostVat.ToString("N2"),
                Currency = App.DsApp.GetCurrencyAbb(source.Tariff.CurrencyId),
            };

            Total.SubNames.Add(new(CodeMsg.Cl_Excel_Time, source.TravelTime.ToString(), CodeMsg.Common_Day));

            source.CountryResults.ForEach(p => Countries.Add(GetCountryLog(p)));

            #endregion ResultLogViewElement TotalView
        }

        #endregion Construction


        #region Methods

        /// <summary>
        /// Total result
        /// </summary>
        public LogViewItem Total { get; }

        /// <summary>
        /// Один лог для страны
        /// </summary>
        /// <param name="cntResult"></param>
        /// <returns></returns>
        LogViewItem GetCountryLog(CountryResult cntResult)
        {
            // The country length is the sum of its segment lengths: segments of 120 and 80 km give
            // a name like "Name,  200 km".
            int cntRouteLength = cntResult.CountryUnits.Sum(p => p.RouteLength);

            LogViewItem countryItem = new()
            {
                CountryId = cntResult.CountryId,
                ItemImageType = LogItemImageTypeEnum.Flag,
                Name = $"{cntResult.CountryName},  {cntRouteLength} {CodeMsg.Common_Km}",
                Value = cntResult.Tariff.CostVat.ToString("N2"),
                Currency = App.DsApp.GetCurrencyAbb(cntResult.Tariff.CurrencyId),
            };
            // Makes sure the "no information" marker is added to the country name at most once,
            // even when several segments have no base.
            bool isNotFound = false;

            foreach (var cu in cntResult.CountryUnits)
            {
                // Icon priority: the WagonsSupply flag wins over DirectRoute, and any other
                // reason, including neither flag, shows BackRoute.
                var ri = new LogViewItem
                {
                    ReasonCalculation = cu.ReasonCalculation,
                    ItemImageType = (cu.ReasonCalculation.HasFlag(ReasonCalculationEnum.WagonsSupply))
                                        ? LogItemImageTypeEnum.WagonsSupply
                                        : cu.ReasonCalculation.HasFlag(ReasonCalculationEnum.DirectRoute)
                                            ? LogItemImageTypeEnum.DirectRoute
                                            : LogItemImageTypeEnum.BackRoute,

                    CountryId = cu.CountryId,
                    Name = $"{AppView.Localizer.GetEnumReasonCalculationName(cu.ReasonCalculation)} :\t{GetSegmentInterval(cu)}",
                    Value = cu.Tariff.CostVat.ToString("N2"),
                    Currency = App.DsApp.GetCurrencyAbb(cu.Tariff.CurrencyId),
                };

                ri.SubNames.Add(new(CodeMsg.Cl_RouteSegmentViewElementWiz_Type + " :", AppView.Localizer.GetEnumPostsTypeName(cu.PostsType), string.Empty));
                ri.SubNames.Add(new(CodeMsg.Cl_RouteSegmentViewElementWiz_Kind + " :", AppView.Localizer.GetEnumTransportationKindName(cu.TransportationKind), string.Empty));
                // A NaN VAT rate is shown as "0"; any other rate gets one decimal, so 20 becomes
                // "20.0" with the culture's separator.
                ri.SubNames.Add(new(CodeMsg.Cl_ResultLogView_VatRate + " :", float.IsNaN(cu.VatPercentage) ? "0" : cu.VatPercentage.ToString("F1"), "%"));

                if (!isNotFound && cu.NormDoc == NormDocEnum.BASE_NOT_FOUND)
                {
                    countryItem.Name += "\t" + CodeMsg.Cl_Common_NoInformation;
                    isNotFound = true;
                }

                countryItem.Childs.Add(ri);
                // Nodes are added under the segment after it is already attached to the country
                // node. Their order follows cu.Childs.
                ri.Childs.AddRange(GetCountryUnitLog(cu));
            }
            return countryItem;
        }

        /// <summary>
        /// Группировка вагонов при расчете. Даже расчетов без вагонов.
        /// </summary>
        /// <param name="cu"></param>
        /// <returns></returns>
        List<LogViewItem> GetCountryUnitLog(CountryUnit cu)
        {
            // resRootLst is the list returned. currentChilds points at the list that receives the
            // next entry: the root list until the first wagon group opens, then the children of
            // the latest group.
            var resRootLst = new List<LogViewItem>();

            // есть ли в результирующей информации информация о вагонах?
            bool isWagon = cu.Childs.Where(p => p is TariffResult).Count() > 1;
            // Groups are made only when there is more than one TariffResult; with a single one,
            // the list stays flat. Example: children [A, T1, B, T2, C] give [A, Group 1 {T1, B},
            // Group 2 {T2, C}].
            int wagonIndex = 1;

            LogViewItem? parentWagon;
            var currentChilds = resRootLst;
            foreach (var result in cu.Childs)
            {
                var logRi = GetLogUnitResult(result);
                if (logRi != null)
                {
                    if (result is TariffResult && isWagon)
                    {
                        // A group opens only when the TariffResult itself converts to a node. A
                        // hidden TariffResult still counts toward isWagon but opens no group.
                        parentWagon = new LogViewItem { CountryId = cu.CountryId, Name = $"{CodeMsg.Common_WagonGroup} {wagonIndex}" };

                        ++wagonIndex;
                        resRootLst.Add(parentWagon);
                        currentChilds = parentWagon.Childs;
                    }

                    currentChilds.Add(logRi);
                }
            }
            return resRootLst;
        }

        /// <summary>
        /// Returns null for a null entry or one with FormView None, and that drops the whole
        /// subtree, because recursion happens only after this check. Children are converted
        /// depth-first, and null results are skipped.
        /// </summary>
        LogViewItem? GetLogUnitResult(LogUnitResult log)
        {
            if (log == null || log.FormView == FormViewEnum.None)
            {
                return null;
            }

            var r = _dicLogUnitConverter.TryGetValue(log.GetType(), out var cv) ? cv(log) : new() { Name = CodeMsg.Cl_ResultLogView_UnknownLog };

            log.Childs.ForEach(p =>
            {
                var lr = GetLogUnitResult(p);
                if (lr != null)
                {
                    r.Childs.Add(lr);
                }
            });

            return r;
        }

        static LogViewItem ConvertTariffResult(LogUnitResult log)
        {
            // The table keys guarantee that this converter is reached only for a TariffResult, so
            // the cast matches.
            TariffResult lr = (TariffResult)log;

            // When the VAT of lr.Tariff is above 0.001, the name shows the TariffUnit cost and its
            // VAT separately; otherwise it shows only the cost. The Value column always holds the
            // cost with VAT.
            return new()
            {
                Name = lr.Tariff.Vat > 0.001m
                        ? $"{CodeMsg.Cl_Excel_TariffRate}\t{lr.TariffUnit.Cost:N2}     " + $"{CodeMsg.Common_VAT} {lr.TariffUnit.Vat:N2}"
                        : $"{CodeMsg.Cl_Excel_TariffRate}\t{lr.TariffUnit.Cost:N2}",

                Value = lr.TariffUnit.CostVat.ToString("N2"),
                Currency = App.DsApp.GetCurrencyAbb(lr.TariffUnit.CurrencyId),
                Document = lr.DocumentLink
            };
        }

        static LogViewItem ConvertTariffUnitResult(LogUnitResult log)
        {
            TariffUnitResult lr = (TariffUnitResult)log;

            // For a container measure, the count is ContainerCount when it is positive, else
            // WagonCount. A CNT measure with 0 containers and 3 wagons shows "3" with the
            // container label.
            bool isContainer = lr.Measure.Item1.HasFlag(MeasureUnitEnum.CNT);
            int wagonSum = (isContainer && lr.ContainerCount > 0) ? lr.ContainerCount : lr.WagonCount;
            string measureName = isContainer ? CodeMsg.Common_Cont : CodeMsg.Common_Wag;

            // The weight part is left out when WagonWeightCalc is 0. When there is more than one
            // unit, the price reads "label for - amount"; otherwise it is only the amount with its
            // currency.
            var res =
                new LogViewItem
                {
                    Name = $"{wagonSum} {measureName} {(lr.WagonWeightCalc == 0 ? string.Empty : $"{CodeMsg.Cl_ResultLogView_By} {lr.WagonCargoWeight:N3} " + $"{CodeMsg.Common_T}\t{CodeMsg.Cl_ResultLogView_CalculatedWeight} {lr.WagonWeightCalc} {CodeMsg.Common_T}")}" +
                           $"\t{(wagonSum > 1 ? $"{measureName} {CodeMsg.Cl_ResultLogView_For} - {lr.Tariff.CostVat:N2}" : $"{lr.Tariff.CostVat:N2}")} {App.DsApp.GetCurrencyAbb(lr.Tariff.CurrencyId)}",

                    Document = lr.DocumentLink
                };

            if (!string.IsNullOrWhiteSpace(lr.Comment))
            {
                res.SubNames.Add(new(lr.Comment, string.Empty, string.Empty));
            }

            // No scheme line is added when the base is BASE_NOT_FOUND or TP. A non-blank SubSchema
            // is appended after a dot: schema "12" with subschema "3" gives "12.3".
            if (!string.IsNullOrWhiteSpace(lr.SchemaName) && lr.Base4Calculate != NormDocEnum.BASE_NOT_FOUND && lr.Base4Calculate != NormDocEnum.TP)
            {
                res.SubNames.Add(new(CodeMsg.Common_TariffScheme + " " + lr.Schema + (string.IsNullOrWhiteSpace(lr.SubSchema) ? string.Empty : ("." + lr.SubSchema)),
                    lr.SchemaName,
                    string.Empty));
            }

            // Always added: the BasicTariff amount (Item2) in its currency (Item1), labelled with
            // Measure.Item3.
            res.SubNames.Add(new($"{CodeMsg.Cl_ResultLogView_TariffForOne} {lr.Measure.Item3}",
                    lr.BasicTariff.Item2.ToString("N2"),
                    App.DsApp.GetCurrencyAbb(lr.BasicTariff.Item1)));

            return res;
        }

        static LogViewItem ConvertTariffUnitBasic(LogUnitResult log)
        {
            TariffUnitBasic lr = (TariffUnitBasic)log;


            // The name holds the basic tariff amount and currency. Comment and Formula are added
            // as separate sub-lines only when they are not blank.
            LogViewItem res =
                new()
                {
                    Name = $"{lr.Name}\t{lr.TariffBasic.Item2:N2} {App.DsApp.GetCurrencyAbb(lr.TariffBasic.Item1)}",
                    Document = lr.DocumentLink
                };

            if (!string.IsNullOrWhiteSpace(lr.Comment))
            {
                res.SubNames.Add(new(lr.Comment, string.Empty, string.Empty));
            }

            if (!string.IsNullOrWhiteSpace(lr.Formula))
            {
                res.SubNames.Add(new(lr.Formula, string.Empty, string.Empty));
            }

            return res;
        }

        static LogViewItem ConvertCoeffUnit(LogUnitResult log)
        {
            CoeffUnit lr = (CoeffUnit)log;

            LogViewItem res =
                new()
                {
                    Name = lr.OriginalValue.Vat > 0.001m
                            ? $"{lr.Name}\t{lr.OriginalValue.Cost:N2}     {CodeMsg.Common_VAT} {lr.OriginalValue.Vat:N2}"
                            : $"{lr.Name}\t{lr.OriginalValue.CostVat:N2}",
                    Value = lr.OriginalValue.CostVat.ToString("N2"),
                    Currency = App.DsApp.GetCurrencyAbb(lr.OriginalValue.CurrencyId),
                    Document = lr.DocumentLink
                };

            if (!string.IsNullOrWhiteSpace(lr.Comment))
            {
                res.SubNames.Add(new(lr.Comment, string.Empty, string.Empty));
            }

            // The rule line is always added, even when Formula is blank.
            res.SubNames.Add(new(CodeMsg.Cl_ResultLogView_Rule, lr.Formula, string.Empty));

            return res;
        }

        static LogViewItem ConvertCoeffValueUnit(LogUnitResult log)
        {
            CoeffValueUnit lr = (CoeffValueUnit)log;

            LogViewItem res;
            // Three layouts. With no formula, only the sum after is shown. With a formula and a
            // zero sum before, the formula and the sum after are shown. Otherwise the line reads
            // "before op coeff = after", e.g. "100.00 x 1.2 = 120.00".
            if (string.IsNullOrWhiteSpace(lr.Formula))
            {
                // Коэфы при локальном (обычном) расчете.

                res =
                    new()
                    {
                        Name = $"{lr.Name}\t\t{lr.SumAfter.Item2:N2} {App.DsApp.GetCurrencyAbb(lr.SumAfter.Item1)}",
                        Document = lr.DocumentLink
                    };
            }
            else
            {
                if (lr.SumBefore.Item2 == 0)
                {
                    res =
                        new()
                        {
                            Name = $"{lr.Name} ({lr.Formula})\t{lr.SumAfter.Item2:N2} {App.DsApp.GetCurrencyAbb(lr.SumAfter.Item1)}",
                            Document = lr.DocumentLink
                        };
                }
                else
                {
                    // Uses the raw Formula text when the coefficient is zero or the operation is
                    // not one of the four handled.
                    var coeffFormula = TryGetCoeffFormula(lr.CoeffValue, lr.MathOperation, out var strForm) ? strForm : lr.Formula;
                    res =
                        new()
                        {
                            Name = $"{lr.Name} ({lr.Formula})\t{lr.SumBefore.Item2:N2} {coeffFormula} = {lr.SumAfter.Item2:N2} " + App.DsApp.GetCurrencyAbb(lr.SumAfter.Item1),
                            Document = lr.DocumentLink
                        };
                }
            }

            if (!string.IsNullOrWhiteSpace(lr.Comment))
            {
                res.SubNames.Add(new(lr.Comment, string.Empty, string.Empty));
            }

            return res;
        }

        /// <summary>
        /// Maps Add, Sub, Mul and Div to a sign and rounds the coefficient to three decimals: Mul
        /// with 1.23456 gives "x 1.235". It returns false for a zero coefficient or any other
        /// operation.
        /// </summary>
        static bool TryGetCoeffFormula(decimal coeffValue, MathOperationEnum operation, out string? formula)
        {
            formula = default;

            string? mathChar = default;
            if (operation == MathOperationEnum.Add)
                mathChar = "+";
            else if (operation == MathOperationEnum.Sub)
                mathChar = "-";
            else if (operation == MathOperationEnum.Mul)
                mathChar = "x";
            else if (operation == MathOperationEnum.Div)
                mathChar = "/";

            if (coeffValue == 0 || mathChar == null)
            {
                return false;
            }

            formula = $"{mathChar} {Math.Round(coeffValue, 3)}";
            return true;
        }

        /// <summary>
        /// Возвращает интервал от - до для участка <paramref name="cu"/>
        /// </summary>
        /// <param name="cu"></param>
        /// <returns></returns>
        string GetSegmentInterval(CountryUnit cu)
        {
            // Station ids are zero-padded to six digits (1234 becomes "001234") to form the lookup
            // key. When a station is not found, the padded id is shown in place of its name.
            string stFrom = cu.StationFromId.ToString("D6");
            string stTo = cu.StationToId.ToString("D6");

            var stnNetTmp = App.DsApp.GetStation(stFrom);
            stFrom = stnNetTmp != null ? stnNetTmp.Name : stFrom;

            stnNetTmp = App.DsApp.GetStation(stTo);
            stTo = stnNetTmp != null ? stnNetTmp.Name : stTo;

            return $"{stFrom} - {stTo}, {cu.RouteLength} {CodeMsg.Common_Km}";
        }
        #endregion Methods
    }

    /// <summary>
    /// Элемент лога расчета
    /// </summary>
    public class LogViewItem
    {
        public int CountryId { get; set; }

        public ResultLogView.LogItemImageTypeEnum ItemImageType { get; set; }

        /// <summary>
        /// Defaults to DirectRoute; only segment nodes assign it here.
        /// </summary>
        public ReasonCalculationEnum ReasonCalculation { get; set; } = ReasonCalculationEnum.DirectRoute;

        public string Name { get; set; } = string.Empty;

        public string Value { get; set; } = string.Empty;

        public string Currency { get; set; } = string.Empty;

        public string Document { get; set; } = string.Empty;

        /// <summary>
        /// Each tuple is used as (label, value, unit), e.g. the travel-time line holds the label,
        /// the number of days and the day unit.
        /// </summary>
        public List<Tuple<string, string, string>> SubNames { get; } = new();

        public List<LogViewItem> Childs { get; } = new();
    }
}
