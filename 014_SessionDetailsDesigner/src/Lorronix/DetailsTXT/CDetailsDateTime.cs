using System.Windows.Forms;
using System.Drawing;

namespace Lorronix.DetailsTXT
{
    /// <summary>
    /// Read-only box in the right two thirds of a row that always shows a date mask, whatever value
    /// it is given.
    /// </summary>
    public class CDetailsDateTime : System.Windows.Forms.RichTextBox
    {
        private int   m_nLineNumber;    // line number on the answer sheet
        private int   m_nLineSpacing;   // line width in pixels
        private string m_csFieldLabel;   // describes the field contents, displayed next to the field. i.e. name, grade, reference number
        private string m_csFieldVarName;   // name of the merge field, e.g. SCHOOL_NAME
        private string m_csFieldType;      // the type of field: CFieldType
        private int   m_nLinesUsed;     // how many lines the control consumes
        private bool  m_bTrack;         // set to true to track this field on the printed answer

        // The class constructor 
        public CDetailsDateTime(  TabPage tabPage,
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
            // Record the current settings : should be passed as parameters
            ////////////////////////////////////////////////////////////////////////
            m_nLineNumber = nLineNumber;
            m_nLineSpacing = nLineSpacing;
            m_csFieldLabel = csFieldLabel;
            m_csFieldVarName = csVarName;
            // The value is ignored here. The text is always the mask, so csValue only needs to be
            // non-null for the check above.
            SetFieldValue( csValue );
            m_csFieldType = csFieldType;
            m_nLinesUsed = 1;
            m_bTrack = bTrack;

            // add the edit control into the list so the calling procedure can handle TextChanged()
            tabPage.Controls.Add( this );

            ////////////////////////////////////////////////////////////////////////
            // Set the size and position of the RichEditCtrl
            ////////////////////////////////////////////////////////////////////////
            this.Margin = new System.Windows.Forms.Padding( 2 );
            this.Padding = new System.Windows.Forms.Padding( 1 );
            CalculateSizeAndPosition();
            // Set after sizing. The box only ever displays the placeholder.
            this.ReadOnly = true;
        }

        // The class destructor
        ~CDetailsDateTime()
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

        // recalculate the size and position of the RichEditCtrl
        public void          CalculateSizeAndPosition()
        {
            // Parent must be set, or this throws.
            Rectangle r = Parent.ClientRectangle;
            // Integer division before the multiply. For example, a width of 600 gives 200*2-10 =
            // 390, and x at 600/3+5 = 205. This leaves the left third for the label.
            this.Width  = r.Width / 3 * 2 - 5 - 5;
            this.Height = this.Font.Height + 
                          this.Padding.Top + this.Padding.Bottom + 
                          this.Margin.Top + this.Margin.Bottom;
            int x = r.Width / 3 + 5;
            // Uses the same single-row pitch as the other field controls, so rows line up across
            // types.
            int y = (m_nLineNumber + 1) * this.Height;
            this.Location = new Point(x,y);
        }

        // set the line number for this details control, and automatically recalculate its size and position
        public void          SetLineNumber(int nLineNumber)
        {
            m_nLineNumber = nLineNumber;
            CalculateSizeAndPosition( );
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
            m_csFieldLabel = sLabel;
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

        // set the field's value, i.e. the contents to use when we print the details
        public void          SetFieldValue(string csValue)
        {
            // The argument is discarded, so the displayed text never changes.
            this.Text = "DD/MM/YYYY";
        }

        // return field's value,i.e. the contents to use when we print the details
        public string        GetFieldValue()
        {
            // Always the fixed mask, never the box text.
            return "DD/MM/YYYY";
        }
}

}
