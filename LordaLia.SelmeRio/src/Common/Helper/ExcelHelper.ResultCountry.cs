/*
 * Writes one country's block of a result spreadsheet into an OpenXML SheetData, starting at a
 * given row number. The block has a header row with the country name and route length, then one
 * row for each child tariff element with its rate, extra charge, cost per unit of cargo weight,
 * cost with and without VAT and currency. A totals row follows when there is more than one child.
 * It reads the shared _docStyles list for cell styles and _result for the cargo weight. It returns
 * the last row number it used so the caller can continue below it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;
using Column = DocumentFormat.OpenXml.Spreadsheet.Column;
using Cursor = System.Windows.Forms.Cursor;
using Drawing = DocumentFormat.OpenXml.Drawing;
using Font = DocumentFormat.OpenXml.Spreadsheet.Font;

namespace LordaLia.SelmeRio.Common.Helper
{
    internal partial class ExcelHelper
    {

        #region Doc Result Country

        private partial class DocResultExcel
        {
            /// <summary>
            /// Rows are appended in ascending RowIndex order, which the sheet XML needs, and the
            /// return value is the last row written rather than the next free one. Example: rwIndex
            /// 5 with two tariffs gives header row 5, tariff rows 6 and 7, totals row 8, and
            /// returns 8, so the next block should start at 9.
            /// </summary>
            private int ResultCountryFill(CountryResultShortViewElement cResView, SheetData shData, int rwIndex)
            {
                // rwCt is the current row number; index is its text form, joined with a column
                // letter to build references such as "A5".
                var rwCt = rwIndex;
                var index = rwCt.ToString();

                // Style group 3 supplies every style used here: CellIndexes[1] for the header row,
                // [2] for text cells in tariff and total rows, and [3] for numeric and currency
                // cells. If no group with id 3 exists, cntStyles is null and the next line throws.
                var cntStyles = _docStyles.FirstOrDefault(p => p.DocStyleId == 3);

                // First Row - Country Info
                uint styleIndex = cntStyles.CellIndexes[1];

                // The header row fills only columns A and C. The row-level StyleIndex with
                // CustomFormat gives the same style to the row's other, empty cells.
                shData.Append(new Row(new Cell
                {
                    CellReference = "A" + index,
                    StyleIndex = styleIndex,
                    DataType = CellValues.String,
                    CellValue = new CellValue(cResView.CountryName)
                    },
                    new Cell
                    {
                        CellReference = "C" + index,
                        StyleIndex = styleIndex,
                        DataType = CellValues.String,
                        CellValue = new CellValue(cResView.RouteLength + " " + CodeMsg.Common_Km)
                    })
                { RowIndex = (uint)rwCt, StyleIndex = styleIndex, CustomFormat = true, Height = 15d, Hidden = false, CustomHeight = true, OutlineLevel = 0, Collapsed = false });

                // From here on, styleIndex holds the style for value cells. The text label cells
                // set CellIndexes[2] directly.
                styleIndex = cntStyles.CellIndexes[3];
                // Delimiter used to split each tariff header into a main label and extra text.
                var delimiter = new[] { '\t' };
                // Tariffs
                foreach (var tariff in cResView.Childs.Cast<CountryResultShortViewElement>())
                {
                    // The counter moves on before each row is written, so the first tariff row
                    // sits right under the country header.
                    rwCt++;
                    index = rwCt.ToString();

                    // With a count of 2, only the first tab splits: "Toll\tZone A\tDay" puts
                    // "Toll" in column B and "Zone A     Day" in column D, since the remaining
                    // tabs become five spaces.
                    var str = tariff.HeaderDoc.Split(delimiter, 2, StringSplitOptions.RemoveEmptyEntries);
                    var extraStr = str.Length > 1 ? str[1].Replace("\t", "     ") : string.Empty;

                    // Numbers are written with "F2" and the invariant culture so the stored value
                    // always uses a dot as decimal separator, whatever the user's locale. Columns
                    // L and N divide cost and VAT cost by the cargo weight, for example 150 / 20
                    // gives "7.50". They are left blank when the weight is zero so no division by
                    // zero occurs. Column J is blank when the extra charge is empty.
                    shData.Append(new Row(new Cell
                    {
                        CellReference = "B" + index,
                        StyleIndex = cntStyles.CellIndexes[2],
                        DataType = CellValues.String,
                        CellValue = new CellValue(str[0])
                    },
                    new Cell
                    {
                        CellReference = "D" + index,
                        StyleIndex = cntStyles.CellIndexes[2],
                        DataType = CellValues.String,
                        CellValue = new CellValue(extraStr)
                    },
                    new Cell
                    {
                        CellReference = "H" + index,
                        DataType = CellValues.Number, //Double
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(tariff.TariffRate.Cost.ToString("F2", CultureInfo.InvariantCulture))
                    },
                    new Cell
                    {
                        CellReference = "J" + index,
                        DataType = CellValues.Number, //Double
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(tariff.ExtraCharge.IsEmpty() ? string.Empty : tariff.ExtraCharge.Cost.ToString("F2", CultureInfo.InvariantCulture))
                    },
                    new Cell
                    {
                        CellReference = "L" + index,
                        DataType = CellValues.Number, //Double
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(_result.CargoWeight == 0 ? string.Empty : (tariff.Tariff.Cost / (decimal)_result.CargoWeight).ToString("F2", CultureInfo.InvariantCulture))
                    },
                    new Cell
                    {
                        CellReference = "N" + index,
                        DataType = CellValues.Number, //Double
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(_result.CargoWeight == 0 ? string.Empty : (tariff.Tariff.CostVat / (decimal)_result.CargoWeight).ToString("F2", CultureInfo.InvariantCulture))
                    },
                    new Cell
                    {
                        CellReference = "P" + index,
                        DataType = CellValues.Number, //Double
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(tariff.Tariff.Cost.ToString("F2", CultureInfo.InvariantCulture))
                    },
                    new Cell
                    {
                        CellReference = "R" + index,
                        DataType = CellValues.Number, //Double
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(tariff.Tariff.CostVat.ToString("F2", CultureInfo.InvariantCulture))
                    },
                    new Cell
                    {
                        CellReference = "T" + index,
                        DataType = CellValues.String,
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(App.DsApp.GetCurrencyAbb(tariff.CurrencyIdView))
                    })
                    { RowIndex = (uint)rwCt, StyleIndex = styleIndex, CustomFormat = true, Height = 15d, Hidden = false, CustomHeight = true, OutlineLevel = 0, Collapsed = false });
                }

                // A totals row is added only for two or more children. With zero or one child the
                // block ends after the tariff rows.
                if (cResView.Childs.Count > 1)
                {
                    // Advancing the counter places the totals row directly below the last tariff
                    // row.
                    rwCt++;
                    index = rwCt.ToString();

                    // Same value columns as a tariff row, but the figures come from the country
                    // element's own TariffRate, ExtraCharge, Tariff and currency. Column F holds
                    // the label instead of B and D.
                    shData.Append(new Row(new Cell
                    {
                        CellReference = "F" + index,
                        StyleIndex = cntStyles.CellIndexes[2],
                        DataType = CellValues.String,
                        CellValue = new CellValue(CodeMsg.Cl_Excel_TotalCountry)
                    },
                    new Cell
                    {
                        CellReference = "H" + index,
                        DataType = CellValues.Number, //Double
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(cResView.TariffRate.Cost.ToString("F2", CultureInfo.InvariantCulture))
                    },
                    new Cell
                    {
                        CellReference = "J" + index,
                        DataType = CellValues.Number, //Double
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(cResView.ExtraCharge.IsEmpty() ? string.Empty : cResView.ExtraCharge.Cost.ToString("F2", CultureInfo.InvariantCulture))
                    },
                    new Cell
                    {
                        CellReference = "L" + index,
                        DataType = CellValues.Number, //Double
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(_result.CargoWeight == 0 ? string.Empty : (cResView.Tariff.Cost / (decimal)_result.CargoWeight).ToString("F2", CultureInfo.InvariantCulture))
                    },
                    new Cell
                    {
                        CellReference = "N" + index,
                        DataType = CellValues.Number, //Double
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(_result.CargoWeight == 0 ? string.Empty : (cResView.Tariff.CostVat / (decimal)_result.CargoWeight).ToString("F2", CultureInfo.InvariantCulture))
                    },
                    new Cell
                    {
                        CellReference = "P" + index,
                        DataType = CellValues.Number, //Double
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(cResView.Tariff.Cost.ToString("F2", CultureInfo.InvariantCulture))
                    },
                    new Cell
                    {
                        CellReference = "R" + index,
                        DataType = CellValues.Number, //Double
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(cResView.Tariff.CostVat.ToString("F2", CultureInfo.InvariantCulture))
                    },
                    new Cell
                    {
                        CellReference = "T" + index,
                        DataType = CellValues.String,
                        StyleIndex = styleIndex,
                        CellValue = new CellValue(App.DsApp.GetCurrencyAbb(cResView.CurrencyIdView))
                    })
                    { RowIndex = (uint)rwCt, StyleIndex = styleIndex, CustomFormat = true, Height = 15d, Hidden = false, CustomHeight = true, OutlineLevel = 0, Collapsed = false });
                }
                // This is the row of the totals line if one was written, otherwise the last tariff
                // row, or the header row when there are no children.
                return rwCt;
            }
        }

        #endregion
    }
}
