/*
 * Shows print progress: callers set Max, then update CurrentFile and CurrentValue, whose setters
 * pump the message loop so the display and Cancel button respond; callers poll Cancelled to stop.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace ChartViewerNET
{
	public partial class PrintingProgress : Form
	{
		public PrintingProgress()
		{
			InitializeComponent();

			lblCurrentFile.Text = "";
		}

		//
		//		properties
		//
		public string CurrentFile
		{
			get { return lblCurrentFile.Text; }
			set
			{
				string txt = value;

				// Keeps only the part after the last backslash, so "C:\S\a.ltc" shows as "a.ltc".
				txt = txt.Substring(txt.LastIndexOf('\\') + 1);

				lblCurrentFile.Text = txt;
				
				Application.DoEvents();
			}
		}//CurrentFile

		public int Max
		{
			get	{	return progressBar1.Maximum;	}
			set	{	progressBar1.Maximum = value;	}
		}

		public int CurrentValue
		{
			get	{	return progressBar1.Value;	}
			set
			{
				progressBar1.Value = value;

				Application.DoEvents();
			}
		}//CurrentValue

		public bool Cancelled;

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Cancelled = true;

			btnCancel.Enabled = false;

			Application.DoEvents();
		}//btnCancel_Click
      
       
     
    }//class
}
