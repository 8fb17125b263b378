using System;
using System.Windows.Forms;
using System.Drawing;

namespace Lorronix.DetailsTXT
{
    /// <summary>
    /// Picture box zoomed to fit, spanning a caller-given number of rows; its value is an image
    /// path.
    /// </summary>
    public class CDetailsImage : System.Windows.Forms.PictureBox
    {
        private int   m_nLineNumber;    // line number on the answer sheet
        private int   m_nLineSpacing;   // line width in pixels
        private string m_csFieldLabel;   // describes the field contents, displayed next to the field. i.e. name, grade, reference number
        private string m_csFieldVarName;   // name of the merge field, e.g. SCHOOL_NAME
        private string m_csFieldValue;     // the value to set into the field
        private string m_csFieldType;      // the type of field: CFieldType
        private int   m_nLinesUsed;     // how many lines the control consumes
        private bool  m_bTrack;         // set to true to track this field on the printed answer

        // The class constructor 
        public CDetailsImage(   TabPage tabPage,
                                int       nLineNumber,
                                int       nLineSpacing,
                                int       nLinesUsed,
                                string    csFieldLabel,
                                string    csFieldType,
                                string    csVarName,
                                string    csImageFile,
                                bool      bTrack      )
        {
            // control null string passed
            csFieldLabel = ( csFieldLabel == null) ? "" : csFieldLabel;
            csFieldType = ( csFieldType == null ) ? "" : csFieldType;
            csVarName = ( csVarName == null ) ? "" : csVarName;
            // A null path becomes empty, so SetImageFile below can trim it without throwing.
            csImageFile = ( csImageFile == null ) ? "" : csImageFile;

            // Set the static label strings
            this.Text = m_csFieldLabel = csFieldLabel;

            // Record the current settings
            m_nLineNumber = nLineNumber;
            m_nLineSpacing = nLineSpacing;
            m_csFieldLabel = csFieldLabel;
            m_csFieldVarName = csVarName;
            m_csFieldValue = csImageFile;
            m_csFieldType = csFieldType;
            m_nLinesUsed = nLinesUsed;
            m_bTrack = bTrack;

            // add the control into the list so the calling procedure can handle owner drawing
            tabPage.Controls.Add( this );

            // Set the size and position of the control
            this.Margin = new System.Windows.Forms.Padding( 2 );
            this.Padding = new System.Windows.Forms.Padding( 1 );
            this.BorderStyle = BorderStyle.Fixed3D;
            // Zoom keeps the image's aspect ratio inside the box.
            this.SizeMode = PictureBoxSizeMode.Zoom;
            CalculateSizeAndPosition();

            // load the image
            SetImageFile( m_csFieldValue );
        }

        // The destructor
        ~CDetailsImage()
        {
        }

        // get track
        public bool          GetTrack()
        {
            return m_bTrack;
        }

        // set track
        public void          SetTrack(bool bTrack)
        {
            m_bTrack = bTrack;
        }

        // return the image file path
        public string        GetImageFile()
        {
            return m_csFieldValue;
        }

        // set the image file path and load the image
        public bool          SetImageFile(string sFName)
        {
            // Blank or whitespace-only paths return false and keep the previous path and image.
            sFName = sFName.Trim( );
            if( sFName.Length == 0 )
                return false;

            // Stored before loading, so a path that fails to load is still kept and returned by
            // GetImageFile.
            m_csFieldValue = sFName;
            // Load the image file into the control.
            try
            {
                    // Any load failure, such as a missing file or bad format, is caught and
                    // reported only as false.
                    this.Load( sFName );
            } catch
            {
                 return false;
            }

            return true;
        }

        // get lines
        public int           GetLinesUsed()
        {
            return m_nLinesUsed;
        }

        // recalculate the size and position of the Control
        public void          CalculateSizeAndPosition()
        {
            // Batches the size and location changes into a single layout pass.
            this.SuspendLayout( );
            Rectangle r = Parent.ClientRectangle;
            this.Width  = r.Width / 3 * 2 - 5 - 5;
            // Rows here use m_nLineSpacing, not the font height. For example, a spacing of 20 with
            // three lines gives (20+2)*3+4 = 70.
            this.Height = ( m_nLineSpacing + this.Padding.Top + this.Padding.Bottom ) * m_nLinesUsed +
                          this.Margin.Top + this.Margin.Bottom;
            int x = r.Width / 3 + 5;
            // The top edge still uses the font-based row pitch, so it aligns with labels on the
            // same line.
            int y = (m_nLineNumber + 1) * ( this.Font.Height + 
                          this.Padding.Top + this.Padding.Bottom + 
                          this.Margin.Top + this.Margin.Bottom );

            this.Location = new Point(x,y);
            this.ResumeLayout( );
        }

        // set the line number for this details control, and automatically recalculate its size and position
        public void          SetLineNumber(int nLineNumber)
        {
            m_nLineNumber = nLineNumber;
            CalculateSizeAndPosition( );
        }

        // set the number of lines this details control consumes
        public void          SetLinesUsed(int nLines)
        {
            // Does not resize the box. Call CalculateSizeAndPosition or SetLineNumber afterwards.
            m_nLinesUsed = nLines;
        }

        // set the height of this details control in pixels, and automatically recalculate other sizes and positions
        public void          SetLineSpacing(int nPixels)
        {
            m_nLineSpacing = nPixels;
            CalculateSizeAndPosition( );
        }

        // return the LineNumber
        public int           GetLineNumber()
        {
            return m_nLineNumber;
        }

        // return the FieldLabel
        public string        GetFieldLabel()
        {
            return m_csFieldLabel;
        }

        // set the FieldLabel
        public void          SetFieldLabel(string sLabel)
        {
            this.Text = m_csFieldLabel = sLabel;
        }


        // return the FieldType
        public string        GetFieldType()
        {
            return m_csFieldType;
        }

        // return the field's variable name, i.e. the variable name by which it is known to the user
        public string        GetFieldVarName()
        {
            return m_csFieldVarName;
        }

        // set the field's variable name, i.e. the variable name by which it is known to the user
        public void          SetFieldVarName(string sVarName)
        {
            m_csFieldVarName = sVarName;
        }

    }
}
