/*
 * A small window with a progress bar, a message label and a read-only log that a caller updates
 * while it does long work on the same thread. Each setter and each write calls
 * Application.DoEvents so the changes paint and clicks are handled between the caller's steps. The
 * Cancel button and a user close both hide the window and raise CancelProcedure. The close itself
 * is cancelled, so the form stays alive.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

namespace Common
{
	public class ProgressIndicator : System.Windows.Forms.Form
	{
		#region Variables
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.ProgressBar pbMain;
		private System.Windows.Forms.RichTextBox rtbMsgLog;
		#endregion
		#region Instance Variables/Properties
		/// <summary>
		/// Raised after the window is hidden; subscribers decide how to stop the work.
		/// </summary>
		public event EventHandler CancelProcedure;
		/// <summary>
		/// Gets or sets the current progress of the progress bar
		/// </summary>
		public int Progress
		{
			get{return pbMain.Value;}
			set
			{
				// Clamps to 0–100, e.g. 130 becomes 100 and -5 becomes 0. The bar keeps its
				// default range, and its Value throws outside it.
				int progress = value;
				
				if(progress < 0) progress = 0;
				if(progress > 100) progress = 100;
				
				pbMain.Value = progress;
				pbMain.Invalidate();
				
				Application.DoEvents();							
				Application.DoEvents();							
			}			
		}
		/// <summary>
		/// Gets or sets the Form Caption
		/// </summary>
		public string Caption
		{
			get{return this.Text; }
			set{this.Text = value;}
		}
		
		/// <summary>
		/// Gets or sets the Current Message.
		/// </summary>
		public string Message
		{
			get{return lblMessage.Text; }
			set
			{
				// A null value makes Trim throw.
				string sMessage = value;
				lblMessage.Text = sMessage.Trim();
				this.lblMessage.Invalidate();

				Application.DoEvents();							
				Application.DoEvents();							
			}
		}
		#endregion
		
		#region DBase Implementation
		public void write(string msg)
		{
			// Replaces the whole text each call, then moves the caret to the end so the latest
			// line scrolls into view.
			this.rtbMsgLog.Text += msg;
			this.rtbMsgLog.SelectionStart = this.rtbMsgLog.Text.Length;
			this.rtbMsgLog.ScrollToCaret();
			this.rtbMsgLog.Invalidate();
			Application.DoEvents();							
			Application.DoEvents();													
		}
		public void writeln(string msg)
		{
			StringBuilder sb = new StringBuilder(msg);	
			// Adds Environment.NewLine after the message.
			sb.AppendLine();
			this.write(sb.ToString());
		}		
		#endregion
		
		/// <summary>
		/// Only sets Visible, with no owner or modal behavior.
		/// </summary>
		public void Show(bool bShow)
		{
			this.Visible = bShow;
		}
		#region Constructors
		public ProgressIndicator()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion
		
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Cancel();
		}	

		private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Closes from code or from system shutdown pass through unchanged.
			if(e.CloseReason == CloseReason.UserClosing)
			{	//user is trying to close the window
				e.Cancel = true;	//dont allow the window to be closed...
				Cancel();
			}						
		}
		private void Cancel()
		{
			// Hiding before raising the event removes the window even if a handler blocks or
			// throws.
			this.Show(false);
			//Fire Cancel Event
			EventHandler eh = CancelProcedure;
			if(eh != null)  
				eh(this, new System.EventArgs()); 
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblMessage = new System.Windows.Forms.Label();
			this.pbMain = new System.Windows.Forms.ProgressBar();
			this.rtbMsgLog = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(372, 229);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.AutoSize = true;
			this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMessage.Location = new System.Drawing.Point(22, 19);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(84, 16);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = "Message...";
			// 
			// pbMain
			// 
			this.pbMain.Location = new System.Drawing.Point(12, 54);
			this.pbMain.Name = "pbMain";
			this.pbMain.Size = new System.Drawing.Size(435, 23);
			this.pbMain.TabIndex = 2;
			this.pbMain.Value = 50;
			// 
			// rtbMsgLog
			// 
			this.rtbMsgLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.rtbMsgLog.Location = new System.Drawing.Point(12, 83);
			this.rtbMsgLog.Name = "rtbMsgLog";
			this.rtbMsgLog.ReadOnly = true;
			this.rtbMsgLog.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.rtbMsgLog.Size = new System.Drawing.Size(435, 140);
			this.rtbMsgLog.TabIndex = 3;
			this.rtbMsgLog.Text = "";
			// 
			// ProgressIndicator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(459, 261);
			this.Controls.Add(this.rtbMsgLog);
			this.Controls.Add(this.pbMain);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "ProgressIndicator";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Progress...";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
