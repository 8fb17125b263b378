using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Common;
using UtilitiesLibrary;

namespace ZalriRio
{
    public partial class QuestionTabs : UserControl
    {
        public event EventHandler TabItemClicked;
        public event EventHandler QuestionTextDoubleClick;

        // The rationale for creating a new type based on Windows TabControl is that we need to have the question
        // information AND the text info for the questions. The TabControl is itself a user control.
        // Note that we could have created an internal structure to house the QuestionTabPages, but that seems overkill.
        // In any case, passing a "Question" class instance makes sense since the user of this control may be interested
        // in knowing what the question says.

        Screen2Presentation MediaPresentation;
        bool SecondaryScreenAvailable;
        QuestionSet GlobalQuestionSet = new QuestionSet();
        public SettingsData Settings;
        string LastFileOpened = "";
        /// <summary>
        /// MediaPresentation is created only outside design mode. ChartViewerMode, SpacebarDown and
        /// SpacebarUp use it without a null check.
        /// </summary>
        public QuestionTabs()
        {
            InitializeComponent();  // bring in components from Visual Designer

            CurrentSequenceIndex = 0;   // normally, we only ask the same sequence
            CurrentQuestionIndex = 0;   // just a tracking variable

            if (!DesignMode)
            {
                MediaPresentation = new Screen2Presentation();
                MediaPresentation.Visible = false;   // hidden until needed

                SecondaryScreenAvailable = MediaPresentation.IsSecondaryScreenAvailable;
            }
        }   // end of QuestionTabs constructor

        /// <summary>
        /// Resets the data, the indices and the tabs. The question text box keeps whatever it last
        /// showed.
        /// </summary>
        public void Clear()
        {
            GlobalQuestionSet.QuestionList.Clear();
            GlobalQuestionSet.SequenceList.Clear();
            CurrentSequenceIndex = 0;
            CurrentQuestionIndex = 0;

            tcQuestions.TabPages.Clear();
        }   // end of Clear

        bool NoExternalEvents = false;  // when true, the tab click event should not be reported to the caller

        public bool ChartViewerMode
        {
            get
            {
                return !MediaPresentation.Visible;  // inverse logic!!
            }
            // Showing the window re-reads IsSecondaryScreenAvailable, so it appears only if a
            // second screen is present at that moment. The refreshed flag is stored as well.
            set
            {
                // Input true means we want the media window to not be visible
                if (value)  MediaPresentation.Visible = false;  
                else  MediaPresentation.Visible = SecondaryScreenAvailable = MediaPresentation.IsSecondaryScreenAvailable;
            }
        }   // end of ChartViewerMode

        /// <summary>
        /// This does not rebuild the tabs; a ConstructTabListFrom method does that afterwards.
        /// LastFileOpened records the path even when the load returns false.
        /// </summary>
        public bool OpenExamFile(string fPath)
        {
            CurrentSequenceIndex = 0;
            CurrentQuestionIndex = 0;
            LastFileOpened = fPath;
            return GlobalQuestionSet.OpenExamFile(fPath);
        }   // end of OpenExamFile

        public bool ImportExamText(string ExamText)
        {
            CurrentSequenceIndex = 0;
            CurrentQuestionIndex = 0;
            LastFileOpened = "";
            return GlobalQuestionSet.ImportExamText(ExamText);
        }   // end of ImportExamText

        public bool BuildExamFromChart(SingleChartDialog scd)
        {
            string SQ_text = scd.BuildExamFromChart();

            CurrentSequenceIndex = 0;
            CurrentQuestionIndex = 0;
            LastFileOpened = "";
            return GlobalQuestionSet.ImportExamText(SQ_text);
        }   // end of BuildExamFromChart


        // We keep track of the indices; it cannot be reliably done by checking the TabControl!
        public int CurrentSequenceIndex { get; set; }
        int CurrentQuestionIndex { get; set; }

        public int QuestionCount
        {
            get
            {
                return GlobalQuestionSet.QuestionList.Count;
            }
        }   // end of QuestionCount

        public int SequenceCount
        {
            get
            {
                return GlobalQuestionSet.SequenceList.Count;
            }
        }   // end of SequenceCount

