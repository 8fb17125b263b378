/*
 * Builds the field rows of a details tab page as WinForms controls: a right-aligned label in a
 * narrow left column and, beside it in the wider right column, a read-only text box, a multi-line
 * text box, a date box, a drop-down list or a zoomed picture. Each constructor stores the field's
 * label, type, variable name and value, adds the control to the given TabPage, applies the shared
 * margin and padding from GlobalDefs, then places the control with CalculateSizeAndPosition.
 * Placement reads Parent.ClientRectangle, so a control must already be on its page when it is laid
 * out. Rows are stacked by line number times a single-row height taken from the font, so a label
 * and a value control with the same line number share a top edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorronix.DetailsTXT
{
    //
    // Static Label class
    //

    public class CDetailsStatic : Label
    {
        /// <summary>
        /// The line number picks the row and the lines-used count scales the height; in this class
        /// the track flag is only stored and handed back through GetTrack and SetTrack.
        /// </summary>
        private int m_nLineNumber;
        private int m_nLineSpacing;
        private string m_csFieldLabel;
        private string m_csFieldVarName;
        private string m_csFieldValue;
        private string m_csFieldType;
        private int m_nLinesUsed;
        private bool m_bTrack;

        public CDetailsStatic(TabPage tabPage, 
            int nLineNumber, int nLineSpacing, string csFieldLabel, 
            string csFieldType, string csVarName, string csValue, bool bTrack)
        {
            // Null text arguments become empty strings, so the getters and the row-count parsing
            // below never see null.
            csFieldLabel = (csFieldLabel == null) ? "" : csFieldLabel;
            csFieldType = (csFieldType == null) ? "" : csFieldType;
            csVarName = (csVarName == null) ? "" : csVarName;
            csValue = (csValue == null) ? "" : csValue;
    
            this.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.UseMnemonic = false;   // Allow for '&' characters in string without underlining next letter (yuk)
            this.Text = m_csFieldLabel = csFieldLabel;

            m_nLineNumber = nLineNumber;
            m_nLineSpacing = nLineSpacing;

            m_csFieldLabel = csFieldLabel;
            m_csFieldVarName = csVarName;
            m_csFieldValue = csValue;
            m_csFieldType = csFieldType;

            m_nLinesUsed = 1;    // Default
            // For a static row, csValue holds a row count rather than display text: "3" gives a
            // label three rows tall. An empty value keeps one row, and a non-numeric one such as
            // "abc" makes ToInt32 throw; the exception is swallowed and the height stays at one
            // row.
            if (csValue.Length > 0)
                try
                {
                    int newValue = System.Convert.ToInt32(csValue);
                    m_nLinesUsed = newValue;
                }
                catch
                {
                }

            m_bTrack = bTrack;
            // The control must join the page before CalculateSizeAndPosition, which reads Parent.
            // Margin and padding are also set before layout because the height formula adds them
            // in.
            tabPage.Controls.Add(this);
            this.Margin = new Padding(GlobalDefs.MARGIN);
            this.Padding = new Padding(GlobalDefs.PADDING);

            CalculateSizeAndPosition();
        }

        // Class Destructor
        ~CDetailsStatic()
        { 
        }

        // Accessors
        public bool GetTrack()
        {
            return m_bTrack;
        }

        public void SetTrack(bool bTrack)
        {
            m_bTrack = bTrack;
        }

        public int GetLinesUsed()
        {
            return m_nLinesUsed;
        }

        // Position function is lite on error checking/recovery
        // as I assume that when called the necessary parameters
        // have been validated

        public void CalculateSizeAndPosition()
        {
            // Throws a NullReferenceException if the control has not yet been added to a parent.
            Rectangle r = Parent.ClientRectangle;

            // With a 600-pixel client width the label is 600 / 3 - 5 = 195 pixels wide at x = 5.
            // Integer division drops the remainder, so widths of 601 and 602 give the same result.
            this.Width = r.Width / GlobalDefs.DETAILS_LEFT_COLUMN_SIZE_FACTOR - GlobalDefs.DETAILS_TABCTRL_CENTER_GAP;
            this.Height = Font.Height + Padding.Top + Padding.Bottom + this.Margin.Top + this.Margin.Bottom;

            int x = GlobalDefs.DETAILS_TABCTRL_LEFT_MARGIN;
            int y = (m_nLineNumber + 1) * Height;

            this.Height = this.Height * m_nLinesUsed;

            this.Location = new Point(x, y);
        }

        public void SetLineNumber(int nLineNumber)
        {
            // Every class repositions itself as soon as its line number changes, so callers can
            // reorder rows without a separate layout call.
            m_nLineNumber = nLineNumber;
            CalculateSizeAndPosition();
        }

        public void SetLinesUsed(int nLines)
        { 
            // Stores the new row count without a relayout. The new height takes effect at the next
            // CalculateSizeAndPosition, for example through SetLineNumber or SetLineSpacing.
            m_nLinesUsed = nLines;
        }

        public void SetLineSpacing(int nPixels)
        {
            m_nLineSpacing = nPixels;
            CalculateSizeAndPosition();
        }

        public int GetLineNumber()
        {
            return m_nLineNumber;
        }

        public string GetFieldLabel()
        {
            return m_csFieldLabel;
        }

        public void SetFieldLabel(string sLabel)
        {
            // Updates the displayed text as well as the stored label, which is what makes a
            // relabel visible on screen.
            this.Text = m_csFieldLabel = sLabel;
        }

        public string GetFieldType()
        {
            return m_csFieldType;
        }

        public string GetFieldVarName()
        {
            return m_csFieldVarName;
        }

        public void SetFieldVarName(string sVarName)
        {
            m_csFieldVarName = sVarName;
        }
    }

    //
    // Date Time Entry class
    //

    public class CDetailsDateTime : RichTextBox
    {
        /// <summary>
        /// Same row bookkeeping as CDetailsStatic, but there is no stored value field; the text
        /// shown is set through SetFieldValue.
        /// </summary>
        private int m_nLineNumber;
        private int m_nLineSpacing;
        private string m_csFieldLabel;
        private string m_csFieldVarName;
        private string m_csFieldType;
        private int m_nLinesUsed;
        private bool m_bTrack;

        public CDetailsDateTime(TabPage tabPage,
            int nLineNumber, int nLineSpacing, string csFieldLabel, 
            string csFieldType, string csVarName, string csValue, bool bTrack)
        {
            // Nulls are normalised here as in the label class. The value then goes through
            // SetFieldValue before the control is added to the page.
            csFieldLabel = (csFieldLabel == null) ? "" : csFieldLabel;
            csFieldType = (csFieldType == null) ? "" : csFieldType;
            csVarName = (csVarName == null) ? "" : csVarName;
            csValue = (csValue == null) ? "" : csValue;

            m_nLineNumber = nLineNumber;
            m_nLineSpacing = nLineSpacing;

            m_csFieldLabel = csFieldLabel;
            m_csFieldVarName = csVarName;
            SetFieldValue(csValue);
            m_csFieldType = csFieldType;

            m_nLinesUsed = 1;    // Default
            m_bTrack = bTrack;

            tabPage.Controls.Add(this);
            this.Margin = new Padding(GlobalDefs.MARGIN);
            this.Padding = new Padding(GlobalDefs.PADDING);

            CalculateSizeAndPosition();
            this.ReadOnly = true;  // for now fake DTE field
        }

        // Class Destructor
        ~CDetailsDateTime()
        { 
        }

        // Accessors
        public bool GetTrack()
        {
            return m_bTrack;
        }

        public void SetTrack(bool bTrack)
        {
            m_bTrack = bTrack;
        }

        public int GetLinesUsed()
        {
            return m_nLinesUsed;
        }

        // Position function is lite on error checking/recovery
        // as I assume that when called the necessary parameters
        // have been validated

        public void CalculateSizeAndPosition()
        {
            Rectangle r = Parent.ClientRectangle;

            // The value column starts one third of the way across plus the centre gap, and runs to
            // the right margin. With a 600-pixel client width, x = 600 / 3 + 5 = 205 and width =
            // 600 / 3 * 2 - 5 - 5 = 390. Dividing before multiplying drops the remainder first, so
            // 601 also gives 390.
            this.Width = r.Width / GlobalDefs.DETAILS_LEFT_COLUMN_SIZE_FACTOR * 2 - GlobalDefs.DETAILS_TABCTRL_CENTER_GAP - GlobalDefs.DETAILS_TABCTRL_RIGHT_MARGIN;
            this.Height = Font.Height + Padding.Top + Padding.Bottom + this.Margin.Top + this.Margin.Bottom; 

            int iWidth = r.Width / GlobalDefs.DETAILS_LEFT_COLUMN_SIZE_FACTOR + GlobalDefs.DETAILS_TABCTRL_CENTER_GAP;
            // Uses the same single-row height and row formula as CDetailsStatic, so this box lines
            // up with the label that has the same line number.
            int y = (m_nLineNumber + 1) * Height;

            this.Location = new Point(iWidth, y);
        }

        public void SetLineNumber(int nLineNumber)
        {
            m_nLineNumber = nLineNumber;
            CalculateSizeAndPosition();
        }

        public void SetLineSpacing(int nPixels)
        {
            m_nLineSpacing = nPixels;
            CalculateSizeAndPosition();
        }

        public int GetLineNumber()
        {
            return m_nLineNumber;
        }

        public string GetFieldLabel()
        {
            return m_csFieldLabel;
        }

        public void SetFieldLabel(string sLabel)
        {
            m_csFieldLabel = sLabel;
        }

        public string GetFieldType()
        {
            return m_csFieldType;
        }

        public string GetFieldVarName()
        {
            return m_csFieldVarName;
        }

        public void SetFieldVarName(string sVarName)
        {
            m_csFieldVarName = sVarName;
        }         

        public void SetFieldValue(string csValue)
        {
            this.Text = "DD/MM/YYYY";
        }

        public string GetFieldValue()
        {
            return "DD/MM/YYYY";
        }
    }

    //
    // Combo Box class
    //

    public class CDetailsComboBox : ComboBox
    {
        private int m_nLineNumber;
        private int m_nLineSpacing;
        private string m_csFieldLabel;
        private string m_csFieldVarName;
        private string m_csFieldValue;
        private string m_csFieldType;
        private int m_nLinesUsed;
        private bool m_bTrack;

        public CDetailsComboBox(TabPage tabPage, 
            int nLineNumber, int nLineSpacing, string csFieldLabel, 
            string csFieldType, string csVarName, string csValue,
            bool bTrack)
        {
            // Takes the page's font before layout so that the row height, computed from
            // Font.Height, matches the labels beside it.
            this.Font = tabPage.Font;
            // Unlike the static, date and image constructors, nothing here replaces null
            // arguments. A null csValue reaches Split in SetFieldValue and throws.
            SetFieldValue(csValue);

            m_nLineNumber = nLineNumber;
            m_nLineSpacing = nLineSpacing;

            m_csFieldLabel = csFieldLabel;
            m_csFieldVarName = csVarName;
            m_csFieldValue = csValue;
            m_csFieldType = csFieldType;

            m_nLinesUsed = 1;    // Default
            m_bTrack = bTrack;

            tabPage.Controls.Add(this);
            this.Margin = new Padding(GlobalDefs.MARGIN);
            this.Padding = new Padding(GlobalDefs.PADDING);
            // DropDownList limits the box to choosing among Items; free text cannot be typed.
            DropDownStyle = ComboBoxStyle.DropDownList;

            CalculateSizeAndPosition();
        }

        // Class Destructor
        ~CDetailsComboBox()
        { 
        }

        // Accessors

        public int GetLinesUsed()
        {
            return m_nLinesUsed;
        }

        public bool GetTrack()
        {
            return m_bTrack;
        }

        public void SetTrack(bool bTrack)
        {
            m_bTrack = bTrack;
        }

        // Position function is lite on error checking/recovery
        // as I assume that when called the necessary parameters
        // have been validated

        public void CalculateSizeAndPosition()
        {
            Rectangle r = Parent.ClientRectangle;

            int w = r.Width / GlobalDefs.DETAILS_LEFT_COLUMN_SIZE_FACTOR * 2 - GlobalDefs.DETAILS_TABCTRL_CENTER_GAP - GlobalDefs.DETAILS_TABCTRL_RIGHT_MARGIN;
            int h = Font.Height + Padding.Top + Padding.Bottom + this.Margin.Top + this.Margin.Bottom;

            int iWidth = r.Width / GlobalDefs.DETAILS_LEFT_COLUMN_SIZE_FACTOR + GlobalDefs.DETAILS_TABCTRL_CENTER_GAP;
            int y = (m_nLineNumber + 1) * h;

            this.Size = new Size(w, h);
            this.Location = new Point(iWidth, y);
        }

        public void SetLineNumber(int nLineNumber)
        {
            m_nLineNumber = nLineNumber;
            CalculateSizeAndPosition();
        }

        public void SetLineSpacing(int nPixels)
        {
            m_nLineSpacing = nPixels;
            CalculateSizeAndPosition();
        }

        public int GetLineNumber()
        {
            return m_nLineNumber;
        }

        public string GetFieldLabel()
        {
            return m_csFieldLabel;
        }

        public void SetFieldLabel(string sLabel)
        {
            m_csFieldLabel = sLabel;
        }

        public string GetFieldType()
        {
            return m_csFieldType;
        }

        public string GetFieldVarName()
        {
            return m_csFieldVarName;
        }

        public void SetFieldVarName(string sVarName)
        {
            m_csFieldVarName = sVarName;
        }

        public void SetFieldValue(string csValue)
        {
            // csValue is a comma-separated list whose first entry is the selection and whose
            // remaining entries are the choices. For example, "B,A,B,C" fills A, B and C and
            // selects B. Entries are not trimmed, so "B, A" yields an item " A".
            string[] items = csValue.Split(',');

            // Clear contents
            this.Text = "";
            // Clearing first lets the method be called again to replace the whole list.
            Items.Clear();

            // The loop starts at 1 because entry 0 is the selection, not an item; a value with no
            // comma leaves the list empty.
            for (int i=1; i<items.Length; i++)
            {
                Items.Add(items[i]);
            }
            SelectedItem = items[0];
        }

        public string GetFieldValue()
        {
            return "list....";
        }
    }

    // 
    // CDetailsEdit
    // (overrides from EDIT test box to handle tabs)
    // 

    public class CDetailsEdit : RichTextBox
    { 
        /// <summary>
        /// A single-line text field whose value is held both in m_csFieldValue and in the control's
        /// Text.
        /// </summary>
        private int m_nLineNumber;
        private int m_nLineSpacing;
        private string m_csFieldLabel;
        private string m_csFieldVarName;
        private string m_csFieldValue;
        private string m_csFieldType;
        private int m_nLinesUsed;
        private bool m_bTrack;

        public CDetailsEdit(TabPage tabPage, 
            int nLineNumber, int nLineSpacing, string csFieldLabel, 
            string csFieldType, string csVarName, string csValue, bool bTrack)
        {
            // No null normalisation is done here; the arguments go straight into the fields and,
            // through SetFieldValue, into Text.
            m_nLineNumber = nLineNumber;
            m_nLineSpacing = nLineSpacing;

            m_csFieldLabel = csFieldLabel;
            m_csFieldVarName = csVarName;
            SetFieldValue(csValue);
            m_csFieldType = csFieldType;
            m_nLinesUsed = 1;    // Default
            m_bTrack = bTrack;

            tabPage.Controls.Add(this);
            this.Margin = new Padding(GlobalDefs.MARGIN);
            this.Padding = new Padding(GlobalDefs.PADDING);

            CalculateSizeAndPosition();

            // ReadOnly is set after the text, so the field is display-only for the user while
            // SetFieldValue can still change it from code.
            this.ReadOnly = true;
        }

        // Class Destructor
        ~CDetailsEdit()
        { 
        }

        // Accessors

        public int GetLinesUsed()
        {
            return m_nLinesUsed;
        }

        // Position function is lite on error checking/recovery
        // as I assume that when called the necessary parameters
        // have been validated

        public void CalculateSizeAndPosition()
        {
            Rectangle r = Parent.ClientRectangle;

            this.Width = r.Width / GlobalDefs.DETAILS_LEFT_COLUMN_SIZE_FACTOR * 2 - GlobalDefs.DETAILS_TABCTRL_CENTER_GAP - GlobalDefs.DETAILS_TABCTRL_RIGHT_MARGIN;
            this.Height = Font.Height + Padding.Top + Padding.Bottom + this.Margin.Top + this.Margin.Bottom; 

            int iWidth = r.Width / GlobalDefs.DETAILS_LEFT_COLUMN_SIZE_FACTOR + GlobalDefs.DETAILS_TABCTRL_CENTER_GAP;
            int y = (m_nLineNumber + 1) * Height;

            this.Location = new Point(iWidth, y);
        }

        public void SetLineNumber(int nLineNumber)
        {
            m_nLineNumber = nLineNumber;
            CalculateSizeAndPosition();
        }

        public void SetLineSpacing(int nPixels)
        {
            m_nLineSpacing = nPixels;
            CalculateSizeAndPosition();
        }

        public int GetLineNumber()
        {
            return m_nLineNumber;
        }

        public string GetFieldLabel()
        {
            return m_csFieldLabel;
        }

        public void SetFieldLabel(string sLabel)
        {
            m_csFieldLabel = sLabel;
        }

        public string GetFieldType()
        {
            return m_csFieldType;
        }

        public void SetFieldValue(string csValue)
        {
            // Writes the same string to the field and to Text. GetFieldValue reads Text back
            // rather than the field.
            m_csFieldValue = this.Text = csValue;
        }

        public string GetFieldVarName()
        {
            return m_csFieldVarName;
        }

        public void SetFieldVarName(string sVarName)
        {
            m_csFieldVarName = sVarName;
        }

        public string GetFieldValue()
        {
            return this.Text;
        }

        public bool GetTrack()
        {
            return m_bTrack;
        }

        public void SetTrack(bool bTrack)
        {
            m_bTrack = bTrack;
        }
    }

    // 
    // CDetailsRichEditCtrl
    // (multi line specialisation of CDetailsEdit)
    // 

    public class  CDetailsRichEditCtrl : RichTextBox
    {
        /// <summary>
        /// Multi-line counterpart of CDetailsEdit that uses the same columns but spans several
        /// rows.
        /// </summary>
        private int m_nLineNumber;
        private int m_nLineSpacing;
        private string m_csFieldLabel;
        private string m_csFieldVarName;
        private string m_csFieldValue;
        private string m_csFieldType;
        private int m_nLinesUsed;	// Must be >1
        private bool m_bTrack;

        public CDetailsRichEditCtrl(TabPage tabPage, 
            int nLineNumber, int nLineSpacing, string csFieldLabel, 
            string csFieldType, string csVarName, string csValue, bool bTrack)
        {
            m_nLineNumber = nLineNumber;
            m_nLineSpacing = nLineSpacing;

            m_csFieldLabel = csFieldLabel;
            m_csFieldVarName = csVarName;
            SetFieldValue(csValue);
            m_csFieldType = csFieldType;
            // The row count comes from GlobalDefs.DEFAULT_MTEXT_CTRL_LSIZE, not from csValue, and
            // this class has no setter that changes it.
            m_nLinesUsed = GlobalDefs.DEFAULT_MTEXT_CTRL_LSIZE;    // Default

            m_bTrack = bTrack;

            tabPage.Controls.Add(this);
            this.Margin = new Padding(GlobalDefs.MARGIN);
            this.Padding = new Padding(GlobalDefs.PADDING);

            CalculateSizeAndPosition();

            this.ReadOnly = true;
        }

        // Class Destructor
        ~CDetailsRichEditCtrl()
        { 
        }

        // Accessors

        public int GetLinesUsed()
        {
            return m_nLinesUsed;
        }

        // Position function is lite on error checking/recovery
        // as I assume that when called the necessary parameters
        // have been validated

        public void CalculateSizeAndPosition()
        {
            Rectangle r = Parent.ClientRectangle;

            this.Width = r.Width / GlobalDefs.DETAILS_LEFT_COLUMN_SIZE_FACTOR * 2 - GlobalDefs.DETAILS_TABCTRL_CENTER_GAP - GlobalDefs.DETAILS_TABCTRL_RIGHT_MARGIN;
            // Padding is counted once per row, but the margins are added only once. Four rows with
            // a 13-pixel font give (13 + 1 + 1) * 4 + 2 + 2 = 64 pixels.
            this.Height = (Font.Height + Padding.Top + Padding.Bottom) * m_nLinesUsed + this.Margin.Top + this.Margin.Bottom; 

            int iWidth = r.Width / GlobalDefs.DETAILS_LEFT_COLUMN_SIZE_FACTOR + GlobalDefs.DETAILS_TABCTRL_CENTER_GAP;
            // y uses the one-row height so the box's top edge matches the label on the same line.
            // The extra height covers the following rows unless the next field's line number skips
            // past them.
            int y = (m_nLineNumber + 1) * (Font.Height + Padding.Top + Padding.Bottom + this.Margin.Top + this.Margin.Bottom);

            this.Location = new Point(iWidth, y);
        }

        public void SetLineNumber(int nLineNumber)
        {
            m_nLineNumber = nLineNumber;
            CalculateSizeAndPosition();
        }

        public void SetFieldVarName(string sVarName)
        {
            m_csFieldVarName = sVarName;
        }

        public void SetLineSpacing(int nPixels)
        {
            m_nLineSpacing = nPixels;
            CalculateSizeAndPosition();
        }

        public int GetLineNumber()
        {
            return m_nLineNumber;
        }

        public string GetFieldLabel()
        {
            return m_csFieldLabel;
        }

        public void SetFieldLabel(string sLabel)
        {
            m_csFieldLabel = sLabel;
        }

        public string GetFieldType()
        {
            return m_csFieldType;
        }

        public void SetFieldValue(string csValue)
        {
            m_csFieldValue = this.Text = csValue;
        }

        public string GetFieldVarName()
        {
            return m_csFieldVarName;
        }

        public string GetFieldValue()
        {
            return this.Text;
        }

        public bool GetTrack()
        {
            return m_bTrack;
        }

        public void SetTrack(bool bTrack)
        {
            m_bTrack = bTrack;
        }
    }

    //
    // CDetailsImage
    //

    public class CDetailsImage : PictureBox
    {
        /// <summary>
        /// A picture field. m_csFieldValue holds the image file path, and, unlike the text rows,
        /// the row count arrives as a constructor argument.
        /// </summary>
        private int m_nLineNumber;
        private int m_nLineSpacing;
        private string m_csFieldLabel;
        private string m_csFieldVarName;
        private string m_csFieldValue;
        private string m_csFieldType;
        private int m_nLinesUsed;
        private bool m_bTrack;

        public CDetailsImage(TabPage tabPage, 
            int nLineNumber, int nLineSpacing, int nLinesUsed, string csFieldLabel, 
            string csFieldType, string csVarName, string csImageFile, bool bTrack)
        {
            // A null path becomes an empty string, which SetImageFile rejects without attempting a
            // load.
            csFieldLabel = (csFieldLabel == null) ? "" : csFieldLabel;
            csFieldType = (csFieldType == null) ? "" : csFieldType;
            csVarName = (csVarName == null) ? "" : csVarName;
            csImageFile = (csImageFile == null) ? "" : csImageFile;

            this.Text = m_csFieldLabel = csFieldLabel; 

            m_nLineNumber = nLineNumber;
            m_nLineSpacing = nLineSpacing;

            m_csFieldLabel = csFieldLabel;
            m_csFieldVarName = csVarName;
            m_csFieldValue = csImageFile;
            m_csFieldType = csFieldType;

            m_nLinesUsed = nLinesUsed;

            m_bTrack = bTrack;
            tabPage.Controls.Add(this);
            this.Margin = new Padding(GlobalDefs.MARGIN);
            this.Padding = new Padding(GlobalDefs.PADDING);

            // The fixed 3D border frames the picture, and Zoom scales it to fit the box while
            // keeping its aspect ratio.
            BorderStyle = BorderStyle.Fixed3D;
            SizeMode = PictureBoxSizeMode.Zoom;

            CalculateSizeAndPosition();
            // The image is loaded after layout, so the box already has its final size. The boolean
            // result is ignored here, which leaves an empty box when the file is missing or
            // unreadable.
            SetImageFile(m_csFieldValue);
        }

        // Class Destructor
        ~CDetailsImage()
        { 
        }

        // Accessors
        public bool GetTrack()
        {
            return m_bTrack;
        }

        public void SetTrack(bool bTrack)
        {
            m_bTrack = bTrack;
        }

        public string GetImageFile()
        {
            return m_csFieldValue;
        }

        public bool SetImageFile(string sFName)
        {
            // Trim runs before the empty check, so a path of only spaces is rejected and
            // m_csFieldValue keeps its previous value. A null argument throws at Trim.
            sFName = sFName.Trim();
            if (sFName.Length == 0)
                return false;

            // The path is recorded before loading, so GetImageFile returns it even when Load fails
            // and this method returns false.
            m_csFieldValue = sFName;
            try
            {
                // PictureBox.Load accepts a file path or a URL. Any exception it throws is caught
                // and reported only as false.
                Load(sFName);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public int GetLinesUsed()
        {
            return m_nLinesUsed;
        }

        // Position function is lite on error checking/recovery
        // as I assume that when called the necessary parameters
        // have been validated

        public void CalculateSizeAndPosition()
        {
            // Layout is suspended so that the width, height and location are applied together.
            this.SuspendLayout();

            Rectangle r = Parent.ClientRectangle;

            this.Width = r.Width / GlobalDefs.DETAILS_LEFT_COLUMN_SIZE_FACTOR * 2 - GlobalDefs.DETAILS_TABCTRL_CENTER_GAP - GlobalDefs.DETAILS_TABCTRL_RIGHT_MARGIN;
            // Height here is driven by the pixel line spacing rather than the font. With 50-pixel
            // spacing and two rows, the height is (50 + 1 + 1) * 2 + 2 + 2 = 108.
            this.Height = (m_nLineSpacing + Padding.Top + Padding.Bottom) * m_nLinesUsed + this.Margin.Top + this.Margin.Bottom;

            int iWidth = r.Width / GlobalDefs.DETAILS_LEFT_COLUMN_SIZE_FACTOR + GlobalDefs.DETAILS_TABCTRL_CENTER_GAP;
            // The row position still uses the font-based single-row height, keeping the picture's
            // top edge level with its label.
            int y = (m_nLineNumber + 1) * (Font.Height + Padding.Top + Padding.Bottom + this.Margin.Top + this.Margin.Bottom);

            this.Location = new Point(iWidth, y);
            this.ResumeLayout();
        }

        public void SetLineNumber(int nLineNumber)
        {
            m_nLineNumber = nLineNumber;
            CalculateSizeAndPosition();
        }

        public void SetLinesUsed(int nLines)
        { 
            // As in CDetailsStatic, the new row count takes effect only at the next
            // CalculateSizeAndPosition, which SetLineNumber and SetLineSpacing both call.
            m_nLinesUsed = nLines;
        }

        public void SetLineSpacing(int nPixels)
        {
            // The spacing is part of this control's height formula, so changing it resizes the
            // picture at once.
            m_nLineSpacing = nPixels;
            CalculateSizeAndPosition();
        }

        public int GetLineNumber()
        {
            return m_nLineNumber;
        }

        public string GetFieldLabel()
        {
            return m_csFieldLabel;
        }

        public void SetFieldLabel(string sLabel)
        {
            this.Text = m_csFieldLabel = sLabel;
        }

        public string GetFieldType()
        {
            return m_csFieldType;
        }

        public string GetFieldVarName()
        {
            return m_csFieldVarName;
        }

        public void SetFieldVarName(string sVarName)
        {
            m_csFieldVarName = sVarName;
        }
    }
}
