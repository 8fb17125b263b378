/*
 * Prints plain text. Write splits text into lines of at most LineSize characters and appends them
 * to a buffer. Print starts the document, and its PrintPage handler draws lines from the front of
 * the buffer, removing each one, and asks for another page while lines remain. Printing empties
 * the buffer, so text must be written again to print it again. PrintDialog shows the dialog on the
 * same printer settings object the document prints with.
 */
using System.Drawing.Printing;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;


namespace Video_Annotation_Tool
{
    public class TextPrinter
    {
        private PrintDocument printDocument = new PrintDocument();
		private PrintDialog printDialog = new PrintDialog();

		private List<string> PrintBuffer = new List<string>();

        public Font Font = new Font("Courier New", 10);
        public Color FontColor = Color.Black;

		public int LineSize = 80;

        public TextPrinter()
        {
			this.printDocument.DocumentName = "TextPrinter";

			this.printDocument.OriginAtMargins = true;
			this.printDocument.PrintPage += new PrintPageEventHandler(this.PrintPage);
			this.printDocument.DefaultPageSettings.Landscape = false;

			// Uses the first paper size the current printer reports.
			this.printDocument.DefaultPageSettings.PaperSize = this.printDocument.PrinterSettings.PaperSizes[0];
		}

		public void Print()
		{
			printDocument.Print();
		}

       
		public DialogResult PrintDialog()
        {
			printDialog.PrinterSettings = printDocument.PrinterSettings;
            return printDialog.ShowDialog();
        }


        public void Clear()
		{
			PrintBuffer.Clear();
		}


		public void Write(string sText)
		{
			foreach (string s in SplitText(sText, LineSize))
			{
				PrintBuffer.Add(s);
			}
		}

		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			SolidBrush fontBrush = new SolidBrush(FontColor);

			Graphics g = e.Graphics;
			float fontHeight = Font.GetHeight(g);
			// Counts only whole lines that fit the margin height, e.g. 900 / 15.5 gives 58.
			int MaxLines = (int)(e.MarginBounds.Height / fontHeight);

			// Y is measured from the top margin because OriginAtMargins is set.
			PointF reference = new PointF(0, 0);
			for (int i = 0; i < MaxLines; i++)
			{
				if (PrintBuffer.Count <= 0)
				{
					break;
				}

				reference.Y = i * fontHeight;

				g.DrawString(PrintBuffer[0], Font, fontBrush, reference);
				PrintBuffer.RemoveAt(0);
			}

			if (PrintBuffer.Count > 0)
			{
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
			} 
		}


        public List<string> SplitText(string sText, int maxLength)
        {
				List<string> sList = new List<string>();

				{
					string sBigLine = sText;
					
					// HACK -- forceably replace \r\n with \n 
					sBigLine = sBigLine.Replace("\r\n", "\n");

					// HACK -- forceably replace any remaining lone \r with \n
					sBigLine = sBigLine.Replace("\r", "\n");

					string[] sArr = sBigLine.Split('\n');

					foreach (string sLine in sArr)
					{
						string sLargeLine = sLine.Replace("\n", "");

						// Lines shorter than maxLength are kept as they are, untrimmed; a line of
						// exactly maxLength goes through the loop.
						if (sLargeLine.Length < maxLength)
						{
							sList.Add(sLargeLine);
							continue;
						}

						while (sLargeLine.Length > 0)
						{
							string sPrintString;

							if (sLargeLine.Length >= maxLength)
							{
								sPrintString = sLargeLine.Substring(0, maxLength);
								int cutLength = maxLength;

								// Breaks at the last space after index 0, and a chunk without one
								// is cut hard at maxLength. With maxLength 10, "hello world foo"
								// gives "hello", then the rest " world foo" trims to "world foo".
								if (sPrintString.LastIndexOf(' ') >= 1)
								{
									cutLength = sPrintString.LastIndexOf(' ');
									sPrintString = sPrintString.Substring(0, cutLength);
									sPrintString = sPrintString.Trim();
								}

								sLargeLine = sLargeLine.Substring(cutLength);
							}

							else
							{
								sPrintString = sLargeLine.Trim();
								sLargeLine = "";
							}

							sList.Add(sPrintString);
							// Drops the space left at the front after a break at a space.
							sLargeLine = sLargeLine.Trim();
						}
					}
				}

			return sList;

		}
    }
}
