/*
 * Builds a printable railway tariff calculation report from a consignment, its calculation result
 * and a short result view, using a local RDLC report. The constructor checks the inputs, loads the
 * embedded report definition and fills everything at once: the parameters, then the info list, the
 * tariff table and the optional log, each as a list of TextRow bound to a named data source. Print
 * and ExportToFile only render what the constructor prepared. When the inputs fail the check,
 * nothing is filled and both calls return without doing anything. The three comparers at the end
 * let Distinct collapse cargoes, containers and wagons that look the same in the report.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Drawing.Printing;

using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;

using Microsoft.Reporting.WinForms;

namespace LordaLia.SelmeRio.View.Report
{
    /// <summary>
    /// Вспомогательный класс для печати отчётов
    /// </summary>
    internal sealed class DocResultReportHelper : IDisposable
    {
        /// <summary> Параметры расчёта </summary>
        private readonly ConsLight _cons;
        /// <summary> Результат расчёта </summary>
        private readonly ConsCalcResult _result;
        /// <summary> Краткий просмотр результата расчёта </summary>
        private readonly ResultShortViewElement _shView;
        /// <summary>
        /// When true, LogFill walks the calculation log into the dtsLog table; when false that
        /// table stays empty. The negated value is also passed to the report as LogVisible.
        /// </summary>
        private readonly bool _withLog;
        /// <summary> Объект для печати отчётов </summary>
        private readonly LocalReport _report = new LocalReport();
        /// <summary> Корректность результата расчёта </summary>
        private readonly bool _isOk;

        /// <summary>
        /// Типы файлов экспорта
        /// </summary>
        public enum ExportFileTypeEnum
        {
            /// <summary>
            /// PDF has no case of its own in ExportToFile; it falls to the default branch, so any
            /// other value also yields PDF.
            /// </summary>
            PDF, DOC, DOCX, XLS, XLSX
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="cons"> Параметры расчёта </param>
        /// <param name="result"> Результат расчёта </param>
        /// <param name="shView"> Краткий просмотр результата расчёта </param>
        /// <param name="withLog"> Признак печати в отчёт лога расчёта </param>
        public DocResultReportHelper(ConsLight cons, ConsCalcResult result, ResultShortViewElement shView, bool withLog)
        {
            _cons = cons;
            _result = result;
            _shView = shView;
            _withLog = withLog;

            // Requires a non-null result that reports success and a non-null consignment; _shView
            // is not checked here, though ResultFill reads it.
            _isOk = (_result != null && _result.IsResultOk && _cons != null);
            // On failure the report gets no definition and no data sources, and later Print or
            // ExportToFile calls return silently.
            if (!_isOk)
                return;

            // The definition is assigned before ReportFill because SetParameters checks parameter
            // names against the loaded definition.
            _report.ReportEmbeddedResource = "LordaLia.SelmeRio.View.Report.DocResult10.rdlc";
            ReportFill();
        }
        /// <summary>
        /// Печать отчёта
        /// </summary>
        /// <param name="prnSettings"> Параметры принтера </param>
        public void Print(PrinterSettings prnSettings)
        {
            // Silently does nothing for a report that failed the constructor check.
            if (!_isOk)
                return;

            // Hands the already-filled report and the caller's printer settings to the print
            // document, which does the rendering and printing.
            ReportPrintDocument printReport = new ReportPrintDocument(_report, prnSettings);
            printReport.Print();
        }
        /// <summary>
        /// Экспорт отчёта в файл
        /// </summary>
        /// <param name="pathFileName"> Имя файла </param>
        /// <param name="fileType"> Тип файла </param>
        public void ExportToFile(string pathFileName, ExportFileTypeEnum fileType)
        {
            if (!_isOk)
                return;

            // Any existing file at the path is removed before the new one is written.
            if (System.IO.File.Exists(pathFileName))
                System.IO.File.Delete(pathFileName);

            string format;
            // Maps the enum to the ReportViewer render format names: DOC to WORD, DOCX to
            // WORDOPENXML, XLS to EXCEL, XLSX to EXCELOPENXML, and anything else to PDF.
            switch (fileType)
            {
                case ExportFileTypeEnum.DOC:
                    {
                        format = "WORD";
                        break;
                    }
                case ExportFileTypeEnum.DOCX:
                    {
                        format = "WORDOPENXML";
                        break;
                    }
                case ExportFileTypeEnum.XLS:
                    {
                        format = "EXCEL";
                        break;
                    }
                case ExportFileTypeEnum.XLSX:
                    {
                        format = "EXCELOPENXML";
                        break;
                    }

                default:
                    format = "PDF";
                    break;
            }

            string[] streams;
            string mimeType, fileNameExtension, encoding;
            Warning[] warnings;

            // Render with null device info returns the whole document as one byte array; mime
            // type, extension, streams and warnings are ignored.
            byte[] bytes = _report.Render(format, null,
                out mimeType,
                out encoding,
                out fileNameExtension,
                out streams,
                out warnings);

            // FileMode.Create creates the file or truncates it, and the using block closes it once
            // all bytes are written.
            using (var fs = new System.IO.FileStream(pathFileName, System.IO.FileMode.Create))
            {
                fs.Write(bytes, 0, bytes.Length);
            }
        }
        /// <summary>
        /// Заполнение отчёта
        /// </summary>
        private void ReportFill()
        {
            // Each name must match a parameter in the report definition. Most values are localized
            // captions, while Title1 puts the route between the departure and destination station
            // names.
            _report.SetParameters(new List<ReportParameter>(11)
            {
                new ReportParameter("Version", $"{CodeMsg.Cl_Excel_AppCalculation} {App.AppInfo.ProductName} {string.Format("{0} {1}", CodeMsg.fMain_Ver, App.AppInfo.ProductPackageVersion)}"),
                new ReportParameter("Title1", $"{CodeMsg.Cl_Excel_ReportTitle} << {_result.Route.Header.StationFrom.Name} - {_result.Route.Header.StationTo.Name} >>"),
                new ReportParameter("Title2", $"({CodeMsg.Cl_Excel_Created} {_result.DateCreated.ToShortDateString() })"),
                new ReportParameter("LogVisible", (!_withLog).ToString()),
                new ReportParameter("Dispatch", CodeMsg.Common_Dispatch),
                new ReportParameter("TariffRate", CodeMsg.Cl_DocResultReportHelper_TariffRate),
                new ReportParameter("AddCharges", CodeMsg.Cl_Excel_Fees),
                new ReportParameter("Total", CodeMsg.Cl_Excel_Total),
                new ReportParameter("TotalWithVAT", CodeMsg.Cl_Excel_TotalVAT),
                new ReportParameter("Currency", CodeMsg.Cl_Excel_Currency),
                new ReportParameter("LogCaption", CodeMsg.Cl_Excel_Log),
            });

            // Chooses whether rolling stock counts and types come from the containers or the
            // wagons.
            bool isContainer = _cons.Dispatch.DispatchBaseType == 2;     // true - контейнер, false - вагоны

            #region Информационный список
            // Via stations are joined with "; " and stay an empty string when the list is null or
            // empty.
            string cViaStns = string.Empty;
            if (_result.Route.Header.ViaStations != null && _result.Route.Header.ViaStations.Count > 0)
            {
                cViaStns = string.Join("; ", _result.Route.Header.ViaStations.Select(p => p.ToString()));
            }
            // The placeholder text stays unless there is at least one cargo and the total weight
            // reaches 0.01; lighter consignments show the placeholder.
            string cCargoes = CodeMsg.Cl_Excel_RsEmpty;
            if ((_cons.GetCargoes().Count() > 0) && _cons.GetCargoTotalWeight() >= 0.01)
            {
                CargoLightIEquality cargoEquality = new CargoLightIEquality();
                // Cargoes with the same ETSNG and GNG codes collapse to one entry, so two lots of
                // the same cargo are listed once.
                cCargoes = string.Join("; ", _cons.GetCargoes().Distinct(cargoEquality).Select(p => CargoToString(p)));
            }
            // Each row pairs a caption in N1 with its value in N2 and feeds the dtsCons data
            // source. The rows appear in the report in the order they are added.
            List<TextRow> lstCons = new List<TextRow>(20);
            lstCons.Add(new TextRow() { N1 = CodeMsg.Cl_Excel_TariffOnDate + ":", N2 = _result.CalculationOnDate.ToString(AppView.Localizer.ShortDateYYFormat) });
            lstCons.Add(new TextRow() { N1 = CodeMsg.Common_StnDeparture + ":", N2 = _result.Route.Header.StationFrom.ToString() });
            lstCons.Add(new TextRow() { N1 = CodeMsg.Common_StnDestination + ":", N2 = _result.Route.Header.StationTo.ToString() });
            lstCons.Add(new TextRow() { N1 = CodeMsg.Common_StnsThrough + ":", N2 = cViaStns });
            // Supply and return stations are optional; a null station prints as an empty value.
            lstCons.Add(new TextRow() { N1 = CodeMsg.Common_StnSupply + ":", N2 = _result.Route.Header.StationFromWagonsSupply?.ToString() ?? string.Empty });
            lstCons.Add(new TextRow() { N1 = CodeMsg.Common_StnReturn + ":", N2 = _result.Route.Header.StationToBack?.ToString() ?? string.Empty });
            lstCons.Add(new TextRow() { N1 = CodeMsg.Cl_Excel_Distance + ":", N2 = _result.GetRouteLength().ToString() });
            // Forward travel time, plus the return time after a slash when it is positive: 5 and 3
            // give "5/3", 5 and 0 give "5".
            lstCons.Add(new TextRow() { N1 = $"{CodeMsg.Cl_Excel_Time}, {CodeMsg.Common_Day}:", N2 = $"{_result.TravelTime}" + (_result.TravelTimeBack > 0 ? $"/{_result.TravelTimeBack}" : string.Empty) });
            lstCons.Add(new TextRow() { N1 = $"{CodeMsg.Common_TransportationType}:", N2 = GetConsPrintInfo(_cons) });
            lstCons.Add(new TextRow() { N1 = CodeMsg.Cl_Excel_CargoName + ":", N2 = cCargoes });
            lstCons.Add(new TextRow() { N1 = CodeMsg.Cl_Excel_TotalWeight + ":", N2 = _result.CargoWeight.ToString("N2") });
            // Counts every container or wagon without removing duplicates, unlike the type rows
            // below.
            lstCons.Add(new TextRow() { N1 = CodeMsg.Cl_Excel_RsCount + ":", N2 = (isContainer) ? _cons.GetContainers().Count().ToString() : _cons.GetWagons().Count().ToString() });
            if (isContainer)
            {
                ContainerLightIEquality contEqualiti = new ContainerLightIEquality();
                lstCons.Add(new TextRow() { N1 = CodeMsg.Cl_Excel_RsType + ":", N2 = string.Join("; ", _cons.GetContainers().Distinct(contEqualiti).Select(p => $"{p.RsType.Name} ({p.Ownership.Key})")) });
            }
            else
            {
                WagonLightIEquality wagonEqualiti = new WagonLightIEquality();
                // Duplicates by type, ownership and axle count are merged first, then additional
                // wagons are dropped; those are listed on the next row by their purpose key
                // instead.
                lstCons.Add(new TextRow() { N1 = CodeMsg.Cl_Excel_RsType + ":", N2 = string.Join("; ", _cons.GetWagons().Distinct(wagonEqualiti).Where(p => p.WagonAdditional == false).Select(p => $"{p.RsType.Name} ({p.Ownership.Key}, {CodeMsg.Cl_Excel_RsAxes} - {p.Axis})")) });
            }
            lstCons.Add(new TextRow() { N1 = CodeMsg.Cl_Excel_RsAdditional + ":", N2 = string.Join("; ", _cons.GetWagons().Where(q => q.WagonAdditional == true).Select(p => p.PurposeWagonUsing.Key)) });
            // The header row holds the number of warnings, or the no-warnings text when there are
            // none; each warning then gets its own row below it.
            lstCons.Add(new TextRow() { N1 = CodeMsg.Common_Warnings + ":", N2 = (_result.CalcNotification.Notifications.Count > 0) ? _result.CalcNotification.Notifications.Count.ToString() : CodeMsg.Cl_Excel_NoWarnings });
            foreach (NotificationItem notify in _result.CalcNotification.Notifications)
            {
                string cDescr = string.Empty;
                if (!string.IsNullOrWhiteSpace(notify.Description))
                {
                    // Line breaks inside a description become "; " so each warning stays on one
                    // report row.
                    cDescr = notify.Description.Replace("\r\n", "; ");
                }
                lstCons.Add(new TextRow() { N1 = string.Empty, N2 = "- " + notify.MessageText + ". " + cDescr });
            }

            //Data sources
            var dataSourceCons = new ReportDataSource("dtsCons", lstCons);
            // The other two tables are added after this one by ResultFill and LogFill.
            _report.DataSources.Add(dataSourceCons);
            #endregion


            //Таблица тарифов
            ResultFill();

            //Таблица логов
            LogFill();
        }
        /// <summary>
        /// Заполнение таблицы результатов расчёта
        /// </summary>
        private void ResultFill()
        {
            //Таблица информации о результат вычислений
            var lstResult = new List<TextRow>(50);
            // A blank row follows each country block as a separator. The last one is removed
            // afterwards so the total row comes right after the final country: three countries
            // leave two blank rows.
            TextRow lastRow = null;
            // Cast requires every child of the short view to be a CountryResultShortViewElement,
            // or it throws InvalidCastException.
            foreach (CountryResultShortViewElement cResView in _shView.Childs.Cast<CountryResultShortViewElement>())
            {
                ResultCountryFill(cResView, lstResult);
                        
                lastRow = new TextRow();
                lstResult.Add(lastRow);
            }

            if(lastRow != null)
                lstResult.Remove(lastRow);

            ResultTotalFill(lstResult);

            var dataSourceResult = new ReportDataSource("dtsDocResult", lstResult);
            _report.DataSources.Add(dataSourceResult);
        }
        /// <summary>
        /// Получение расшифровки типа перевозки 
        /// </summary>
        /// <param name="cons"> Тип перевозки </param>
        /// <returns> Текстовое описание типа перевозки </returns>
        private string GetConsPrintInfo(ConsLight cons)
        {
            // The text is built as the dispatch name, then the speed key, then optional routing
            // and locomotive parts, each ending in a separator.
            DispatchParametersLight dispPar = cons.Dispatch.DispatchParameters;

            string result = cons.GetDispatchNameCorrected() + ", " + CodeMsg.Common_Speed.ToLower() + " - " + dispPar.Speed.Key + ", ";
            if (dispPar.IsConsignorsRoute)
            {
                result = result + CodeMsg.Cl_Dispatch_Routing + "; ";
            }
            // The declared locomotive value is read as the enum, and the Empty and Default values
            // add no locomotive text.
            DispatchLocomotiveEnum localocoSelected = (DispatchLocomotiveEnum)cons.Locomotive.DeclaredType.Value;
            if (localocoSelected != DispatchLocomotiveEnum.Empty && localocoSelected != DispatchLocomotiveEnum.Default)
            {
                result += $"{CodeMsg.Common_Locomotive.ToLower()} - {cons.Locomotive.DeclaredType.Key}, ";
            }
            if (dispPar.IsContSetWagon)
            {
                result = CodeMsg.Cl_Consignment_ContKitPerWagon + ", ";
            }
            if (cons.SpecialRate.Sender.Value != 0)
            {
                result = CodeMsg.Cl_Dispatch_ContTrain.ToLower() + " - " + cons.SpecialRate.Sender.Key + ", ";
            }
            return result;
        }
        /// <summary>
        /// Заполнение страны 
        /// </summary>
        /// <param name="cResView"> Представление страны </param>
        /// <param name="lstResult"> Заполняемы лист</param>
        private void ResultCountryFill(CountryResultShortViewElement cResView, List<TextRow> lstResult)
        {
            // Header row of a country block: country name in N1 and its route length in km in N2,
            // marked bold through N10.
            lstResult.Add(new TextRow() { N1 = cResView.CountryName, N2 = $"{cResView.RouteLength} {CodeMsg.Common_Km}", N10 = "Bold" });
                        
            const string tab5Space = "     ";
            char[] stbC = new char[] { '\t' };
            int childCnt = cResView.Childs.Count;
            // Invariant culture keeps a dot as the decimal separator whatever the UI culture:
            // 1234.5 becomes "1234.50".
            var currentCI = System.Globalization.CultureInfo.InvariantCulture;
            foreach (CountryResultShortViewElement sResView in cResView.Childs.Cast<CountryResultShortViewElement>())
            {
                // The header is split only at its first tab. For "A\tB\tC" this gives "A" and
                // "B\tC", and the next line turns the rest into "B     C", with five spaces where
                // the tab was.
                string[] headSt = sResView.HeaderDoc.Split(stbC, 2, StringSplitOptions.RemoveEmptyEntries);
                string firstCell = (headSt.Length > 1) ? headSt[1].Replace(new string(stbC), tab5Space) : string.Empty;

                // One row per child of the country, indented by five spaces, with tariff rate,
                // extra charge, tariff, tariff with VAT and currency abbreviation in N3 to N7.
                lstResult.Add(new TextRow()
                {
                    N1 = tab5Space + headSt[0],
                    N2 = firstCell,
                    N3 = sResView.TariffRate.Cost.ToString("F2", currentCI),
                    N4 = sResView.ExtraCharge.Cost.ToString("F2", currentCI),
                    N5 = sResView.Tariff.Cost.ToString("F2", currentCI),
                    N6 = sResView.Tariff.CostVat.ToString("F2", currentCI),
                    N7 = App.DsApp.GetCurrencyAbb(sResView.CurrencyIdView),
                    N9 = (childCnt > 1) ? null : "Solid"
                });
            }

            // A country with two or more children gets a bold subtotal row. For a single child
            // that row would only repeat the child's numbers.
            if (childCnt > 1)
            {
                lstResult.Add(new TextRow()
                {
                    N2 = CodeMsg.Cl_Excel_TotalCountry,
                    N3 = cResView.TariffRate.Cost.ToString("F2", currentCI),
                    N4 = (cResView.ExtraCharge.IsEmpty()) ? string.Empty : cResView.ExtraCharge.Cost.ToString("F2", currentCI),
                    N5 = cResView.Tariff.Cost.ToString("F2", currentCI),
                    N6 = cResView.Tariff.CostVat.ToString("F2", currentCI),
                    N7 = App.DsApp.GetCurrencyAbb(cResView.CurrencyIdView),
                    N9 = "Solid",
                    N10 = "Bold"
                });
            }
        }
        /// <summary>
        /// Заполнение итоговой строки
        /// </summary>
        /// <param name="lstResult"> Заполняемы лист</param>
        private void ResultTotalFill(List<TextRow> lstResult)
        {
            // Grand total over all countries, taken from the short view's summarized tariff, with
            // its caption in the extra charge column N4.
            lstResult.Add(new TextRow()
            {
                N4 = CodeMsg.Cl_Excel_Total,
                N5 = _shView.SummarizedTariff.Cost.ToString("F2", System.Globalization.CultureInfo.InvariantCulture),
                N6 = _shView.SummarizedTariff.CostVat.ToString("F2", System.Globalization.CultureInfo.InvariantCulture),
                N7 = App.DsApp.GetCurrencyAbb(_shView.SummarizedTariff.CurrencyId),
                N10 = "Bold"
            });
        }
        /// <summary>
        /// Заполнение таблицы лога
        /// </summary>
        private void LogFill()
        {
            // The dtsLog source is added even when it has no rows, so all three data sources exist
            // either way.
            var lstLog = new List<TextRow>(50);
            
            if (_withLog == true)
            {
                ResultLogView resultLog = new ResultLogView(_result);
                // Each country in the log is written recursively from level 0 and followed by a
                // blank separator row. Unlike the result table, the last separator is kept.
                resultLog?.Countries.ForEach(p =>
                {
                    LogViewItemFill(p, 0, lstLog);

                    lstLog.Add(new TextRow());
                });
                
            }
            var dataSourceLog = new ReportDataSource("dtsLog", lstLog);
            _report.DataSources.Add(dataSourceLog);
        }
        /// <summary>
        /// Заполнение элемента лога
        /// </summary>
        /// <param name="item"> Элемент состава</param>
        /// <param name="level"> Уровень вложенности </param>
        /// <param name="lstLog"> Заполняемый лист</param>
        private void LogViewItemFill(LogViewItem item, int level, List<TextRow> lstLog)
        {
            // The layout depends on depth: level 0 is a bold caption with its value in N3, level 1
            // splits the name at its first tab into N1 and N2, and deeper levels go into N2 with
            // growing indentation.
            char[] stbC = new char[] { '\t' };

            string tab5Space = new string(' ', 5);

            const int lvlPad = 5;

            switch (level)
            {
                case 0:
                    {
                        lstLog.Add(new TextRow()
                        {
                            N1 = item.Name,
                            N3 = $"{item.Value} {item.Currency.ToLower()}",
                            N10 = "Bold"
                        });

                        foreach (Tuple<string, string, string> iSub in item.SubNames)
                        {
                            // Sub lines of a level 0 item are indented five spaces in N1, with the
                            // second and third tuple parts joined by a space in N2.
                            lstLog.Add(new TextRow() { N1 = tab5Space + iSub.Item1, N2 = $"{iSub.Item2} {iSub.Item3}", });
                        }
                        break;
                    }
                case 1:
                    {
                        // A level 1 name needs text on both sides of a tab, since captSt[1] is
                        // read right after.
                        string[] captSt = item.Name.Split(stbC, 2, StringSplitOptions.RemoveEmptyEntries);
                        lstLog.Add(new TextRow()
                        {
                            N1 = tab5Space + captSt[0],
                            N2 = captSt[1],
                            N3 = $"{item.Value} {item.Currency.ToLower()}",
                            N10 = "Bold"
                        });

                        foreach (Tuple<string, string, string> iSub in item.SubNames)
                        {
                            lstLog.Add(new TextRow() { N2 = $"{iSub.Item1 + tab5Space + iSub.Item2} {iSub.Item3}" });
                        }
                        break;
                    }
                default:
                    {
                        // Deeper names keep their first tab only as five spaces: "X\tY" becomes "X
                        // Y".
                        string caption = string.Join(tab5Space, item.Name.Split(stbC, 2, StringSplitOptions.RemoveEmptyEntries));
                        lstLog.Add(new TextRow()
                        {
                            N2 = "".PadLeft(((level - 2)) * lvlPad) + caption,
                            N3 = $"{item.Value} {item.Currency.ToLower()}",                            
                            N10 = (level == 2) ? "Bold" : null
                        });

                        foreach (Tuple<string, string, string> iSub in item.SubNames)
                        {
                            // Sub lines are indented one step further than their item: (level - 1)
                            // * 5, so 5 spaces at level 2.
                            lstLog.Add(new TextRow() { N2 = "".PadLeft((level - 1) * lvlPad) + iSub.Item1 + tab5Space + iSub.Item2 + " " + iSub.Item3, });
                        }
                        break;
                    }
            }

            // Children are written after the item and its sub lines, one level deeper, so the rows
            // follow a depth-first order.
            item.Childs.ForEach(p => LogViewItemFill(p, level + 1, lstLog));
        }
        /// <summary>
        /// Получение строки описания груза из параметров груза 
        /// </summary>
        /// <param name="cargo"> Параметры груза </param>
        /// <returns> Строка описания </returns>
        private string CargoToString(CargoLight cargo)
        {
            // Codes are zero-padded to 6 and 8 digits: ETSNG 1234 and GNG 5678 give
            // "001234/00005678" followed by the ETSNG name.
            return (cargo == null) ? string.Empty : $"{cargo.EtsngCode:D6}/{cargo.GngCode:D8} {cargo.EtsngName}";
        }
        /// <summary>
        /// Освобождение занятых ресурсов
        /// </summary>
        public void Dispose()
        {
            // Releases the local report, along with everything that was filled into it.
            _report.Dispose();
        }

    }

    /// <summary>
    /// Treats two cargoes as equal when both ETSNG and GNG codes match. Two nulls are equal and a
    /// null never equals a non-null cargo.
    /// </summary>
    public class CargoLightIEquality : IEqualityComparer<CargoLight>
    {
        public bool Equals(CargoLight x, CargoLight y)
        {
            if (Object.ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            return x.EtsngCode == y.EtsngCode && x.GngCode == y.GngCode;
        }

        public int GetHashCode(CargoLight obj)
        {
            if (obj == null)
                return 0;

            // The hash is built from the same two codes as Equals, so cargoes that are equal
            // always hash alike.
            return $"{obj.EtsngCode}*{obj.GngCode}".GetHashCode();
        }
    }

    /// <summary>
    /// Containers are equal when rolling stock id and ownership value match. Within a given
    /// Distinct call this yields one report entry per type and ownership pair.
    /// </summary>
    public class ContainerLightIEquality : IEqualityComparer<ContainerLight>
    {
        public bool Equals(ContainerLight x, ContainerLight y)
        {
            if (Object.ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            bool ret = (x.RsType.RollingStockId == y.RsType.RollingStockId && x.Ownership.Value == y.Ownership.Value);

            return ret;
        }

        public int GetHashCode(ContainerLight obj)
        {
            if (obj == null)
                return 0;

            // Hashes the same two fields Equals compares, joined into one string.
            return $"{obj.RsType.RollingStockId}*{obj.Ownership.Value}".GetHashCode();
        }
    }

    /// <summary>
    /// Wagons are equal when rolling stock id, ownership value and axle count all match. The
    /// comparison stops early once one field differs.
    /// </summary>
    public class WagonLightIEquality : IEqualityComparer<WagonLight>
    {
        public bool Equals(WagonLight x, WagonLight y)
        {
            if (Object.ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            bool ret = (x.RsType.RollingStockId == y.RsType.RollingStockId);
            ret = ret && x.Ownership.Value == y.Ownership.Value;
            ret = ret && x.Axis == y.Axis;

            return ret;
        }

        public int GetHashCode(WagonLight obj)
        {
            if (obj == null)
                return 0;

            // The hash uses the same three fields as Equals, keeping equal wagons in one hash
            // bucket.
            return $"{obj.RsType.RollingStockId}*{obj.Ownership.Value}*{obj.Axis}".GetHashCode();
        }
    }

    /// <summary>
    /// A generic row of ten string cells shared by all three data sources. The report reads them by
    /// name: N1 to N7 hold captions and values, N9 may hold "Solid" and N10 may hold "Bold". Cells
    /// a row does not set stay null.
    /// </summary>
    public class TextRow
    {
        public string N1 { get; set; }
        public string N2 { get; set; }
        public string N3 { get; set; }
        public string N4 { get; set; }
        public string N5 { get; set; }
        public string N6 { get; set; }
        public string N7 { get; set; }
        public string N8 { get; set; }
        public string N9 { get; set; }
        public string N10 { get; set; }
    }
}
