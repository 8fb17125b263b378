/*
 * Builds the rows of a DataGridView that sits on a designer tab page, laying out the session
 * details form as one row per field, each with Type, Prompt, Value, VarName and Tracking cells.
 * BuildDesignDataGridViewSessionDataTab clears the grid, captions its parent tab, and then appends
 * rows in a fixed order, so where a row appears in the grid depends only on where its block sits
 * in the method. A handful of Value cells are read from the shared _detailsTXT field, which must
 * be assigned before the build runs; the other rows carry fixed text or stay empty. Rows of the
 * vspace type separate the fields, and those whose Value is "2" carry section headings in their
 * Prompt.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Limestone;
using Limestone.Controls;
using Lorronix.DetailsTXT;

namespace Session_Details_Designer
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Holds the loaded session details whose SessionName, Examiner, Examinee, SessionDate,
        /// ModifyDate, Confession and SessionComments seed the Value cells below; the build reads
        /// it without a null check, so it has to be set before the grid is built.
        /// </summary>
        private DetailsTXT _detailsTXT;

        /// <summary>
        /// Rebuilds dgv from scratch on each call. dgv's Parent must be a DesignerTabPage or the
        /// cast below throws InvalidCastException; because the rows are cleared before that cast, a
        /// failed cast leaves an empty grid with its layout still suspended.
        /// </summary>
        private void BuildDesignDataGridViewSessionDataTab(DataGridView dgv, int nIndex)
        {
            // Suspends layout while dozens of rows are added, so the grid lays out once at the
            // ResumeLayout call at the end instead of after every Add; the two calls must stay
            // paired.
            dgv.SuspendLayout();
            // Clearing first is what lets nRow start at 0 and match the index of each new row,
            // since every Rows.Add below appends one row after the rows already written.
            dgv.Rows.Clear();

            // The grid's parent tab page is the one that receives the caption and the combo item
            // registered below.
            DesignerTabPage desTabPage = (DesignerTabPage)dgv.Parent;
            // The caption is overwritten on every build, so whatever text the tab had before is
            // replaced.
            desTabPage.Text = "Session Details";
            // The handler is attached after the caption is set, so that assignment is not reported
            // to it unless an earlier build already attached it; each call adds one more
            // subscription.
            desTabPage.TextChanged += new EventHandler(DesignerTabPage_TextChanged);

            // Registers "Image" with the tab page before the three print and photo rows below
            // write "Image" straight into their Type cells instead of going through
            // DgvFieldTypeDecode.
            desTabPage.AddComboItem("Image");

            // nRow always equals the index of the row just added: every block calls Rows.Add,
            // writes its cells at nRow, and post-increments nRow on its final Tracking write, so a
            // block that dropped the increment would have its row overwritten by the next block.
            int nRow = 0;
            // Scratch text reused by the two rows whose Value is computed rather than copied,
            // Session Date and Confirmation.
            string tx = "";

            // Session ID
            dgv.Rows.Add();
            // Field rows get their Type from DgvFieldTypeDecode with one of three short keys used
            // in this file, "text", "vspace" or "combo"; the image rows are the only ones that
            // bypass it.
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Session ID";
            dgv.Rows[nRow].Cells["Value"].Value = _detailsTXT.SessionName;
            dgv.Rows[nRow].Cells["VarName"].Value = "SessionName";
            // Tracking is "YES" on exactly eight rows: Session ID, Device Serial Number, Examiner,
            // Examinee, Session Date, Modify Date, Confirmation and Session Comments; every
            // spacer, heading, image, exam, scratch sheet, misc and scoring row gets "NO".
            dgv.Rows[nRow++].Cells["Tracking"].Value = "YES";

            // Vertical Space
            dgv.Rows.Add();
            // A vspace row with Value "1" and an empty Prompt separates two fields; spacer rows
            // never set VarName, so that cell keeps whatever a freshly added row holds.
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            // Only this one cell's style is changed, painting the spacer's number in white while
            // every other cell keeps the grid's default colours.
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Serial
            dgv.Rows.Add();
            // Unlike the rows around it, the serial number is not read from _detailsTXT; its Value
            // always starts empty.
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Device Serial Number";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "DeviceSerialNumber";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "YES";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Examiner
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Examiner";
            // Examiner and Examinee are copied from _detailsTXT as stored, with no trimming or
            // reformatting.
            dgv.Rows[nRow].Cells["Value"].Value = _detailsTXT.Examiner;
            dgv.Rows[nRow].Cells["VarName"].Value = "Examiner";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "YES";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Examinee
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Examinee";
            dgv.Rows[nRow].Cells["Value"].Value = _detailsTXT.Examinee;
            dgv.Rows[nRow].Cells["VarName"].Value = "Examinee";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "YES";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Session Date
            dgv.Rows.Add();
            // Session Date is the only field whose stored value is reshaped before it is shown;
            // the steps below choose between passing it through and converting it.
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Session Date";
            // Reset so that an empty or whitespace-only SessionDate shows as an empty cell rather
            // than text left over from earlier.
            tx = "";
            // Trim is applied in every test and copy, so surrounding spaces neither count as
            // content nor reach the cell.
            if (_detailsTXT.SessionDate.Trim().Length > 0)
            {
                // A slash anywhere in the trimmed text marks it as a date already in display form,
                // which is copied unchanged; any text without a slash is treated as a number.
                if ((_detailsTXT.SessionDate.Trim()).Contains('/'))
                {
                    tx = _detailsTXT.SessionDate.Trim();
                }
                else
                {
                    // Convert.ToInt64 throws FormatException for non-numeric text and
                    // OverflowException for values beyond the long range, and neither is caught
                    // here, so such a SessionDate stops the build partway with layout still
                    // suspended; a valid number is handed to CTimeToDate to obtain a DateTime.
                    DateTime dt = CTimeToDate(Convert.ToInt64(_detailsTXT.SessionDate.Trim()));
                    // Writes day/month/year with zero padding: a day of 5 and a month of 3 become
                    // "05/03/", and D4 pads the year to four digits, so the result has the same
                    // slash shape that the pass-through branch accepts.
                    tx = dt.Day.ToString("D2") + "/" + dt.Month.ToString("D2") + "/" + dt.Year.ToString("D4");
                }
            }
            // tx is empty when SessionDate is blank, otherwise either the trimmed slash text or
            // the reformatted date.
            dgv.Rows[nRow].Cells["Value"].Value = tx;
            dgv.Rows[nRow].Cells["VarName"].Value = "SessionDate";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "YES";

            // Modify Date
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Modify Date";
            // Modify Date is copied as stored, without the slash test or conversion applied to
            // Session Date.
            dgv.Rows[nRow].Cells["Value"].Value = _detailsTXT.ModifyDate;
            dgv.Rows[nRow].Cells["VarName"].Value = "ModifyDate";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "YES";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Confirmation
            dgv.Rows.Add();
            // The combo row packs its current value and its list of choices into one
            // comma-separated Value string.
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("combo");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Confirmation";
            // The current Confession goes first; an empty one is replaced with "Not Scored".
            tx = _detailsTXT.Confession;
            tx = (tx.Length > 0) ? tx : "Not Scored";
            // Fourteen choices follow the current value, so a stored "DI" yields a string starting
            // "DI,DI,NDI,Confession," and an empty one yields "Not Scored,DI,NDI,", meaning the
            // current value reappears among the choices whenever it is one of them.
            tx += ",DI,";
            tx += "NDI,";
            tx += "Confession,";
            tx += "Inconclusive,";
            tx += "No Opinion,";
            tx += "Not Scored,";
            tx += "NSR,";
            tx += "SR,";
            tx += "CM,";
            tx += "Incomplete,";
            tx += "No Significant Response,";
            tx += "Significant Response,";
            tx += "Pending,";
            // Every literal above ends with a comma and this last one does not, so the string ends
            // on "Declined" with no trailing empty item.
            tx += "Declined";
            tx = SafeString(tx);
            dgv.Rows[nRow].Cells["Value"].Value = tx;
            // The row's VarName is "Confirmation" while its starting value is read from
            // _detailsTXT.Confession.
            dgv.Rows[nRow].Cells["VarName"].Value = "Confirmation";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "YES";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Session Comments
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Session Comments";
            // Session Comments is the last row seeded from _detailsTXT; every row after this point
            // starts with fixed or empty text.
            dgv.Rows[nRow].Cells["Value"].Value = _detailsTXT.SessionComments;
            dgv.Rows[nRow].Cells["VarName"].Value = "SessionComments";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "YES";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            // A vspace with Value "2" and a Prompt acts as a section heading; BIOMETRICS, EXAM
            // QUESTIONS, SCRATCH SHEETS, MISC ITEMS and SCORING each open this way, and each
            // heading comes straight after a "1" spacer.
            dgv.Rows[nRow].Cells["Prompt"].Value = "BIOMETRICS";
            dgv.Rows[nRow].Cells["Value"].Value = "2";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Examiner Print
            dgv.Rows.Add();
            // The three image rows set Type to the literal "Image" registered at the top, start
            // with an empty Value, and are not tracked.
            dgv.Rows[nRow].Cells["Type"].Value = "Image";
            dgv.Rows[nRow].Cells["Prompt"].Value = "Examiner Print:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "ExaminerPrint";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Examinee Print
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = "Image";
            dgv.Rows[nRow].Cells["Prompt"].Value = "Examinee Print:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "ExamineePrint";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Examinee Photo
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = "Image";
            dgv.Rows[nRow].Cells["Prompt"].Value = "Examinee Photo:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "ExamineePhoto";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "EXAM QUESTIONS";
            dgv.Rows[nRow].Cells["Value"].Value = "2";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 1 All Questions
            dgv.Rows.Add();
            // Six exams each get three rows in the same order, All Questions, Comparison Questions
            // and Relevant Questions, with the exam number repeated in Prompt and built into
            // VarName, for example Exam3RelevantQuestions; Value holds a fixed label rather than
            // session data.
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 1:";
            dgv.Rows[nRow].Cells["Value"].Value = "All Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam1AllQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 1 Comparison Questions
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 1:";
            dgv.Rows[nRow].Cells["Value"].Value = "Comparison Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam1ComparisonQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 1 Relevant Questions
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 1:";
            dgv.Rows[nRow].Cells["Value"].Value = "Relevant Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam1RelevantQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            // A "1" spacer separates each exam group from the next; after exam 6 the spacer is
            // followed by the SCRATCH SHEETS heading.
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 2 All Questions
            dgv.Rows.Add();
            // Exam 2 repeats the exam 1 layout; only the number in Prompt and VarName changes.
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 2:";
            dgv.Rows[nRow].Cells["Value"].Value = "All Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam2AllQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 2 Comparison Questions
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 2:";
            dgv.Rows[nRow].Cells["Value"].Value = "Comparison Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam2ComparisonQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 2 Relevant Questions
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 2:";
            dgv.Rows[nRow].Cells["Value"].Value = "Relevant Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam2RelevantQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 3 All Questions
            dgv.Rows.Add();
            // Exam 3 follows the same three-row pattern with the number 3.
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 3:";
            dgv.Rows[nRow].Cells["Value"].Value = "All Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam3AllQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 3 Comparison Questions
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 3:";
            dgv.Rows[nRow].Cells["Value"].Value = "Comparison Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam3ComparisonQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 3 Relevant Questions
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 3:";
            dgv.Rows[nRow].Cells["Value"].Value = "Relevant Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam3RelevantQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 4 All Questions
            dgv.Rows.Add();
            // Exam 4 follows the same three-row pattern with the number 4.
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 4:";
            dgv.Rows[nRow].Cells["Value"].Value = "All Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam4AllQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 4 Comparison Questions
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 4:";
            dgv.Rows[nRow].Cells["Value"].Value = "Comparison Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam4ComparisonQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 4 Relevant Questions
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 4:";
            dgv.Rows[nRow].Cells["Value"].Value = "Relevant Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam4RelevantQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 5 All Questions
            dgv.Rows.Add();
            // Exam 5 follows the same three-row pattern with the number 5.
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 5:";
            dgv.Rows[nRow].Cells["Value"].Value = "All Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam5AllQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 5 Comparison Questions
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 5:";
            dgv.Rows[nRow].Cells["Value"].Value = "Comparison Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam5ComparisonQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 5 Relevant Questions
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 5:";
            dgv.Rows[nRow].Cells["Value"].Value = "Relevant Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam5RelevantQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 6 All Questions
            dgv.Rows.Add();
            // Exam 6 is the last group; the rows after it start the scratch sheet section.
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 6:";
            dgv.Rows[nRow].Cells["Value"].Value = "All Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam6AllQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 6 Comparison Questions
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 6:";
            dgv.Rows[nRow].Cells["Value"].Value = "Comparison Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam6ComparisonQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Exam 6 Relevant Questions
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Exam 6:";
            dgv.Rows[nRow].Cells["Value"].Value = "Relevant Questions";
            dgv.Rows[nRow].Cells["VarName"].Value = "Exam6RelevantQuestions";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "SCRATCH SHEETS";
            dgv.Rows[nRow].Cells["Value"].Value = "2";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scratch Sheet
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            // This row and the next share the Prompt "Scratch Sheet (0):" and differ only in
            // VarName, Scratchsheet here and Scratchsheet0 below; the numbered rows then run from
            // 0 to 2.
            dgv.Rows[nRow].Cells["Prompt"].Value = "Scratch Sheet (0):";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "Scratchsheet";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scratch Sheet #0
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Scratch Sheet (0):";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "Scratchsheet0";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scratch Sheet #1
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Scratch Sheet (1):";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "Scratchsheet1";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scratch Sheet #2
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Scratch Sheet (2):";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "Scratchsheet2";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "MISC ITEMS";
            dgv.Rows[nRow].Cells["Value"].Value = "2";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Number of Exams
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "# Exams:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            // This VarName and the one for charts keep the Prompt's "#" and space, "# Exams" and
            // "# Charts", while every other VarName in the grid has neither.
            dgv.Rows[nRow].Cells["VarName"].Value = "# Exams";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Number of Charts
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "# Charts:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "# Charts";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Video Number
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "Video:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "Video";
            // Video is the last misc row; a "1" spacer and the SCORING heading follow it.
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            dgv.Rows[nRow].Cells["Value"].Value = "1";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "SCORING";
            dgv.Rows[nRow].Cells["Value"].Value = "2";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scoring Algorithm Results
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            // All scoring rows share the OSS3 prefix in both Prompt and VarName, start with an
            // empty Value and are not tracked.
            dgv.Rows[nRow].Cells["Prompt"].Value = "OSS3 Results:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "OSS3Results";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scoring Algorithm P-Value
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "OSS3 p-value:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "OSS3PValue";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scoring Algorithm Technique
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "OSS3 Technique:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "OSS3Technique";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scoring Algorithm EDA Type
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "OSS3 EDA Type:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "OSS3EDAType";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scoring Algorithm Short Report
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "OSS3 Short Report:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "OSS3ShortReport";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scoring Algorithm Detailed Report
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "OSS3 Detailed Report:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "OSS3DetailedReport";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scoring Algorithm Full Report
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "OSS3 Full Report:";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "OSS3FullReport";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scoring Algorithm Full Report (pg 1)
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            // The full report appears once whole and then as two page rows whose VarNames append
            // ".p1" and ".p2" to OSS3FullReport.
            dgv.Rows[nRow].Cells["Prompt"].Value = "OSS3 Full Report (pg 1):";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "OSS3FullReport.p1";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Scoring Algorithm Full Report (pg 2)
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("text");
            dgv.Rows[nRow].Cells["Prompt"].Value = "OSS3 Full Report (pg 2):";
            dgv.Rows[nRow].Cells["Value"].Value = "";
            dgv.Rows[nRow].Cells["VarName"].Value = "OSS3FullReport.p2";
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Vertical Space
            dgv.Rows.Add();
            dgv.Rows[nRow].Cells["Type"].Value = DgvFieldTypeDecode("vspace");
            dgv.Rows[nRow].Cells["Prompt"].Value = "";
            // The closing spacer carries the heading value "2" but has no Prompt text, so it ends
            // the grid without a section title.
            dgv.Rows[nRow].Cells["Value"].Value = "2";
            dgv.Rows[nRow].Cells["Value"].Style.ForeColor = Color.White;
            dgv.Rows[nRow++].Cells["Tracking"].Value = "NO";

            // Ends the suspension started at the top, and layout for every row added above runs
            // here; a build that throws earlier, at the parent cast or the date conversion, never
            // reaches this call.
            dgv.ResumeLayout();
        }
    }
}
