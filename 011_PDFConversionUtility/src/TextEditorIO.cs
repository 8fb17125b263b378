using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace PDFConversionUtility
{
    /// <summary>Lines of text that replace a token, one paragraph line each.</summary>
    public class Listing
    {
        public string Text = "";
    }

    /// <summary>
    /// Edits a .docx template hidden, in memory: its &lt;&lt;tokens&gt;&gt; are replaced by text, listings or
    /// pictures, and the result is saved as PDF (through PDFsharp; fonts from the DejaVu family).
    /// </summary>
    public class TextEditorIO
    {
        static readonly XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        XDocument document;
        // Page size and margin in points; from the template's section properties.
        double pageWidth, pageHeight, margin;

        /// <summary>The document is edited hidden (the only way here).</summary>
        public TextEditorIO(bool hidden)
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new DejaVuFonts();
        }

        public void OpenDocument(string fileName)
        {
            using (ZipArchive zip = ZipFile.OpenRead(fileName))
            using (Stream s = zip.GetEntry("word/document.xml").Open())
                document = XDocument.Load(s);
            XElement size = document.Descendants(w + "pgSz").FirstOrDefault();
            XElement margins = document.Descendants(w + "pgMar").FirstOrDefault();
            pageWidth = size == null ? 612 : (double)size.Attribute(w + "w") / 20;
            pageHeight = size == null ? 792 : (double)size.Attribute(w + "h") / 20;
            margin = margins == null ? 72 : (double)margins.Attribute(w + "left") / 20;
        }

        public bool IsDocumentOpen() { return document != null; }

        public void CloseDocument() { document = null; }

        /// <summary>Landscape with half-inch margins, for the chart pictures.</summary>
        public void SetChartPageFormat()
        {
            double width = Math.Max(pageWidth, pageHeight), height = Math.Min(pageWidth, pageHeight);
            pageWidth = width;
            pageHeight = height;
            margin = 36;
        }

        public void ReplaceText(string token, string text)
        {
            foreach (XElement t in document.Descendants(w + "t").Where(t => t.Value.Contains(token)).ToList())
                t.Value = t.Value.Replace(token, text);
        }

        /// <summary>The token's text is replaced by the listing's lines, with line breaks between them.</summary>
        public void ReplaceText(string token, Listing listing)
        {
            foreach (XElement t in document.Descendants(w + "t").Where(t => t.Value.Contains(token)).ToList())
            {
                int at = t.Value.IndexOf(token);
                string[] lines = (t.Value.Substring(0, at) + listing.Text.Replace("\r\n", "\n").TrimEnd('\n') + t.Value.Substring(at + token.Length)).Split('\n');
                t.ReplaceWith(lines.SelectMany((line, i) => i == 0 ? new[] { Text(line) } : new[] { new XElement(w + "br"), Text(line) }));
            }
        }

        /// <summary>The token is replaced by a copy of the picture (kept with its run until the PDF is saved).</summary>
        public void ReplaceText(string token, Bitmap picture)
        {
            foreach (XElement t in document.Descendants(w + "t").Where(t => t.Value.Contains(token)).ToList())
            {
                int at = t.Value.IndexOf(token);
                var drawing = new XElement(w + "drawing");
                var png = new MemoryStream();
                picture.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                drawing.AddAnnotation(png);
                t.ReplaceWith(Text(t.Value.Substring(0, at)), drawing, Text(t.Value.Substring(at + token.Length)));
            }
        }

        static XElement Text(string s) { return new XElement(w + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), s); }

        /// <summary>
        /// Lays the paragraphs out top to bottom: text in the first run's font (w:rFonts, w:sz, w:b), wrapped
        /// at spaces; pictures scaled to the text width (or the page height); a new page when one is full.
        /// </summary>
        public void SaveDocumentPDF(string fileName)
        {
            var pdf = new PdfDocument();
            XGraphics g = null;
            double y = 0, width = pageWidth - 2 * margin, bottom = pageHeight - margin;
            Action newPage = () =>
            {
                g?.Dispose();
                PdfPage page = pdf.AddPage();
                page.Width = XUnit.FromPoint(pageWidth);
                page.Height = XUnit.FromPoint(pageHeight);
                g = XGraphics.FromPdfPage(page);
                y = margin;
            };
            newPage();
            foreach (XElement p in document.Descendants(w + "p"))
            {
                XElement props = p.Descendants(w + "rPr").FirstOrDefault();
                string family = (string)props?.Element(w + "rFonts")?.Attribute(w + "ascii") ?? "Arial";
                double size = ((double?)props?.Element(w + "sz")?.Attribute(w + "val") ?? 22) / 2;
                var font = new XFont(family, size, props?.Element(w + "b") != null ? XFontStyleEx.Bold : XFontStyleEx.Regular);
                double lineHeight = font.GetHeight();
                string line = "";
                Action<string> flush = text =>
                {
                    foreach (string wrapped in Wrap(g, text, font, width))
                    {
                        if (y + lineHeight > bottom) newPage();
                        g.DrawString(wrapped, font, XBrushes.Black, margin, y, XStringFormats.TopLeft);
                        y += lineHeight;
                    }
                };
                foreach (XElement e in p.Descendants())
                {
                    if (e.Name == w + "t") line += e.Value;
                    else if (e.Name == w + "tab") line += "    ";
                    else if (e.Name == w + "br") { flush(line); line = ""; }
                    else if (e.Name == w + "drawing" && e.Annotation<MemoryStream>() != null)
                    {
                        if (line.Length > 0) flush(line);
                        line = "";
                        using (XImage image = XImage.FromStream(new MemoryStream(e.Annotation<MemoryStream>().ToArray())))
                        {
                            double scale = Math.Min(width / image.PixelWidth, (bottom - margin) / image.PixelHeight);
                            if (y + image.PixelHeight * scale > bottom) newPage();
                            g.DrawImage(image, margin, y, image.PixelWidth * scale, image.PixelHeight * scale);
                            y += image.PixelHeight * scale;
                        }
                    }
                }
                flush(line);
            }
            g.Dispose();
            pdf.Save(fileName);
        }

        static List<string> Wrap(XGraphics g, string text, XFont font, double width)
        {
            var lines = new List<string> { "" };
            foreach (string word in text.Split(' '))
            {
                string joined = lines[lines.Count - 1].Length == 0 ? word : lines[lines.Count - 1] + " " + word;
                if (g.MeasureString(joined, font).Width <= width || lines[lines.Count - 1].Length == 0) lines[lines.Count - 1] = joined;
                else lines.Add(word);
            }
            return lines;
        }

        /// <summary>Fonts for PDFsharp: DejaVu Sans Mono for Courier and other fixed-width names, else DejaVu Sans.</summary>
        class DejaVuFonts : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                bool mono = familyName.IndexOf("Courier", StringComparison.OrdinalIgnoreCase) >= 0 || familyName.IndexOf("Mono", StringComparison.OrdinalIgnoreCase) >= 0;
                return new FontResolverInfo((mono ? "DejaVuSansMono" : "DejaVuSans") + (bold ? "-Bold" : ""));
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/" + faceName + ".ttf");
            }
        }
    }
}
