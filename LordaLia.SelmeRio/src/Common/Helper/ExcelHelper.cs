/*
 * Adds fonts, fills and cell formats to the workbook stylesheet for one result-document style, and
 * records the indexes of the new cell formats in that style's CellIndexes list. The style id picks
 * a branch, and each branch appends a fixed set of fonts and formats. Font and format ids are
 * found by counting the stylesheet's entries before appending, so each new entry's index is that
 * count plus its offset in the batch. The LogResult branch appends nothing and reuses the Result
 * style's indexes, so Result must be generated first. Finally the Count attributes are updated to
 * match the new number of children.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Linq;

namespace LordaLia.SelmeRio.Common.Helper
{
    internal partial class ExcelHelper
    {
        #region результаты расчета ПВХ
        private partial class DocResultExcel
        {
            /// <summary>
            /// Changes the shared workbook stylesheet and appends to docStyle.CellIndexes. Each
            /// call adds new entries even if the same style was already generated, so a second call
            /// for one DocStyle adds a second set of formats and more indexes to its list.
            /// </summary>
            private void GenerateFormats(DocStyle docStyle)
            {
                // Assumes the workbook already has a styles part with Fonts and CellFormats
                // collections. This method adds to them but never creates them.
                var stylesheet = this._wbPart.WorkbookStylesPart.Stylesheet;
                // Both counts are read before anything is appended. A font added now gets index
                // fontCount plus its position in the batch. For example, with 2 fonts and 3
                // formats already present, a Title call adds fonts 2 and 3 and formats 3 and 4.
                var fontCount = (uint)stylesheet.Fonts.Count();
                var cellFormatCount = (uint)stylesheet.CellFormats.Count();

                // The stored numeric id is cast straight to the enum. An id that matches no case
                // appends nothing, though the Count attributes below are still rewritten.
                DocResultStyleEnum type = (DocResultStyleEnum)docStyle.DocStyleId;
                switch (type)
                {
                    // Adds one size-8 regular font and one cell format that uses it, so the list
                    // gains a single index.
                    case DocResultStyleEnum.Default:
                        {
                            // Appended as the only new font, so it lands at index fontCount, the
                            // id the cell format below uses.
                            stylesheet.Fonts.Append(new Font(
                                new FontName() { Val = "Calibri" },
                                new FontCharSet() { Val = 204 },
                                new FontFamilyNumbering() { Val = 2 },
                                new Color() { Rgb = HexBinaryValue.FromString("00000000") },
                                new FontSize() { Val = 8 }
                            ));

                            // The alignment and protection children are written into the format
                            // itself. The Apply flags below tell the spreadsheet application to
                            // use these settings instead of the base style's.
                            stylesheet.CellFormats.Append(new CellFormat(
                                new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Center },
                                new Protection() { Locked = true, Hidden = false }
                            )
                            {
                                // Every left-aligned format in this method uses built-in number
                                // format 49. Only the two centred formats in the Result branch use
                                // format 2.
                                NumberFormatId = 49,
                                FontId = fontCount,
                                FillId = 0,
                                BorderId = 0,
                                FormatId = 0,
                                ApplyFont = true,
                                ApplyBorder = true,
                                ApplyAlignment = true,
                                ApplyProtection = true
                            });

                            // Records the index the new format took in CellFormats, which is the
                            // count read before the append.
                            docStyle.CellIndexes.Add(cellFormatCount);
                        }
                        break;
                    // Adds two fonts, bold 13 and regular 9, each used by one format. Format order
                    // follows font order, so the bold format comes first.
                    case DocResultStyleEnum.Title:
                        {
                            // Appended in one call, so the bold font gets index fontCount and the
                            // regular font gets fontCount + 1.
                            stylesheet.Fonts.Append(
                                new Font(
                                    new FontName() { Val = "Calibri" },
                                    new FontCharSet() { Val = 204 },
                                    new FontFamilyNumbering() { Val = 2 },
                                    new Bold() { Val = true },
                                    new Color() { Rgb = HexBinaryValue.FromString("00000000") },
                                    new FontSize() { Val = 13 }
                                ),
                                new Font(
                                    new FontName() { Val = "Calibri" },
                                    new FontCharSet() { Val = 204 },
                                    new FontFamilyNumbering() { Val = 2 },
                                    new Color() { Rgb = HexBinaryValue.FromString("00000000") },
                                    new FontSize() { Val = 9 }
                                )
                            );

                            stylesheet.CellFormats.Append(
                                new CellFormat(
                                    new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Center },
                                    new Protection() { Locked = true, Hidden = false }
                                )
                                {
                                    // This first format pairs with the bold 13 font at fontCount.
                                    NumberFormatId = 49,
                                    FontId = fontCount,
                                    FillId = 0,
                                    BorderId = 0,
                                    FormatId = 0,
                                    ApplyFont = true,
                                    ApplyBorder = true,
                                    ApplyAlignment = true,
                                    ApplyProtection = true
                                },
                                new CellFormat(
                                    new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Center },
                                    new Protection() { Locked = true, Hidden = false }
                                )
                                {
                                    // The second format uses the regular 9 font. Unlike the first,
                                    // it leaves ApplyBorder false.
                                    NumberFormatId = 49,
                                    FontId = fontCount + 1,
                                    FillId = 0,
                                    BorderId = 0,
                                    FormatId = 0,
                                    ApplyFont = true,
                                    ApplyBorder = false,
                                    ApplyAlignment = true,
                                    ApplyProtection = true
                                }
                            );

                            // The indexes are added in the same order the formats were appended:
                            // bold format first, regular second.
                            docStyle.CellIndexes.Add(cellFormatCount);
                            docStyle.CellIndexes.Add(cellFormatCount + 1);
                        }
                        break;
                    // Same shape as Title: one bold font and one regular font, both size 11, each
                    // with one format. The second format again leaves ApplyBorder false.
                    case DocResultStyleEnum.Cons:
                        {
                            // Bold 11 goes to index fontCount and regular 11 to fontCount + 1.
                            stylesheet.Fonts.Append(
                                new Font(
                                    new FontName() { Val = "Calibri" },
                                    new FontCharSet() { Val = 204 },
                                    new FontFamilyNumbering() { Val = 2 },
                                    new Bold() { Val = true },
                                    new Color() { Rgb = HexBinaryValue.FromString("00000000") },
                                    new FontSize() { Val = 11 }
                                ),
                                new Font(
                                    new FontName() { Val = "Calibri" },
                                    new FontCharSet() { Val = 204 },
                                    new FontFamilyNumbering() { Val = 2 },
                                    new Color() { Rgb = HexBinaryValue.FromString("00000000") },
                                    new FontSize() { Val = 11 }
                                )
                            );

                            stylesheet.CellFormats.Append(
                                new CellFormat(
                                    new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Center },
                                    new Protection() { Locked = true, Hidden = false }
                                )
                                {
                                    // Pairs with the bold 11 font.
                                    NumberFormatId = 49,
                                    FontId = fontCount,
                                    FillId = 0,
                                    BorderId = 0,
                                    FormatId = 0,
                                    ApplyFont = true,
                                    ApplyBorder = true,
                                    ApplyAlignment = true,
                                    ApplyProtection = true
                                },
                                new CellFormat(
                                    new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Center },
                                    new Protection() { Locked = true, Hidden = false }
                                )
                                {
                                    // Pairs with the regular 11 font.
                                    NumberFormatId = 49,
                                    FontId = fontCount + 1,
                                    FillId = 0,
                                    BorderId = 0,
                                    FormatId = 0,
                                    ApplyFont = true,
                                    ApplyBorder = false,
                                    ApplyAlignment = true,
                                    ApplyProtection = true
                                }
                            );

                            // Adds two indexes in append order, so position 0 in the list is the
                            // bold format and position 1 the regular one.
                            docStyle.CellIndexes.Add(cellFormatCount);
                            docStyle.CellIndexes.Add(cellFormatCount + 1);
                        }
                        break;
                    // The richest set: three fonts, one new fill and five formats. Only the first
                    // format uses the new fill.
                    case DocResultStyleEnum.Result:
                        {
                            // Read before the fill is appended, so the new fill's index equals
                            // this count. This line assumes the Fills collection exists, even
                            // though the recount at the end checks it for null.
                            var fillCount = (uint)stylesheet.Fills.Count();

                            // Adds bold 13 at fontCount, bold 11 at fontCount + 1 and regular 11
                            // at fontCount + 2.
                            stylesheet.Fonts.Append(
                                new Font(
                                    new FontName() { Val = "Calibri" },
                                    new FontCharSet() { Val = 204 },
                                    new FontFamilyNumbering() { Val = 2 },
                                    new Bold() { Val = true },
                                    new Color() { Rgb = HexBinaryValue.FromString("00000000") },
                                    new FontSize() { Val = 13 }
                                ),
                                new Font(
                                    new FontName() { Val = "Calibri" },
                                    new FontCharSet() { Val = 204 },
                                    new FontFamilyNumbering() { Val = 2 },
                                    new Bold() { Val = true },
                                    new Color() { Rgb = HexBinaryValue.FromString("00000000") },
                                    new FontSize() { Val = 11 }
                                ),
                                new Font(
                                    new FontName() { Val = "Calibri" },
                                    new FontCharSet() { Val = 204 },
                                    new FontFamilyNumbering() { Val = 2 },
                                    new Color() { Rgb = HexBinaryValue.FromString("00000000") },
                                    new FontSize() { Val = 11 }
                                )
                            );

                            // A solid pattern fill with set foreground and background colours. It
                            // is the only fill this method adds.
                            stylesheet.Fills.Append(
                                new Fill(
                                    new PatternFill(new ForegroundColor() { Rgb = HexBinaryValue.FromString("00E6E6FF") }, new BackgroundColor() { Rgb = HexBinaryValue.FromString("00CCFFFF") }) { PatternType = PatternValues.Solid }
                                )
                            );

                            // The five formats are appended in one call and take indexes
                            // cellFormatCount through cellFormatCount + 4, in the order listed.
                            stylesheet.CellFormats.Append(
                                new CellFormat(
                                    new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Center },
                                    new Protection() { Locked = true, Hidden = false }
                                )
                                {
                                    // Format 0 of this batch: bold 13 font on the new fill at
                                    // fillCount, with ApplyFill set so the shading is used.
                                    NumberFormatId = 49,
                                    FontId = fontCount,
                                    FillId = fillCount,
                                    BorderId = 0,
                                    FormatId = 0,
                                    ApplyFont = true,
                                    ApplyBorder = true,
                                    ApplyAlignment = true,
                                    ApplyProtection = true,
                                    ApplyFill = true
                                },
                                new CellFormat(
                                    new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Center },
                                    new Protection() { Locked = true, Hidden = false }
                                )
                                {
                                    // Format 1: bold 11, left-aligned, on fill 0 (the stylesheet's
                                    // first fill). ApplyFill is set here too, but it points at
                                    // fill 0, not the new one.
                                    NumberFormatId = 49,
                                    FontId = fontCount + 1,
                                    FillId = 0,
                                    BorderId = 0,
                                    FormatId = 0,
                                    ApplyFont = true,
                                    ApplyBorder = true,
                                    ApplyAlignment = true,
                                    ApplyProtection = true,
                                    ApplyFill = true
                                },
                                new CellFormat(
                                    new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Center },
                                    new Protection() { Locked = true, Hidden = false }
                                )
                                {
                                    // Format 2: regular 11, left-aligned, fill 0.
                                    NumberFormatId = 49,
                                    FontId = fontCount + 2,
                                    FillId = 0,
                                    BorderId = 0,
                                    FormatId = 0,
                                    ApplyFont = true,
                                    ApplyBorder = true,
                                    ApplyAlignment = true,
                                    ApplyProtection = true,
                                    ApplyFill = true
                                },
                                new CellFormat(
                                    new Alignment() { Horizontal = HorizontalAlignmentValues.Center, Vertical = VerticalAlignmentValues.Center },
                                    new Protection() { Locked = true, Hidden = false }
                                )
                                {
                                    // Format 3: regular 11, centred, using built-in number format
                                    // 2 instead of 49.
                                    NumberFormatId = 2,
                                    FontId = fontCount + 2,
                                    FillId = 0,
                                    BorderId = 0,
                                    FormatId = 0,
                                    ApplyFont = true,
                                    ApplyBorder = true,
                                    ApplyAlignment = true,
                                    ApplyProtection = true,
                                    ApplyFill = true
                                },
                                new CellFormat(
                                    new Alignment() { Horizontal = HorizontalAlignmentValues.Center, Vertical = VerticalAlignmentValues.Center },
                                    new Protection() { Locked = true, Hidden = false }
                                )
                                {
                                    // Format 4: bold 11, centred, number format 2. It is the bold
                                    // counterpart of format 3.
                                    NumberFormatId = 2,
                                    FontId = fontCount + 1,
                                    FillId = 0,
                                    BorderId = 0,
                                    FormatId = 0,
                                    ApplyFont = true,
                                    ApplyBorder = true,
                                    ApplyAlignment = true,
                                    ApplyProtection = true,
                                    ApplyFill = true
                                }
                            );

                            // Five indexes are added in append order. With 10 formats present
                            // beforehand, the list gains 10, 11, 12, 13 and 14.
                            docStyle.CellIndexes.Add(cellFormatCount);
                            docStyle.CellIndexes.Add(cellFormatCount + 1);
                            docStyle.CellIndexes.Add(cellFormatCount + 2);
                            docStyle.CellIndexes.Add(cellFormatCount + 3);
                            docStyle.CellIndexes.Add(cellFormatCount + 4);
                        }
                        break;
                    // Appends no stylesheet entries and shares the Result style's format indexes.
                    // Both styles then point at the same cell formats.
                    case DocResultStyleEnum.LogResult:
                        {
                            // Takes the first entry in _docStyles with the Result id. If there is
                            // none, FirstOrDefault returns null. If that entry has not been
                            // generated yet, its CellIndexes list is still empty, so Result must
                            // be processed before LogResult.
                            var logResultStyle = this._docStyles.FirstOrDefault(item => item.DocStyleId == (uint)DocResultStyleEnum.Result);
                            // Copies the Result indexes in the same order, so LogResult position n
                            // means the same format as Result position n.
                            docStyle.CellIndexes.AddRange(logResultStyle.CellIndexes);
                        }
                        break;
                }

                // Count is an attribute separate from the child elements. After appending, it must
                // be set to the real number of children so the written stylesheet agrees with its
                // contents.
                if (stylesheet.Fills != null)
                    stylesheet.Fills.Count = (uint)stylesheet.Fills.Count();
                // Fonts and CellFormats are recounted without a null check, unlike Fills. This
                // follows the assumption made at the top of the method that both collections
                // exist.
                stylesheet.Fonts.Count = (uint)stylesheet.Fonts.Count();
                // Recounted after every call, including LogResult and unknown ids, where nothing
                // was appended.
                stylesheet.CellFormats.Count = (uint)stylesheet.CellFormats.Count();
            }
        }
        #endregion
    }
}
