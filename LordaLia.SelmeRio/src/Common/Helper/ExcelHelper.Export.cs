using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Common.Helper
{
    /// <summary>
    /// Writes the result of a calculation to an .xlsx workbook: version header, title, the
    /// consignment, the results by country with totals and, when asked, the calculation log.
    /// </summary>
    internal partial class ExcelHelper
    {
        /// <summary>
        /// Report styles; the id is the DocStyleId the parts look their cell formats up by.
        /// </summary>
        private enum DocResultStyleEnum
        {
            Default,
            Title,
            Cons,
            Result,
            LogResult,
        }

        /// <summary>
        /// The cell formats GenerateFormats added to the stylesheet for one report style.
        /// </summary>
        private class DocStyle
        {
            public DocStyle(int docStyleId)
            {
                DocStyleId = docStyleId;
            }

            public int DocStyleId { get; }

            public List<uint> CellIndexes { get; } = new List<uint>();
        }

        public void ExportToFile(string fileName, ConsLight cons, ConsCalcResult result, ResultShortViewElement shView, bool withLog)
        {
            using (var doc = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook))
            {
                var wbPart = doc.AddWorkbookPart();
                wbPart.Workbook = new Workbook(new Sheets());
                // The stylesheet starts with the entries a workbook must have: one font, the two
                // reserved fills, one border and one cell format.
                wbPart.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(
                    new Fonts(new Font()),
                    new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }),
                              new Fill(new PatternFill { PatternType = PatternValues.Gray125 })),
                    new Borders(new Border()),
                    new CellFormats(new CellFormat()));

                new DocResultExcel(wbPart, cons, result, shView).Fill(withLog);

                wbPart.WorkbookStylesPart.Stylesheet.Save();
                wbPart.Workbook.Save();
            }
        }

        private partial class DocResultExcel
        {
            private readonly WorkbookPart _wbPart;
            private readonly List<DocStyle> _docStyles = new List<DocStyle>();
            private readonly ConsLight _cons;
            private readonly ConsCalcResult _result;
            private readonly ResultShortViewElement _shView;

            /// <summary> First row of the block being written (the row of its title). </summary>
            private int _rawNext;

            /// <summary> Rightmost column written so far. </summary>
            private string MaxColumn { get; set; } = "A";

            public DocResultExcel(WorkbookPart wbPart, ConsLight cons, ConsCalcResult result, ResultShortViewElement shView)
            {
                _wbPart = wbPart;
                _cons = cons;
                _result = result;
                _shView = shView;
                foreach (DocResultStyleEnum style in Enum.GetValues(typeof(DocResultStyleEnum)))
                {
                    var docStyle = new DocStyle((int)style);
                    GenerateFormats(docStyle);
                    _docStyles.Add(docStyle);
                }
            }

            /// <summary> Writes every block on one new sheet, a blank row between blocks. </summary>
            public void Fill(bool withLog)
            {
                var wstPart = GenarateWstPart();
                var shData = wstPart.Worksheet.GetFirstChild<SheetData>();

                int row = SheetHeaderFill(shData, 1) + 2;
                row = TitleFill(shData, row) + 2;
                row = ConsFill(shData, row) + 1;
                _rawNext = row;
                row = ResultFill(shData, row) + 2;
                if (withLog)
                {
                    _rawNext = row;
                    row = LogFill(shData, row);
                }

                wstPart.Worksheet.GetFirstChild<SheetDimension>().Reference = "A1:" + MaxColumn + row;
                wstPart.Worksheet.Save();
            }

            /// <summary> Letters of a column by its number from 1: 1 is A, 27 is AA. </summary>
            private static string GetColumnAddress(int column)
            {
                var address = string.Empty;
                for (; column > 0; column = (column - 1) / 26)
                    address = (char)('A' + (column - 1) % 26) + address;
                return address;
            }
        }
    }
}
