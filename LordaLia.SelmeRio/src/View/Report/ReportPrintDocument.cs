using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using Microsoft.Reporting.WinForms;

namespace LordaLia.SelmeRio.View.Report
{
    /// <summary>
    /// Prints a local report on the given printer: the report is rendered as one image and printed
    /// page by page, each page taking the next slice that fits its printable area.
    /// </summary>
    internal sealed class ReportPrintDocument : PrintDocument
    {
        private readonly Image _image;
        private int _top;

        public ReportPrintDocument(LocalReport report, PrinterSettings printerSettings)
        {
            PrinterSettings = printerSettings;
            var bytes = report.Render("IMAGE", null, out _, out _, out _, out _, out _);
            _image = Image.FromStream(new MemoryStream(bytes));
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            _top = 0;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            var area = e.MarginBounds;
            // The image keeps its proportions at the printable width.
            float scale = (float)area.Width / _image.Width;
            int sliceHeight = Math.Min(_image.Height - _top, (int)(area.Height / scale));
            var source = new Rectangle(0, _top, _image.Width, sliceHeight);
            var target = new Rectangle(area.Left, area.Top, area.Width, (int)(sliceHeight * scale));
            e.Graphics.DrawImage(_image, target, source, GraphicsUnit.Pixel);
            _top += sliceHeight;
            e.HasMorePages = _top < _image.Height;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _image.Dispose();
            base.Dispose(disposing);
        }
    }
}
