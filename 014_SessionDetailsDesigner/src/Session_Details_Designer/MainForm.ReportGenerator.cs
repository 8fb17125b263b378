/*
 * Builds a report for one session by copying a template document to an output path, opening the
 * copy in a hidden text editor, and replacing <<...>> placeholder tokens with session data. The
 * single method works in a fixed order: it loads the details file, copies and unlocks the
 * template, opens it hidden, and fills tokens for names, dates, counts, images, scoresheets,
 * detail fields, device serial number, exam question listings and OSS3 results, then saves, closes
 * and shows the result. A WaitForReport window stays up throughout, its Message naming the current
 * step, and each return path hides and releases it. Values come from form state (_detailsTXT,
 * _nCharts, _nExams, _sVideo) and from files under the session directory. A copy whose extension
 * is not doc, docx or rtf skips the editor and is passed straight to Process.Start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Security.Principal;
using System.Windows.Forms;
using Limestone;
using Lorronix.DetailsTXT;
using Lorronix.IO.TextEditor;

using System.Drawing.Imaging;
using ZalriRio;
using System.Security.AccessControl;
using SpreadsheetGear;

namespace Session_Details_Designer {
    public partial class MainForm : Form {
        /// <summary>
        /// srcDocument is the template, sDetailsFile a file inside the session folder, and
        /// sOutputFile the path the filled copy is written to. Both path arguments must contain a
        /// backslash, because the folder is found with LastIndexOf('\\') and Substring(0, -1)
        /// throws when there is none.
        /// </summary>
        public void ReportGenerator(string srcDocument, string sDetailsFile, string sOutputFile) {
            // Set the License for this component
            Aspose.Words.License license = new Aspose.Words.License();
            license.SetLicense("Aspose.Words.lic");

            // The progress window is shown before any slow work. Its Message is updated before
            // each group of replacements, so a stall shows which token was being processed.
            waitForReport = new WaitForReport();
            waitForReport.Show();
            waitForReport.Message = "Loading editor...";
            // Hidden mode is selected before any document is opened, so OpenHiddenDocument further
            // down works in that mode rather than on screen.
            txtEditorIO.SelectEditorToUse(TextEditorIOMode.Hidden);

            // A false result ends the method before any file is copied or touched. It shows the
            // details path in the message and drops the progress window first.
            if (!this.LoadReportDataFromSession(sDetailsFile)) {
                MessageBox.Show("Unable to find the file: " + sDetailsFile, "Report Generator Error");
                waitForReport.Hide();
                waitForReport = null;
                return;
            }
            // The session directory is everything before the last backslash of the details path,
            // so "X:\A\S7\file.txt" gives "X:\A\S7". Every later session file (Biometrics,
            // Documents, .ltc charts, OSS3 data) is found relative to this folder.
            string sSessionDir = sDetailsFile.Substring(0, sDetailsFile.LastIndexOf('\\'));
            this.GetMyPolygraphProFolder();
            // OSS3Results is built here from the session folder, but its properties are read only
            // near the end, when the OSS3 tokens are filled.
            OSS3Results ossResults = new OSS3Results(sSessionDir);
            // These two calls run on the session folder before any chart, exam or video token is
            // filled. Those tokens below read _nCharts, _nExams and _sVideo.
            this.UpdateChartAndExamCount(sSessionDir);
            this.UpdateSessionMediaStatus(sSessionDir);

            // Create the source document directory if not already available.
            Directory.CreateDirectory(sOutputFile.Substring(0, sOutputFile.LastIndexOf('\\')));

            // Only the account name from this identity is used. It is the principal given full
            // control in each AddFileSecurity call below.
            WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
            SecurityIdentifier userID = currentUser.User;

            // The template gets full control for the current user before it is read. An older
            // output file is unlocked the same way first, so File.Delete does not fail on its
            // permissions.
            AddFileSecurity(srcDocument, currentUser.Name, FileSystemRights.FullControl, AccessControlType.Allow);
            if (File.Exists(sOutputFile)) {
                AddFileSecurity(sOutputFile, currentUser.Name, FileSystemRights.FullControl, AccessControlType.Allow);
                File.Delete(sOutputFile);
            }
            // File.Copy keeps the source's attributes, so a read-only template would give a
            // read-only copy. The block below grants access on the new file and clears ReadOnly so
            // the editor can save over it. For example, ReadOnly|Archive becomes Archive.
            File.Copy(srcDocument, sOutputFile, true);
            if (File.Exists(sOutputFile)) {
                AddFileSecurity(sOutputFile, currentUser.Name, FileSystemRights.FullControl, AccessControlType.Allow);
                FileAttributes attrs = File.GetAttributes(sOutputFile);
                attrs = attrs & ~FileAttributes.ReadOnly;
                File.SetAttributes(sOutputFile, attrs);
            }
            // Ignore files that are not word processing documents.
            string sType = sOutputFile.Substring(sOutputFile.LastIndexOf('.') + 1).ToLower().Trim();
            // The type is the text after the last '.', lowercased and trimmed, so "report.PDF"
            // gives "pdf" and leaves here unfilled. A path with no dot yields the whole path,
            // which is also non-empty and leaves here. Only a path ending in '.' gives an empty
            // type and goes on to the editor.
            if (sType.Length > 0 && sType != "doc" && sType != "docx" && sType != "rtf") {
                waitForReport.Hide();
                waitForReport = null;
                // The unfilled copy is opened by whatever Process.Start does with that file, and
                // no tokens are replaced.
                Process.Start(sOutputFile);
                return;
            }
            waitForReport.Message = "Opening document...";
            // Every ReplaceText call after this acts on the hidden copy at sOutputFile, not on the
            // template.
            txtEditorIO.OpenHiddenDocument(sOutputFile);
            // If no editor process is running after the open, the message names the program from
            // CurrentEditor: MsWord mode picks one name and every other mode keeps the default.
            // The method then stops, leaving the unfilled copy on disk.
            if (!txtEditorIO.IsProcessRunning()) {
                string sProgram = "Wordpad";
                if (txtEditorIO.CurrentEditor == TextEditorIOMode.MsWord)
                    sProgram = "Microsoft Word";
                MessageBox.Show("I was unable to find or start the " + sProgram + " program.", "Report Generator encountered an error");
                waitForReport.Hide();
                waitForReport = null;
                return;
            }

            // Both <<SessionName>> and <<Session>> receive the same SessionName value, so
            // templates can use either spelling.
            waitForReport.Message = "<<SessionName>>";
            txtEditorIO.ReplaceText("<<SessionName>>", _detailsTXT.SessionName);

            waitForReport.Message = "<<Session>>";
            txtEditorIO.ReplaceText("<<Session>>", _detailsTXT.SessionName);

            waitForReport.Message = "<<SessionComments>>";
            txtEditorIO.ReplaceText("<<SessionComments>>", _detailsTXT.SessionComments);

            waitForReport.Message = "<<SessionDate>>";
            string sDate;
            // Date tokens are filled only when SessionDate is non-blank and not the literal
            // "??Session Date??" marker. Otherwise every <<SessionDate...>> and <<Session
            // Date...>> token stays in the document as written.
            if (_detailsTXT.SessionDate.Trim().Length > 0) {
                sDate = _detailsTXT.SessionDate.Trim();
                if (sDate != "??Session Date??") {
                    // The trimmed value must parse as a 64-bit integer. CTimeToDate turns that
                    // number into a DateTime. A non-numeric value makes Convert.ToInt64 throw, and
                    // no handler here catches it.
                    DateTime d = CTimeToDate(Convert.ToInt64(_detailsTXT.SessionDate.Trim()));
                    // D2 pads day and month to two digits and D4 pads the year to four, so day 7
                    // and month 4 become "07" and "04". The same DateTime is formatted three ways
                    // (DMY, MDY, YMD), each written under both the spaced and unspaced token
                    // spellings. The unsuffixed tokens get the DMY form.
                    sDate = (d.Day.ToString("D2") + "/" + d.Month.ToString("D2") + "/" + d.Year.ToString("D4"));
                    txtEditorIO.ReplaceText("<<SessionDate>>", sDate);
                    txtEditorIO.ReplaceText("<<SessionDate|DMY>>", sDate);
                    txtEditorIO.ReplaceText("<<Session Date>>", sDate);
                    txtEditorIO.ReplaceText("<<Session Date|DMY>>", sDate);

                    // sDate is overwritten for each order, so the DMY replacements must happen
                    // before this line.
                    sDate = (d.Month.ToString("D2") + "/" + d.Day.ToString("D2") + "/" + d.Year.ToString("D4"));
                    txtEditorIO.ReplaceText("<<SessionDate|MDY>>", sDate);
                    txtEditorIO.ReplaceText("<<Session Date|MDY>>", sDate);

                    sDate = (d.Year.ToString("D4") + "/" + d.Month.ToString("D2") + "/" + d.Day.ToString("D2"));
                    txtEditorIO.ReplaceText("<<SessionDate|YMD>>", sDate);
                    txtEditorIO.ReplaceText("<<Session Date|YMD>>", sDate);
                }
            }
            waitForReport.Message = "<<ModifyDate>>";
            sDate = _detailsTXT.ModifyDate.Trim();
            // ModifyDate must be at least 10 characters after trimming. If it is shorter, none of
            // the four ModifyDate tokens are replaced, including the plain <<ModifyDate>>.
            if (sDate.Length >= 10) {
                string sBase = "ModifyDate";
                // The text is read as year at 0–3, month at 5–6 and day at 8–9. The separator
                // characters at index 4 and 7 are dropped, and anything from index 10 on (such as
                // a time) is kept as a tail. An input shaped "YYYY-MM-DD hh:mm" becomes
                // "DD/MM/YYYY hh:mm" for DMY.
                string rest = sDate.Substring(10);
                string sYear = sDate.Substring(0, 4);
                string sMonth = sDate.Substring(5, 2);
                string sDay = sDate.Substring(8, 2);
                sDate = sDate = sDay + "/" + sMonth + "/" + sYear + rest;
                txtEditorIO.ReplaceText("<<" + sBase + "|DMY>>", sDate);
                sDate = sMonth + "/" + sDay + "/" + sYear + rest;
                txtEditorIO.ReplaceText("<<" + sBase + "|MDY>>", sDate);
                sDate = sYear + "/" + sMonth + "/" + sDay + rest;
                txtEditorIO.ReplaceText("<<" + sBase + "|YMD>>", sDate);
                // The plain token gets the original, untrimmed ModifyDate, not any of the
                // reordered forms.
                txtEditorIO.ReplaceText("<<ModifyDate>>", _detailsTXT.ModifyDate);
            }

            waitForReport.Message = "<<Examinee>>";
            txtEditorIO.ReplaceText("<<Examinee>>", _detailsTXT.Examinee);

            waitForReport.Message = "<<Examiner>>";
            txtEditorIO.ReplaceText("<<Examiner>>", _detailsTXT.Examiner);

            waitForReport.Message = "<<Confirmation/Confession>>";
            // A blank Confession is shown as "Not Scored", and the same value fills both the
            // Confession and Confirmation spellings.
            string sConfirm = _detailsTXT.Confession.Trim();
            if (sConfirm.Length == 0)
                sConfirm = "Not Scored";
            //Tokens are used in several Federal Department specific reports.
            //Make sure we deal with either one.
            txtEditorIO.ReplaceText("<<Confession>>", sConfirm);
            txtEditorIO.ReplaceText("<<Confirmation>>", sConfirm);

            waitForReport.Message = "Doing charts and exams...";
            // Zero or negative counts print "NONE" instead of a number. The same rule applies to
            // exams below.
            if (_nCharts > 0) {
                txtEditorIO.ReplaceText("<<# Charts>>", _nCharts.ToString());
            }
            else {
                txtEditorIO.ReplaceText("<<# Charts>>", "NONE");
            }
            if (_nExams > 0) {
                txtEditorIO.ReplaceText("<<# Exams>>", _nExams.ToString());
            }
            else {
                txtEditorIO.ReplaceText("<<# Exams>>", "NONE");
            }

            _sVideo.Trim();
            // Only the trimmed video text is tested and written. A blank or whitespace-only value
            // is shown as "NONE".
            if (_sVideo.Trim().Length > 0) {
                txtEditorIO.ReplaceText("<<Video>>", _sVideo.Trim());
            }
            else {
                txtEditorIO.ReplaceText("<<Video>>", "NONE");
            }

            // Insert point for the Examiner's fingerprint.
            string sFingerPrintImage = "";
            waitForReport.Message = "Doing Examiner Fingerprint...";
            try {
                // GetExaminerThumbPath decides the image path. A missing file, or any exception
                // while getting the path or loading the image, puts the bitmap41 resource in place
                // of the token instead.
                sFingerPrintImage = GetExaminerThumbPath(sSessionDir);
                if (File.Exists(sFingerPrintImage)) {
                    // The cast to Bitmap throws for image files that load as another Image type.
                    // That exception is caught below and also leads to the bitmap41 placeholder.
                    Bitmap bmpFingerPrint = (Bitmap)Image.FromFile(sFingerPrintImage);
                    txtEditorIO.ReplaceText("<<ExaminerPrint>>", bmpFingerPrint);
                }
                else
                    txtEditorIO.ReplaceText("<<ExaminerPrint>>", Properties.Resources.bitmap41);
            }
            catch {
                // The fallback is repeated in the catch so that a failure never leaves
                // <<ExaminerPrint>> in the document.
                txtEditorIO.ReplaceText("<<ExaminerPrint>>", Properties.Resources.bitmap41);
            }

            // Insert point for the Examinee fingerPrint.
            waitForReport.Message = "Doing Examinee Fingerprint...";
            try {
                // The examinee print always comes from the fixed path Biometrics\subject.bmp under
                // the session folder. The fallback rules match the examiner print above.
                sFingerPrintImage = sSessionDir + "\\Biometrics\\subject.bmp";
                if (File.Exists(sFingerPrintImage)) {
                    Bitmap bmpFingerPrint = (Bitmap)Image.FromFile(sFingerPrintImage);
                    txtEditorIO.ReplaceText("<<ExamineePrint>>", bmpFingerPrint);
                }
                else
                    txtEditorIO.ReplaceText("<<ExamineePrint>>", Properties.Resources.bitmap41);
            }
            catch {
                txtEditorIO.ReplaceText("<<ExamineePrint>>", Properties.Resources.bitmap41);
            }

            // Insert point for the Examinee Photo
            waitForReport.Message = "Doing Examinee Photo...";
            try {
                // The photo path comes from GetSubjectPhotoPath with the argument 100. A missing
                // file or any exception shows the HumanTorso resource instead.
                string sSubjectPhotoImage = GetSubjectPhotoPath(sSessionDir, 100);
                if (File.Exists(sSubjectPhotoImage)) {
                    Bitmap bmpSubjectPhoto = (Bitmap)Image.FromFile(sSubjectPhotoImage);
                    txtEditorIO.ReplaceText("<<ExamineePhoto>>", bmpSubjectPhoto);
                }
                else
                    txtEditorIO.ReplaceText("<<ExamineePhoto>>", Properties.Resources.HumanTorso);
            }
            catch {
                txtEditorIO.ReplaceText("<<ExamineePhoto>>", Properties.Resources.HumanTorso);
            }

            waitForReport.Message = "Doing <<Scoresheet ...";
            try {
                // Only .xls files in the session's Documents folder are considered, and
                // EnumerateFiles lists that folder alone, not its subfolders.
                string sFilter = "*.xls";
                ESSWorksheet localWorksheet = new ESSWorksheet();

                string dir;
                // Creating Documents first means an existing session without that folder yields an
                // empty listing rather than an exception. If creation fails, the error is ignored
                // here and the enumeration below may throw into the outer catch.
                try
                {
                    dir = sSessionDir;

                    dir = dir + "\\Documents";
                    Directory.CreateDirectory(dir);
                }
                catch
                {
                }

                // The folder path is rebuilt because dir is only definitely assigned after the
                // inner try.
                dir = sSessionDir;
                dir = dir + "\\Documents";

                IEnumerable<string> AllFiles;
                // EnumerateFiles is lazy, so a missing or unreadable folder can throw while the
                // foreach below runs. That throw is also caught by the outer handler.
                AllFiles = Directory.EnumerateFiles(dir, sFilter);

                Listing ss = new Listing();
                // A monospaced font keeps the character columns of the spreadsheet text lined up.
                // The same Listing is reused for every matching file, with only its Text replaced
                // each time.
                ss.font = new Font("Courier New", 8, FontStyle.Regular);

                foreach (string currentFile in AllFiles) {
                    // Both tests run on the upper-cased full path. Because "\SCORESHEET_" includes
                    // the preceding backslash and the folder is fixed, the file name itself must
                    // start with "scoresheet_" in any case. A name ending in "000.xls" fills the
                    // unnumbered <<Scoresheet>> token.
                    if ((currentFile.ToUpper().Contains("\\SCORESHEET_") == true) && (currentFile.ToUpper().EndsWith("000.XLS") == true)) {
                        localWorksheet.LoadScratchPad(currentFile);
                        ss.Text = localWorksheet.GetSpreadsheetText(false);

                        txtEditorIO.ReplaceText("<<Scoresheet>>", ss);

                    }
                    // Each file is also checked against indexes 0 through 98, with the name ending
                    // built from Pad000 of the index. A match fills a token that uses the unpadded
                    // index, such as <<Scoresheet3>>.
                    for (int tmp = 0; tmp < 99; tmp++)
                    {
                        string strTmp = this.Pad000(tmp);
                        if ((currentFile.ToUpper().Contains("\\SCORESHEET_") == true) && (currentFile.ToUpper().EndsWith(strTmp + ".XLS") == true))
                        {
                            // One ESSWorksheet is reloaded for every match, so the text passed on
                            // is always from the file just loaded.
                            localWorksheet.LoadScratchPad(currentFile);
                            ss.Text = localWorksheet.GetSpreadsheetText(false);
                            txtEditorIO.ReplaceText("<<Scoresheet" + tmp + ">>", ss);
                        }
                    }
                }
            }
            catch (Exception err) {
                // Any exception in the scoresheet work ends that section only. Report building
                // continues, and any scoresheet tokens not yet reached stay in the document.
                bool ok = false;
                ok = (err.Message == "");
            }

            // Each field on each tab of the details data becomes the token <<varName>>. The field
            // type decides how the stored value is reshaped first.
            foreach (DetailsTab tab in _detailsTXT.Details.tab) {
                foreach (DetailsTabField item in tab.field) {
                    // Type, name and value are all trimmed, and the type is compared in lower
                    // case, so "Date", "date " and "DATE" all take the date branch.
                    string sFieldType = this.SafeString(item.type);
                    sFieldType = sFieldType.Trim();
                    string sName = this.SafeString(item.varName);
                    sName = sName.Trim();
                    waitForReport.Message = "Doing <<" + sName + ">>";
                    sDate = this.SafeString(item.value);
                    sDate = sDate.Trim();
                    // A field with no name or no value is skipped, which leaves its token in the
                    // document.
                    if (sName.Length > 0 && sDate.Length > 0) {
                        switch (sFieldType.ToLower()) {
                            // vspace fields never produce text, even when a name and value are
                            // set.
                            case "vspace":
                                break;
                            case "mtext":
                                // Multi-line text goes through UnLaunderCString before insertion.
                                // The other types are inserted without that step.
                                sDate = txtEditorIO.UnLaunderCString(sDate);
                                txtEditorIO.ReplaceText("<<" + sName + ">>", sDate);
                                break;
                            case "combo":
                                if (sDate.Length > 0) {
                                    // Only the text before the first comma is kept, so
                                    // "Yes,No,Maybe" gives "Yes". A value that starts with a comma
                                    // (index 0) is inserted whole, because the test needs iComma >
                                    // 0.
                                    int iComma = sDate.IndexOf(',');
                                    if (iComma > 0) {
                                        sDate = sDate.Substring(0, iComma);
                                    }
                                }
                                txtEditorIO.ReplaceText("<<" + sName + ">>", sDate);
                                break;
                            case "date":
                                // Date fields are read as day at 0–1, month at 3–4 and year at
                                // 6–9, with anything from index 10 kept as a tail. A value shorter
                                // than 10 characters fills none of this field's tokens.
                                if (sDate.Length >= 10) {
                                    string sRest = sDate.Substring(10);
                                    string sDay = sDate.Substring(0, 2);
                                    string sMonth = sDate.Substring(3, 2);
                                    string sYear = sDate.Substring(6, 4);
                                    // The plain and DMY tokens get the stored value unchanged, so
                                    // its own separators remain. Only MDY and YMD are rebuilt with
                                    // '/', so "DD.MM.YYYY" gives "MM/DD/YYYY" for MDY.
                                    txtEditorIO.ReplaceText("<<" + sName + ">>", sDate);
                                    txtEditorIO.ReplaceText("<<" + sName + "|DMY>>", sDate);
                                    sDate = (sMonth + "/" + sDay + "/" + sYear + sRest);
                                    txtEditorIO.ReplaceText("<<" + sName + "|MDY>>", sDate);
                                    sDate = (sYear + "/" + sMonth + "/" + sDay + sRest);
                                    txtEditorIO.ReplaceText("<<" + sName + "|YMD>>", sDate);
                                }
                                break;
                            default:
                                // Any other type, and an empty type, inserts the trimmed value as
                                // is.
                                if (sName.Length > 0)
                                    txtEditorIO.ReplaceText("<<" + sName + ">>", sDate);
                                break;
                        }
                    }
                }
            }

            // V2.1.0.2 - If the existing sessions do not have .LTC files, this will allow
            // the older style chart names to still work.
            bool bV205Charts = TestForLegacyCharts(sSessionDir);

            // Added for V2.0.9.0
            // Asstist in identifing instruments for YOUR records.
            if (bV205Charts == false) {
                // The chart files are named after the session folder itself, so "X:\A\S7" gives
                // the prefix "S7", and names look like "S7_E" + Pad000(i) + "C" + Pad000(j) +
                // ".ltc".
                string sFilePart = sSessionDir.Substring(sSessionDir.LastIndexOf('\\') + 1).Trim();

                // The dialog is created hidden only to call GetChartVitalStatistics, and it is
                // disposed after the search.
                SingleChartDialog formSingleChart = new SingleChartDialog();
                formSingleChart.Visible = false;
                bool bFound = false;
                waitForReport.Message = "<<DeviceSerialNumber>>";
                // bFound appears in both loop conditions, so the search stops at the first
                // existing file. Exam numbers are tried 1 to 9 in the outer loop and chart numbers
                // 1 to 9 in the inner, at most 81 names. If none exists, <<DeviceSerialNumber>> is
                // left as is.
                for (int i = 1; (i<10) && (bFound == false);i++) {
                    for (int j = 1; (j<10) && (bFound == false);j++) {
                        string sFile = sSessionDir + "\\" + sFilePart + "_E" + Pad000(i) + "C" + Pad000(j) + ".ltc";
                        if (File.Exists(sFile) == true) {
                            string sSN = "";
                            string sString = "";
                            int iTickCount = 0;
                            // Most out parameters share sString and iTickCount because their
                            // values are not needed. Only sSN is read afterwards.
                            formSingleChart.GetChartVitalStatistics(sFile, out sString, out sString, out iTickCount, out iTickCount, out sString, out sString, out sString, out sString, out sString, out sString, out sSN, out sString);
                            txtEditorIO.ReplaceText("<<DeviceSerialNumber>>", sSN);
                            bFound = true;
                        }
                    }
                }
                formSingleChart.Dispose();
                formSingleChart = null;
            }

            waitForReport.Message = "Doing Exam1 Question Markers...";
            // Every exam (1 to 6) and filter (All, Relevant, Comparison) gets the same pattern, 18
            // blocks of 11 tokens each. One Listing is passed several times with PointSize changed
            // between calls, so each sized token gets the size set just before it. The unsized
            // token gets the Listing's initial size.
            Listing li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 1, ExamFilterType.All, true, false);
            txtEditorIO.ReplaceText("<<Exam1AllQuestions>>", li);
            // PointSize is changed on the same object already handed to ReplaceText. This only
            // gives different sizes if ReplaceText uses the size at call time, so the order of
            // setting and replacing must stay as it is.
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam1AllQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam1AllQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam1AllQuestions|12>>", li);
            li = new Listing();
            // A fresh Listing is built for the variant whose last two arguments are true, so its
            // sizes start again from the default. Its tokens carry R, and each sized R token
            // exists in both orders, such as |8R and |R8.
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 1, ExamFilterType.All, true, true);
            txtEditorIO.ReplaceText("<<Exam1AllQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam1AllQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam1AllQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam1AllQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam1AllQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam1AllQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam1AllQuestions|R12>>", li);

            // Same pattern as exam 1, with exam number 2 passed to GetExamNAllQuestions and used
            // in every token name.
            waitForReport.Message = "Doing Exam2 Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 2, ExamFilterType.All, true, false);
            txtEditorIO.ReplaceText("<<Exam2AllQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam2AllQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam2AllQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam2AllQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 2, ExamFilterType.All, true, true);
            txtEditorIO.ReplaceText("<<Exam2AllQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam2AllQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam2AllQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam2AllQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam2AllQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam2AllQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam2AllQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam3 Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 3, ExamFilterType.All, true, false);
            txtEditorIO.ReplaceText("<<Exam3AllQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam3AllQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam3AllQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam3AllQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 3, ExamFilterType.All, true, true);
            txtEditorIO.ReplaceText("<<Exam3AllQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam3AllQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam3AllQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam3AllQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam3AllQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam3AllQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam3AllQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam4 Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 4, ExamFilterType.All, true, false);
            txtEditorIO.ReplaceText("<<Exam4AllQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam4AllQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam4AllQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam4AllQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 4, ExamFilterType.All, true, true);
            txtEditorIO.ReplaceText("<<Exam4AllQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam4AllQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam4AllQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam4AllQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam4AllQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam4AllQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam4AllQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam5 Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 5, ExamFilterType.All, true, false);
            txtEditorIO.ReplaceText("<<Exam5AllQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam5AllQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam5AllQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam5AllQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 5, ExamFilterType.All, true, true);
            txtEditorIO.ReplaceText("<<Exam5AllQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam5AllQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam5AllQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam5AllQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam5AllQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam5AllQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam5AllQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam6 Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 6, ExamFilterType.All, true, false);
            txtEditorIO.ReplaceText("<<Exam6AllQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam6AllQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam6AllQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam6AllQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 6, ExamFilterType.All, true, true);
            txtEditorIO.ReplaceText("<<Exam6AllQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam6AllQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam6AllQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam6AllQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam6AllQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam6AllQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam6AllQuestions|R12>>", li);

            // From here the filter is Relevant. Unlike the All blocks, the first listing passes
            // false as the fifth argument. The R listing passes true and true as in every block.
            waitForReport.Message = "Doing Exam1 Relevant Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 1, ExamFilterType.Relevant, false, false);
            txtEditorIO.ReplaceText("<<Exam1RelevantQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam1RelevantQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam1RelevantQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam1RelevantQuestions|12>>", li);
            li = new Listing();
            // The R variant of the Relevant listing uses the same argument pair as the All blocks'
            // R variant, so only the filter differs between them.
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 1, ExamFilterType.Relevant, true, true);
            txtEditorIO.ReplaceText("<<Exam1RelevantQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam1RelevantQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam1RelevantQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam1RelevantQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam1RelevantQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam1RelevantQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam1RelevantQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam2 Relevant Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 2, ExamFilterType.Relevant, false, false);
            txtEditorIO.ReplaceText("<<Exam2RelevantQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam2RelevantQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam2RelevantQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam2RelevantQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 2, ExamFilterType.Relevant, true, true);
            txtEditorIO.ReplaceText("<<Exam2RelevantQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam2RelevantQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam2RelevantQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam2RelevantQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam2RelevantQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam2RelevantQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam2RelevantQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam3 Relevant Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 3, ExamFilterType.Relevant, false, false);
            txtEditorIO.ReplaceText("<<Exam3RelevantQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam3RelevantQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam3RelevantQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam3RelevantQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 3, ExamFilterType.Relevant, true, true);
            txtEditorIO.ReplaceText("<<Exam3RelevantQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam3RelevantQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam3RelevantQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam3RelevantQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam3RelevantQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam3RelevantQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam3RelevantQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam4 Relevant Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 4, ExamFilterType.Relevant, false, false);
            txtEditorIO.ReplaceText("<<Exam4RelevantQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam4RelevantQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam4RelevantQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam4RelevantQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 4, ExamFilterType.Relevant, true, true);
            txtEditorIO.ReplaceText("<<Exam4RelevantQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam4RelevantQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam4RelevantQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam4RelevantQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam4RelevantQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam4RelevantQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam4RelevantQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam5 Relevant Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 5, ExamFilterType.Relevant, false, false);
            txtEditorIO.ReplaceText("<<Exam5RelevantQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam5RelevantQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam5RelevantQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam5RelevantQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 5, ExamFilterType.Relevant, true, true);
            txtEditorIO.ReplaceText("<<Exam5RelevantQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam5RelevantQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam5RelevantQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam5RelevantQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam5RelevantQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam5RelevantQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam5RelevantQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam6 Relevant Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 6, ExamFilterType.Relevant, false, false);
            txtEditorIO.ReplaceText("<<Exam6RelevantQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam6RelevantQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam6RelevantQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam6RelevantQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 6, ExamFilterType.Relevant, true, true);
            txtEditorIO.ReplaceText("<<Exam6RelevantQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam6RelevantQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam6RelevantQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam6RelevantQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam6RelevantQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam6RelevantQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam6RelevantQuestions|R12>>", li);

            // From here the filter is Comparison. Arguments follow the Relevant blocks, with false
            // for the first listing and true, true for the R listing.
            waitForReport.Message = "Doing Exam1 Comparison Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 1, ExamFilterType.Comparison, false, false);
            txtEditorIO.ReplaceText("<<Exam1ComparisonQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam1ComparisonQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam1ComparisonQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam1ComparisonQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 1, ExamFilterType.Comparison, true, true);
            txtEditorIO.ReplaceText("<<Exam1ComparisonQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam1ComparisonQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam1ComparisonQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam1ComparisonQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam1ComparisonQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam1ComparisonQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam1ComparisonQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam2 Comparison Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 2, ExamFilterType.Comparison, false, false);
            txtEditorIO.ReplaceText("<<Exam2ComparisonQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam2ComparisonQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam2ComparisonQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam2ComparisonQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 2, ExamFilterType.Comparison, true, true);
            txtEditorIO.ReplaceText("<<Exam2ComparisonQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam2ComparisonQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam2ComparisonQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam2ComparisonQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam2ComparisonQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam2ComparisonQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam2ComparisonQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam3 Comparison Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 3, ExamFilterType.Comparison, false, false);
            txtEditorIO.ReplaceText("<<Exam3ComparisonQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam3ComparisonQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam3ComparisonQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam3ComparisonQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 3, ExamFilterType.Comparison, true, true);
            txtEditorIO.ReplaceText("<<Exam3ComparisonQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam3ComparisonQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam3ComparisonQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam3ComparisonQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam3ComparisonQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam3ComparisonQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam3ComparisonQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam4 Comparison Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 4, ExamFilterType.Comparison, false, false);
            txtEditorIO.ReplaceText("<<Exam4ComparisonQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam4ComparisonQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam4ComparisonQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam4ComparisonQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 4, ExamFilterType.Comparison, true, true);
            txtEditorIO.ReplaceText("<<Exam4ComparisonQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam4ComparisonQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam4ComparisonQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam4ComparisonQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam4ComparisonQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam4ComparisonQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam4ComparisonQuestions|R12>>", li);

            waitForReport.Message = "Doing Exam5 Comparison Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 5, ExamFilterType.Comparison, false, false);
            txtEditorIO.ReplaceText("<<Exam5ComparisonQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam5ComparisonQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam5ComparisonQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam5ComparisonQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 5, ExamFilterType.Comparison, true, true);
            txtEditorIO.ReplaceText("<<Exam5ComparisonQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam5ComparisonQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam5ComparisonQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam5ComparisonQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam5ComparisonQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam5ComparisonQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam5ComparisonQuestions|R12>>", li);

            // This is the last exam listing block. Any ExamN token outside exams 1 to 6, or any
            // size other than 8, 10 or 12, is never replaced.
            waitForReport.Message = "Doing Exam6 Comparison Question Markers...";
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 6, ExamFilterType.Comparison, false, false);
            txtEditorIO.ReplaceText("<<Exam6ComparisonQuestions>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam6ComparisonQuestions|8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam6ComparisonQuestions|10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam6ComparisonQuestions|12>>", li);
            li = new Listing();
            li.Text = GetExamNAllQuestions(bV205Charts, sSessionDir, 6, ExamFilterType.Comparison, true, true);
            txtEditorIO.ReplaceText("<<Exam6ComparisonQuestions|R>>", li);
            li.PointSize = 8;
            txtEditorIO.ReplaceText("<<Exam6ComparisonQuestions|8R>>", li);
            txtEditorIO.ReplaceText("<<Exam6ComparisonQuestions|R8>>", li);
            li.PointSize = 10;
            txtEditorIO.ReplaceText("<<Exam6ComparisonQuestions|10R>>", li);
            txtEditorIO.ReplaceText("<<Exam6ComparisonQuestions|R10>>", li);
            li.PointSize = 12;
            txtEditorIO.ReplaceText("<<Exam6ComparisonQuestions|12R>>", li);
            txtEditorIO.ReplaceText("<<Exam6ComparisonQuestions|R12>>", li);

            waitForReport.Message = "Doing OSS3 Results...";
            // All OSS3 values come from the OSS3Results built from the session folder at the
            // start, not from _detailsTXT.
            txtEditorIO.ReplaceText("<<OSS3Results>>", ossResults.Results);
            txtEditorIO.ReplaceText("<<OSS3PValue>>", ossResults.pValue);
            txtEditorIO.ReplaceText("<<OSS3Technique>>", ossResults.Technique);
            txtEditorIO.ReplaceText("<<OSS3EDAType>>", ossResults.EDAType);

            waitForReport.Message = "Doing OSS3 Images...";
            // The report tokens, including the two page tokens of the full report, are filled from
            // separate properties of the same results object.
            txtEditorIO.ReplaceText("<<OSS3ShortReport>>", ossResults.ShortReport);
            txtEditorIO.ReplaceText("<<OSS3DetailedReport>>", ossResults.DetailedReport);
            txtEditorIO.ReplaceText("<<OSS3FullReport>>", ossResults.FullReport);
            txtEditorIO.ReplaceText("<<OSS3FullReport.p1>>", ossResults.FullReport_Page1);
            txtEditorIO.ReplaceText("<<OSS3FullReport.p2>>", ossResults.FullReport_Page2);

            waitForReport.Message = "Saving the document...";
            // The filled document is saved over sOutputFile, the copy made earlier. The template
            // at srcDocument is never written, only its permissions are changed.
            txtEditorIO.SaveDocument(sOutputFile);

            waitForReport.Message = "Displaying the document...";
            // The hidden instance is closed before the progress window goes away and the document
            // is shown. Nothing is replaced after this point.
            txtEditorIO.CloseDocument();

            waitForReport.Hide();
            waitForReport = null;

            // ConfigureEditor runs after the hidden session has ended and before ShowDocument
            // opens the saved output for the user.
            ConfigureEditor();
            txtEditorIO.ShowDocument(sOutputFile);
        }
    }
}
