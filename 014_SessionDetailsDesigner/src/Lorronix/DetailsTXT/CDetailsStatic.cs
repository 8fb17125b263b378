using System;
using System.Windows.Forms;
using System.Drawing;

namespace Lorronix.DetailsTXT
{
    /// <summary>
    /// Label that shows a field's caption in the left third of its tab row; its value, if numeric,
    /// sets how many rows it spans.
    /// </summary>
    public class CDetailsStatic : System.Windows.Forms.Label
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
        public CDetailsStatic(  TabPage tabPage,
                                int       nLineNumber,
                                int       nLineSpacing,
                                string    csFieldLabel,
                                string    csFieldType,
                                string    csVarName,
                                string    csValue,
                                bool      bTrack      )
        {
            // control null string passed
            csFieldLabel = ( csFieldLabel == null) ? "" : csFieldLabel;
            csFieldType = ( csFieldType == null ) ? "" : csFieldType;
            csVarName = ( csVarName == null ) ? "" : csVarName;
            csValue = ( csValue == null ) ? "" : csValue;

            ////////////////////////////////////////////////////////////////////////
            // Initialise the base class
            ////////////////////////////////////////////////////////////////////////
            this.TextAlign = ContentAlignment.TopRight;
            // Without this an '&' in the caption would be taken as a mnemonic prefix and hidden
            // instead of shown.
            this.UseMnemonic = false;
            this.Text = m_csFieldLabel = csFieldLabel;

            ////////////////////////////////////////////////////////////////////////
            // Record the current settings : should be passed as parameters
            ////////////////////////////////////////////////////////////////////////
            m_nLineNumber = nLineNumber;
            m_nLineSpacing = nLineSpacing;
            m_csFieldLabel = csFieldLabel;
            m_csFieldVarName = csVarName;
            m_csFieldValue = csValue;
            m_csFieldType = csFieldType;
            m_nLinesUsed = 1;
            // For a static label the value is read as a row count. An empty or non-numeric value,
            // or one outside the int range, leaves the span at one row.
            if( csValue.Length > 0 ) try
            {
                int nLinesUsed = Convert.ToInt32( csValue );
                m_nLinesUsed = nLinesUsed;
            } catch { }
            m_bTrack = bTrack;

            // add the control into the list of the tab page
            tabPage.Controls.Add( this );

            ////////////////////////////////////////////////////////////////////////
            // Set the size and position of the label
            ////////////////////////////////////////////////////////////////////////
            this.Margin = new System.Windows.Forms.Padding( 2 );
            this.Padding = new System.Windows.Forms.Padding( 1 );
            CalculateSizeAndPosition();
        }

        // The class destructor
        ~CDetailsStatic()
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

        // get lines
        public int           GetLinesUsed()
        {
            return m_nLinesUsed;
        }

        // recalculate the size and position of the label
        public void          CalculateSizeAndPosition()
        {
            // Parent must be set, or this throws.
            Rectangle r = Parent.ClientRectangle;
            // Integer division. For example, a client width of 600 gives a width of 195.
            this.Width  = r.Width / 3 - 5;
            this.Height = this.Font.Height + 
                          this.Padding.Top + this.Padding.Bottom + 
                          this.Margin.Top + this.Margin.Bottom;
            int x = 5;
            // y is taken from the single-row height before it is multiplied by the span. This
            // keeps every control on the same row pitch. For example, a font height of 13 plus
            // padding of 2 plus margin of 4 gives 19, so line 2 sits at y 57.
            int y = (m_nLineNumber + 1) * this.Height;
            // With the 19-pixel row above and three lines used, the height becomes 57.
            this.Height *= m_nLinesUsed;
            this.Location = new Point(x,y);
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
            // This does not resize the label. Call CalculateSizeAndPosition or SetLineNumber
            // afterwards.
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
            this.Text = m_csFieldLabel =  sLabel;
        }


        // return the FieldType
        public string        GetFieldType()
        {
            return m_csFieldType;
        }

        // return the field's view name, i.e. the variable name by which it is known to the user
        public string        GetFieldVarName()
        {
            return m_csFieldVarName;
        }

        // set the field's view name, i.e. the variable name by which it is known to the user
        public void          SetFieldVarName(string sVarName)
        {
            m_csFieldVarName = sVarName;
        }

    }

}
