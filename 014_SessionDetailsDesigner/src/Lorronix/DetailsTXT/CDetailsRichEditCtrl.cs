using System.Windows.Forms;
using System.Drawing;

namespace Lorronix.DetailsTXT
{
    /// <summary>
    /// Read-only text box spanning four rows, for multi-line values.
    /// </summary>
    public class CDetailsRichEditCtrl : System.Windows.Forms.RichTextBox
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
        public CDetailsRichEditCtrl(  TabPage tabPage,
                                int       nLineNumber,
                                int       nLineSpacing,
                                string    csFieldLabel,
                                string    csFieldType,
                                string    csVarName,
                                string    csValue,
                                bool      bTrack      )
        {
            m_nLineNumber = nLineNumber;
            m_nLineSpacing = nLineSpacing;
            m_csFieldLabel = csFieldLabel;
            m_csFieldVarName = csVarName;
            SetFieldValue( csValue );
            m_csFieldType = csFieldType;
            // Fixed at four. The height formula below and the callers' row counting both rely on
            // it.
            m_nLinesUsed = 4;
            m_bTrack = bTrack;

            // add the edit control into the list so the calling procedure can handle TextChanged()
            tabPage.Controls.Add( this );

            ////////////////////////////////////////////////////////////////////////
            // Set the size and position of the RichEditCtrl
            ////////////////////////////////////////////////////////////////////////
            this.Margin = new System.Windows.Forms.Padding( 2 );
            this.Padding = new System.Windows.Forms.Padding( 1 );
            CalculateSizeAndPosition();
            this.ReadOnly = true;
        }

        // The class destructor
        ~CDetailsRichEditCtrl()
        {
        }

        // get lines
        public int           GetLinesUsed()
        {
            return m_nLinesUsed;
        }

        // recalculate the size and position of the RichEditCtrl
        public void          CalculateSizeAndPosition()
        {
            Rectangle r = Parent.ClientRectangle;
            this.Width  = r.Width / 3 * 2 - 5 - 5;
            // Margin is counted once, not per row. For example, (13+2)*4+4 gives 64, where four
            // separate rows would take 76.
            this.Height = ( this.Font.Height + this.Padding.Top + this.Padding.Bottom ) * m_nLinesUsed +
                          this.Margin.Top + this.Margin.Bottom;
            int x = r.Width / 3 + 5;
            // Positioned on the single-row pitch, so it starts aligned with other controls on its
            // first line.
            int y = (m_nLineNumber + 1) * ( this.Font.Height + 
                          this.Padding.Top + this.Padding.Bottom + 
                          this.Margin.Top + this.Margin.Bottom );

            this.Location = new Point(x,y);
        }

        // set the line number for this details control, and automatically recalculate its size and position
        public void          SetLineNumber(int nLineNumber)
        {
            m_nLineNumber = nLineNumber;
            CalculateSizeAndPosition( );
        }

        // set the field's view name, i.e. the variable name by which it is known to the user
        public void          SetFieldVarName(string sVarName)
        {
            m_csFieldVarName = sVarName;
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

        // set the field's value, i.e. the contents to use when we print the details
        public void          SetFieldValue(string csValue)
        {
            // Stores the value and displays it. A null value gives empty text.
            m_csFieldValue = this.Text = csValue;
        }

        // return the field's view name, i.e. the variable name by which it is known to the user
        public string        GetFieldVarName()
        {
            return m_csFieldVarName;
        }

        // return the field's value, i.e. the contents to use when we print the details
        public string        GetFieldValue()
        {
            // Returns the live text rather than the stored copy.
            return this.Text;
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
    }

}
