/*
 * Builds one worksheet of a spreadsheet report and fills its opening rows. GenarateWstPart adds a
 * worksheet part to the workbook part in _wbPart, registers it as a new sheet, and gives it fixed
 * layout, column widths and page settings, plus an empty SheetData. SheetHeaderFill and TitleFill
 * each write two rows into a SheetData, starting at the row index passed in, and return the index
 * of the last row they wrote. Both take their styles from _docStyles and update the shared
 * MaxColumn field; TitleFill also reads the route and creation date from _result.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using Color = DocumentFormat.OpenXml.Spreadsheet.Color;
using Font = DocumentFormat.OpenXml.Spreadsheet.Font;
using ListItem = System.Windows.Forms.ListViewItem;
using Row = DocumentFormat.OpenXml.Spreadsheet.Row;
using StyleFill = DocumentFormat.OpenXml.Spreadsheet.Fill;

namespace LordaLia.SelmeRio.Common.Helper
{
	internal partial class ExcelHelper
	{
		private partial class DocResultExcel
		{
			private WorksheetPart GenarateWstPart()
			{
				var wstPart = _wbPart.AddNewPart<WorksheetPart>();
				var wst = new Worksheet();
				wst.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
				wstPart.Worksheet = wst;
				var sheetIndex = 1U;
				// The new sheet id is one more than the highest existing id, or 1 when the
				// workbook has no sheets; with ids 1 and 3 present the result is 4. The id also
				// goes into the sheet name, which keeps names distinct for sheets made on the same
				// day.
				if (_wbPart.Workbook.Sheets.Count() > 0)
					sheetIndex = _wbPart.Workbook.Sheets.Elements<Sheet>().Select(p => p.SheetId.Value).Max() + 1;

				_wbPart.Workbook.Sheets.Append(new Sheet
				{
					Name = string.Format(@"{0} ({1})", DateTime.Today.ToString(AppView.Localizer.ShortDateYYFormat), sheetIndex),
					SheetId = sheetIndex,
					Id = _wbPart.GetIdOfPart(wstPart)
				});
				// Worksheet children are appended in the order the spreadsheet schema requires
				// (dimension, views, format, columns, data, margins, page setup); appending them
				// in another order can make the file invalid.
				wst.Append(new SheetDimension { Reference = "A1" });
				wst.Append(new SheetViews(
					new SheetView(
						new Selection { ActiveCell = "A1" }
					)
					{
						// TabSelected marks this sheet's tab as the selected one in the workbook
						// view.
						TabSelected = true,
						WorkbookViewId = 0U
					}));
				wst.Append(new SheetFormatProperties { DefaultRowHeight = 15D });
				// Columns 1–7, 9–15, 17 and 19–20 get width 9.75, while columns 8, 16 and 18 get
				// the wider 12.1. Together the ranges cover columns 1 to 20 with no gaps.
				wst.Append(new Columns(
					new Column { Min = 1U, Max = 7U, Width = 9.75D, CustomWidth = true },
					new Column { Min = 8U, Max = 8U, Width = 12.1D, CustomWidth = true },
					new Column { Min = 9U, Max = 15U, Width = 9.75D, CustomWidth = true },
					new Column { Min = 16U, Max = 16U, Width = 12.1D, CustomWidth = true },
					new Column { Min = 17U, Max = 17U, Width = 9.75D, CustomWidth = true },
					new Column { Min = 18U, Max = 18U, Width = 12.1D, CustomWidth = true },
					new Column { Min = 19U, Max = 20U, Width = 9.75D, CustomWidth = true }
				) { });

				// SheetData starts empty; rows are added to it later by the fill methods.
				wst.Append(new SheetData());
				wst.Append(new PageMargins { Left = 0.7D, Right = 0.7D, Top = 0.75D, Bottom = 0.75D, Header = 0.511805555555555D, Footer = 0.511805555555555D });
				// The page setup carries no relationship id, as the worksheet part has no
				// printer settings part.
				wst.Append(new PageSetup { PaperSize = 9U, Orientation = OrientationValues.Portrait, HorizontalDpi = 300U, VerticalDpi = 300U });
				return wstPart;
			}

			/// <summary>
			/// Writes version values to cells A, D, E and F of row rwIndex and a product line to
			/// cell A of the next row. It returns rwIndex + 1, so a call with 1 fills rows 1 and 2
			/// and returns 2. _docStyles needs a Default entry with at least one cell index.
			/// </summary>
			private int SheetHeaderFill(SheetData shData, int rwIndex)
			{
				var row = rwIndex;
				var rowIndex = row.ToString();
				var docStyle = _docStyles.FirstOrDefault(p => p.DocStyleId == (int)DocResultStyleEnum.Default);

				var r = new Row()
				{
					RowIndex = (uint)row,
					StyleIndex = (uint)docStyle.CellIndexes[0],
					CustomFormat = true,
					Height = 15D,
					Hidden = false,
					CustomHeight = true,
					OutlineLevel = 0,
					Collapsed = false
				};

				r.Append(
					new Cell { CellReference = "A" + rowIndex, StyleIndex = (uint)docStyle.CellIndexes[0], DataType = CellValues.String, CellValue = new CellValue("1.0.0") },
					new Cell { CellReference = "D" + rowIndex, StyleIndex = (uint)docStyle.CellIndexes[0], DataType = CellValues.String, CellValue = new CellValue(App.AppInfo.ProductPackageVersion.ToString()) },
					new Cell { CellReference = "E" + rowIndex, StyleIndex = (uint)docStyle.CellIndexes[0], DataType = CellValues.String, CellValue = new CellValue(App.AppInfo.VersionAppData) },
					new Cell { CellReference = "F" + rowIndex, StyleIndex = (uint)docStyle.CellIndexes[0], DataType = CellValues.String, CellValue = new CellValue(App.AppInfo.VersionUserData) }
				);
				shData.Append(r);

				row++;
				r = new Row()
				{
					RowIndex = (uint)row,
					StyleIndex = (uint)docStyle.CellIndexes[0],
					CustomFormat = true,
					Height = 15D,
					Hidden = false,
					CustomHeight = true,
					OutlineLevel = 0,
					Collapsed = false
				};
				r.Append(
					new Cell
					{
						CellReference = "A" + row.ToString(),
						StyleIndex = (uint)docStyle.CellIndexes[0],
						DataType = CellValues.String,
						CellValue =
							new CellValue(string.Format("{0} {1} {2} {3}", CodeMsg.Cl_Excel_AppCalculation, App.AppInfo.ProductName, CodeMsg.fMain_Ver, App.AppInfo.ProductPackageVersion))
					}
				);
				// MaxColumn is set to F, the rightmost column written by this header.
				MaxColumn = "F";
				shData.Append(r);
				return row;
			}

			private int TitleFill(SheetData shData, int rwIndex)
			{
				var row = rwIndex;
				var docStyle = _docStyles.FirstOrDefault(p => p.DocStyleId == (int)DocResultStyleEnum.Title);

				var r = new Row()
				{
					RowIndex = (uint)row,
					StyleIndex = (uint)docStyle.CellIndexes[0],
					CustomFormat = true,
					Height = 15D,
					Hidden = false,
					CustomHeight = true,
					OutlineLevel = 0,
					Collapsed = false
				};
				r.Append(
					new Cell
					{
						CellReference = "H" + row.ToString(),
						DataType = CellValues.String,
						StyleIndex = (uint)docStyle.CellIndexes[0],
						CellValue = new CellValue(CodeMsg.Cl_Excel_ReportTitle + " << " + _result.Route.Header.StationFrom.Name + " - " + _result.Route.Header.StationTo.Name + " >>")
					}
				);
				shData.Append(r);

				row++;
				r = new Row()
				{
					RowIndex = (uint)row,
					StyleIndex = (uint)docStyle.CellIndexes[1],
					CustomFormat = true,
					Height = 15D,
					Hidden = false,
					CustomHeight = true,
					OutlineLevel = 0,
					Collapsed = false
				};
				r.Append(
					new Cell
					{
						CellReference = "I" + row.ToString(),
						DataType = CellValues.String,
						StyleIndex = (uint)docStyle.CellIndexes[1],
						CellValue = new CellValue("(" + CodeMsg.Cl_Excel_Created + " " + _result.DateCreated.ToShortDateString() + ")")
					});
				// MaxColumn becomes I, the rightmost column written by the title rows.
				MaxColumn = "I";
				shData.Append(r);

				return row;
			}
		}
	}
}
