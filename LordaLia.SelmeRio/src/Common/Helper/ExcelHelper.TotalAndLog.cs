/*
 * Writes the end of a result worksheet into an Open XML SheetData: a totals row built from the
 * summarized tariff and the cargo weight, then a log section with each country from ResultLogView
 * and its nested detail items. Each fill method takes a starting row and appends Row objects from
 * there. ResultTotalFill and LogFill return the next free row, while the title, country and detail
 * methods return the last row they wrote. Styles come from the shared _docStyles list by
 * DocStyleId, and each method overwrites the shared MaxColumn with the rightmost column it writes.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.ComponentModel.Design;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using LordaLia.SelmeRio.Data;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Common.Helper
{
    /// <summary>Класс для работы с Excel</summary>
    internal partial class ExcelHelper
    {
        private partial class DocResultExcel
        {
            /// <summary>
            /// Appends one totals row at rwIndex and returns rwIndex + 1. The label goes in J, the
            /// per-weight cost without and with VAT in L and N, the whole cost without and with VAT
            /// in P and R, and the currency abbreviation in T. All cells use style slot 4 of
            /// DocStyle 3.
            /// </summary>
            private int ResultTotalFill(SheetData shData, int rwIndex)
            {
                int ind = rwIndex;
                string indS = ind.ToString();
                DocStyle docStyle = _docStyles.FirstOrDefault(p => p.DocStyleId == 3);

                // Per-weight values are Cost / CargoWeight with two decimals, so a cost of 1500
                // and a weight of 60 give "25.00". A zero weight leaves the cell empty instead of
                // dividing. The invariant culture keeps the decimal point a dot whatever the
                // user's locale.
                shData.Append(
                    new Row(
                        new Cell
                        {
                            CellReference = "J" + indS,
                            StyleIndex = docStyle.CellIndexes[4],
                            DataType = CellValues.String,
                            CellValue = new CellValue(CodeMsg.Cl_Excel_Total)
                        },
                        new Cell
                        {
                            CellReference = "L" + indS,
                            DataType = CellValues.Number,
                            StyleIndex = docStyle.CellIndexes[4],
                            CellValue = new CellValue(_result.CargoWeight == 0 ? string.Empty : ((_shView.SummarizedTariff.Cost / (decimal)_result.CargoWeight))
                                .ToString("F2", CultureInfo.InvariantCulture))
                        },
                        new Cell
                        {
                            CellReference = "N" + indS,
                            DataType = CellValues.Number,
                            StyleIndex = docStyle.CellIndexes[4],
                            CellValue = new CellValue(_result.CargoWeight == 0 ? string.Empty : ((_shView.SummarizedTariff.CostVat / (decimal)_result.CargoWeight))
                                .ToString("F2", CultureInfo.InvariantCulture))
                        },
                        new Cell
                        {
                            CellReference = "P" + indS,
                            DataType = CellValues.Number,
                            StyleIndex = docStyle.CellIndexes[4],
                            CellValue = new CellValue(_shView.SummarizedTariff.Cost.ToString("F2", CultureInfo.InvariantCulture))
                        },
                        new Cell
                        {
                            CellReference = "R" + indS,
                            DataType = CellValues.Number,
                            StyleIndex = docStyle.CellIndexes[4],
                            CellValue = new CellValue(_shView.SummarizedTariff.CostVat.ToString("F2", CultureInfo.InvariantCulture))
                        },
                        new Cell
                        {
                            CellReference = "T" + indS,
                            DataType = CellValues.String,
                            StyleIndex = docStyle.CellIndexes[4],
                            CellValue = new CellValue(App.DsApp.GetCurrencyAbb(_shView.SummarizedTariff.CurrencyId))
                        })
                    {
                        // The height is fixed at 15 and marked custom, and the row-level style
                        // covers cells not written here.
                        RowIndex = (uint)ind,
                        StyleIndex = docStyle.CellIndexes[4],
                        CustomFormat = true,
                        Height = 15,
                        Hidden = false,
                        CustomHeight = true,
                        OutlineLevel = 0,
                        Collapsed = false
                    });
                MaxColumn = "T";
                return ++ind;
            }

            /// <summary>
            /// Writes the log title and then each country block, with one blank row between blocks.
            /// It returns the row after the last row written. For example, with rwIndex 10 and two
            /// countries without children, the countries land on rows 11 and 13 and it returns 14.
            /// With no countries it returns rwIndex.
            /// </summary>
            private int LogFill(SheetData shData, int rwIndex)
            {
                int ind = rwIndex;

                // The title goes at the row held in _rawNext and its return value is unused. The
                // counter moves one past rwIndex for the first country.
                LogTitleFill(shData, _rawNext);
                ind++;

                ResultLogView logList = new ResultLogView(_result);
                foreach (LogViewItem item in logList.Countries)
                {
                    // LogCountryFill returns the last row of the block, including its child rows.
                    // The first increment steps past that row and the second leaves a blank
                    // separator row.
                    ind = LogCountryFill(item, shData, ind);
                    ind++;
                    ind++;
                }
                // Drops the separator added after the final block, so the result is the next free
                // row.
                ind--;
                MaxColumn = "T";
                return ind;
            }

            /// <summary>
            /// Writes a single 28.35-high row with the log caption in H, using style slot 0 of
            /// DocStyle 4. It returns rwIndex unchanged, which is the row it wrote.
            /// </summary>
            private int LogTitleFill(SheetData shData, int rwIndex)
            {
                int ind = rwIndex;
                string indS = ind.ToString();
                DocStyle docStyle = _docStyles.FirstOrDefault(p => p.DocStyleId == 4);

                shData.Append(
                    new Row(
                        new Cell
                        {
                            CellReference = "H" + indS,
                            DataType = CellValues.String,
                            StyleIndex = docStyle.CellIndexes[0],
                            CellValue = new CellValue(CodeMsg.Cl_Excel_Log)
                        })
                    {
                        RowIndex = (uint)ind,
                        StyleIndex = docStyle.CellIndexes[0],
                        CustomFormat = true,
                        Height = 28.35,
                        Hidden = false,
                        CustomHeight = true,
                        OutlineLevel = 0,
                        Collapsed = false
                    });
                MaxColumn = "H";
                return ind;
            }

            /// <summary>
            /// Writes the country row, with the name in A using slot 1 and the value and currency
            /// in R and T using slot 3. It then writes each child through LogCountryDetailFill at
            /// level 1 and returns the last row of the whole block.
            /// </summary>
            private int LogCountryFill(LogViewItem item, SheetData shData, int rwIndex)
            {
                int ind = rwIndex;
                string indS = ind.ToString();
                DocStyle docStyle = _docStyles.FirstOrDefault(p => p.DocStyleId == 4);
                uint styleIndex = docStyle.CellIndexes[3];

                shData.Append(
                    new Row(
                        new Cell
                        {
                            CellReference = "A" + indS,
                            DataType = CellValues.String,
                            StyleIndex = docStyle.CellIndexes[1],
                            CellValue = new CellValue(item.Name)
                        },
                        new Cell
                        {
                            CellReference = "R" + indS,
                            DataType = CellValues.String,
                            StyleIndex = styleIndex,
                            CellValue = new CellValue(item.Value)
                        },
                        new Cell
                        {
                            CellReference = "T" + indS,
                            DataType = CellValues.String,
                            StyleIndex = styleIndex,
                            CellValue = new CellValue(item.Currency)
                        })
                    {
                        RowIndex = (uint)ind,
                        StyleIndex = docStyle.CellIndexes[1],
                        CustomFormat = true,
                        Height = 15,
                        Hidden = false,
                        CustomHeight = true,
                        OutlineLevel = 0,
                        Collapsed = false
                    });

                // Each child starts just below the previous child's last row, which may be a
                // sub-name row or a deeper descendant's row.
                foreach (LogViewItem child in item.Childs)
                {
                    ind++;
                    ind = LogCountryDetailFill(child, shData, ind, 1);
                }

                // Detail rows leave MaxColumn at a column that depends on depth, so it is reset to
                // T here.
                MaxColumn = "T";
                return ind;
            }

            /// <summary>
            /// Writes one detail item and, recursively, everything under it, and returns the last
            /// row used. level is the depth below the country and picks both the columns and the
            /// style.
            /// </summary>
            private int LogCountryDetailFill(LogViewItem item, SheetData shData, int rwIndex, int level)
            {
                int ind = rwIndex;
                // Levels 1 and 2 use style slot 1 and column spacing 1. Level 3 and deeper use
                // slot 2 and spacing 2.
                int styleLevel = level < 3 ? 1 : 2;
                DocStyle docStyle = _docStyles.FirstOrDefault(p => p.DocStyleId == 4);
                uint styleIndex = docStyle.CellIndexes[styleLevel];

                // Splits the name at its first tab, dropping empty pieces, and shows any later
                // tabs as five spaces. For example, "Fee\tA\tB" gives "Fee" and "A     B". A name
                // without a tab leaves the detail cell empty.
                string[] nameParts = item.Name.Split(new[] { '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                string nameDetail = nameParts.Length > 1 ? nameParts[1].Replace("\t", "     ") : string.Empty;

                // The main part goes at column level and the detail part styleLevel*3 columns
                // further on. That is columns 1 and 4 at level 1, and 3 and 9 at level 3. Value
                // and currency stay in R and T.
                shData.Append(
                    new Row(
                        new Cell
                        {
                            CellReference = GetColumnAddress(level) + ind,
                            DataType = CellValues.String,
                            StyleIndex = styleIndex,
                            CellValue = new CellValue(nameParts[0])
                        },
                        new Cell
                        {
                            CellReference = GetColumnAddress(level + styleLevel * 3) + ind,
                            DataType = CellValues.String,
                            StyleIndex = styleIndex,
                            CellValue = new CellValue(nameDetail)
                        },
                        new Cell
                        {
                            CellReference = "R" + ind,
                            DataType = CellValues.String,
                            StyleIndex = docStyle.CellIndexes[3],
                            CellValue = new CellValue(item.Value)
                        },
                        new Cell
                        {
                            CellReference = "T" + ind,
                            DataType = CellValues.String,
                            StyleIndex = docStyle.CellIndexes[3],
                            CellValue = new CellValue(item.Currency)
                        })
                    {
                        RowIndex = (uint)ind,
                        StyleIndex = styleIndex,
                        CustomFormat = true,
                        Height = 15,
                        Hidden = false,
                        CustomHeight = true,
                        OutlineLevel = 0,
                        Collapsed = false
                    });

                styleIndex = docStyle.CellIndexes[2];
                // Each sub-name tuple gets its own row below. Item1 goes one column right of the
                // item's name, and Item2 and Item3 are joined by a space at level + styleLevel*4,
                // which is column 5 at level 1 and 11 at level 3.
                foreach (Tuple<string, string, string> subItem in item.SubNames)
                {
                    ind++;
                    shData.Append(
                        new Row(
                           new Cell
                           {
                               CellReference = GetColumnAddress(level + 1) + ind,
                               DataType = CellValues.String,
                               StyleIndex = styleIndex,
                               CellValue = new CellValue(subItem.Item1)
                           },
                           new Cell
                           {
                               CellReference = GetColumnAddress(level + styleLevel * 4) + ind,
                               DataType = CellValues.String,
                               StyleIndex = styleIndex,
                               CellValue = new CellValue(subItem.Item2 + " " + subItem.Item3)
                           })
                        {
                            RowIndex = (uint)ind,
                            StyleIndex = styleIndex,
                            CustomFormat = true,
                            Height = 15,
                            Hidden = false,
                            CustomHeight = true,
                            OutlineLevel = 0,
                            Collapsed = false
                        });
                }

                // This is set even when there are no sub-names, and a later child overwrites it.
                MaxColumn = GetColumnAddress(level + styleLevel * 4);
                // The lambda assigns the captured local ind, so after ForEach it holds the last
                // row written by the last descendant. Each child is written one level deeper.
                item.Childs.ForEach(p =>
                {
                    ind++;
                    ind = LogCountryDetailFill(p, shData, ind, level + 1);
                });
                return ind;
            }
        }
    }
}