        /// <summary>
        /// Needs a non-empty SequenceList and valid indices. Sequence entries are 1-based question
        /// numbers, so entry 3 gives QuestionList[2], and an entry of 0 would index -1.
        /// </summary>
        public QuestionSet.Question GetCurrentQuestion()    // answers the option class instance
        {
            int nQuestion = GlobalQuestionSet.SequenceList[CurrentSequenceIndex].QuestionSequence[CurrentQuestionIndex];

            return GlobalQuestionSet.QuestionList[nQuestion - 1];   // 1-based counting in question list
        }   // end of GetCurrentQuestion

        public string SelectedQuestionText
        {
            get
            {
                if (tcQuestions.SelectedIndex < 0) return "";

                else return (tcQuestions.SelectedTab as QuestionTabPage).Question.Text;
            }
        }

        public string SelectedTabText
        {
            get
            {
                if (tcQuestions.SelectedTab == null) return null;

                else return tcQuestions.SelectedTab.Text;
            }
        }

        /// <summary>
        /// Matching ignores case and surrounding blanks, and the first match wins. With no match,
        /// nothing changes. TabName must not be null.
        /// </summary>
        public void SelectTabByName(string TabName) // no events raised; gets selected tab page panned into view
        {
            TabName = TabName.ToUpper().Trim();

            for (int i=0; i<tcQuestions.TabCount; i++)
            {
                if (tcQuestions.TabPages[i].Text.ToUpper().Trim() == TabName)
                {
                    // SelectedIndexChanged fires inside the assignment below, so OnTabClicked sees
                    // this flag. DoEvents runs while the flag is still set. If the tab is already
                    // selected, no event fires at all.
                    NoExternalEvents = true;    // don't raise events to the caller

                    tcQuestions.SelectedIndex = i;

                    Application.DoEvents();     // make sure this change is rendered

                    NoExternalEvents = false;   // restore normal mode of event generation
                    return;
                }
            }
        }   // end of SelectTabByName

        /// <summary>
        /// Same matching as SelectTabByName. TabItemClicked is raised through SelectedIndexChanged
        /// only if the index actually changes.
        /// </summary>
        public void TriggerTabByName(string TabName) // raises events; gets selected tab page panned into view
        {
            TabName = TabName.ToUpper().Trim();

            for (int i = 0; i < tcQuestions.TabCount; i++)
            {
                if (tcQuestions.TabPages[i].Text.ToUpper().Trim() == TabName)
                {
                    tcQuestions.SelectedIndex = i;

                    Application.DoEvents();     // make sure this change is rendered
                    return;
                }
            }
        }   // end of TriggerTabByName

        /// <summary>
        /// Tab i shows the question at entry i of the current sequence. The loop runs QuestionCount
        /// times, so that sequence must hold at least that many entries. CurrentQuestionIndex is
        /// used as the loop cursor.
        /// </summary>
        private void InitializeWorkingSetAndTabList()
        {
            tcQuestions.SuspendLayout();
            tcQuestions.TabPages.Clear();

            for (int i = 0; i < QuestionCount; i++)
            {
                QuestionTabPage ntp = new QuestionTabPage();
                CurrentQuestionIndex = i;
                ntp.Question = GetCurrentQuestion();
                

                // CHANGED 2/23/2011
                // Instead of using the stored Question Type, which may not be consistent with the new
                // mapping to various question types, it is better to convert to the position index, and
                // then back to the image index.

                ntp.Label = ntp.Question.Type;
                // Other types get the ID appended. Type "A" with ID "7" gives the label "A 7",
                // while "X" and "XX" stay bare.
                if (ntp.Question.Type.ToUpper() != "X" && ntp.Question.Type.ToUpper() != "XX")
                    ntp.Label = ntp.Label + " " + ntp.Question.ID;

                int PosIndex = Utilities.MapQuestionTypeToPositionIndex(Utilities.ClassifyQuestionType(ntp.Label), Settings);
                int ImageIndex = Utilities.MapPositionIndexToIcon(PosIndex, Settings);

                tcQuestions.TabPages.Add(ntp);

                ntp.ImageIndex = ImageIndex;
            }

            CurrentQuestionIndex = 0;   // reset to start
            rtbQuestionText.Text = "";  // start is empty
            // An empty load leaves no tabs, and the text box stays empty.
            if (tcQuestions.TabPages.Count > 0)     // condition resets if a bad file is selected
            {
                tcQuestions.SelectedIndex = 0;      // causes first tab to be selected
                DisplayTheQuestionText(0);
            }
            tcQuestions.ResumeLayout();
        }   // end of InitializeWorkingSetAndTabList

