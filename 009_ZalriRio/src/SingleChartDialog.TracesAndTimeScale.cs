/*
 * Configures the Iocomp plot held in Chart: it picks annotation fonts, applies pen settings to
 * channel Y axes, finds annotations and vertical bands by name, reads and rewrites key=value
 * settings text, and sets the time scale and grid lines. Pen settings flow from
 * ConfigureFromPenData through GetChannelFromPenName to AdjustTraceSensitivity, which sets a Y
 * span, and then to CenterTrace, which reads that span. For a non-negative scale the X span is
 * seconds-per-unit times 11, and GetChartTimeScale divides by the same 11. The grid setters keep
 * their values in _GridSpacingX and _GridSpacingY so SetChartTimeScale can reapply them after the
 * span changes, and IsChartScrolling keeps LastXMin between reads.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

using Iocomp.Instrumentation;
using Iocomp.Instrumentation.Plotting;

using Iocomp.Classes;

namespace ZalriRio
{
    public partial class SingleChartDialog : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Returns a new Arial font for an annotation name at one of three size levels: 0 is small,
        /// 2 is large, and any other value falls to medium. The name is upper-cased and trimmed
        /// first, so " yesMarker" matches YESMARKER. A new Font is built on every call and handed
        /// to the caller.
        /// </summary>
        public Font GetChartFont(string AnnoName, int size )
        {
          FontFamily family = new FontFamily("Arial");
          string anno = AnnoName.ToUpper().Trim();
          Font font = null;
          // Most listed names grow with the level, e.g. VERTICALBAND is 12 points bold when small,
          // 18 when medium and 24 when large. SIMULATIONDATA (25 bold), MOVEMENTARROW (24 regular)
          // and the MMS markers (8 bold) keep the same size at every level.
          switch(size)
          {
            case 0: // Small
                switch(anno)
                {
                    case "VERTICALBAND":
                        font = new System.Drawing.Font(family, 12, System.Drawing.FontStyle.Bold);
                        break;
                    case "QUESTIONMARKER":
                        font = new System.Drawing.Font(family, 12, System.Drawing.FontStyle.Bold);
                        break;
                    case "BEGINCHARTMARKER":
                        font = new System.Drawing.Font(family, 12, System.Drawing.FontStyle.Bold);
                        break;
                    case "ENDCHARTMARKER":
                        font = new System.Drawing.Font(family, 12, System.Drawing.FontStyle.Bold);
                        break;
                    case "SIMULATIONDATA":
                        font = new System.Drawing.Font(family, 25, System.Drawing.FontStyle.Bold);
                        break;
                    case "MOVEMENTARROW":
                        font = new System.Drawing.Font(family, 24, System.Drawing.FontStyle.Regular);
                        break;
                    case "YESMARKER":
                        font = new System.Drawing.Font(family, 12, System.Drawing.FontStyle.Regular);
                        break;
                    case "NOMARKER":
                        font = new System.Drawing.Font(family, 12, System.Drawing.FontStyle.Regular);
                        break;
                    case "SILENTMARKER":
                        font = new System.Drawing.Font(family, 12, System.Drawing.FontStyle.Regular);
                        break;
                    case "ANSWERMARKER":
                        font = new System.Drawing.Font(family, 12, System.Drawing.FontStyle.Regular);
                        break;
                    case "REPEATMARKER":
                        font = new System.Drawing.Font(family, 12, System.Drawing.FontStyle.Regular);
                        break;
                    case "MMSMARKER1":
                    case "MMSMARKER2":
                    case "MMSMARKER3":
                    case "MMSMARKER4":
                    case "MMSMARKER5":
                    case "MMSMARKER6":
                        font = new System.Drawing.Font(family, 8, System.Drawing.FontStyle.Bold);
                        break;
                    // Names not listed get the plain default: 10 points regular here, 18 in the
                    // large table and 14 in the medium one.
                    default:
                        font = new System.Drawing.Font(family, 10, System.Drawing.FontStyle.Regular);
                        break;
                }
                break;
                // Only a size of exactly 2 reaches the large table.
                case 2: // Large
                    switch(anno)
                    {
                        case "VERTICALBAND":
                            font = new System.Drawing.Font(family, 24, System.Drawing.FontStyle.Bold);
                            break;
                        case "QUESTIONMARKER":
                            font = new System.Drawing.Font(family, 24, System.Drawing.FontStyle.Bold);
                            break;
                        case "BEGINCHARTMARKER":
                            font = new System.Drawing.Font(family, 24, System.Drawing.FontStyle.Bold);
                            break;
                        case "ENDCHARTMARKER":
                            font = new System.Drawing.Font(family, 24, System.Drawing.FontStyle.Bold);
                            break;
                        case "SIMULATIONDATA":
                            font = new System.Drawing.Font(family, 25, System.Drawing.FontStyle.Bold);
                            break;
                        case "MOVEMENTARROW":
                            font = new System.Drawing.Font(family, 24, System.Drawing.FontStyle.Regular);
                            break;
                        case "YESMARKER":
                            font = new System.Drawing.Font(family, 24, System.Drawing.FontStyle.Regular);
                            break;
                        case "NOMARKER":
                            font = new System.Drawing.Font(family, 24, System.Drawing.FontStyle.Regular);
                            break;
                        case "SILENTMARKER":
                            font = new System.Drawing.Font(family, 24, System.Drawing.FontStyle.Regular);
                            break;
                        case "ANSWERMARKER":
                            font = new System.Drawing.Font(family, 24, System.Drawing.FontStyle.Regular);
                            break;
                        case "REPEATMARKER":
                            font = new System.Drawing.Font(family, 24, System.Drawing.FontStyle.Regular);
                            break;
                        case "MMSMARKER1":
                        case "MMSMARKER2":
                        case "MMSMARKER3":
                        case "MMSMARKER4":
                        case "MMSMARKER5":
                        case "MMSMARKER6":
                            font = new System.Drawing.Font(family, 8, System.Drawing.FontStyle.Bold);
                            break;
                        default:
                            font = new System.Drawing.Font(family, 18, System.Drawing.FontStyle.Regular);
                            break;
                    }
                    break;
                // Every size other than 0 and 2, including 1 and negative values, uses the medium
                // table.
                default: // Medium
                    switch(anno)
                    {
                        case "VERTICALBAND":
                            font = new System.Drawing.Font(family, 18, System.Drawing.FontStyle.Bold);
                            break;
                        case "QUESTIONMARKER":
                            font = new System.Drawing.Font(family, 18, System.Drawing.FontStyle.Bold);
                            break;
                        case "BEGINCHARTMARKER":
                            font = new System.Drawing.Font(family, 18, System.Drawing.FontStyle.Bold);
                            break;
                        case "ENDCHARTMARKER":
                            font = new System.Drawing.Font(family, 18, System.Drawing.FontStyle.Bold);
                            break;
                        case "SIMULATIONDATA":
                            font = new System.Drawing.Font(family, 25, System.Drawing.FontStyle.Bold);
                            break;
                        case "MOVEMENTARROW":
                            font = new System.Drawing.Font(family, 24, System.Drawing.FontStyle.Regular);
                            break;
                        case "YESMARKER":
                            font = new System.Drawing.Font(family, 18, System.Drawing.FontStyle.Regular);
                            break;
                        case "NOMARKER":
                            font = new System.Drawing.Font(family, 18, System.Drawing.FontStyle.Regular);
                            break;
                        case "SILENTMARKER":
                            font = new System.Drawing.Font(family, 18, System.Drawing.FontStyle.Regular);
                            break;
                        case "ANSWERMARKER":
                            font = new System.Drawing.Font(family, 18, System.Drawing.FontStyle.Regular);
                            break;
                        case "REPEATMARKER":
                            font = new System.Drawing.Font(family, 18, System.Drawing.FontStyle.Regular);
                            break;
                        case "MMSMARKER1":
                        case "MMSMARKER2":
                        case "MMSMARKER3":
                        case "MMSMARKER4":
                        case "MMSMARKER5":
                        case "MMSMARKER6":
                            font = new System.Drawing.Font(family, 8, System.Drawing.FontStyle.Bold);
                            break;
                        default:
                            font = new System.Drawing.Font(family, 14, System.Drawing.FontStyle.Regular);
                            break;
                    }
                    break;
          }
          return font;
        }

        /// <summary>
        /// Reads pen settings as lines of TAG=value, with tags matched ignoring case and unknown
        /// tags skipped. Values accumulate, and only a PENVALUE line applies them, so each pen
        /// block must give its name, position, visibility and thickness before PENVALUE; a value
        /// not restated carries over from the previous pen. For example "PenName=BP",
        /// "PenVisible=yes", "PenValue=50" shows the Cardio channel with a Y span of 200, centred
        /// at 50 percent.
        /// </summary>
        public void ConfigureFromPenData( string PenConfig )
        {
            // Carriage returns are removed so text with "\r\n" or "\n" line ends splits the same
            // way.
            PenConfig = PenConfig.Replace("\r","");
            string[] Lines = PenConfig.Split('\n');
            string PenName = "";
            double PenPosition = 0;
            bool PenVisible = false;
            double PenThickness = 0;
            double PenValue = 0;
            
            foreach(string line in Lines)
            {
                if( line.Trim().Length == 0)
                    continue;
                // Only the parts before the first and second '=' are used, so for "PenName=a=b"
                // the value is "a".
                string[] Tokens = line.Split('=');
                string Tag = Tokens[0].Trim().ToUpper();
                string sValue = Tokens[1].Trim();
                switch(Tag)
                {
                    case "PENNAME":
                        PenName = sValue;
                        // A continue inside the switch moves on to the next line, leaving the pen
                        // unapplied; only the break from PENVALUE reaches the code below the
                        // switch.
                        continue;
                    case "PENPOSITION":
                        PenPosition = Convert.ToDouble(sValue);
                        continue;
                    case "PENVISIBLE":
                        // Any text other than YES, in any letter case, hides the channel.
                        PenVisible = sValue.ToUpper() == "YES";
                        continue;
                    case "PENTHICKNESS":
                        PenThickness = Convert.ToDouble(sValue);
                        continue;
                    case "PENVALUE":
                        break;
                    default:
                        continue;
                }
                // A missing or non-positive position becomes 50, the middle of the chart height;
                // because PenPosition lives across the loop, that 50 also carries to later pens
                // that give no position.
                if( PenPosition <= 0)
                    PenPosition = 50;
                PenValue = Convert.ToDouble(sValue);
                string channel = GetChannelFromPenName(PenName);
                // The mapped channel name indexes the channel; a pen name GetChannelFromPenName
                // does not know is used as the channel name exactly as given.
                Chart.Channels[channel].Visible = PenVisible;
                // The O2 channel's thickness is set through TraceXY while every other channel goes
                // through Trace; the name test ignores case.
                if(channel.ToUpper() == "O2")
                    Chart.Channels.TraceXY[channel].Trace.Thickness = PenThickness;
                else
                    Chart.Channels.Trace[channel].Trace.Thickness = PenThickness;
                // Sensitivity must run first: CenterTrace reads the Y span that
                // AdjustTraceSensitivity sets, so swapping the two would place the trace against
                // the old span.
                AdjustTraceSensitivity(Chart, PenValue, channel);
                CenterTrace(Chart, PenPosition, channel);
            }
        }
        
        /// <summary>
        /// Sets the span of the channel's Y axis to DefaultSpan divided by ButtonValue as a
        /// fraction. With the default 100, a value of 50 gives a span of 200, 200 gives 50 and 100
        /// leaves 100. Because the span is set on the named axis, every channel using that axis
        /// name changes with it.
        /// </summary>
        public void AdjustTraceSensitivity( Iocomp.Instrumentation.Plotting.Plot Chart, double ButtonValue, string ChannelName, double DefaultSpan = 100 )
        {
            string YAxisName = Chart.Channels[ChannelName].YAxisName;
            // Put the button value into percent format (0-100) for the trace.  Note that he higher the percent, the smaller
            // the axis span must be for the trace to fill the height of the chart.
            double NewSpan = DefaultSpan / (ButtonValue / 100);
            // A ButtonValue of 0 divides to infinity (100 / 0), which falls back to DefaultSpan
            // here.
            if (double.IsInfinity(NewSpan))
                NewSpan = DefaultSpan;
            Chart.YAxes[YAxisName].Span = NewSpan;
            // The span is read back from the axis after it is set, so a zero or negative result,
            // e.g. ButtonValue -50 giving -200, ends as DefaultSpan.
            if( Chart.YAxes[YAxisName].Span <= 0)
                Chart.YAxes[YAxisName].Span = DefaultSpan;
        }

        /// <summary>
        /// Moves the Y axis so the last visible sample sits at ButtonPosition percent of the chart
        /// height, counted from the top as a pen's PercentPosition is. For example, with position
        /// 25, span 200 and a last Y of 10, the axis runs from Min -140 up to 60, which puts 10 a
        /// quarter of the way down, level with the pen.
        /// </summary>
        public void CenterTrace(Iocomp.Instrumentation.Plotting.Plot Chart, double ButtonPosition, string ChannelName )
        {
            double Percent = ButtonPosition / 100;
            double Value = 0;
            // This uses the span already on the axis, which is why callers set the sensitivity
            // before centring.
            Value = Percent * Chart.Channels[ChannelName].YAxis.Span;
            // For an empty channel CalculateLastYOnScreen gives 0, so the axis is placed with 0
            // level with the pen position.
            Value = CalculateLastYOnScreen(Chart, ChannelName) + Value;
            Chart.Channels[ChannelName].YAxis.Min = Value - Chart.Channels[ChannelName].YAxis.Span;
        }

        /// <summary>
        /// Returns the Y of the last sample visible at the right edge of the X axis. If the newest
        /// sample lies at or before XAxis.Max it is YLast; when the view is scrolled back so newer
        /// data lies beyond Max, the sample whose X is nearest Max is used instead. A channel with
        /// no samples gives 0.
        /// </summary>
        public double CalculateLastYOnScreen(Iocomp.Instrumentation.Plotting.Plot Chart, string ChannelName )
        {
            if (Chart.Channels[ChannelName].Count <= 0)
                return 0;
            if (Chart.Channels[ChannelName].XLast <= Chart.Channels[ChannelName].XAxis.Max)
                return (Chart.Channels[ChannelName].YLast);
            else
            {
                int nExactIndex = Chart.Channels[ChannelName].CalculateXValueNearestIndex(Chart.Channels[ChannelName].XAxis.Max);
                return (Chart.Channels[ChannelName].GetY(nExactIndex));
            }
        }

        /// <summary>
        /// Maps a pen name, matched ignoring case, to a chart channel name, and several pens may
        /// share one channel: PGRAPH and PGAUGE both give PGraph, O2 and SPO2 both give O2. A name
        /// not listed comes back unchanged in its own case, so "bp" gives Cardio but "Foo" stays
        /// "Foo".
        /// </summary>
        public string GetChannelFromPenName(string PenName)
        {
            string ChanName = PenName; // Default
            switch(PenName.ToUpper())
            {
                case "EDA":
                    ChanName = "EDA";
                    break;
                case "EDA RAW":
                    ChanName = "EDA Raw";
                    break;
                case "RESP1":
                    ChanName = "Resp1";
                    break;
                case "RESP2":
                    ChanName = "Resp2";
                    break;
                case "BP":
                    ChanName = "Cardio";
                    break;
                case "EAR":
                    ChanName = "Ear Rate";
                    break;
                case "PLE":
                    ChanName = "Ear Raw";
                    break;
                case "PGRAPH":
                case "PGAUGE":
                    ChanName = "PGraph";
                    break;
                case "CM":
                    ChanName = "CM";
                    break;
                case "B2B CARDIO":
                    ChanName = "B2B Cardio";
                    break;
                case "B2B EAR":
                    ChanName = "B2B Ear Clip";
                    break;
                case "TEMP":
                    ChanName = "Temp";
                    break;
                case "MMS 1":
                    ChanName = "MMS In 1";
                    break;
                case "MMS 2":
                    ChanName = "MMS In 2";
                    break;
                case "MMS 3":
                    ChanName = "MMS In 3";
                    break;
                case "MMS 4":
                    ChanName = "MMS In 4";
                    break;
                case "MMS 5":
                    ChanName = "MMS In 5";
                    break;
                case "MMS ALL":
                    ChanName = "MMS Combined";
                    break;
                case "AUX 1":
                    ChanName = "Aux 1";
                    break;
                case "AUX 2":
                    ChanName = "Aux 2";
                    break;
                case "O2":
                case "SPO2":
                    ChanName = "O2";
                    break;
                case "HRV":
                    ChanName = "PostTestHRV";
                    break;
                case "V. R.":
                    ChanName = "PostTestVMR";
                    break;
                case "RE1":
                    ChanName = "PostTestRE1";
                    break;
                case "RE2":
                    ChanName = "PostTestRE2";
                    break;
            }
            return ChanName;
        }

        /// <summary>
        /// Replaces the up and down arrow glyphs in MOVEMENTARROW text annotations with the words
        /// UPARR and DNARR, and UnlaunderMovementArrows turns them back. Only objects whose type is
        /// exactly PlotAnnotationText are touched, not subclasses, and any other text is left as
        /// is.
        /// </summary>
        public void LaunderMovementArrows()
        {
            for( int i = 0; i < Chart.Annotations.Count; i++)
            {
                if( Chart.Annotations[i].GetType() == typeof(Iocomp.Classes.PlotAnnotationText))
                {
                    PlotAnnotationText anno = Chart.Annotations[i] as PlotAnnotationText;
                    if( anno.Name.ToUpper() == "MOVEMENTARROW")
                    {
                        if( anno.Text == "↑")
                            anno.Text = "UPARR";
                        else if( anno.Text == "↓")
                            anno.Text = "DNARR";
                    }
                }
            }
        }
        /// <summary>
        /// Turns UPARR and DNARR back into arrow glyphs, so calling it after LaunderMovementArrows
        /// restores the text; annotations that were never laundered keep their text.
        /// </summary>
        public void UnlaunderMovementArrows()
        {
            for (int i = 0; i < Chart.Annotations.Count; i++)
            {
                if (Chart.Annotations[i].GetType() == typeof(Iocomp.Classes.PlotAnnotationText))
                {
                    PlotAnnotationText anno = Chart.Annotations[i] as PlotAnnotationText;
                    if (anno.Name.ToUpper() == "MOVEMENTARROW")
                    {
                        if (anno.Text == "UPARR")
                            anno.Text = "↑";
                        else if (anno.Text == "DNARR")
                            anno.Text = "↓";
                    }
                }
            }
        }

        /// <summary>
        /// Gives every exact-type text annotation a small fixed Arial font with no size level: 6
        /// points bold for the markers and any unlisted name, 8 bold for SIMULATIONDATA and 8
        /// regular for MOVEMENTARROW. Names are upper-cased but not trimmed, so a name padded with
        /// spaces takes the default.
        /// </summary>
        public void AssignStackerAnnotationFonts()
        {
            foreach( PlotAnnotationBase anno in Chart.Annotations)
            {
                if (anno.GetType() == typeof(Iocomp.Classes.PlotAnnotationText))
                {
                    PlotAnnotationText TextAnno = anno as PlotAnnotationText;
                    switch (TextAnno.Name.ToUpper())
                    {
                        case "VERTICALBAND":
                            TextAnno.Font = new System.Drawing.Font("Arial", 6, System.Drawing.FontStyle.Bold);
                            break;
                        case "QUESTIONMARKER":
                            TextAnno.Font = new System.Drawing.Font("Arial", 6, System.Drawing.FontStyle.Bold);
                            break;
                        case "BEGINCHARTMARKER":
                            TextAnno.Font = new System.Drawing.Font("Arial", 6, System.Drawing.FontStyle.Bold);
                            break;
                        case "ENDCHARTMARKER":
                            TextAnno.Font = new System.Drawing.Font("Arial", 6, System.Drawing.FontStyle.Bold);
                            break;
                        case "SIMULATIONDATA":
                            TextAnno.Font = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Bold);
                            break;
                        case "MOVEMENTARROW":
                            TextAnno.Font = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);
                            break;
                        default:
                            TextAnno.Font = new System.Drawing.Font("Arial", 6, System.Drawing.FontStyle.Bold);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets fixed fonts like AssignStackerAnnotationFonts, but SIMULATIONDATA gets 10 points
        /// bold and MOVEMENTARROW has no case of its own, so it takes the 6-point bold default. The
        /// foreach declares its variable as PlotAnnotationText, so each annotation is cast to that
        /// type as it is read.
        /// </summary>
        public void AssignVisualOptionsFonts()
        {
            foreach (PlotAnnotationText anno in Chart.Annotations)
            {
                switch (anno.Name.ToUpper())
                {
                    case "VERTICALBAND":
                        anno.Font = new System.Drawing.Font("Arial", 6, System.Drawing.FontStyle.Bold);
                        break;
                    case "QUESTIONMARKER":
                        anno.Font = new System.Drawing.Font("Arial", 6, System.Drawing.FontStyle.Bold);
                        break;
                    case "BEGINCHARTMARKER":
                        anno.Font = new System.Drawing.Font("Arial", 6, System.Drawing.FontStyle.Bold);
                        break;
                    case "ENDCHARTMARKER":
                        anno.Font = new System.Drawing.Font("Arial", 6, System.Drawing.FontStyle.Bold);
                        break;
                    case "SIMULATIONDATA":
                        anno.Font = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
                        break;
                    default:
                        anno.Font = new System.Drawing.Font("Arial", 6, System.Drawing.FontStyle.Bold);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the value for a tag in TAG=value text, comparing the whole text before the first
        /// '=' with the tag, ignoring case but not trimming. The first matching line wins and its
        /// value comes back as stored, untrimmed; for "Rate=5=x" the result is "5". With no match
        /// the result is the empty string.
        /// </summary>
        public string GetSettingsValue( string Tag, string SettingsText )
        {
            string[] Lines = SettingsText.Replace("\r","").Split('\n');
            string[] Tokens;
            foreach( string line in Lines)
            {
                Tokens = line.Split('=');
                if( Tokens[0].ToUpper() == Tag.ToUpper() )
                    return( Tokens[1] );
            }
            return( "" );
        }

        /// <summary>
        /// Rewrites SettingsText with Tag set to Value. Lines are rebuilt with AppendLine, so empty
        /// lines are dropped and every line, the last included, ends with Environment.NewLine. Only
        /// the first line whose key matches is replaced, spelled as Tag was passed, and later
        /// duplicates are copied unchanged; with no match the pair is appended at the end. For
        /// "A=1\nB=2", setting "b" to "3" gives the lines "A=1" and "b=3".
        /// </summary>
        public void SetSettingsValue(string Tag, string Value, ref string SettingsText)
        {
            StringBuilder SB = new StringBuilder();
            bool bFound = false;
            string[] Lines = SettingsText.Replace("\r", "").Split('\n');
            string[] Tokens;
            foreach (string line in Lines)
            {
                if( line.Length == 0)
                    continue;
                Tokens = line.Split('=');
                if( !bFound && (Tokens[0].ToUpper() == Tag.ToUpper()))
                {
                    SB.AppendLine(Tag + "=" + Value);
                    bFound = true;
                }
                else
                    SB.AppendLine(line);
            }
            if (!bFound)
                SB.AppendLine(Tag + "=" + Value);

            SettingsText = SB.ToString();
        }

        /// <summary>
        /// Reads and sets the visibility of data cursor 0, the same cursor HideDataCursors hides.
        /// </summary>
        public bool MainDataCursorVisible
        {
            get { return(Chart.DataCursors[0].Visible);}
            set { Chart.DataCursors[0].Visible = value; }
        }

        /// <summary>
        /// Returns the X of the first annotation whose name and text both match, ignoring case, or
        /// -1 when none does. The foreach casts each annotation to PlotAnnotationText as it is
        /// read.
        /// </summary>
        public double GetAnnotationTime(string Name, string Text)
        {
            foreach(PlotAnnotationText Anno in Chart.Annotations)
            {
                if( ( Anno.Name.ToUpper() == Name.ToUpper() ) &&
                    (Anno.Text.ToUpper() == Text.ToUpper()))
                {
                    return (Anno.X);
                }
            }
            return (-1);
        }

        /// <summary>
        /// Returns XStart of the first vertical band, an object of exactly type PlotLimitBandX,
        /// whose name and title both match ignoring case, or -1 when none does.
        /// </summary>
        public double GetVerticalBandXTime(string Name, string Text)
        {
            foreach (PlotLimitBase Limit in Chart.Limits)
            {
                if (Limit.GetType() == typeof(Iocomp.Classes.PlotLimitBandX))
                {
                    PlotLimitBandX BandX = Limit as PlotLimitBandX;
                    if ((BandX.Name.ToUpper() == Name.ToUpper()) &&
                        (BandX.TitleText.ToUpper() == Text.ToUpper()))
                    {
                        return (BandX.XStart);
                    }
                }
            }
            return (-1);
        }
        /// <summary>
        /// Works like GetVerticalBandXTime, but when no band matches exactly it searches again with
        /// everything from the first '(' onward cut off both the text and each title, then trimmed.
        /// For example "Pretest (2)" finds a band titled "Pretest (1)", since both reduce to
        /// "Pretest". The first loop covers all bands before the second starts, so an exact match
        /// always wins over a cut one.
        /// </summary>
        public double GetVerticalBandXTime2(string Name, string Text)
        {
            foreach (PlotLimitBase Limit in Chart.Limits)
            {
                if (Limit.GetType() == typeof(Iocomp.Classes.PlotLimitBandX))
                {
                    PlotLimitBandX BandX = Limit as PlotLimitBandX;
                    if ((BandX.Name.ToUpper() == Name.ToUpper()) &&
                        (BandX.TitleText.ToUpper() == Text.ToUpper()))
                    {
                        return (BandX.XStart);
                    }
                }
            }
            if (Text.Contains('('))
                Text = Text.Substring(0, Text.IndexOf('(')).Trim();
            foreach (PlotLimitBase Limit in Chart.Limits)
            {
                if (Limit.GetType() == typeof(Iocomp.Classes.PlotLimitBandX))
                {
                    PlotLimitBandX BandX = Limit as PlotLimitBandX;
                    string Title = BandX.TitleText;
                    if (Title.Contains('('))
                        Title = Title.Substring(0, Title.IndexOf('(')).Trim();
                    if ((BandX.Name.ToUpper() == Name.ToUpper()) &&
                        (Title.ToUpper() == Text.ToUpper()))
                    {
                        return (BandX.XStart);
                    }
                }
            }
            return (-1);
        }

        /// <summary>
        /// Seconds of the Time axis per pixel of Chart.Width; a span of 55 across a width of 1100
        /// gives 0.05.
        /// </summary>
        public double PixelTime
        {
            get
            {
                double Span = Chart.XAxes["Time"].Span;
                double Width = Chart.Width;
                double TimePixel = Span / Width;
                return (TimePixel);
            }
        }

        /// <summary>
        /// Stores the X grid spacing and applies it; a negative value hides the X grid lines and
        /// stops there. Otherwise the increment is about one eleventh of the Time span, snapped to
        /// whole pixels: a width of 1000 gives 91 pixels, and with a span of 55 that is 91 × 0.055
        /// = 5.005 seconds.
        /// </summary>
        public double GridSpacingX
        {
            get { return (_GridSpacingX);}
            set
            {
                _GridSpacingX = value;
                if (_GridSpacingX < 0)
                {
                    Chart.XAxes[0].GridLines.Visible = false;
                    return;
                }
                Chart.XAxes[0].GridLines.Visible = true;
                double Span = Chart.XAxes["Time"].Span;
                double Width = Chart.Width;
                double TimePixel = Chart.XAxes[0].Span / 11;
                // Convert.ToInt32 rounds 1000 / 11 = 90.9 to the nearest whole number, 91, rather
                // than truncating it.
                TimePixel = Convert.ToInt32(Width / 11);
                // Multiplying the pixel count by seconds per pixel turns it back into seconds on
                // the Time axis.
                TimePixel *= (Span / Width);
                // The reciprocal, truncated to int, picks the grid levels: 1 shows major lines
                // only, 0.5 adds mid lines and 0.25 adds minor lines too. Anything else, e.g. 0.3
                // giving 3, shows major lines only. The increment is the same in every case.
                switch ((int)((1 / GridSpacingX)))
                {
                    case 1:
                        Chart.XAxes[0].ScaleDisplay.GeneratorAuto.DesiredIncrement = TimePixel;
                        Chart.XAxes[0].GridLines.Minor.Visible = false;
                        Chart.XAxes[0].GridLines.Mid.Visible = false;
                        Chart.XAxes[0].GridLines.Major.Visible = true;
                        break;
                    case 2:
                        Chart.XAxes[0].ScaleDisplay.GeneratorAuto.DesiredIncrement = TimePixel;
                        Chart.XAxes[0].GridLines.Minor.Visible = false;
                        Chart.XAxes[0].GridLines.Mid.Visible = true;
                        Chart.XAxes[0].GridLines.Major.Visible = true;
                        break;
                    case 4:
                        Chart.XAxes[0].ScaleDisplay.GeneratorAuto.DesiredIncrement = TimePixel;
                        Chart.XAxes[0].GridLines.Minor.Visible = true;
                        Chart.XAxes[0].GridLines.Mid.Visible = true;
                        Chart.XAxes[0].GridLines.Major.Visible = true;
                        break;
                    default:
                        Chart.XAxes[0].ScaleDisplay.GeneratorAuto.DesiredIncrement = TimePixel;
                        Chart.XAxes[0].GridLines.Minor.Visible = false;
                        Chart.XAxes[0].GridLines.Mid.Visible = false;
                        Chart.XAxes[0].GridLines.Major.Visible = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Stores the Y grid spacing and applies it to the axis named "YAxis Grid"; a negative
        /// value hides its grid lines. The truncated reciprocal chooses: 1 shows major lines only,
        /// 0.5 sets MinorCount to 1 and shows minor lines, 0.25 sets MinorCount to 3 with minor
        /// lines, and anything else matches the 1 case. Mid lines stay hidden in every case.
        /// </summary>
        public double GridSpacingY
        {
            get { return (_GridSpacingY); }
            set
            {
                _GridSpacingY = value;
                if (_GridSpacingY < 0)
                {
                    Chart.YAxes["YAxis Grid"].GridLines.Visible = false;
                    return;
                }
                Chart.YAxes["YAxis Grid"].GridLines.Visible = true;
                switch ((int)(1 / _GridSpacingY))
                {
                    case 1:
                        ((ScaleGeneratorFixed)Chart.YAxes["YAxis Grid"].ScaleDisplay.GeneratorFixed).MinorCount = 3;
                        Chart.YAxes["YAxis Grid"].GridLines.Minor.Visible = false;
                        Chart.YAxes["YAxis Grid"].GridLines.Mid.Visible = false;
                        Chart.YAxes["YAxis Grid"].GridLines.Major.Visible = true;
                        break;
                    case 2:
                        ((ScaleGeneratorFixed)Chart.YAxes["YAxis Grid"].ScaleDisplay.GeneratorFixed).MinorCount = 1;
                        Chart.YAxes["YAxis Grid"].GridLines.Minor.Visible = true;
                        Chart.YAxes["YAxis Grid"].GridLines.Mid.Visible = false;
                        Chart.YAxes["YAxis Grid"].GridLines.Major.Visible = true;
                        break;
                    case 4:
                        ((ScaleGeneratorFixed)Chart.YAxes["YAxis Grid"].ScaleDisplay.GeneratorFixed).MinorCount = 3;
                        Chart.YAxes["YAxis Grid"].GridLines.Minor.Visible = true;
                        Chart.YAxes["YAxis Grid"].GridLines.Mid.Visible = false;
                        Chart.YAxes["YAxis Grid"].GridLines.Major.Visible = true;
                        break;
                    default:
                        ((ScaleGeneratorFixed)Chart.YAxes["YAxis Grid"].ScaleDisplay.GeneratorFixed).MinorCount = 3;
                        Chart.YAxes["YAxis Grid"].GridLines.Minor.Visible = false;
                        Chart.YAxes["YAxis Grid"].GridLines.Mid.Visible = false;
                        Chart.YAxes["YAxis Grid"].GridLines.Major.Visible = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the X span from a seconds-per-unit scale over 11 units, so 5 gives a span of 55. A
        /// negative scale instead fits the whole recording: the span becomes the X of the last
        /// sample on the Base channel and the axis starts at 0. Both paths reapply the stored grid
        /// spacings, because the X grid increment is worked out from the span.
        /// </summary>
        public void SetChartTimeScale(double SecsPerInch)
        {
            if (SecsPerInch >= 0)
            {
                Chart.XAxes[0].Span = SecsPerInch * 11;
                // But, we MUST reset the grid spacings because the time scale has changed.
                this.GridSpacingY = _GridSpacingY; // set the Y axis grid spacing
                this.GridSpacingX = _GridSpacingX;   // And the X axis grid spacing
                return;
            }
            // Size everything based on the actual data just received.
            int nLastIdx = Chart.Channels["Base"].Count - 1;
            // With no Base samples the method returns before changing the axis or the grids.
            if (nLastIdx < 0)
                return;
            // For a last sample at X 300 the axis then runs from 0 to 300.
            double TimeAtLastPoint = Chart.Channels["Base"].GetX(nLastIdx);
            // Now, use the end value to get our scale...
            Chart.XAxes[0].Span = TimeAtLastPoint;
            Chart.XAxes[0].Min = 0;
            // But, we MUST reset the grid spacings because the time scale has changed.
            this.GridSpacingY = _GridSpacingY; // set the Y axis grid spacing
            this.GridSpacingX = _GridSpacingX;   // And the X axis grid spacing
        }

        /// <summary>
        /// Hides the delta X and delta Y cursors and then data cursor 0.
        /// </summary>
        public void HideDataCursors()
        {
            ShowHideDeltaX(false);
            ShowHideDeltaY(false);
            Chart.DataCursors[0].Visible = false;
        }

        /// <summary>
        /// Maps a list index from 0 to 13 onto fixed scales from 2 to 50 seconds per unit; index 4
        /// gives 10, and so a span of 110. A negative index fits the data through
        /// SetChartTimeScale(-1.0), and an index above 13 is held at 50.
        /// </summary>
        public void SetChartTimeScale( int nSelected )
        {
            switch (nSelected)
            {
                case 0:
                    SetChartTimeScale( 2.0 );
                    break;
                case 1:
                    SetChartTimeScale(2.5);
                    break;
                case 2:
                    SetChartTimeScale(5.0);
                    break;
                case 3:
                    SetChartTimeScale(7.5);
                    break;
                case 4:
                    SetChartTimeScale(10.0);
                    break;
                case 5:
                    SetChartTimeScale(12.5);
                    break;
                case 6:
                    SetChartTimeScale(15.0);
                    break;
                case 7:
                    SetChartTimeScale(20.0);
                    break;
                case 8:
                    SetChartTimeScale(25.0);
                    break;
                case 9:
                    SetChartTimeScale(30.0);
                    break;
                case 10:
                    SetChartTimeScale(35.0);
                    break;
                case 11:
                    SetChartTimeScale(40.0);
                    break;
                case 12:
                    SetChartTimeScale(45.0);
                    break;
                case 13:
                    SetChartTimeScale(50.0);
                    break;
                default:
                    // Only indexes outside 0 to 13 reach this branch, so exactly one of the two
                    // checks applies.
                    if (nSelected < 0)
                        SetChartTimeScale(-1.0);
                    if (nSelected > 13)
                        SetChartTimeScale(50.0);
                    break;
            }
        }

        public double GetChartTimeScale()
        {
            // After a fit to data this is the last sample's X divided by 11, which need not be one
            // of the listed scales.
            return (Chart.XAxes[0].Span / 11); // Magic 11 because that's the number of time scale units in the annotation...
        }

        /// <summary>
        /// Turns the current scale back into a list index for SetChartTimeScale(int), picking the
        /// smallest listed scale at or above it: 6 rounds up to 7.5 and gives 3, and anything up to
        /// 2, zero included, gives 0. A scale above 50 gives -1, which SetChartTimeScale(int)
        /// treats as fit to data.
        /// </summary>
        public int GetChartTimeScaleInt()
        {
            double CurrentScale = this.GetChartTimeScale();
            if (CurrentScale <= 2)
                return (0);
            if (CurrentScale <= 2.5)
                return (1);
            if (CurrentScale <= 5)
                return (2);
            if (CurrentScale <= 7.5)
                return (3);
            if (CurrentScale <= 10)
                return (4);
            if (CurrentScale <= 12.5)
                return (5);
            if (CurrentScale <= 15)
                return (6);
            if (CurrentScale <= 20)
                return (7);
            if (CurrentScale <= 25)
                return (8);
            if (CurrentScale <= 30)
                return (9);
            if (CurrentScale <= 35)
                return (10);
            if (CurrentScale <= 40)
                return (11);
            if (CurrentScale <= 45)
                return (12);
            if (CurrentScale <= 50)
                return (13);
            return (-1); // Bad!     
        }

        public void StartScrolling()
        {
            // The minimum is set to -10e3, that is -10000, before tracking is turned on.
            Chart.XAxes[0].Min = -10e3;
            Chart.XAxes[0].Tracking.Enabled = true;
        }

        public void StopScrolling()
        {
            // Only tracking is turned off; the axis stays where scrolling left it.
            Chart.XAxes[0].Tracking.Enabled = false;
        }


        /// <summary>
        /// True only while tracking is on and the X minimum has moved since the last read. A read
        /// that sees movement stores the new minimum in LastXMin, so two reads with no change
        /// between them give true and then false; reading the property changes state.
        /// </summary>
        public bool IsChartScrolling
        {
            get
            {
                if (Chart.XAxes[0].Tracking.Enabled == false)
                    return (false);
                // Check the axis minimum against the last call and see if it hasn't moved...
                if (Chart.XAxes[0].Min == LastXMin)
                    return (false);
                else
                    LastXMin = Chart.XAxes[0].Min;
                return (true);
            }
        }

        /// <summary>
        /// Returns the trimmed text of the first exact-type text annotation whose name matches
        /// AnnoName, both trimmed and compared ignoring case, or the empty string when none does.
        /// </summary>
        public string GetAnnotationText( string AnnoName )
        {
            int Count = Chart.Annotations.Count;
            for (int i = 0; i < Count; i++)
            {
                if (Chart.Annotations[i].GetType() == typeof(Iocomp.Classes.PlotAnnotationText))
                {
                    Iocomp.Classes.PlotAnnotationText TextAnno = Chart.Annotations[i] as Iocomp.Classes.PlotAnnotationText;
                    if (TextAnno.Name.ToUpper().Trim() != AnnoName.ToUpper().Trim() )
                        continue;
                    return (TextAnno.Text.Trim());
                }
            }
            return ("");
        }
    }
}
