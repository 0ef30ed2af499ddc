// Stand-in for Microsoft.Reporting.WinForms.LocalReport and the types its callers use (written from the
// callers in View/Report/DocResultReportHelper.cs): the embedded report definition (.rdlc) is read for the
// parameters and data sets it declares, not laid out; Render writes the parameter values and then each declared
// data source's rows, one line per row, as a plain PDF, RTF (WORD), WordprocessingML (WORDOPENXML) or PNG (IMAGE) file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public sealed class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new List<string> { value };
        }

        public string Name { get; }

        public List<string> Values { get; }
    }

    public sealed class ReportDataSource
    {
        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public sealed class Warning
    {
        public Warning(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public sealed class LocalReport : IDisposable
    {
        private readonly List<ReportParameter> _parameters = new List<ReportParameter>();

        private XDocument _definition;

        /// <summary>Manifest resource name of the report definition, looked up in the loaded assemblies.</summary>
        public string ReportEmbeddedResource { get; set; }

        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        private XDocument Definition
        {
            get
            {
                if (_definition != null) return _definition;
                var stream = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                    .Select(a => a.GetManifestResourceStream(ReportEmbeddedResource ?? string.Empty)).FirstOrDefault(s => s != null);
                if (stream == null)
                    throw new InvalidOperationException("The report definition '" + ReportEmbeddedResource + "' has not been specified or is not embedded.");
                using (stream) _definition = XDocument.Load(stream);
                return _definition;
            }
        }

        private IEnumerable<string> Declared(string element) =>
            Definition.Descendants().Where(e => e.Name.LocalName == element).Select(e => (string)e.Attribute("Name"));

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            var declared = Declared("ReportParameter").ToList();
            foreach (var p in parameters)
            {
                if (!declared.Contains(p.Name))
                    throw new ArgumentException("The report parameter '" + p.Name + "' is not declared in the report definition.");
                _parameters.RemoveAll(q => q.Name == p.Name);
                _parameters.Add(p);
            }
        }

        /// <summary>The report as text lines: the parameters' values, then each data source's rows.</summary>
        public IList<string> GetTextLines()
        {
            var lines = new List<string>();
            lines.AddRange(_parameters.Select(p => string.Join(", ", p.Values)));
            var dataSets = Declared("DataSet").ToList();
            foreach (var source in DataSources.Where(d => dataSets.Contains(d.Name)))
            {
                lines.Add(string.Empty);
                lines.Add(source.Name);
                if (!(source.Value is IEnumerable rows)) continue;
                foreach (var row in rows)
                {
                    var values = TypeDescriptor.GetProperties(row).Cast<PropertyDescriptor>()
                        .Select(p => p.GetValue(row)?.ToString()).Where(v => !string.IsNullOrEmpty(v));
                    lines.Add(string.Join("\t", values));
                }
            }
            return lines;
        }

        /// <summary>
        /// deviceInfo is ignored here, while ReportViewer reads rendering settings such as page
        /// size, margins and image output format from it. The bytes hold only the parameter values
        /// and the rows of each declared data set as plain lines, with none of the report's layout.
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding,
            out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            encoding = null;
            streams = new string[0];
            warnings = new Warning[0];
            var lines = GetTextLines();
            switch ((format ?? string.Empty).ToUpperInvariant())
            {
                case "PDF":
                    mimeType = "application/pdf";
                    fileNameExtension = "pdf";
                    return PlainDocuments.Pdf(lines);
                // Here WORD gives RTF text under a .doc extension and the msword MIME type,
                // whereas ReportViewer renders a Word 97-2003 binary document for it.
                case "WORD":
                    mimeType = "application/msword";
                    fileNameExtension = "doc";
                    return PlainDocuments.Rtf(lines);
                case "WORDOPENXML":
                    mimeType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                    fileNameExtension = "docx";
                    return PlainDocuments.Docx(lines);
                // ReportViewer renders IMAGE as TIFF (image/TIFF) unless deviceInfo asks for
                // another format; this stub always returns a single PNG.
                case "IMAGE":
                    mimeType = "image/png";
                    fileNameExtension = "png";
                    return PlainDocuments.Png(lines);
                default:
                    throw new NotSupportedException("Report format not supported: " + format);
            }
        }

        /// <summary>
        /// Releases nothing here, unlike ReportViewer's LocalReport, which frees its report
        /// processing resources on Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }

    internal static class PlainDocuments
    {
        private const int LinesPerPage = 60;

        public static byte[] Pdf(IList<string> lines)
        {
            var pages = Enumerable.Range(0, Math.Max(1, (lines.Count + LinesPerPage - 1) / LinesPerPage))
                .Select(i => lines.Skip(i * LinesPerPage).Take(LinesPerPage).ToList()).ToList();
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            foreach (var page in pages)
            {
                var content = new StringBuilder("BT /F1 9 Tf 40 800 Td 12 TL\n");
                foreach (var line in page)
                {
                    content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\t", "    ")).Append(") '\n");
                }
                content.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count + 2) + " 0 R >>");
                objects.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream");
            }

            var enc = Encoding.GetEncoding(1252);
            using (var ms = new MemoryStream())
            {
                void Write(string s) { var b = enc.GetBytes(s); ms.Write(b, 0, b.Length); }
                Write("%PDF-1.4\n");
                var offsets = new List<long>();
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(ms.Position);
                    Write((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
                }
                long xref = ms.Position;
                Write("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
                foreach (var o in offsets) Write(o.ToString("D10") + " 00000 n \n");
                Write("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                return ms.ToArray();
            }
        }

        public static byte[] Rtf(IList<string> lines)
        {
            var sb = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\fs18 ");
            foreach (var line in lines)
            {
                foreach (var c in line)
                {
                    if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                    else if (c == '\t') sb.Append(@"\tab ");
                    else if (c > 127) sb.Append(@"\u").Append((int)c).Append('?');
                    else sb.Append(c);
                }
                sb.Append(@"\par ");
            }
            sb.Append('}');
            return Encoding.ASCII.GetBytes(sb.ToString());
        }

        public static byte[] Docx(IList<string> lines)
        {
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    void Add(string name, string text)
                    {
                        using (var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false))) w.Write(text);
                    }
                    Add("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
                    Add("_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
                    var body = string.Concat(lines.Select(l => "<w:p><w:r><w:t xml:space=\"preserve\">" + SecurityElement.Escape(l.Replace("\t", "    ")) + "</w:t></w:r></w:p>"));
                    Add("word/document.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>" + body + "</w:body></w:document>");
                }
                return ms.ToArray();
            }
        }

        public static byte[] Png(IList<string> lines)
        {
            using (var font = new Font(FontFamily.GenericSansSerif, 9f))
            using (var bmp = new Bitmap(827, Math.Max(1, lines.Count) * 16 + 80))
            using (var g = Graphics.FromImage(bmp))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.White);
                for (int i = 0; i < lines.Count; i++)
                {
                    g.DrawString(lines[i].Replace("\t", "    "), font, Brushes.Black, 40, 40 + i * 16);
                }
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
