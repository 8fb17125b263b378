/*
 * Manages a movable rectangle annotation on a plotting chart that marks the time window and
 * amplitude range for one channel's response to one question, plus a text annotation that shows
 * the value computed inside it. The constructor finds the question's start from the chart's limit
 * markers, sizes a first rectangle from the data there, and then either reuses a matching
 * rectangle and label already on the chart or creates both. Dragging, resizing and arrow keys all
 * end in UpdateMeasurement, which asks Measure for a value and raises MeasurementUpdated. A status
 * colour controls the fill and decides whether a value may be overwritten. The annotation-name
 * caches are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Delegates;
using Common;

namespace ZalriRio
{
    /// <summary>
    /// Links one channel and question to a rectangle and label pair on the chart, and re-raises its
    /// mouse and menu actions as events.
    /// </summary>
    public class MeasurementCaliper
    {
        public SingleChartDialog m_Scd;
        public Iocomp.Instrumentation.Plotting.Plot m_Chart;
        public SettingsData m_Settings;
        public double m_Measurement;
        public bool m_LockXAxis;
        /// <summary>
        /// Its X and Y are the rectangle's centre, not a corner, so edges are X ± Width/2 and Y ±
        /// Height/2.
        /// </summary>
        public PlotAnnotationRectangle Caliper;
        public PlotAnnotationText Label;
        
        public string m_Channel = "";
        public string m_QuestionLabel = "";
        public string m_QuestionType = "";
        public string m_ManualMeasurement = "";
        public double m_MaximumTimeInterval = 30.0;
        public String m_AnnotationName = "";
        /// <summary>
        /// Static lists of annotation names, built from the chart on the first lookup. A list index
        /// is used directly as an index into the chart's Annotations, so it is valid only while the
        /// chart's annotation order matches the list. Passing ResetCache forces a rebuild.
        /// </summary>
        public static List<String> AnnotationCache = null;
        public static List<String> LabelCache = null;
        /// <summary>
        /// Holds X as the left edge (start time) and Y as the bottom (minimum amplitude), unlike
        /// the centre-based coordinates on Caliper. SetCaliperPosition converts between the two.
        /// </summary>
        public RectangleF m_rcBounds = new Rectangle();
        public string m_LastCalcType = "";
        /// <summary>
        /// Both stay -1 when no marker for the question exists. CreateNewCaliper then adds nothing.
        /// </summary>
        public double m_StartTime = -1;
        /// <summary>
        /// The unshifted marker time. Arrow-key moves cannot take the start below it.
        /// </summary>
        public double m_OriginalStartTime = -1;
        /// <summary>
        /// Starts true, so UpdateMeasurement does nothing until the owner clears this flag.
        /// </summary>
        public bool SuspendMeasurement = true;        
        public ContextMenuStrip menuStrip = new ContextMenuStrip();
        private ToolStripMenuItem acceptItem = new ToolStripMenuItem("Accept"); 
        private ToolStripMenuItem acceptEQItem = new ToolStripMenuItem("Accept (Entire Question)");
        private ToolStripMenuItem acceptECItem = new ToolStripMenuItem("Accept (Entire Channel)");
        private ToolStripSeparator acceptSep = new ToolStripSeparator();
        private ToolStripMenuItem ignoreItem = new ToolStripMenuItem("Ignore");
        private ToolStripMenuItem ignoreEQItem = new ToolStripMenuItem("Ignore (Entire Question)");
        private ToolStripMenuItem ignoreECItem = new ToolStripMenuItem("Ignore (Entire Channel)");
        private ToolStripSeparator ignoreSep = new ToolStripSeparator();
        private ToolStripMenuItem autoPositionItem = new ToolStripMenuItem("Auto Position");
        private ToolStripMenuItem autoPositionEQItem = new ToolStripMenuItem("Auto Position (Entire Question)");
        private ToolStripMenuItem autoPositionECItem = new ToolStripMenuItem("Auto Position (Entire Channel)");
        private ToolStripSeparator autoPositionSep = new ToolStripSeparator();
        private ToolStripMenuItem manualScoreItem = new ToolStripMenuItem("ASSIGN MANUAL SCORE");
        /// <summary>
        /// These are opaque colours. They are compared with GetStatus, which forces alpha to 255
        /// because SetStatus applies lower alphas to the drawn fill.
        /// </summary>
        public static Color CALIPER_MODE_UNACCEPTED = Color.FromArgb(255, Color.DarkMagenta);
        public static Color CALIPER_MODE_ACCEPTED = Color.FromArgb(255, Color.Green);
        public static Color CALIPER_MODE_IGNORE = Color.FromArgb(255, Color.Black);
        public static Color CALIPER_MODE_MANUAL = Color.FromArgb(255, Color.Red);
        /// <summary>
        /// The current status colour, stored as passed to SetStatus. It decides whether clicks
        /// accept and whether measurements are overwritten.
        /// </summary>
        private Color MyStatus = CALIPER_MODE_UNACCEPTED;
        public event EventHandler MeasurementUpdated;
        public event MeasurementCaliperClick AutoSnap;
        /// <summary>
        /// Menu and click events are re-raised with this caliper as sender. Handlers can therefore
        /// read the channel, question and status from it.
        /// </summary>
        public event EventHandler acceptItemEvent;
        public event EventHandler acceptEQItemEvent;
        public event EventHandler acceptECItemEvent;
        public event EventHandler ignoreItemEvent;
        public event EventHandler ignoreEQItemEvent;
        public event EventHandler ignoreECItemEvent;
        public event EventHandler autoPositionItemEvent;
        public event EventHandler autoPositionEQItemEvent;
        public event EventHandler autoPositionECItemEvent;
        public event EventHandler manualScoreItemEvent;
        public delegate void MeasurementCaliperClick(object sender, MeasurementClickEventArgs e);

        public MeasurementCaliper(SingleChartDialog pScd, SettingsData pSettings, String sChannel, 
            String sQuestionLabel, String sQuestionType, bool ResetCache = false)
        {
            m_Scd = pScd;
            m_Settings = pSettings;
            m_Channel = sChannel;                        
            m_QuestionLabel = sQuestionLabel;
            m_QuestionType = sQuestionType;
            m_Chart = m_Scd.Chart;

            // Clearing the static lists makes the next FindAnnotationIndex and FindLabelIndex
            // rebuild them from this chart's current annotations.
            if (ResetCache == true)
            {
                if (AnnotationCache != null)
                {
                    AnnotationCache.Clear();
                }
                AnnotationCache = null;
                if (LabelCache != null)
                {
                    LabelCache.Clear();
                }
                LabelCache = null;
            }

            m_AnnotationName = BuildAnnotationName(m_Chart, m_Channel, m_QuestionLabel);

            // Find the Question Marker that's assosiated with this log
            m_StartTime = m_OriginalStartTime = FindStimulusTime(m_QuestionLabel);

            // For EDA channels, optionally start half a unit after the marker. m_OriginalStartTime
            // keeps the marker time: a marker at 12.0 gives a start of 12.5, and arrow moves can
            // still go back to 12.0.
            if ((sChannel).ToUpper() == "EDA" || (sChannel).ToUpper() == "EDA RAW")
            {
                if (m_Settings.CvMeasureEDAAfterOnset)
                {
                    m_StartTime += 0.5;
                }
            }

            // For RESP channels, optionally move the start to the first vertical line inside the
            // question's span, as found by LocateQuestionResponse.
            if ((sChannel).ToUpper().StartsWith("RESP"))
            {
                if (m_Settings.CvMeasureRESPQAnswer)
                {
                    m_StartTime = LocateQuestionResponse(m_QuestionLabel, m_StartTime, pScd);
                }
            }

            // Must come before Connect, because CreateNewCaliper positions a new rectangle from
            // m_rcBounds.
            m_rcBounds = CalculateCaliperInitialBounds();
            Connect();            
            if (Caliper != null && Label != null)
            {
                Label.ForeColor = m_Settings.CvoAnnotationTextColor;

                // A reused rectangle carries its status in its fill colour. Reapplying it restores
                // the pen and hatch alphas and sets MyStatus. GetStatus later normalises the alpha
                // of 32 back to 255 for comparisons.
                MyStatus = Caliper.Fill.Brush.SolidColor;
                SetStatus(MyStatus);
            }
            // Event wiring and the context menu are set up only when a rectangle exists. With no
            // stimulus marker the instance has no annotations.
            if (Caliper != null)
            {
                Caliper.BoundsChanged += new BoundsChangeEventHandler(ann_BoundsChanged);
                Caliper.DoubleClick += new MouseEventHandler(Caliper_DoubleClick);
                Caliper.Click += new MouseEventHandler(Caliper_Click);
                Caliper.KeyDown += new KeyEventHandler(Caliper_KeyDown);
                Caliper.KeyUp += new KeyEventHandler(Caliper_KeyUp);

                menuStrip.Items.Add(acceptItem);
                menuStrip.Items.Add(acceptEQItem);
                menuStrip.Items.Add(acceptECItem);
                menuStrip.Items.Add(acceptSep);
                menuStrip.Items.Add(ignoreItem);
                menuStrip.Items.Add(ignoreEQItem);
                menuStrip.Items.Add(ignoreECItem);
                menuStrip.Items.Add(ignoreSep);
                menuStrip.Items.Add(autoPositionItem);
                menuStrip.Items.Add(autoPositionEQItem);
                menuStrip.Items.Add(autoPositionECItem);
                menuStrip.Items.Add(autoPositionSep);
                menuStrip.Items.Add(manualScoreItem);

                acceptItem.Click += new EventHandler(acceptItem_Click);
                acceptEQItem.Click += new EventHandler(acceptEQItem_Click);
                acceptECItem.Click += new EventHandler(acceptECItem_Click);
                ignoreItem.Click += new EventHandler(ignoreItem_Click);
                ignoreEQItem.Click += new EventHandler(ignoreEQItem_Click);
                ignoreECItem.Click += new EventHandler(ignoreECItem_Click);
                autoPositionItem.Click += new EventHandler(autoPositionItem_Click);
                autoPositionEQItem.Click += new EventHandler(autoPositionEQItem_Click);
                autoPositionECItem.Click += new EventHandler(autoPositionECItem_Click);
                manualScoreItem.Click += new EventHandler(manualScoreItem_Click);
            }
        }
        /// <summary>
        /// The finalizer and CleanupOnExit share one path, so the owner can also detach explicitly
        /// before dropping the caliper.
        /// </summary>
        ~MeasurementCaliper()
        {
            CleanupOnExit();
        }

        public void CleanupOnExit()
        {
            m_Settings.SettingsFileUpdated -= (m_Settings_SettingsFileUpdated);
        }

        /// <summary>
        /// Clears the modifier flags that Caliper_KeyDown reads to choose the arrow-key step size.
        /// </summary>
        private void Caliper_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Alt)
            {
                gotAltKey = false;
                e.Handled = true;
            }
            if (e.KeyCode == Keys.ControlKey)
            {
                gotCtrlKey = false;
                e.Handled = true;
            }
        }

        public void StartMeasurements()
        {
        }


        bool gotAltKey, gotCtrlKey;
        /// <summary>
        /// Arrow keys move the rectangle horizontally. The step is 0.0125 plain, 0.1 with Ctrl and
        /// 1.0 with Alt, and Ctrl takes precedence when both flags are set. Other keys leave
        /// Handled false, so nothing moves.
        /// </summary>
        private void Caliper_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Alt)
            {
                gotAltKey = true;
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.ControlKey)
            {
                gotCtrlKey = true;
                e.Handled = true;
                return;
            }
            double offset = 0;
            switch (e.KeyValue)
            {
                case 37: // LEFT arrow
                    if (gotCtrlKey)
                    {
                        offset = -0.1;
                        e.Handled = true;
                    }
                    else if (gotAltKey)
                    {
                        offset = -1.0;
                        e.Handled = true;
                    }
                    else
                    {
                        offset = -0.0125;
                        e.Handled = true;
                    }

                    break;
                case 39: // RIGHT arrow
                    if (gotCtrlKey)
                    {
                        offset = 0.1;
                        e.Handled = true;
                    }
                    else if (gotAltKey)
                    {
                        offset = 1.0;
                        e.Handled = true;
                    }
                    else
                    {
                        offset = 0.0125;
                        e.Handled = true;
                    }
                    break;
            }
            if (e.Handled)
            {
                // Refreshes m_rcBounds from the rectangle as it stands, so a width or height the
                // user dragged is kept through the move. For example, X=15 and Width=10 give a
                // left edge of 10.
                m_rcBounds = new RectangleF((float)GetStartTime(), (float)(Caliper.Y - Caliper.Height / 2), (float)Caliper.Width, (float)Caliper.Height);
                // Continuing the example, Ctrl+Right gives a start of 10.1. A left move that would
                // pass the original marker time is clamped to it.
                m_StartTime = GetStartTime() + offset;

                if (m_StartTime < m_OriginalStartTime)
                {
                    m_StartTime = m_OriginalStartTime;
                }
                // Only X moves here. Width and the vertical extent are kept from the caliper's
                // current bounds.
                m_rcBounds = CalculateCaliperMovedBounds();
                // Applies the new bounds and then recomputes the value. UpdateMeasurement still
                // respects the suspend, hidden-channel and status checks.
                SetCaliperPosition();
                UpdateMeasurement();
            }
        }

        /// <summary>
        /// Looks for the band marker titled QLabel (case-insensitive), then the next question or
        /// end-chart marker after it in the Limits list. Between srtTime and that marker it returns
        /// the earliest vertical line. For example, start 20, next marker 45 and lines at 30 and 25
        /// give 25. If the label is missing, there is no later marker, or no line lies strictly
        /// inside the window, srtTime is returned unchanged.
        /// </summary>
        public double LocateQuestionResponse(string QLabel, double srtTime, SingleChartDialog scd)
        {
            double QuestionStart = srtTime;
            double thisTime = srtTime;
            int i = 0;
            int nLimits = scd.Chart.Limits.Count;

            if (nLimits == 0)
            {
                return srtTime;
            }

            bool foundIt = false;

            // locate question mark start
            for (i = 0; i < nLimits; i++)
            {
                PlotLimitBase limit = scd.Chart.Limits[i];
                if (limit.Name.ToUpper() == "QUESTIONMARKER" && limit.TitleText.ToUpper() == QLabel.ToUpper())
                {
                    // Only a band marker counts as the question's own marker. The outer loop stops
                    // after the first such band whether or not a following marker was found.
                    if (limit.GetType() == typeof(PlotLimitBandX))
                    {
                        int j = i + 1;
                        while (j < nLimits)
                        {
                            PlotLimitBase y = scd.Chart.Limits[j];
                            switch (y.Name.ToUpper())
                            {
                                case "QUESTIONMARKER":
                                case "ENDCHARTMARKER":
                                    // The following marker can be a band, where its XStart is
                                    // used, or a line, where its XReference is used. The first one
                                    // in list order wins.
                                    if (y.GetType() == typeof(PlotLimitBandX))
                                    {
                                        foundIt = true;
                                        thisTime = (y as PlotLimitBandX).XStart;
                                    }
                                    else if (y.GetType() == typeof(PlotLimitLineX))
                                    {
                                        foundIt = true;
                                        thisTime = (y as PlotLimitLineX).XReference;
                                    }
                                    break;
                            }
                            j++;
                            if (foundIt)
                            { 
                                break; 
                            }
                        }
                        break;
                    }
                }
            }

            if (foundIt == false)
            {
                return QuestionStart;
            }

            double QuestionFinish = thisTime;
            foundIt = false;

            // locate start of question response, after chart start, before next question
            for (i = 0; i < nLimits; i++)
            {
                PlotLimitBase limit = scd.Chart.Limits[i];
                // Each line strictly inside the current window narrows QuestionFinish to itself.
                // After the full pass it holds the earliest such line, whatever the list order.
                if (limit.GetType() == typeof(PlotLimitLineX))
                {
                    double lineTime = (limit as PlotLimitLineX).XReference;
                    if (lineTime > QuestionStart && lineTime < QuestionFinish)
                    {
                        foundIt = true;
                        QuestionFinish = lineTime;
                    }
                }
            }

            if (foundIt == false)
            {
                return QuestionStart;
            }

            return QuestionFinish;
        }

        private void m_Settings_SettingsFileUpdated(object sender, EventArgs e)
        {
            if (m_Settings != null)
            {
                if (Label != null)
                {
                    Label.ForeColor = m_Settings.CvoAnnotationTextColor;
                }
            }
        }

        /// <summary>
        /// A single click accepts the caliper unless it holds a manual score. AutoSnap is raised in
        /// every case with the channel, question label and question type.
        /// </summary>
        private void Caliper_Click(object sender, MouseEventArgs e)
        {
            if (GetStatus() != CALIPER_MODE_MANUAL)
            {
                acceptItemEvent?.Invoke(this, e);
            }

            if (AutoSnap != null)
            {
                AutoSnap(this, new MeasurementClickEventArgs(m_Channel, m_QuestionLabel, m_QuestionType));
            }
        }
        private void manualScoreItem_Click(object sender, EventArgs e)
        {
            manualScoreItemEvent?.Invoke(this, e);
        }
        private void autoPositionECItem_Click(object sender, EventArgs e)
        {
            autoPositionECItemEvent?.Invoke(this, e);
        }
        private void autoPositionEQItem_Click(object sender, EventArgs e)
        {
            autoPositionEQItemEvent?.Invoke(this, e);
        }
        private void autoPositionItem_Click(object sender, EventArgs e)
        {
            autoPositionItemEvent?.Invoke(this, e);
        }
        private void ignoreECItem_Click(object sender, EventArgs e)
        {
            ignoreECItemEvent?.Invoke(this, e);
        }
        private void ignoreEQItem_Click(object sender, EventArgs e)
        {
            ignoreEQItemEvent?.Invoke(this, e);
        }
        private void ignoreItem_Click(object sender, EventArgs e)
        {
            ignoreItemEvent?.Invoke(this, e);
        }
        private void acceptECItem_Click(object sender, EventArgs e)
        {
            acceptECItemEvent?.Invoke(this, e);
        }
        private void acceptEQItem_Click(object sender, EventArgs e)
        {
            acceptEQItemEvent?.Invoke(this, e);
        }
        private void acceptItem_Click(object sender, EventArgs e)
        {
            acceptItemEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Opens the accept, ignore, auto-position and manual score menu. It is skipped if the menu
        /// is already showing.
        /// </summary>
        private void Caliper_DoubleClick(object sender, MouseEventArgs e)
        {
            if (menuStrip.Visible)
            {
                return;
            }
            menuStrip.Show(e.Location);            
        }
        
        /// <summary>
        /// Clamps the size first, so the label position and the new value both use the enforced
        /// width and height. The label follows the rectangle's centre.
        /// </summary>
        private void ann_BoundsChanged(object sender, BoundsEventArgs e)
        {
            EnforceBounds();
            Label.X = Caliper.X;
            Label.Y = Caliper.Y;
            UpdateMeasurement();
        }

        /// <summary>
        /// Example: channel "EDA" and label "Q 5" give "MeasurementCaliper_EDA_Q_5". The suffixes
        /// "_Caliper" and "_Label" are added where the annotations are named and looked up.
        /// </summary>
        public string BuildAnnotationName(Iocomp.Instrumentation.Plotting.Plot Chart, String sChannel, String sQuestionLabel)
        {
            String MyAnnotationName;

            MyAnnotationName = "MeasurementCaliper_" + sChannel + "_" + sQuestionLabel;
            MyAnnotationName = MyAnnotationName.Replace(" ", "_");

            return MyAnnotationName;
        }

        public void Connect()
        {
            int iCaliper = FindAnnotationIndex(m_AnnotationName + "_Caliper");
            int iLabel = FindLabelIndex(m_AnnotationName + "_Label");

            // With neither annotation on the chart, a new pair is built. With both present, they
            // are reused and their display properties reset. When exactly one is found, Caliper
            // and Label keep their previous values.
            if (iCaliper < 0 && iLabel < 0)
            {
                CreateNewCaliper();
            }
            else if (iCaliper >= 0 && iLabel >= 0)
            {
                Caliper = m_Chart.Annotations[iCaliper] as PlotAnnotationRectangle;
                Label = m_Chart.Annotations[iLabel] as PlotAnnotationText;

                SetCaliperDefaultProperties();
                SetLabelDefaultProperties();

                // A backslash in the label text marks a manually entered score. That text is kept
                // in m_ManualMeasurement; otherwise the field is cleared.
                if (Label.Text.Contains('\\') == true)
                {
                    m_ManualMeasurement = Label.Text;
                }
                else
                {
                    m_ManualMeasurement = "";
                }
            }
        }

        /// <summary>
        /// Returns the index of the first cached name that matches sName case-insensitively, or -1.
        /// The cache reflects the chart only as of when it was built, so annotations added later
        /// are not found until it is reset.
        /// </summary>
        public int FindAnnotationIndex(string sName)
        {
            if (AnnotationCache == null)
            {
                AnnotationCache = new List<string>();
                for (int i = 0; i < m_Chart.Annotations.Count; i++)
                {
                    AnnotationCache.Add(m_Chart.Annotations[i].Name);
                }
            }

            for (int i = 0; i < AnnotationCache.Count; i++)
            {
                if (AnnotationCache[i].ToUpper() == sName.ToUpper())
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same lookup as FindAnnotationIndex, but over a separate static list built the same way
        /// from all annotation names.
        /// </summary>
        public int FindLabelIndex(string sName)
        {
            if (LabelCache == null)
            {
                LabelCache = new List<string>();
                for (int i = 0; i < m_Chart.Annotations.Count; i++)
                {
                    LabelCache.Add(m_Chart.Annotations[i].Name);
                }
            }

            for (int i = 0; i < LabelCache.Count; i++)
            {
                if (LabelCache[i].ToUpper() == sName.ToUpper())
                {
                    return i;
                }
            }
            return -1;
        }

        public void CreateNewCaliper()
        {
            // A negative start means no stimulus marker was found, so no annotations are added.
            if (m_StartTime >= 0)
            {
                Caliper = new PlotAnnotationRectangle();
                m_Chart.Annotations.Add(Caliper);
                SetCaliperDefaultProperties();
                SetCaliperPosition();

                Label = new PlotAnnotationText();
                m_Chart.Annotations.Add(Label);
                Label.Name = m_AnnotationName + "_Label";
                // The placeholder "-1.0" stays until UpdateMeasurement runs with measuring no
                // longer suspended.
                Label.Text = "-1.0";
                Label.X = Caliper.X;
                Label.Y = Caliper.Y;
                SetLabelDefaultProperties();
                SetStatus(CALIPER_MODE_UNACCEPTED);
            }
        }

        /// <summary>
        /// Converts the edge-based m_rcBounds into the centre-based annotation coordinates. For
        /// example, X=10 and Width=5 give a centre X of 12.5.
        /// </summary>
        public void SetCaliperPosition()
        {
            Caliper.Width = m_rcBounds.Width;
            Caliper.X = m_rcBounds.X + m_rcBounds.Width/2;
            Caliper.Height = m_rcBounds.Height;
            Caliper.Y = m_rcBounds.Y + m_rcBounds.Height/2;
        }

        /// <summary>
        /// The label is disabled and cannot be edited, moved or sized, so mouse interaction goes to
        /// the rectangle underneath. Unlike the rectangle, its Y axis is always the raw channel
        /// name.
        /// </summary>
        public void SetLabelDefaultProperties()
        {
            Label.FixedSize = true;
            Font DefFont = new Font(Label.Font.FontFamily, 12, FontStyle.Bold);
            Label.Font = DefFont;
            Label.Rotation = 0;
            Label.XAxisName = m_Chart.XAxes[0].Name;
            Label.YAxisName = m_Channel;
            Label.Layer = 200;
            Label.ForeColor = m_Settings.CvoAnnotationTextColor;
            Label.Enabled = false;
            Label.UserCanEdit = false;
            Label.UserCanMove = false;
            Label.UserCanSize = false;
        }

        public void SetCaliperDefaultProperties()
        {
            Caliper.Fill.Visible = true;
            Caliper.Fill.Brush.Style = Iocomp.Types.PlotBrushStyle.Solid;
            Caliper.Fill.Pen.Thickness = 1.0;
            Caliper.Name = m_AnnotationName + "_Caliper";
            string sChannelUpdated = m_Channel;
            // Channels whose names start with "Meter" are plotted against the shared "Generic
            // Meter" Y axis.
            if (sChannelUpdated.StartsWith("Meter") == true)
            {
                sChannelUpdated = "Generic Meter";
            }
            Caliper.YAxisName = sChannelUpdated;
            Caliper.XAxisName = m_Chart.XAxes[0].Name;
            Caliper.Layer = 200;
            Caliper.Enabled = true;
            Caliper.CanFocus = true;
            Caliper.UserCanMove = true;
            Caliper.UserCanSize = true;
            Caliper.UserCanEdit = false;
            Caliper.TitleText = "";
        }

        /// <summary>
        /// Returns XStart of the first band marker whose title matches the label
        /// case-insensitively, or -1 when there is none.
        /// </summary>
        public double FindStimulusTime(string QuestionLabel)
        {
            double StimTime = -1;
            for (int i = 0; i < m_Chart.Limits.Count; i++)
            {
                PlotLimitBase limit = m_Chart.Limits[i];
                if (limit.Name.ToUpper() == "QUESTIONMARKER" 
                    && limit.TitleText.ToUpper() == QuestionLabel.ToUpper()
                    && limit.GetType() == typeof(PlotLimitBandX))
                {
                    StimTime = (limit as PlotLimitBandX).XStart;
                    break;
                }
            }
            return StimTime;
        }

        /// <summary>
        /// Width comes from the channel's interval setting. The vertical range is the data's min
        /// and max over that window, padded by 10% of the range on each side. For example, min 2
        /// and max 12 give delta 1, Y 1 and height 12. A flat signal gives zero height here.
        /// </summary>
        public RectangleF CalculateCaliperInitialBounds()
        {
            RectangleF rcMeasurementSurface = new RectangleF();
            rcMeasurementSurface.X = (float)m_StartTime;
            rcMeasurementSurface.Width = (float)m_Settings.GetInterval(m_Channel);
            
            double fMaxValue = 0.0;
            double fMinValue = 0.0;

            int nStartIdx = Measure.GetTimeIndex(m_Scd, m_Channel, m_StartTime);
            int nFinishIdx = Measure.GetTimeIndex(m_Scd, m_Channel, m_StartTime + rcMeasurementSurface.Width);
            Measure.GetMinMax(m_Scd, m_Channel, nStartIdx, nFinishIdx, ref fMinValue, ref fMaxValue, Double.MaxValue, Double.MinValue);

            float fDelta = (float)(fMaxValue - fMinValue) * 0.1f;
            rcMeasurementSurface.Y = (float)fMinValue - fDelta;
            rcMeasurementSurface.Height = (float)(fMaxValue - fMinValue) + 2.0f*fDelta;

            return rcMeasurementSurface;
        }

        /// <summary>
        /// Only X changes, taking the current m_StartTime. Width, height and bottom are copied from
        /// m_rcBounds.
        /// </summary>
        public RectangleF CalculateCaliperMovedBounds()
        {
            return new RectangleF()
            {
                X = (float)m_StartTime,
                Width = m_rcBounds.Width,
                Height = m_rcBounds.Height,
                Y = m_rcBounds.Y
            };
        }

        public void SetVisible(Boolean bShow)
        {
            Caliper.Visible = bShow;
            Label.Visible = bShow;
        }

        public Boolean GetVisible()
        {
            return Caliper.Visible;
        }

        /// <summary>
        /// Alpha is forced to 255 so the stored colour compares equal to the opaque CALIPER_MODE
        /// constants.
        /// </summary>
        public Color GetStatus()
        {
            return Color.FromArgb(255, MyStatus);
        }

        /// <summary>
        /// The pen and hatch use alpha 128 and the solid fill uses alpha 32, so the data stays
        /// visible through the rectangle. The label colour is refreshed from settings each time.
        /// </summary>
        public void SetStatus(Color cStatus)
        {
            Caliper.Fill.Brush.HatchForeColor = Color.FromArgb(128, cStatus);
            Caliper.Fill.Pen.Color = Color.FromArgb(128, cStatus);
            Caliper.Fill.Brush.SolidColor = Color.FromArgb(32, cStatus);
            Label.ForeColor = m_Settings.CvoAnnotationTextColor;
            MyStatus = cStatus;
        }

        /// <summary>
        /// Divides 11.0 by the first X axis span. A span of 22 gives 0.5 per time unit.
        /// </summary>
        public double GetXScaleFactor()
        {
            return 11.0 / m_Chart.XAxes[0].Span;
        }

        /// <summary>
        /// Uses the span of the first Y axis for any nChannel. A span of 4 gives 2.0 per amplitude
        /// unit.
        /// </summary>
        public double GetYScaleFactor(int nChannel)
        {
            return 8.0 / m_Chart.YAxes[0].Span;
        }

        public double TimeToInches(double deltaT)
        {
            return deltaT * GetXScaleFactor();
        }

        public double AmplitudeToInches(int nChannel, double deltaA)
        {
            return deltaA * GetYScaleFactor(nChannel);
        }

        public bool GetLockXAxis()
        {
            return m_LockXAxis;
        }

        public void SetLockXAxis(bool bValue)
        {
            m_LockXAxis = bValue;
        }

        /// <summary>
        /// With bForce the current measurement type is only recorded. Otherwise a change of type
        /// since the last call returns the caliper to unaccepted.
        /// </summary>
        public void UpdateStatusOnCalcTypeChange(bool bForce)
        {
            string sNewType = Measure.GetMeasurementType(m_Channel, m_Settings);
            if (bForce)
            {
                m_LastCalcType = sNewType;
            }
            else
            {
                if (m_LastCalcType != sNewType)
                {
                    m_LastCalcType = sNewType;
                    SetStatus(CALIPER_MODE_UNACCEPTED);
                }
            }
        }

        public string GetText()
        {
            return Label.Text;
        }

        public void SetText(string sText)
        {
            Label.Text = sText;
        }

        /// <summary>
        /// Label text is the value to two decimals, then optionally the units and then optionally
        /// the rectangle width. For example, 3.456 with width 10 gives "3.46 &lt;units&gt;, 10.00".
        /// </summary>
        public void UpdateMeasurement()
        {
            if (SuspendMeasurement)
            {
                return;
            }

            // The channel is looked up by name in the chart's Channels collection, and hidden
            // channels are not measured.
            if (m_Scd.Chart.Channels[m_Channel].Visible == false)
            {
                return;
            }

            if (GetStatus() == CALIPER_MODE_MANUAL ||
                GetStatus() == CALIPER_MODE_IGNORE)
            {
                // do not overwrite a manual measurement
                return;
            }

            string measurementType = Measure.GetMeasurementType(m_Channel, m_Settings);
            string measurementUnits = Measure.GetUnits(measurementType);
            m_Measurement = GetMeasurement();
            Label.Text = m_Measurement.ToString("F2");

            if (m_Settings.CvHideMeasurementUnits == false)
            {
                Label.Text += " " + measurementUnits;
            }

            if (m_Settings.CvHideTimeSpan == false)
            {
                Label.Text += ", " + Caliper.Width.ToString("F2");
            }

            EventArgs args = new EventArgs();
            MeasurementUpdated?.Invoke(this, args);
        }
        
        /// <summary>
        /// A manual caliper yields -1.0. Otherwise the rectangle's left edge, width and vertical
        /// extent are passed to Measure.Calculate, with the maximum before the minimum.
        /// </summary>
        public double GetMeasurement()
        {
            if (GetStatus() == CALIPER_MODE_MANUAL)
            {
                return -1.0;
            }

            double fStartTime = GetMeasurementStartTime();
            double fInterval = GetMeasurementInterval();

            double fMinValue = 0.0;
            double fMaxValue = 0.0;
            GetInputDataLimits(ref fMinValue, ref fMaxValue);

            string measurementType = Measure.GetMeasurementType(m_Channel, m_Settings);
            return Measure.Calculate(m_Scd, m_Channel, measurementType, fStartTime, fInterval, fMaxValue, fMinValue);
        }

        public void SetMeasurementLimit(double dValue)
        {
            m_MaximumTimeInterval = dValue;
        }

        public double GetMeasurementStartTime()
        {
            return Caliper.X - Caliper.Width / 2;
        }

        public double GetMeasurementInterval()
        {
            return Caliper.Width;
        }

        /// <summary>
        /// Max and Min keep the pair ordered even if Height is negative.
        /// </summary>
        public void GetInputDataLimits(ref double fMinValue, ref double fMaxValue)
        {
            double fSuppliedMax = Caliper.Y + Caliper.Height / 2;
            double fSuppliedMin = Caliper.Y - Caliper.Height / 2;
            fMaxValue = Math.Max(fSuppliedMax, fSuppliedMin);
            fMinValue = Math.Min(fSuppliedMax, fSuppliedMin);
        }

        public String GetChannelName()
        {
            return m_Channel;
        }

        public String GetQuestionType()
        {
            return m_QuestionType;
        }

        public String GetAnnotationName()
        {
            return m_AnnotationName;
        }

        public void SetAnnotationName(String sValue)
        {
            m_AnnotationName = sValue;
        }

        public String GetQuestionLabel()
        {
            return m_QuestionLabel;
        }

        /// <summary>
        /// Width and height are kept at 0.5 or more. In fixed-interval mode the width is replaced
        /// by the channel's configured interval, which is also stored as m_MaximumTimeInterval. The
        /// lock flag is re-read from settings on every call.
        /// </summary>
        public void EnforceBounds()
        {
            double fWidth = Caliper.Width;
            double fHeight = Caliper.Height;

            if (fWidth < 0.5)
                fWidth = 0.5;

            if (fHeight < 0.5)
                fHeight = 0.5;

            m_LockXAxis = m_Settings.GetFixedIntervalMode(m_Channel);

            // if the interval is fixed, then recalculate the maximum interval width at this point
            if (m_LockXAxis)
            {
                fWidth = m_MaximumTimeInterval = m_Settings.GetInterval(m_Channel);
            }

            Caliper.Width = fWidth;
            Caliper.Height = fHeight;
        }

        public double GetScoreInterval(string Channel)
        {
            return m_Settings.GetInterval(Channel);
        }

        public double GetStartTime()
        {
            return Caliper.X - Caliper.Width / 2;
        }

        public double GetFinishTime()
        {
            return Caliper.X + Caliper.Width / 2;
        }

        /// <summary>
        /// Returns m_StartTime, which includes any EDA offset or RESP response shift and follows
        /// arrow-key moves, rather than the raw marker time.
        /// </summary>
        public double GetStimulusTime()
        {
            return m_StartTime;
        }
    }

    /// <summary>
    /// Identifies the channel, question label and question type of the caliper whose click raised
    /// AutoSnap.
    /// </summary>
    public class MeasurementClickEventArgs
    {
        public string Channel = "";
        public string Label = "";
        public string QType = "";

        public MeasurementClickEventArgs(string channel, string label, string qtype)
        {
            Channel = channel;
            Label = label;
            QType = qtype;
        }
    }
}