        /// <summary>
        /// Labels here are the stored type only, with no ID suffix. Icons come from the same
        /// type-to-position-to-icon mapping as the EXAM path.
        /// </summary>
        public void ReconstructTabList()    // This is for LTC files that contain the settings for types and text...
        {
            tcQuestions.SuspendLayout();
            tcQuestions.TabPages.Clear();

            for (int i = 0; i < QuestionCount; i++)
            {
                QuestionTabPage ntp = new QuestionTabPage();
                CurrentQuestionIndex = i;
                ntp.Question = GetCurrentQuestion();

                // This approach removes any mechanism for mapping to true question type, and instead
                // relies on building reasonable guesses for the question types.  Note that in any case
                // we must support users who relabel any other question type to be an X or XX!!

                ntp.Label = ntp.Question.Type;

                // Instead of using the stored Question Type, which may not be consistent with the new
                // mapping to various question types, it is better to convert to the position index, and
                // then back to the image index.
                int PosIndex = Utilities.MapQuestionTypeToPositionIndex(Utilities.ClassifyQuestionType(ntp.Label), Settings);
                int ImageIndex = Utilities.MapPositionIndexToIcon(PosIndex, Settings);

                tcQuestions.TabPages.Add(ntp);

                ntp.ImageIndex = ImageIndex;
            }

            CurrentQuestionIndex = 0;   // reset to start
            rtbQuestionText.Text = "";  // start is empty
            if (tcQuestions.TabPages.Count > 0)     // condition resets if a bad file is selected
            {
                tcQuestions.SelectedIndex = 0;      // causes first tab to be selected
                DisplayTheQuestionText(0);
            }
            tcQuestions.ResumeLayout();
        }   // end of ReconstructTabList

        /// <summary>
        /// Call this only after a tab list has been built. The designer's initial pages are not
        /// QuestionTabPage, so the cast below would yield null for them.
        /// </summary>
        public void ReconstructTabIcons()   // This should happen any time the settings are changed by a calling program...
        {
            for (int i = 0; i < tcQuestions.TabCount; i++)
            {
                QuestionTabPage ntp = tcQuestions.TabPages[i] as QuestionTabPage;

                int PosIndex = Utilities.MapQuestionTypeToPositionIndex(Utilities.ClassifyQuestionType(ntp.Label), Settings);
                int ImageIndex = Utilities.MapPositionIndexToIcon(PosIndex, Settings);

                // Tabs before the selection keep their icon, such as the asked icon 6 that
                // MarkCurrentQuestionAsAsked places at the front. Only the selection and later
                // tabs get the remapped icon.
                if (i>=tcQuestions.SelectedIndex)
                    ntp.ImageIndex = ImageIndex;
            }
        }   // end of ReconstructTabIcons
        /// <summary>
        /// nQuestion must be a valid tab index; no range check is made.
        /// </summary>
        public void DisplayTheQuestionText(int nQuestion)
        {
            QuestionTabPage qtp = tcQuestions.TabPages[nQuestion] as QuestionTabPage;
            rtbQuestionText.Text = qtp.Question.Text;
        }   // end of DisplayTheQuestionText

        public void DisplayTheQuestionText()
        {
            int nQuestion = tcQuestions.SelectedIndex;
            if (nQuestion < 0)
                return;

            QuestionTabPage qtp = tcQuestions.TabPages[nQuestion] as QuestionTabPage;
            rtbQuestionText.Text = qtp.Question.Text;
        }   // end of DisplayTheQuestionText

        public QuestionSet.Question ActiveQuestion
        {
            get
            {
                int nQuestion = tcQuestions.SelectedIndex;
                if (nQuestion < 0) return null;

                QuestionTabPage qtp = tcQuestions.TabPages[nQuestion] as QuestionTabPage;
                return qtp.Question;
            }
        }   // end of ActiveQuestion

        public void ReplaceQuestionText(string NewText)
        {
            int nQuestion = tcQuestions.SelectedIndex;
            if (nQuestion < 0) return;

            QuestionTabPage qtp = tcQuestions.TabPages[nQuestion] as QuestionTabPage;
            // Cloned repeat pages share this Question object, so the new text appears on every
            // copy.
            qtp.Question.Text = NewText;
            rtbQuestionText.Text = qtp.Question.Text;
        }   // end of ReplaceQuestionText

     
        /// <summary>
        /// Wired to SelectedIndexChanged, so this also runs for selections made in code.
        /// NoExternalEvents keeps those selections from reaching the caller.
        /// </summary>
        void OnTabClicked(object sender, EventArgs e)
        {
                TabControl tc = sender as TabControl;
                if (tc.SelectedIndex < 0)
                {
                    rtbQuestionText.Text = "";
                    return;
                }
                else
                {
                    DisplayTheQuestionText(tc.SelectedIndex);
                }

                if (NoExternalEvents)
                    return;
                EventHandler tic = TabItemClicked;
                if (tic != null)    tic(sender, e);
        }   // end of OnTabClicked
            
