// Stands in for Aspose.Words (License, Document), which cannot be had (paid licence). Written from the
// callers (009 PrintingModule.PrintWordFile, 011's start): a licence is read from the named file; a
// document's text is read (.docx: the paragraphs of word/document.xml; .rtf: through a RichTextBox) and
// printed as plain text through PrintDocument. Formatting, pictures and the old binary .doc are not read.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Aspose.Words
{
    public class License
    {
        static byte[] licence;

        /// <summary>
        /// Reads the licence from the named file (relative to the current folder). With no such file
        /// the copy stays unlicensed; the callers check and catch nothing and go on using documents.
        /// </summary>
        public void SetLicense(string licenseName)
        {
            if (File.Exists(licenseName))
                licence = File.ReadAllBytes(licenseName);
        }
    }

    public class Document
    {
        readonly List<string> paragraphs = new List<string>();
        readonly string name;

        public Document(string fileName)
        {
            name = Path.GetFileName(fileName);
            switch (Path.GetExtension(fileName).ToUpperInvariant())
            {
                case ".DOCX":
                    using (ZipArchive zip = ZipFile.OpenRead(fileName))
                    using (Stream s = zip.GetEntry("word/document.xml").Open())
                    {
                        XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
                        foreach (XElement p in XDocument.Load(s).Descendants(w + "p"))
                            paragraphs.Add(string.Concat(p.Descendants().Select(e =>
                                e.Name == w + "t" ? e.Value : e.Name == w + "tab" ? "\t" : e.Name == w + "br" ? "\n" : "")));
                    }
                    break;
                case ".RTF":
                    using (var box = new RichTextBox())
                    {
                        box.Rtf = File.ReadAllText(fileName);
                        paragraphs.AddRange(box.Text.Split('\n'));
                    }
                    break;
                default:
                    throw new NotSupportedException("Unsupported document format: " + fileName);
            }
        }

        /// <summary>Prints the text to the default printer, paragraph by paragraph, wrapped at the margins.</summary>
        public void Print()
        {
            int next = 0;
            using (var font = new Font("Times New Roman", 12))
            using (var doc = new PrintDocument { DocumentName = name, PrintController = new StandardPrintController() })
            {
                doc.PrintPage += (s, e) =>
                {
                    float y = e.MarginBounds.Top;
                    float h = e.Graphics.MeasureString("X", font).Height * 1.2f;
                    for (; next < paragraphs.Count; next++)
                    {
                        // Broken into lines at spaces and drawn line by line (Mono's printing misplaces
                        // text drawn into a layout rectangle).
                        var lines = new List<string> { "" };
                        foreach (string word in paragraphs[next].Split(' '))
                        {
                            string joined = lines[lines.Count - 1].Length == 0 ? word : lines[lines.Count - 1] + " " + word;
                            if (e.Graphics.MeasureString(joined, font).Width <= e.MarginBounds.Width || lines[lines.Count - 1].Length == 0) lines[lines.Count - 1] = joined;
                            else lines.Add(word);
                        }
                        if (y + h * lines.Count > e.MarginBounds.Bottom && y > e.MarginBounds.Top) break;
                        foreach (string line in lines)
                        {
                            // Mono's printing places text in points (1/72 inch), the margins are in hundredths.
                            float k = Type.GetType("Mono.Runtime") != null ? 0.72f : 1;
                            e.Graphics.DrawString(line, font, Brushes.Black, e.MarginBounds.Left * k, y * k);
                            y += h;
                        }
                    }
                    e.HasMorePages = next < paragraphs.Count;
                };
                doc.Print();
            }
        }
    }
}
