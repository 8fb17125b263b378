using System;
using System.Windows.Forms;
using System.Drawing;

namespace Lorronix.DetailsTXT
{
    /// <summary>
    /// Drop-down list whose value string holds the selected entry first, followed by the choices,
    /// all comma-separated.
    /// </summary>
    public class CDetailsComboBox : System.Windows.Forms.ComboBox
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
        public CDetailsComboBox(  TabPage tabPage,
                                int       nLineNumber,
                                int       nLineSpacing,
                                string    csFieldLabel,
                                string    csFieldType,
                                string    csVarName,
                                string    csValue,
                                bool      bTrack      )
        {
            ////////////////////////////////////////////////////////////////////////
            // Initialise the CDetailsComboBox
            ////////////////////////////////////////////////////////////////////////
            this.Font = tabPage.Font;
            // csValue must be non-null, because Split is called on it directly.
            SetFieldValue( csValue );

            ////////////////////////////////////////////////////////////////////////
            // Record the  settings : might be nice to pass them as parameters
            ////////////////////////////////////////////////////////////////////////
            m_nLineNumber = nLineNumber;
            m_nLineSpacing = nLineSpacing;
            m_csFieldLabel = csFieldLabel;
            m_csFieldVarName = csVarName;
            m_csFieldValue = csValue;
            m_csFieldType = csFieldType;
            m_nLinesUsed = 1;
            m_bTrack = bTrack;

            // add the edit control to the list so the calling procedure can handle TextChanged()
            tabPage.Controls.Add( this );

            ////////////////////////////////////////////////////////////////////////
            // Set the size and position of the Control
            ////////////////////////////////////////////////////////////////////////
            this.Margin = new System.Windows.Forms.Padding( 2 );
            Padding = new System.Windows.Forms.Padding(1);
            // Restricts the choice to the listed items, so free text cannot be typed.
            DropDownStyle = ComboBoxStyle.DropDownList;
            CalculateSizeAndPosition();
        }

        // The class destructor
        ~CDetailsComboBox()
        {
        }

        // get lines
        public int           GetLinesUsed()
        {
            return m_nLinesUsed;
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

        // Recalculate the size and position of the ComboBox
        public void          CalculateSizeAndPosition()
        {
            Rectangle r = Parent.ClientRectangle;
            // For example, a client width of 600 gives a width of 390 and x of 205, matching the
            // other right-hand controls.
            int w  = r.Width / 3 * 2 - 5 - 5;
            int h = this.Font.Height + 
                    Padding.Top + Padding.Bottom + 
                    this.Margin.Top + this.Margin.Bottom;
            int x = r.Width / 3 + 5;
            // For example, a font height of 13 plus padding of 2 plus margin of 4 gives a 19-pixel
            // row, so line 3 is at y 76.
            int y = (m_nLineNumber + 1) * h;
            this.Size = new Size( w, h );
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

        // set the field's value, i.e. the contents to use when we print the details
        public void          SetFieldValue(string csValue)
        {
            // Entry 0 is the selection and entries 1 onward are the items. For example, "B,A,B,C"
            // lists A, B and C and selects B. An entry 0 that is not in the list leaves nothing
            // selected.
            string[] strValues = csValue. Split(',');
            this.Text = "";
            Items.Clear();
            // Starts at 1, so the selection token itself is not added as a choice unless it is
            // repeated.
            for(int i = 1; i < strValues.Length; i++)
            {
                Items.Add(strValues[i]);
            }
            SelectedItem = strValues[0];
        }

        // return field's value, i.e. the contents to use when we print the details
        public string        GetFieldValue()
        {
            // Returns a fixed text, not the selection.
            return "list....";
        }
    }

}