        /// <summary>
        /// Wired to Click, which also fires when the already-selected tab is clicked and
        /// SelectedIndexChanged does not. Re-clicking the current tab still refreshes the text and
        /// notifies the caller.
        /// </summary>
        void OnTabControlClicked(object sender, EventArgs e)
        {
            TabControl tc = sender as TabControl;
            if (tc.SelectedIndex < 0)
            {
                rtbQuestionText.Text = "";
                return;
            }
            else
            {
                DisplayTheQuestionText(tc.SelectedIndex);
            }

            if (NoExternalEvents)   return;

            EventHandler tic = TabItemClicked;
            if (tic != null)    tic(sender, e);
        }   // end of OnTabControlClicked

        // Utility method to help link tab icons to tab
        public Color MapIconIndexToColor(int ImageIndex, SettingsData Settings)
        {
            // Icon indices 0 to 11 use keys "Type0" to "Type11". Any other index, including -1,
            // uses "TypeDefault". A missing key throws KeyNotFoundException. The Settings
            // parameter hides the field of the same name.
            Dictionary<string, Color> d = Settings.CgoQTypeColorSelections;
            switch (ImageIndex)
            {
                case 0:     return d["Type0"];
                case 1:     return d["Type1"];
                case 2:     return d["Type2"];
                case 3:     return d["Type3"];
                case 4:     return d["Type4"];
                case 5:     return d["Type5"];
                case 6:     return d["Type6"];
                case 7:     return d["Type7"];
                case 8:     return d["Type8"];
                case 9:     return d["Type9"];
                case 10:    return d["Type10"];
                case 11:    return d["Type11"];
                default:    return d["TypeDefault"];
            }
        }   // end of MapIconIndexToColor

        /// <summary>
        /// Needs a selected tab; SelectedIndex -1 makes TabPages[-1] throw.
        /// </summary>
        public QuestionTabPage CurrentTabPage
        {
            get { return tcQuestions.TabPages[tcQuestions.SelectedIndex] as QuestionTabPage; }
        }

        public int CurrentTabPageIndex      // need this to support LIFT
        {
            get 
            { 
                return tcQuestions.SelectedIndex; 
            }
        }

        /// <summary>
        /// Needs a selected tab, and the comparison ignores case and blanks. ResponseText below has
        /// the same need and returns the response upper-cased and trimmed.
        /// </summary>
        public bool IsResponseYES()
        {
            return (tcQuestions.TabPages[tcQuestions.SelectedIndex] as QuestionTabPage).Question.Response.ToUpper().Trim() == "YES";
        }   // end of IsResponseYES

        public string ResponseText
        {
            get { return (tcQuestions.TabPages[tcQuestions.SelectedIndex] as QuestionTabPage).Question.Response.ToUpper().Trim(); }
        }   // end of ResponseText

        // Here we are copying the Current Tab Page, and converting it
        // to Repeat.  This change to a repeat status will change the icon image index
        // and by doing the insert below, we may actually change the row index order

        public string GenerateNextLabel()
        {
            // A label "A 7 (2)" gives the base "A 7". Among tabs with icon 6 whose base matches,
            // the count comes from the last one in tab order. If that label is "A 7 (2)", the
            // result is "A 7 (3)". If the match has no suffix, the result is "A 7 (1)". With no
            // match, the bare base is returned.
            string CleanBase = CurrentTabPage.Label;

            // If the user double-repeats a slide, there will be an index delimiter at
            // the end of the string.  This must be trimmed off.  Obviously, there cannot
            // be a situation where the user manually creates more than one repeat from the 
            // same Exam Question.

            int XPos = CleanBase.LastIndexOf('(');
            if (XPos >= 0)
                CleanBase = CleanBase.Substring(0, XPos - 1).Trim();


            int Count = 0;
            bool Found = false;
            for (int i = 0; i < tcQuestions.TabPages.Count; i++)
            {
                QuestionTabPage qtp = tcQuestions.TabPages[i] as QuestionTabPage;
                if (qtp.ImageIndex == 6)        // Find base label in repeat or asked 
                {
                    string TestBase = qtp.Label;
                    int ix = TestBase.LastIndexOf('(');
                    if (ix >= 0)
                        TestBase = TestBase.Substring(0, ix - 1).Trim();

                    if (TestBase.ToUpper() == CleanBase.ToUpper()) // they match up
                    {
                        Found = true;
                        XPos = qtp.Label.LastIndexOf('(');
                        // The text after the last '(' must parse as an integer once ')' is
                        // removed, or Convert.ToInt32 throws FormatException.
                        if (XPos >= 0)
                            Count = System.Convert.ToInt32(qtp.Label.Substring(XPos + 1).Replace(")", "").Trim());
                    }
                }
            }
            if (Found)
                CleanBase = CleanBase + " (" + (Count + 1).ToString() + ")";

            return CleanBase;
        }   // end of GenerateNextLabel

