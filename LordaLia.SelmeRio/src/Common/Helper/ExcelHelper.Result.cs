/*
 * Builds the results section of an Excel export with the Open XML SDK, plus a one-line text
 * summary of a consignment. ResultFill writes a header row, then one block for each country
 * element in _shView.Childs through ResultCountryFill, then a total row through ResultTotalFill.
 * All of these rows go into the same SheetData, and ResultFill returns the index of the total row.
 * ResultTitleFill places the header labels in columns B to T, and both fill methods set the shared
 * MaxColumn to T. GetConsExcelInfo does not touch the sheet and joins dispatch, locomotive, sender
 * and cargo attributes into a semicolon-separated string.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Common.Helper
{
    internal partial class ExcelHelper
    {
        private partial class DocResultExcel
        {
            /// <summary>
            /// Builds a chain of "label: value; " parts in which each optional part appears only
            /// when its flag or value is set, so a consignment with no options gives just the
            /// dispatch name and speed, such as "Dispatch: X; Speed: Y; ".
            /// </summary>
            public string GetConsExcelInfo(ConsLight cons)
            {
                // The buffer starts with the dispatch label so that the corrected dispatch name
                // appended next reads as its value.
                StringBuilder sb = new StringBuilder(CodeMsg.Common_Dispatch);
                sb.AppendFormat(": {0}; ", cons.GetDispatchNameCorrected());
                sb.AppendFormat("{0}: {1}; ", CodeMsg.Common_Speed, cons.Dispatch.DispatchParameters.Speed.Key);
                if (cons.Dispatch.DispatchParameters.IsConsignorsRoute)
                {
                    sb.AppendFormat("{0}; ", CodeMsg.Cl_Dispatch_Routing);
                }
                DispatchLocomotiveEnum loco = (DispatchLocomotiveEnum)cons.Locomotive.DeclaredType.Value;
                // A locomotive is listed only when its declared type is neither zero nor Default.
                if (loco != 0 && loco != DispatchLocomotiveEnum.Default)
                {
                    sb.AppendFormat("{0}: {1}; ", CodeMsg.Common_Locomotive, cons.Locomotive.DeclaredType.Key);
                }
                if (cons.Dispatch.DispatchParameters.IsContSetWagon)
                {
                    sb.AppendFormat("{0}; ", CodeMsg.Cl_Consignment_ContKitPerWagon);
                }
                // A sender value of zero means no sender part is written.
                if (cons.SpecialRate.Sender.Value != 0)
                {
                    sb.AppendFormat("{0}: {1}; ", CodeMsg.Common_Sender, cons.SpecialRate.Sender.Key);
                }
                // Cargo properties come only from the first cargo of the first wagon in the first
                // set; when DispatchBaseType is 2 the cargo is read from that wagon's first
                // container instead.
                CargoLight cargo = (cons.Dispatch.DispatchBaseType != 2) ? cons.WagonsSet[0][0].Cargoes[0] : cons.WagonsSet[0][0].Containers[0].Cargoes[0];
                // The "cargo properties" heading is written only if at least one of the five
                // properties below holds, and each property is then tested again so that only the
                // true ones follow the heading.
                if (cargo != null && !cargo.IsEmpty() && (cargo.CargoBulk || cargo.CargoPerishable || cargo.CargoPrecooling || !string.IsNullOrWhiteSpace(cargo.DangerToString()) || (cargo.Oversize != null && cargo.Oversize.IsOversized())))
                {
                    sb.AppendFormat("{0}: ", CodeMsg.Cl_Consignment_CargoProperties);
                    if (cargo.CargoBulk)
                    {
                        sb.AppendFormat("{0}; ", CodeMsg.Cl_Consignment_CargoBulk);
                    }
                    if (cargo.CargoPerishable)
                    {
                        sb.AppendFormat("{0}; ", CodeMsg.Cl_Consignment_CargoPerishable);
                    }
                    if (cargo.CargoPrecooling)
                    {
                        sb.AppendFormat("{0}; ", CodeMsg.Cl_Consignment_CargoPrecooled);
                    }
                    if (!string.IsNullOrWhiteSpace(cargo.DangerToString()))
                    {
                        sb.AppendFormat("{0} ({1}); ", CodeMsg.Cl_Consignment_CargoDangerous, cargo.DangerToString());
                    }
                    if (cargo.Oversize != null && cargo.Oversize.IsOversized())
                    {
                        // The oversize part is the label, the letter H and the Oversize text,
                        // guarded by the same null check as the heading condition.
                        sb.AppendFormat("{0} H{1}; ", CodeMsg.Cl_Consignment_CargoOversize, cargo.Oversize.ToString());
                    }
                }
                return sb.ToString();
            }

            /// <summary>
            /// Rows are counted from rwIndex. For example, with rwIndex 5, countries start at row
            /// 6. If a country fills rows 6 to 8 and returns 8, the next country starts at 10,
            /// leaving row 9 blank.
            /// </summary>
            private int ResultFill(SheetData shData, int rwIndex)
            {
                int rw = rwIndex;
                ResultTitleFill(shData, _rawNext);
                rw++;
                foreach (CountryResultShortViewElement tmElement in ((IEnumerable)_shView.Childs).Cast<CountryResultShortViewElement>())
                {
                    rw = ResultCountryFill(tmElement, shData, rw);
                    rw++;
                    rw++;
                }
                // Steps back one of the two rows added after the last country, so the total row
                // directly follows the last block: 10 becomes 9 in the example above.
                rw--;
                ResultTotalFill(shData, rw);
                MaxColumn = "T";
                return rw;
            }

            private int ResultTitleFill(SheetData shData, int rwIndex)
            {
                int rw = rwIndex;
                string rwIndStr = rw.ToString();
                // Every header cell shares the first cell style index of the document style whose
                // DocStyleId is 3.
                uint styleTitleH = _docStyles.FirstOrDefault((DocStyle p) => p.DocStyleId == 3).CellIndexes[0];
                // Eight header labels in columns B, H, J, L, N, P, R and T. Cells are skipped
                // between them, and the header row writes nothing in columns C to G.
                OpenXmlElement[] array = new OpenXmlElement[8];
                array[0] = new Cell
                {
                    CellReference = "B" + rwIndStr,
                    StyleIndex = styleTitleH,
                    DataType = CellValues.String,
                    CellValue = new CellValue(CodeMsg.Common_Dispatch)
                };
                array[1] = new Cell
                {
                    CellReference = "H" + rwIndStr,
                    StyleIndex = styleTitleH,
                    DataType = CellValues.String,
                    CellValue = new CellValue(CodeMsg.Cl_Excel_TariffRate)
                };
                array[2] = new Cell
                {
                    CellReference = "J" + rwIndStr,
                    StyleIndex = styleTitleH,
                    DataType = CellValues.String,
                    CellValue = new CellValue(CodeMsg.Cl_Excel_Fees)
                };
                array[3] = new Cell
                {
                    CellReference = "L" + rwIndStr,
                    StyleIndex = styleTitleH,
                    DataType = CellValues.String,
                    CellValue = new CellValue(CodeMsg.Cl_Excel_TotalUnit)
                };
                array[4] = new Cell
                {
                    CellReference = "N" + rwIndStr,
                    StyleIndex = styleTitleH,
                    DataType = CellValues.String,
                    CellValue = new CellValue(CodeMsg.Cl_Excel_TotalUnitVAT)
                };
                array[5] = new Cell
                {
                    CellReference = "P" + rwIndStr,
                    StyleIndex = styleTitleH,
                    DataType = CellValues.String,
                    CellValue = new CellValue(CodeMsg.Cl_Excel_Total)
                };
                array[6] = new Cell
                {
                    CellReference = "R" + rwIndStr,
                    StyleIndex = styleTitleH,
                    DataType = CellValues.String,
                    CellValue = new CellValue(CodeMsg.Cl_Excel_TotalVAT)
                };
                array[7] = new Cell
                {
                    CellReference = "T" + rwIndStr,
                    StyleIndex = styleTitleH,
                    DataType = CellValues.String,
                    CellValue = new CellValue(CodeMsg.Cl_Excel_Currency)
                };
                // A custom height of 28.35 points is set with CustomHeight so that the header row
                // keeps its height instead of auto-sizing.
                Row row = new Row(array)
                {
                    RowIndex = (uint)rw,
                    StyleIndex = styleTitleH,
                    CustomFormat = true,
                    Height = 28.35,
                    Hidden = false,
                    CustomHeight = true,
                    OutlineLevel = 0,
                    Collapsed = false
                };
                // Rows are appended at the end of SheetData, and Open XML expects ascending
                // RowIndex, so the title must be written before the country and total rows.
                shData.Append(row);
                MaxColumn = "T";
                return rw;
            }
        }
    }
}
