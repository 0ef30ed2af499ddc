using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UglyToad.PdfPig;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// Shows one of the shipped PDF documents (help, licence, privacy policy) under its title: the
    /// text of its pages, read with PdfPig.
    /// </summary>
    public class fPdfView : Form
    {
        public fPdfView(string path, string title)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(800, 600);

            string text;
            using (var doc = PdfDocument.Open(path))
                text = string.Join("\r\n\r\n", doc.GetPages().Select(p => p.Text));
            Controls.Add(new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill,
                Text = text
            });
        }
    }
}
