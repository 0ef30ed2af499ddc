/*
 * Writes a block of label-and-value rows describing the selected consist and its calculation
 * result into a worksheet's SheetData, starting at a given row index. ConsFill builds one template
 * Row and clones it for every output line, so all lines share the same height and style. Column A
 * holds a localized label, D the main value, and E and F hold secondary values such as station
 * names or cargo codes. Route data comes from _result.Route.Header, cargo and rolling-stock data
 * from _cons, and notes from _result.CalcNotification. The method returns the last row index it
 * used and sets MaxColumn for the caller.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Data;
using System.Linq;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;
using Column = DocumentFormat.OpenXml.Spreadsheet.Column;
using Row = DocumentFormat.OpenXml.Spreadsheet.Row;

namespace LordaLia.SelmeRio.Common.Helper
{
    internal partial class ExcelHelper
    {
        private partial class DocResultExcel
        {


            /// <summary>
            /// Вывод информации по выбранному составу
            /// </summary>
            private int ConsFill(SheetData shData, int rwIndex)
            {
                // currentRow is both the RowIndex of the row being built and the number in every
                // cell reference ("A7", "D7"), so the two always match; it is incremented only
                // after a row has been appended.
                var currentRow = rwIndex;
                // strBuf is a scratch string reused by several sections (via stations, cargo
                // codes, rolling-stock types, additional wagons, warning text), and each section
                // assigns it before reading it.
                var strBuf = string.Empty;

                // A style with DocStyleId 2 must exist in _docStyles. Its CellIndexes[0] styles
                // the label cells in column A, and CellIndexes[1] styles the row itself and every
                // value cell.
                var calcStyle = _docStyles.FirstOrDefault(p => p.DocStyleId == 2);

                // строка 1
                var rw = new Row
                {
                    RowIndex = (uint) currentRow,
                    StyleIndex = calcStyle.CellIndexes[1],
                    CustomFormat = true,
                    Height = 15,
                    Hidden = false,
                    CustomHeight = true,
                    OutlineLevel = 0,
                    Collapsed = false,
                };

                // rw is only a template and is never appended. Clone() on an OpenXml element
                // copies it deeply, so each output row gets the template's height and style
                // without sharing child cells with other rows.
                var rwPart = (Row) rw.Clone();
                // Every clone must get its own RowIndex: the template keeps the starting index,
                // and rows in SheetData must have unique, ascending indexes.
                rwPart.RowIndex = (uint) currentRow;
                // Cells are appended in column order (A before D before E before F), as the
                // spreadsheet schema requires for cells in a row. Columns B and C are left empty
                // on every line.
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Cl_Excel_TariffOnDate}:")
                    },
                    new Cell
                    {
                        CellReference = $"D{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue(_result.CalculationOnDate.ToString(AppView.Localizer.ShortDateYYFormat))
                    });

                // Each row is appended to shData before currentRow moves on, so rows are added in
                // strictly increasing RowIndex order.
                shData.Append(rwPart);
                currentRow++;

                //строка 2 - маршрут следования
                rwPart = (Row) rw.Clone();
                // Departure station row: the station Id goes in D and the Name in E.
                rwPart.RowIndex = (uint) currentRow;
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Common_StnDeparture}:")
                    },
                    new Cell
                    {
                        CellReference = $"D{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue(_result.Route.Header.StationFrom.Id),
                    },
                    new Cell
                    {
                        CellReference = $"E{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue(_result.Route.Header.StationFrom.Name),
                    });

                shData.Append(rwPart);
                currentRow++;

                // Destination station row, laid out the same way as the departure row.
                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Common_StnDestination}:")
                    },
                    new Cell
                    {
                        CellReference = $"D{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue(_result.Route.Header.StationTo.Id),
                    },
                    new Cell
                    {
                        CellReference = $"E{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue(_result.Route.Header.StationTo.Name),
                    });

                shData.Append(rwPart);
                currentRow++;

                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Common_StnsThrough}:")
                    });

                // The label row for via stations is always written. The D cell is added only when
                // the list is non-null and non-empty, so a missing list leaves the value cell
                // blank.
                if (_result.Route.Header.ViaStations != null && _result.Route.Header.ViaStations.Count > 0)
                {
                    // Via station Ids are joined with hyphens in list order, e.g. Ids 100, 200,
                    // 300 give "100-200-300". Names are not written on this row.
                    strBuf = string.Join("-", _result.Route.Header.ViaStations.Select(p => p.Id));

                    rwPart.Append(new Cell
                    {
                        CellReference = $"D{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue(strBuf),
                    });
                }
                shData.Append(rwPart);
                currentRow++;

                //строка 3. Снабжение маршрута
                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Common_StnSupply}:")
                    });
                // The supply station is optional. When it is null, only the label is written, and
                // the row still takes up one index.
                if (_result.Route.Header.StationFromWagonsSupply != null)
                {
                    rwPart.Append(new Cell
                        {
                            CellReference = $"D{currentRow}",
                            StyleIndex = calcStyle.CellIndexes[1],
                            DataType = CellValues.String,
                            CellValue = new CellValue(_result.Route.Header.StationFromWagonsSupply.Id),
                        },
                        new Cell
                        {
                            CellReference = $"E{currentRow}",
                            StyleIndex = calcStyle.CellIndexes[1],
                            DataType = CellValues.String,
                            CellValue = new CellValue(_result.Route.Header.StationFromWagonsSupply.Name),
                        });
                }
                shData.Append(rwPart);
                currentRow++;

                //строка 4. Возврат маршрута\остатка
                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Common_StnReturn}:")
                    });
                // The return station follows the same rule: the label is always written, and the
                // Id and Name cells only when StationToBack is non-null.
                if (_result.Route.Header.StationToBack != null)
                    rwPart.Append(new Cell
                        {
                            CellReference = $"D{currentRow}",
                            StyleIndex = calcStyle.CellIndexes[1],
                            DataType = CellValues.String,
                            CellValue = new CellValue(_result.Route.Header.StationToBack.Id),
                        },
                        new Cell
                        {
                            CellReference = $"E{currentRow}",
                            StyleIndex = calcStyle.CellIndexes[1],
                            DataType = CellValues.String,
                            CellValue = new CellValue(_result.Route.Header.StationToBack.Name),
                        });
                shData.Append(rwPart);
                currentRow++;

                //строка 5 - протяженность
                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Cl_Excel_Distance}:")
                    },
                    new Cell
                    {
                        CellReference = $"D{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.Number,
                        CellValue = new CellValue($"{_result.GetRouteLength()}")
                    });
                // The route length is the only value on this sheet stored with DataType Number, so
                // it is a numeric cell. The other values are written as text.
                shData.Append(rwPart);
                currentRow++;

                //строка 6 - время в пути
                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                // The travel time shows the return time only when TravelTimeBack is greater than
                // zero. For example, TravelTime 3 and TravelTimeBack 2 give "3/2", while
                // TravelTimeBack 0 gives just "3".
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Cl_Excel_Time}, {CodeMsg.Common_Day}:")
                    },
                    new Cell
                    {
                        CellReference = $"D{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue(
                            $"{_result.TravelTime}{(_result.TravelTimeBack > 0 ? $"/{_result.TravelTimeBack}" : string.Empty)}")
                    });
                // The D cell for the transportation type is filled by GetConsExcelInfo(_cons).
                shData.Append(rwPart);
                currentRow++;

                //строка 7 - тип перевозки
                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Cl_Excel_TransportationType}:")
                    },
                    new Cell
                    {
                        CellReference = $"D{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue(GetConsExcelInfo(_cons))
                    });
                shData.Append(rwPart);
                currentRow++;

                //строка 8 - груз
                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Cl_Excel_CargoName}:")
                    });
                // The cargo row is shown as empty when the consist has no cargoes or when the
                // total cargo weight is below 0.01. A list of cargoes whose weights sum to 0.005
                // therefore still counts as empty.
                if (_cons.GetCargoes().Count() == 0 || _cons.GetCargoTotalWeight() < 0.01)
                {
                    rwPart.Append(
                        new Cell
                        {
                            CellReference = $"D{currentRow}",
                            StyleIndex = calcStyle.CellIndexes[1],
                            DataType = CellValues.String,
                            CellValue = new CellValue(CodeMsg.Cl_Excel_RsEmpty)
                        });
                }
                else //у состава есть грузы
                {
                    string strBuf2, strBuf3;
                    // When CargoesIsAllSame reports a single cargo kind, only the first cargo's
                    // codes and name are written. Otherwise every cargo is listed.
                    if(_cons.CargoesIsAllSame())//в составе один вид груза
                    {
                        var firstCargoCons = _cons.GetCargoes().First(p => true);
                        // "D6" and "D8" zero-pad the codes to fixed widths. For example, EtsngCode
                        // 12345 becomes "012345" and GngCode 1234567 becomes "01234567". D gets
                        // the ETSNG code, E the GNG code and F the name.
                        strBuf = firstCargoCons.EtsngCode.ToString("D6");
                        strBuf2 = firstCargoCons.GngCode.ToString("D8");
                        strBuf3 = firstCargoCons.EtsngName;
                    }
                    else //разный груз в составе
                    {
                        // With mixed cargoes, each of the three columns holds a comma-joined list
                        // with one entry per cargo in GetCargoes order, and duplicates are kept.
                        // Position n in D, E and F refers to the same cargo.
                        strBuf = string.Join(",", _cons.GetCargoes().Select(p => p.EtsngCode.ToString("D6")));
                        strBuf2 = string.Join(",", _cons.GetCargoes().Select(p => p.GngCode.ToString("D8")));
                        strBuf3 = string.Join(",", _cons.GetCargoes().Select(p => p.EtsngName));
                    }
                    rwPart.Append(
                        new Cell
                        {
                            CellReference = $"D{currentRow}",
                            StyleIndex = calcStyle.CellIndexes[1],
                            DataType = CellValues.String,
                            CellValue = new CellValue(strBuf)
                        },
                        new Cell
                        {
                            CellReference = $"E{currentRow}",
                            StyleIndex = calcStyle.CellIndexes[1],
                            DataType = CellValues.String,
                            CellValue = new CellValue(strBuf2)
                        },
                        new Cell
                        {
                            CellReference = $"F{currentRow}",
                            StyleIndex = calcStyle.CellIndexes[1],
                            DataType = CellValues.String,
                            CellValue = new CellValue(strBuf3)
                        });
                }

                // Cargo row written; F is the widest column this method can fill, which is why
                // MaxColumn is set to F at the end.
                shData.Append(rwPart);
                currentRow++;

                //строка 9 - вес груза
                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Cl_Excel_TotalWeight}:")
                    },
                    new Cell
                    {
                        CellReference = $"D{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue(_result.CargoWeight.ToString("N2"))
                    });
                // _result.CargoWeight is formatted with "N2", which means two decimals and group
                // separators taken from the current culture, and it is stored as text rather than
                // as a number.
                shData.Append(rwPart);
                // When DispatchBaseType equals 2, the count row and the type row describe
                // containers; otherwise they describe wagons.
                bool dispatchTypeContainer = _cons.Dispatch.DispatchBaseType == 2;

                currentRow++;

                //строка 10 - вагоны/контейнеры
                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                // The wagon count includes every wagon from GetWagons, additional ones too, while
                // the type row below leaves out wagons with WagonAdditional set.
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Cl_Excel_RsCount}:")
                    },
                    new Cell
                    {
                        CellReference = $"D{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue((dispatchTypeContainer ? _cons.GetContainers().Count() : _cons.GetWagons().Count()).ToString())
                    });
                shData.Append(rwPart);


                // The type list is built before its row is created, and strBuf carries it into the
                // D cell of the next row.
                if (dispatchTypeContainer)
                {
                    // Each container is written as "TypeName (Ownership.Value)", and the entries
                    // are joined with commas.
                    strBuf = string.Join(",", _cons.GetContainers().Select(p => $"{p.RsType.Name} ({p.Ownership.Value})"));
                }
                else
                {
                    // Each non-additional wagon is written as "TypeName (Ownership.Key, axes label
                    // - Axis)". Note that wagons use Ownership.Key here, while containers use
                    // Ownership.Value.
                    strBuf = string.Join(",",
                        _cons.GetWagons().Where(q => q.WagonAdditional == false)
                            .Select(p => $"{p.RsType.Name} ({p.Ownership.Key}, {CodeMsg.Cl_Excel_RsAxes} - {p.Axis})"));
                }

                // The rolling-stock type row follows, with D holding strBuf, the list just built.
                currentRow++;

                //(11 строка) типы вагонов/контейнеров
                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Cl_Excel_RsType}:")
                    },
                    new Cell
                    {
                        CellReference = $"D{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue(strBuf)
                    });
                shData.Append(rwPart);

                // The additional-wagon row lists PurposeWagonUsing.Key for each wagon with
                // WagonAdditional set, joined with commas. It reads wagons even in container mode,
                // and with no such wagons the D cell holds an empty string.
                strBuf = string.Join(",",
                    _cons.GetWagons().Where(q => q.WagonAdditional).Select(p => p.PurposeWagonUsing.Key));
                currentRow++;

                //строка 12 - вагоны/контейнеры с доп. окраской
                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Cl_Excel_RsAdditional}:")
                    },
                    new Cell
                    {
                        CellReference = $"D{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue(strBuf)
                    });
                shData.Append(rwPart);

                //строка 13 - количество указанных замечаний
                strBuf = _result.CalcNotification.Notifications.Count > 0
                    ? $"{_result.CalcNotification.Notifications.Count}"
                    : CodeMsg.Cl_Excel_NoWarnings;
                // The warnings summary row shows the number of notifications, or the localized
                // no-warnings text when the count is zero.
                currentRow++;

                rwPart = (Row) rw.Clone();
                rwPart.RowIndex = (uint) currentRow;
                rwPart.Append(
                    new Cell
                    {
                        CellReference = $"A{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[0],
                        DataType = CellValues.String,
                        CellValue = new CellValue($"{CodeMsg.Common_Warnings}:")
                    },
                    new Cell
                    {
                        CellReference = $"D{currentRow}",
                        StyleIndex = calcStyle.CellIndexes[1],
                        DataType = CellValues.String,
                        CellValue = new CellValue(strBuf)
                    });
                shData.Append(rwPart);

                // Each notification gets one row with its MessageText in column D. A second row
                // follows only if its Description is not blank, so n notifications take between n
                // and 2n rows.
                foreach (var notificationItem in _result.CalcNotification.Notifications)
                {
                    currentRow++;

                    //строка 14 - замечание
                    rwPart = (Row) rw.Clone();
                    rwPart.RowIndex = (uint) currentRow;
                    rwPart.Append(
                        new Cell
                        {
                            CellReference = $"D{currentRow}",
                            StyleIndex = calcStyle.CellIndexes[1],
                            DataType = CellValues.String,
                            CellValue = new CellValue(notificationItem.MessageText)
                        });
                    shData.Append(rwPart);
                    // When the Description is null, empty or whitespace, no description row is
                    // written, and currentRow stays on the message row.
                    if (string.IsNullOrWhiteSpace(notificationItem.Description)) continue;
                    // The description goes in column E, one column to the right of the message.
                    // Each "\r\n" is replaced with "; ", so "a\r\nb" becomes "a; b"; a lone "\n"
                    // is left as it is.
                    currentRow++;

                    //15 строка - причины замечаний
                    strBuf = notificationItem.Description.Replace("\r\n", "; ");
                    rwPart = (Row) rw.Clone();
                    rwPart.RowIndex = (uint) currentRow;
                    rwPart.Append(
                        new Cell
                        {
                            CellReference = $"E{currentRow}",
                            StyleIndex = calcStyle.CellIndexes[1],
                            DataType = CellValues.String,
                            CellValue = new CellValue(strBuf)
                        });
                    shData.Append(rwPart);
                }
                // MaxColumn is set to "F" on every call, even when no F cell was written, because
                // F is the widest column this layout uses.
                MaxColumn = "F";
                // The return value is the index of the last row written, not the next free one.
                // Fifteen fixed rows come first, so with rwIndex 5 and no notifications the method
                // returns 19. Two notifications, one of them with a description, give 22. Any
                // content placed below must start at the returned value plus one.
                return currentRow;
            }
        }
    }
}