        /// <summary>
        /// The copy shares the same Question instance rather than duplicating it, so edits to one
        /// show on both.
        /// </summary>
        QuestionTabPage CloneTabPage(QuestionTabPage tpIn)
        {
            QuestionTabPage ntp = new QuestionTabPage();

            ntp.Question = tpIn.Question;
            ntp.Label = tpIn.Label;
            ntp.ImageIndex = tpIn.ImageIndex;

            return ntp;
        }   // end of CloneTabPage

        public void MarkCurrentQuestionAsAsked()    // handles repeats, too...
        {
            // Note that in some cases we have already marked this as a Repeat question, so we don't
            // want to remove it from the list of pages, but rather do the more complicated thing
            // of creating a copy with inserting back in the right place.

            QuestionTabPage qtp = tcQuestions.TabPages[tcQuestions.SelectedIndex] as QuestionTabPage;
            // Icon 6 marks an asked page. Asking it again leaves it in place and inserts a
            // labelled copy as the repeat. An unasked page is moved instead.
            if (qtp.ImageIndex == 6)
            {
                QuestionTabPage rtp = CloneTabPage(qtp);
                rtp.Label = GenerateNextLabel();
                qtp = rtp;
            }
            else
            {
                tcQuestions.TabPages.RemoveAt(tcQuestions.SelectedIndex);  // removes the row!!!!
            }

            // Now we find the last tabpage with index 6
            // Note that we take advantage of the sequential setup of any question tab page list...

            int LastAskedIndex = -1;
            int FirstUnaskedIndex = -1;
            // The scan stops at the first tab without icon 6, so LastAskedIndex ends the leading
            // run of asked tabs. That relies on asked tabs always sitting at the front. The page
            // being placed is not in the list during the scan.
            for (int i = 0; i < tcQuestions.TabPages.Count; i++)
            {
                if (tcQuestions.TabPages[i].ImageIndex == 6)
                    LastAskedIndex = i;
                if (tcQuestions.TabPages[i].ImageIndex != 6)
                {
                    FirstUnaskedIndex = i;
                    break;
                }
            }
            // The page goes right after the asked run and gets icon 6 afterwards. For tabs [asked,
            // asked, P, Q], marking P removes it, the scan gives 1 and 2, P is reinserted at 2,
            // and Q (now at 3) is selected.
            tcQuestions.TabPages.Insert(LastAskedIndex + 1, qtp);
            qtp.ImageIndex = 6;


            // With every remaining tab asked, Count-2+1 selects the last tab, which is the page
            // just inserted. Otherwise the insert shifted the first unasked tab up by one, which
            // is why 1 is added.
            if (FirstUnaskedIndex < 0)          // All previous questions asked
                FirstUnaskedIndex = tcQuestions.TabPages.Count - 2;
            tcQuestions.SelectedIndex = FirstUnaskedIndex + 1;
            DisplayTheQuestionText(tcQuestions.SelectedIndex);
        }   // end of MarkCurrentQuestionAsAsked

        public void ConstructTabListFromEXAMFile()
        {
            InitializeWorkingSetAndTabList();
        }   // end of ConstructTabListFromEXAMFile

        public void ConstructTabListFromLTCFile()
        {
            ReconstructTabList();
        }   // end of ConstructTabListFromLTCFile

        /// <summary>
        /// Only icon-6 tabs are exported, in tab order. Each record is eight fields, each followed
        /// by '|', with '~' closing the record. One CRLF ends the whole string, so with nothing
        /// asked the result is just CRLF.
        /// </summary>
        public string ExportTabQuestionData()
        { // This method work regardless of how each tab becomes reconstructed
          // This is so all downstream stats work no matter where you came from
          // The LTC files will load the repeat questions into their respective
          // sequences where they would be, so this isn't a waste of data

            string SaveQD = "";
          // Now we simply save the tab list back out as new question
            foreach (QuestionTabPage ntp in tcQuestions.TabPages)
            {
                if (ntp.ImageIndex == 6)    // Save repeats and asked questions
                {
                    QuestionSet.Question q = ntp.Question;
                    SaveQD += ntp.Text + "|";               // Label
                    SaveQD += q.Text + "|";                 // true text, not the label
                    SaveQD += q.MediaPath + "|";            // The path
                    SaveQD += q.Response + "|";             // The response (can contain spaces)
                    SaveQD += (q.SpaceBar ? "YES" : "NO") + "|";   // True if we need to Spacebar
                    // F0 rounds to whole units: 12.4 is written as "12".
                    SaveQD += q.Length.ToString("F0") + "|";// Length of media
                    SaveQD += (q.ShowQText ? "1" : "0") + "|";     // Show question text automatically
                    SaveQD += q.ID + "|~";                  // ID_String For valid data indicator
                }
            }
            SaveQD += "\r\n";

            return SaveQD;
        }   // end of ExportTabQuestionData   


        /// <summary>
        /// These extension checks ignore case and surrounding blanks. A path is tried as movie,
        /// then audio, then image.
        /// </summary>
        bool IsMovie(string path)
        {
            string tpath = path.ToUpper().Trim();
            if (tpath.EndsWith(".WMV"))
                return true;
            if (tpath.EndsWith(".AVI"))
                return true;

            return false;
        }
        bool IsAudio(string path)
        {
            string tpath = path.ToUpper().Trim();
            if (tpath.EndsWith(".MP3"))
                return true;

            return false;
        }
        bool IsImage(string path)
        {
            string tpath = path.ToUpper().Trim();
            if (tpath.EndsWith(".PNG"))
                return true;
            if (tpath.EndsWith(".BMP"))
                return true;
            if (tpath.EndsWith(".JPG"))
                return true;
            if (tpath.EndsWith(".JPEG"))
                return true;
            if (tpath.EndsWith(".GIF"))
                return true;
            return false;
        }

        public void SpacebarDown()
        {
            if (tcQuestions.SelectedTab == null) return;        // must be a valid tab, probably

            QuestionSet.Question q = (tcQuestions.SelectedTab as QuestionTabPage).Question;

            // Anything still playing from an earlier press stops before the new content starts.
            MediaPresentation.StopALL();    // stop anything that's not finished

            // A Length of 0 means no limit was set, so 99999 stands in. Movie and audio playback
            // ignore this limit.
            double TimeLimit = 99999;
            if (q.Length != 0)
                TimeLimit = q.Length;

            // The message is shown before the file check, so it appears even when the media file
            // does not exist.
            if (q.ShowQText)
                MediaPresentation.PlayMessage(q.Text, TimeLimit);

            // File.Exists is false for null or empty paths, so questions without media stop here.
            if (!System.IO.File.Exists(q.MediaPath))
                return;
            if (IsMovie(q.MediaPath))
            {
                MediaPresentation.PlayMovie(q.MediaPath);
                return;
            }
            if (IsAudio(q.MediaPath))
            {
                MediaPresentation.PlayAudio(q.MediaPath);
                return;
            }
            if (IsImage(q.MediaPath))
            {
                MediaPresentation.PlayImage(q.MediaPath, TimeLimit);
            }
        }   // end of SpacebarDown

        public void SpacebarUp()
        {
            if (tcQuestions.SelectedTab == null) return;        // must be a valid tab, probably

            QuestionTabPage t = tcQuestions.SelectedTab as QuestionTabPage;

            // With SpaceBar set, media plays only while the key is held. Otherwise it runs until
            // the next SpacebarDown stops it.
            if (t.Question.SpaceBar)  // key up means we stop in this case
                MediaPresentation.StopALL();
        }   // end of SpacebarUp

        void OnQuestionTextDoubleClicked(object sender, EventArgs e)
        {
            EventHandler qtdc = QuestionTextDoubleClick;
            if (qtdc != null)   qtdc(sender, e);
        }   // end of OnQuestionTextDoubleClicked

    }   // end of QuestionTabs
}   // end of namespace
