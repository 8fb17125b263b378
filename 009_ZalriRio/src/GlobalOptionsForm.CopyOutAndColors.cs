/*
 * Copies the state of the options form into the shared Settings object and lets the user pick
 * colors and test speech output. CopyOutFromFormVariablesToSettings first calls
 * WriteSpeechConfigurationValues, then reads checkboxes, radio groups, numeric up-downs, text
 * boxes, combo boxes and button back colors, writing each into a Settings member. Color buttons
 * keep their chosen color in BackColor, so the button is both the on-screen swatch and the value
 * later saved. The click handlers for those buttons route through ChangeColor, which updates the
 * swatch and redraws the screen and print previews. btnSpeak_Click builds a temporary synthesizer
 * to speak the test text with the selected voice and speed.
 */
using System;
using System.Collections.Generic;

namespace ZalriRio
{
    public partial class GlobalOptionsForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Copies every option on the form into Settings. Nothing is checked or rolled back, so an
        /// exception partway through leaves the earlier settings updated and the later ones
        /// unchanged. Each measurement combo box must have a selected item before this runs.
        /// </summary>
        public void CopyOutFromFormVariablesToSettings()
        {
            // Speech settings are written before anything else, so if that call throws, no other
            // option on the form is copied.
            WriteSpeechConfigurationValues();

            // A disabled checkbox stores false even when it is still checked, so only an enabled
            // and checked box turns diagnostic mode on.
            if (cbDevDiagnosticMode1.Enabled)
            {
                Settings.CrDevDiagnosticMode1 = cbDevDiagnosticMode1.Checked;
            }
            else
            {
                Settings.CrDevDiagnosticMode1 = false;
            }

            // The frame rate comes from a helper that reads the chart update rate controls, not
            // from a single control read here.
            Settings.CrUpdateFrameRate = GetChartUpdateRateControls();

            // NumericUpDown.Value is a decimal, so it is cast to the double the setting holds.
            Settings.CrPGaugeMMSNoiseRejection = (double)nudPiezoNoiseRejection.Value;

            //General
            Settings.CvMetric = cbMetric.Checked;
            // These general flags copy each checkbox state straight across, with no dependency
            // between them.
            Settings.CvHideMeasurementUnits = cbHideMeasurementUnits.Checked;
            Settings.CvHideTimeSpan = cbHideTimeSpan.Checked;
            Settings.CvMeasureEDAAfterOnset = cbMeasureEDAAfterOnset.Checked;
            Settings.CrCollectPupil = cbCollectPupil.Checked;
            Settings.CrShowPupil = cbShowPupil.Checked;

            
            // Bottom (0) is set first so the value stays 0 if none of the three radio buttons
            // below is checked.
            Settings.CrInitialTextPosition = 0;  // bottom
            // This reads the cvShowBlink control; CrShowBlink further down reads a different
            // control, cbShowBlink.
            Settings.CvShowBlink = cvShowBlink.Checked;
            
            // The else-if chain gives the first checked button priority in the order bottom,
            // center, top; with center checked the stored value is 1, with top it is 2.
            if (rbITPBottom.Checked)
                Settings.CrInitialTextPosition = 0;
            else if (rbITPCenter.Checked)
                Settings.CrInitialTextPosition = 1;
            else if (rbITPtop.Checked)
                Settings.CrInitialTextPosition = 2;

            // Same pattern as the text position: 0 stays if nothing is checked, otherwise bottom,
            // middle and top map to 0, 1 and 2.
            Settings.CvoQuestionLabelPosition = 0;  // bottom
            if (rbQLabelBottom.Checked)
                Settings.CvoQuestionLabelPosition = 0;
            else if (rbQLabelMiddle.Checked)
                Settings.CvoQuestionLabelPosition = 1;
            else if (rbQLabelTop.Checked)
                Settings.CvoQuestionLabelPosition = 2;


            // Each non-blank line is trimmed and followed by a pipe, and blank or whitespace-only
            // lines are dropped. Lines "  A ", "" and "B" give "A|B|"; an empty box gives an empty
            // string.
            string sValue = "";
            foreach (string sLine in rtbCustomAnnotations.Lines)
            {
                if (sLine.Trim().Length > 0)
                {
                    sValue = sValue + sLine.Trim() + "|";
                }
            }
            // Calling ToString on a string returns that same string, so the stored text is exactly
            // the joined value built above.
            Settings.CrCustomAnnotations = sValue.ToString();

            Settings.CrEnableSimulationMode = cbEnableSimulationMode.Checked;

            // The selected index is stored, not the item text, so the saved value depends on the
            // item order in the combo box; with nothing selected it is -1.
            Settings.CrParagonSampleRate = cbParagonSampleRate.SelectedIndex;

            Settings.CrClearQTypeOnSBRelease = cbClearQTypeMarking.Checked;

            Settings.CrAudioMeterOnVideo = cbShowAudioMeter.Checked;

            Settings.CrShowQTypesOnVideo = cbShowQTypesOnVideo.Checked;


            // The column list reuses sValue, so it must be reset here. "date" is added with no
            // separator and every later name with a leading pipe.
            sValue = "";
            if (cbDisplayDate.Checked)
            {
                sValue = sValue +  "date";
            }

            // With date, session and video checked the result is "date|session|video"; with date
            // unchecked and examinee checked the string begins with a pipe, as in "|examinee".
            // With nothing checked it stays empty.
            if (cbDisplayExaminee.Checked)
            {
                sValue = sValue +  "|examinee";
            }

            if (cbDisplayExaminer.Checked)
            {
                sValue = sValue +  "|examiner";
            }
            
            if (cbDisplaySession.Checked)
            {
                sValue = sValue +  "|session";
            }

            if (cbDisplayVideo.Checked)
            {
                sValue = sValue +  "|video";
            }

            if (cbDisplayCharts.Checked)
            {
                sValue = sValue +  "|nCharts";
            }

            if (cbDisplayExams.Checked)
            {
                sValue = sValue +  "|nExams";
            }

            if (cbDisplayConfirmation.Checked)
            {
                sValue = sValue +  "|confirmation";
            }

            if (cbDisplayComments.Checked)
            {
                sValue = sValue +  "|comments";
            }

            // The names in this list are fixed tokens written here, not the checkbox captions, so
            // anything that reads the list must use the same spellings.
            Settings.FeShowColumnsList = sValue;

            Settings.FeShowSecurityPopups = cbShowSecurityPopups.Checked;

            Settings.FeShowDiagsOnStartup = cbShowDiagsOnStartup.Checked;

            Settings.FeEnableSessionEncryption  = cbEncryptChartFiles.Checked;

            Settings.FeHideExaminees = cbHideExaminees.Checked;

            Settings.FeAdvancedView = cbAdvancedView.Checked;

            Settings.FeEnableLegacyEditor = cbUseLegacyQuestionEditor.Checked;

            Settings.FeForceWordPadForReports = cbUseWordpadForReports.Checked;

            Settings.CrRightMarginGap = cbRightMarginGap.Checked;

            Settings.CrNoSpacebarNONE = cbNoSpacebarNONE.Checked;

            // colors/textIndicators for VR1Ratios and rE1rE2 Factors
            Settings.cvVRIndicators                = cbEnableVRIndicators.Checked;
            // Threshold values are cast from decimal to double. The indicator texts are trimmed,
            // while the function key texts and channel labels further down are stored untrimmed.
            Settings.cvRE1RE2Indicators            = cbEnableRE1RE2Indicators.Checked;
            Settings.cvRE12Threshold1              = (double)nudRE1and2Threshold1.Value;
            Settings.cvRE12Threshold2              = (double)nudRE1and2Threshold2.Value;
            Settings.cvRE12RQIndicator1            = tbRE1and2RQIndicator1.Text.Trim();
            Settings.cvRE12CQIndicator1            = tbRE1and2CQIndicator1.Text.Trim();
            Settings.cvRE12RQIndicator2            = tbRE1and2RQIndicator2.Text.Trim();
            Settings.cvRE12CQIndicator2            = tbRE1and2CQIndicator2.Text.Trim();
            Settings.cvRE12RQIndicator3            = tbRE1and2RQIndicator3.Text.Trim();
            Settings.cvRE12CQIndicator3            = tbRE1and2CQIndicator3.Text.Trim();
            Settings.cvVRThreshold1                = (double)nudVRThreshold1.Value;
            Settings.cvVRThreshold2                = (double)nudVRThreshold2.Value;
            Settings.cvVRRQIndicator1              = tbVRRQIndicator1.Text.Trim();
            Settings.cvVRCQIndicator1              = tbVRCQIndicator1.Text.Trim();
            Settings.cvVRRQIndicator2              = tbVRRQIndicator2.Text.Trim();
            Settings.cvVRCQIndicator2              = tbVRCQIndicator2.Text.Trim();
            Settings.cvVRRQIndicator3              = tbVRRQIndicator3.Text.Trim();
            Settings.cvVRCQIndicator3              = tbVRCQIndicator3.Text.Trim();

            // Collection flags for each channel are copied one-to-one from their checkboxes. They
            // are stored separately from the show flags below, so a channel can be collected
            // without being shown.
            Settings.CrCollectEDA = cbCollectEDA.Checked;
            Settings.CrCollectRaw = cbCollectRaw.Checked;
            Settings.CrCollectBP = cbCollectBP.Checked;
            Settings.CrCollectResp1 = cbCollectResp1.Checked;
            Settings.CrCollectResp2 = cbCollectResp2.Checked;
            Settings.CrCollectEarRaw = cbCollectEarRaw.Checked;
            Settings.CrCollectPGauge = cbCollectPGauge.Checked;
            Settings.CrCollectCM = cbCollectCM.Checked;
            Settings.CrCollectTemp = cbCollectTemp.Checked;
            Settings.CrCollectMMS1 = cbCollectMMS1.Checked;
            Settings.CrCollectMMS2 = cbCollectMMS2.Checked;
            Settings.CrCollectMMS3 = cbCollectMMS3.Checked;
            Settings.CrCollectMMS4 = cbCollectMMS4.Checked;
            Settings.CrCollectMMS5 = cbCollectMMS5.Checked;
            Settings.CrCollectMMSCombined = cbCollectMMSCombined.Checked;
            Settings.CrCollectAux1 = cbCollectAux1.Checked;
            Settings.CrCollectAux2 = cbCollectAux2.Checked;
            Settings.CrCollectO2 = cbCollectO2.Checked;

            // Meter flags are stored separately from the channel collection flags, so a meter
            // reading can be on while its channel is off, and the reverse.
            Settings.CrCollectMeterKOhms = cbMeterKOhms.Checked;
            Settings.CrCollectMeterBP = cbMeterBP.Checked;
            Settings.CrCollectMeterBPM = cbMeterBPM.Checked;
            Settings.CrCollectMeterTemperature = cbMeterTemperature.Checked;
            Settings.CrCollectMeterO2 = cbMeterO2.Checked;

            Settings.CrCollectGaze = cbCollectGazeXY.Checked;

            Settings.CrRunDiagnosticsOnStartup = cbRunDiagsOnChartRecStartup.Checked;

            Settings.CvRunDiagnosticsOnStartup = cbRunDiagsWhenChartviewerStarts.Checked;

            Settings.CvMeasureRESPQAnswer = cbMeasureRESPQAnswer.Checked;

            // These show flags read the cbShow controls. The Cv show flags in the chart review
            // section read separate cv controls and are stored in different settings.
            Settings.CrShowEDA = cbShowEDA.Checked;
            Settings.CrShowRaw = cbShowRaw.Checked;
            Settings.CrShowBP = cbShowBP.Checked;
            Settings.CrShowResp1 = cbShowResp1.Checked;
            Settings.CrShowResp2 = cbShowResp2.Checked;
            Settings.CrShowEarRaw = cbShowEarRaw.Checked;
            Settings.CrShowPGauge = cbShowPGauge.Checked;
            Settings.CrShowCM = cbShowCM.Checked;
            Settings.CrShowTemp = cbShowTemp.Checked;
            Settings.CrShowMMS1 = cbShowMMS1.Checked;
            Settings.CrShowMMS2 = cbShowMMS2.Checked;
            Settings.CrShowMMS3 = cbShowMMS3.Checked;
            Settings.CrShowMMS4 = cbShowMMS4.Checked;
            Settings.CrShowMMS5 = cbShowMMS5.Checked;
            Settings.CrShowMMSCombined = cbShowMMSCombined.Checked;
            Settings.CrShowAux1 = cbShowAux1.Checked;
            Settings.CrShowAux2 = cbShowAux2.Checked;
            Settings.CrShowO2 = cbShowO2.Checked;
            Settings.CrCollectBlink = cbCollectBlink.Checked;
            Settings.CrShowBlink = cbShowBlink.Checked;

            // Function key texts are copied exactly as typed, including leading and trailing
            // spaces.
            Settings.CrF1Text = tbF1Text.Text;
            Settings.CrF2Text = tbF2Text.Text;
            Settings.CrF3Text = tbF3Text.Text;
            Settings.CrF4Text = tbF4Text.Text;
            Settings.CrF5Text = tbF5Text.Text;
            Settings.CrF6Text = tbF6Text.Text;
            Settings.CrF7Text = tbF7Text.Text;
            Settings.CrF8Text = tbF8Text.Text;
            Settings.CrF9Text = tbF9Text.Text;
            Settings.CrF10Text = tbF10Text.Text;
            Settings.CrF11Text = tbF11Text.Text;
            Settings.CrF12Text = tbF12Text.Text;

            // Channel labels are also stored untrimmed. The pressure gauge label reads tbPGLabel.
            Settings.CrMMS1Label = tbMMS1Label.Text;
            Settings.CrMMS2Label = tbMMS2Label.Text;
            Settings.CrMMS3Label = tbMMS3Label.Text;
            Settings.CrMMS4Label = tbMMS4Label.Text;
            Settings.CrMMS5Label = tbMMS5Label.Text;
            Settings.CrPGaugeLabel = tbPGLabel.Text;
            

            //From Chart Generation tab
            Dictionary<string, int> qTypeIconSelections = new Dictionary<string, int>();
            // Keys run from "Type0" to "Type11" plus "TypeDefault", 13 entries in all. Each value
            // is the selected index of its icon combo box, or -1 if nothing is selected.
            qTypeIconSelections["Type0"] = cbQTIcon0.SelectedIndex;
            qTypeIconSelections["Type1"] = cbQTIcon1.SelectedIndex;
            qTypeIconSelections["Type2"] = cbQTIcon2.SelectedIndex;
            qTypeIconSelections["Type3"] = cbQTIcon3.SelectedIndex;
            qTypeIconSelections["Type4"] = cbQTIcon4.SelectedIndex;
            qTypeIconSelections["Type5"] = cbQTIcon5.SelectedIndex;
            qTypeIconSelections["Type6"] = cbQTIcon6.SelectedIndex;
            qTypeIconSelections["Type7"] = cbQTIcon7.SelectedIndex;
            qTypeIconSelections["Type8"] = cbQTIcon8.SelectedIndex;
            qTypeIconSelections["Type9"] = cbQTIcon9.SelectedIndex;
            qTypeIconSelections["Type10"] = cbQTIcon10.SelectedIndex;
            qTypeIconSelections["Type11"] = cbQTIcon11.SelectedIndex;
            qTypeIconSelections["TypeDefault"] = cbQTIconDefault.SelectedIndex;

            // Settings receives a dictionary built fresh on each call, not an update of the
            // earlier one.
            Settings.CgoQTypeIconSelections = qTypeIconSelections;

            Dictionary<string, System.Drawing.Color> qTypeColorSelections = new Dictionary<string, System.Drawing.Color>();
            // Each color is the back color of its swatch button, as last set by ChangeColor or by
            // whatever code filled the form. The keys match the icon dictionary above.
            qTypeColorSelections["Type0"] = btnCBType0.BackColor;
            qTypeColorSelections["Type1"] = btnCBType1.BackColor;
            qTypeColorSelections["Type2"] = btnCBType2.BackColor;
            qTypeColorSelections["Type3"] = btnCBType3.BackColor;
            qTypeColorSelections["Type4"] = btnCBType4.BackColor;
            qTypeColorSelections["Type5"] = btnCBType5.BackColor;
            qTypeColorSelections["Type6"] = btnCBType6.BackColor;
            qTypeColorSelections["Type7"] = btnCBType7.BackColor;
            qTypeColorSelections["Type8"] = btnCBType8.BackColor;
            qTypeColorSelections["Type9"] = btnCBType9.BackColor;
            qTypeColorSelections["Type10"] = btnCBType10.BackColor;
            qTypeColorSelections["Type11"] = btnCBType11.BackColor;
            qTypeColorSelections["TypeDefault"] = btnCBDefault.BackColor;

            Settings.CgoQTypeColorSelections = qTypeColorSelections;

            Dictionary<string, int> qTypeNameSelections = new Dictionary<string, int>();
            // Only types 2 to 6 and 9 to 11 get a name entry. There are no keys for Type0, Type1,
            // Type7, Type8 or TypeDefault, so code that looks those up must allow for a missing
            // key.
            qTypeNameSelections["Type2"] = cbQType2Name.SelectedIndex;
            qTypeNameSelections["Type3"] = cbQType3Name.SelectedIndex;
            qTypeNameSelections["Type4"] = cbQType4Name.SelectedIndex;
            qTypeNameSelections["Type5"] = cbQType5Name.SelectedIndex;
            qTypeNameSelections["Type6"] = cbQType6Name.SelectedIndex;
            qTypeNameSelections["Type9"] = cbQType9Name.SelectedIndex;
            qTypeNameSelections["Type10"] = cbQType10Name.SelectedIndex;
            qTypeNameSelections["Type11"] = cbQType11Name.SelectedIndex;

            Settings.CgoQTypeNameSelections = qTypeNameSelections;

            Settings.CrDisableAutoCenterOnSensitivityAdjust = cbDisAutoCenterTrace.Checked;

            Settings.CrEnableAutoCenterOnPenControlDrag = cbEnAutoCenterTraceOnDrag.Checked;

            Settings.CrCheckForCameraOnStartup = cbCheckForCameraOnStartup.Checked;

            Settings.CrStartVideoRecordInPreviewMode = cbStartVRecInPreview.Checked;

            // Casting a decimal to int truncates toward zero, so a value of 2.7 would be stored as
            // 2.
            Settings.CrSecToRecordAfterEndOfChart = (int)nudSecToRecAfterEndOfChart.Value;

            Settings.CrShowLastChartAfterEndChart = cbShowLastChartAfterEndChart.Checked;

            Settings.CrQuestionLengthTimerValue = (int)nudQuestionLengthTime.Value;

            Settings.CrEnforceQuestionLengthTimer = cbEnforceQuestionLengthTimer.Checked;

            Settings.CrUsePlusMinusForYesNo = cbUsePlusMinusForYesNo.Checked;

            Settings.CrAutoCenterBeforeEachQuestion = cbAutoCenterBeforeEachQuestion.Checked;

            Settings.CrNoCenteringArrows = cbNoCenteringArrows.Checked;

            // The "X and XX" and "ALL" flags for each measurement are stored independently;
            // nothing here stops both being set at once.
            Settings.CrMarkKOhmsOnXAndXXQuestions = cbMarkKOhmsOnXAndXX.Checked;

            Settings.CrMarkKOhmsOnALLQuestions = cbMarkKOhmsOnALL.Checked;

            Settings.CrMarkBPOnXAndXXQuestions = cbMarkBPOnXAndXX.Checked;

            Settings.CrMarkBPOnALLQuestions = cbMarkBPOnALL.Checked;

            Settings.CrMarkTempOnXAndXXQuestions = cbMarkTempOnXAndXX.Checked;

            Settings.CrMarkTempOnALLQuestions = cbMarkTempOnALL.Checked;

            Settings.CrMarkBPMOnXAndXXQuestions = cbMarkBPMOnXAndXX.Checked;

            Settings.CrMarkBPMOnALLQuestions = cbMarkBPMOnALL.Checked;

            Settings.CrMarkspO2OnXAndXXQuestions = cbMarkspO2OnXAndXX.Checked;

            Settings.CrMarkspO2OnALLQuestions = cbMarkspO2OnALL.Checked;
            
            Settings.CrStartTimerOnSBRelease = cbStartTimerOnSBRelease.Checked;

            Settings.CrBPCuffPressureCheckPopup = cbEnableBPCuffPressurePopup.Checked;

            // The allowed blood pressure change is also cast from decimal, so any fraction is
            // dropped.
            Settings.CrMaxBPChangeAllowed = (int)nudBPChangeAllowed.Value;


            // Chart review

            Settings.CvShowEDA = cvShowAutoEDA.Checked;
            // Chart review show flags come from the cv controls. CvShowEDA, on the line above,
            // reads cvShowAutoEDA, and CvShowRaw reads cvShowRawEDA.
            Settings.CvShowRaw = cvShowRawEDA.Checked;
            Settings.CvShowBP = cvShowBP.Checked;
            Settings.CvShowResp1 = cvShowResp1.Checked;
            Settings.CvShowResp2 = cvShowResp2.Checked;
            Settings.CvShowEarRaw = cvShowEarRaw.Checked;
            Settings.CvShowPGauge = cvShowPGauge.Checked;
            Settings.CvShowCM = cvShowCM.Checked;
            Settings.CvShowTemp = cvShowTemp.Checked;
            Settings.CvShowMMS1 = cvShowMMS1.Checked;
            Settings.CvShowMMS2 = cvShowMMS2.Checked;
            Settings.CvShowMMS3 = cvShowMMS3.Checked;
            Settings.CvShowMMS4 = cvShowMMS4.Checked;
            Settings.CvShowMMS5 = cvShowMMS5.Checked;
            Settings.CvShowMMSCombined = cvShowMMSCombined.Checked;
            Settings.CvShowAux1 = cvShowAux1.Checked;
            Settings.CvShowAux2 = cvShowAux2.Checked;
            Settings.CvShowO2 = cvShowO2.Checked;
            Settings.CvShowHRV = cvShowHRV.Checked;
            Settings.CvShowVMR = cvShowVMR.Checked;
            Settings.CvShowRE1 = cvShowRE1.Checked;
            Settings.CvShowRE2 = cvShowRE2.Checked;
            // The calculate flags are separate from the matching show flags, so HRV, VMR, RE1 and
            // RE2 can each be calculated without being shown.
            Settings.CvCalculateHRV = cbCalculateHRV.Checked;
            Settings.CvCalculateVMR = cbCalculateVMR.Checked;
            Settings.CvCalculateRE1 = cbCalculateRE1.Checked;
            Settings.CvCalculateRE2 = cbCalculateRE2.Checked;
            Settings.CvShowPupil = cvShowPupil.Checked;

            // display measurements
            Settings.CvEDAMeasurement = cbEDAMeasurement.SelectedItem.ToString();
            // The stored value is the item's display text from ToString, so renaming an item in
            // one of these combo boxes changes the string saved for it.
            Settings.CvEDARawMeasurement = cbEDARawMeasurement.SelectedItem.ToString();
            Settings.CvBPMeasurement = cbBPMeasurement.SelectedItem.ToString();
            Settings.CvResp1Measurement = cbResp1Measurement.SelectedItem.ToString();
            Settings.CvResp2Measurement = cbResp2Measurement.SelectedItem.ToString();
            Settings.CvEarRawMeasurement = cbEarRawMeasurement.SelectedItem.ToString();
            Settings.CvPGaugeMeasurement = cbPGaugeMeasurement.SelectedItem.ToString();
            Settings.CvTemperatureMeasurement = cbTemperatureMeasurement.SelectedItem.ToString();
            Settings.CvCMMeasurement = cbCMMeasurement.SelectedItem.ToString();
            Settings.CvPupilMeasurement = cbPupilMeasurement.SelectedItem.ToString();
            Settings.CvMMS1Measurement = cbMMS1Measurement.SelectedItem.ToString();
            Settings.CvMMS2Measurement = cbMMS2Measurement.SelectedItem.ToString();
            Settings.CvMMS3Measurement = cbMMS3Measurement.SelectedItem.ToString();
            Settings.CvMMS4Measurement = cbMMS4Measurement.SelectedItem.ToString();
            Settings.CvMMS5Measurement = cbMMS5Measurement.SelectedItem.ToString();
            Settings.CvMMSCombinedMeasurement = cbMMSCombinedMeasurement.SelectedItem.ToString();
            Settings.CvAux1Measurement = cbAux1Measurement.SelectedItem.ToString();
            Settings.CvAux2Measurement = cbAux2Measurement.SelectedItem.ToString();
            Settings.CvOxygenMeasurement = cbOxygenMeasurement.SelectedItem.ToString();

            // Each interval is truncated from decimal to int. The EDA interval reads
            // nudEDAInterval, the temperature interval reads nudTempInterval, and the combined
            // interval reads nudMMSCombInterval.
            Settings.CvEDAInterval = (int)nudEDAInterval.Value;
            Settings.CvEDARawInterval = (int)nudEDARawInterval.Value;
            Settings.CvBPInterval = (int)nudBPInterval.Value;
            Settings.CvResp1Interval = (int)nudResp1Interval.Value;
            Settings.CvResp2Interval = (int)nudResp2Interval.Value;
            Settings.CvEarRawInterval = (int)nudEarRawInterval.Value;
            Settings.CvPGaugeInterval = (int)nudPGaugeInterval.Value;
            Settings.CvTemperatureInterval = (int)nudTempInterval.Value;
            Settings.CvCMInterval = (int)nudCMInterval.Value;
            Settings.CvPupilInterval = (int)nudPupilInterval.Value;
            Settings.CvMMS1Interval = (int)nudMMS1Interval.Value;
            Settings.CvMMS2Interval = (int)nudMMS2Interval.Value;
            Settings.CvMMS3Interval = (int)nudMMS3Interval.Value;
            Settings.CvMMS4Interval = (int)nudMMS4Interval.Value;
            Settings.CvMMS5Interval = (int)nudMMS5Interval.Value;
            Settings.CvMMSCombinedInterval = (int)nudMMSCombInterval.Value;
            Settings.CvAux1Interval = (int)nudAux1Interval.Value;
            Settings.CvAux2Interval = (int)nudAux2Interval.Value;
            Settings.CvOxygenInterval = (int)nudO2Interval.Value;

            // Fixed flags cover the same 19 channels as the measurement and interval lists, one
            // per checkbox.
            Settings.CvEDAFixed = cbEDAFixed.Checked;
            Settings.CvEDARawFixed = cbEDARawFixed.Checked;
            Settings.CvBPFixed = cbBPFixed.Checked;
            Settings.CvResp1Fixed = cbResp1Fixed.Checked;
            Settings.CvResp2Fixed = cbResp2Fixed.Checked;
            Settings.CvEarRawFixed = cbEarRawFixed.Checked;
            Settings.CvPGaugeFixed = cbPGaugeFixed.Checked;
            Settings.CvTemperatureFixed = cbTemperatureFixed.Checked;
            Settings.CvCMFixed = cbCMFixed.Checked;
            Settings.CvPupilFixed = cbPupilFixed.Checked;
            Settings.CvMMS1Fixed = cbMMS1Fixed.Checked;
            Settings.CvMMS2Fixed = cbMMS2Fixed.Checked;
            Settings.CvMMS3Fixed = cbMMS3Fixed.Checked;
            Settings.CvMMS4Fixed = cbMMS4Fixed.Checked;
            Settings.CvMMS5Fixed = cbMMS5Fixed.Checked;
            Settings.CvMMSCombinedFixed = cbMMSCombinedFixed.Checked;
            Settings.CvAux1Fixed = cbAux1Fixed.Checked;
            Settings.CvAux2Fixed = cbAux2Fixed.Checked;
            Settings.CvOxygenFixed = cbOxygenFixed.Checked;

            // Submit-score flags cover those 19 channels plus HRV, VMR, RE1 and RE2, which have no
            // measurement, interval or fixed setting here.
            Settings.CvEDASubmitScore = cbSubmitScoreEDA.Checked;
            Settings.CvEDARawSubmitScore = cbSubmitScoreEDARaw.Checked;
            Settings.CvBPSubmitScore = cbSubmitScoreBP.Checked;
            Settings.CvResp1SubmitScore = cbSubmitScoreResp1.Checked;
            Settings.CvResp2SubmitScore = cbSubmitScoreResp2.Checked;
            Settings.CvEarRawSubmitScore = cbSubmitScoreEarRaw.Checked;
            Settings.CvPGaugeSubmitScore = cbSubmitScorePGauge.Checked;
            Settings.CvTemperatureSubmitScore = cbSubmitScoreTemp.Checked;
            Settings.CvCMSubmitScore = cbSubmitScoreCM.Checked;
            Settings.CvPupilSubmitScore = cbSubmitScorePupil.Checked;
            Settings.CvAux1SubmitScore = cbSubmitScoreAux1.Checked;
            Settings.CvAux2SubmitScore = cbSubmitScoreAux2.Checked;
            Settings.CvO2SubmitScore = cbSubmitScoreO2.Checked;
            Settings.CvMMS1SubmitScore = cbSubmitScoreMMS1.Checked;
            Settings.CvMMS2SubmitScore = cbSubmitScoreMMS2.Checked;
            Settings.CvMMS3SubmitScore = cbSubmitScoreMMS3.Checked;
            Settings.CvMMS4SubmitScore = cbSubmitScoreMMS4.Checked;
            Settings.CvMMS5SubmitScore = cbSubmitScoreMMS5.Checked;
            Settings.CvMMSCombinedSubmitScore = cbSubmitScoreMMSCombined.Checked;
            Settings.CvHRVSubmitScore = cbSubmitScoreHRV.Checked;
            Settings.CvVMRSubmitScore = cbSubmitScoreVMR.Checked;
            Settings.CvRE1SubmitScore = cbSubmitScoreRE1.Checked;
            Settings.CvRE2SubmitScore = cbSubmitScoreRE2.Checked;


            // From Options tab
            Settings.CvoChartBackgroundColor = btnChartBackgroundColor.BackColor;
            // Screen chart colors are read from the swatch buttons that the click handlers below
            // update through ChangeColor.
            Settings.CvoXAxisLabelColor = btnXAxisLabelColor.BackColor;
            Settings.CvoXAxisGridColor = btnXAxisGridColor.BackColor;
            Settings.CvoYAxisGridColor = btnYAxisGridColor.BackColor;
            Settings.CvoExamDetailsColor = btnExamDetailsColor.BackColor;
            Settings.CvoChartMarkerBackgroundColor = btnChartMarkerBackgroundColor.BackColor;
            Settings.CvoQuestionMarkerTextColor = btnQuestionMarkerTextColor.BackColor;
            Settings.CvoAnnotationTextColor = btnAnnotationTextColor.BackColor;
            Settings.CvoYESNOResponseLineColor = btnYESNOResponseLineColor.BackColor;
            Settings.CvoUserEventMarkerLineColor = btnUserEventMarkerLineColor.BackColor;
            Settings.CvoPlaybackDataCursorColor = btnPlaybackDataCursorColor.BackColor;
            Settings.CvoAnalysisDataCursorColor = btnAnalysisDataCursorColor.BackColor;

            // -1.0 remains if no spacing button is checked. The plain ifs mean that if several
            // were checked, the last one tested wins; Quarter gives 0.25, Half 0.5 and Inch 1.0.
            Settings.CvoXGridSpacing = -1.0;
            if (rbXAxisQuarter.Checked) Settings.CvoXGridSpacing = 0.25;
            if (rbXAxisHalf.Checked) Settings.CvoXGridSpacing = 0.5;
            if (rbXAxisInch.Checked) Settings.CvoXGridSpacing = 1.0;

            Settings.CvoYGridSpacing = -1.0;
            if (rbYAxisQuarter.Checked) Settings.CvoYGridSpacing = 0.25;
            if (rbYAxisHalf.Checked) Settings.CvoYGridSpacing = 0.5;
            if (rbYAxisInch.Checked) Settings.CvoYGridSpacing = 1.0;

            // Medium (1) is the fallback when no font size is checked; small, medium and large map
            // to 0, 1 and 2.
            Settings.CvoChartFontSize = 1;
            if (rbSmallFont.Checked) Settings.CvoChartFontSize = 0;
            if (rbMediumFont.Checked) Settings.CvoChartFontSize = 1;
            if (rbLargeFont.Checked) Settings.CvoChartFontSize = 2;

            // The trackbar value is an int taken as-is, within whatever range the trackbar allows.
            Settings.CvoQuestionMarkerIntensity = tbIntensity.Value;

            Settings.CvoSolidGridLines = cbUseSolidGridLines.Checked;

            Settings.CvoMovementArrowColor = btnMovementArrowColor.BackColor;
			// From here the print (Cpo) settings read the btnp and rbp controls, in the same
			// pattern as the screen settings. No font size is written for print.
			Settings.CpoMovementArrowColor = btnpMovementArrowColor.BackColor;
            Settings.CpoChartBackgroundColor = btnpChartBackgroundColor.BackColor;
            Settings.CpoXAxisLabelColor = btnpXAxisLabelColor.BackColor;
            Settings.CpoXAxisGridColor = btnpXAxisGridColor.BackColor;
            Settings.CpoYAxisGridColor = btnpYAxisGridColor.BackColor;
            Settings.CpoExamDetailsColor = btnpExamDetailsColor.BackColor;
            Settings.CpoChartMarkerBackgroundColor = btnpChartMarkerBackgroundColor.BackColor;
            Settings.CpoQuestionMarkerTextColor = btnpQuestionMarkerTextColor.BackColor;
            Settings.CpoAnnotationTextColor = btnpAnnotationTextColor.BackColor;
            Settings.CpoYESNOResponseLineColor = btnpYESNOResponseLineColor.BackColor;
            Settings.CpoUserEventMarkerLineColor = btnpUserEventMarkerLineColor.BackColor;
            Settings.CpoPlaybackDataCursorColor = btnpPlaybackDataCursorColor.BackColor;
            Settings.CpoAnalysisDataCursorColor = btnpAnalysisDataCursorColor.BackColor;

            // Same fallback as the screen grid: -1.0 unless a print spacing button is checked.
            Settings.CpoXGridSpacing = -1.0;
            if (rbpXAxisQuarter.Checked) Settings.CpoXGridSpacing = 0.25;
            if (rbpXAxisHalf.Checked) Settings.CpoXGridSpacing = 0.5;
            if (rbpXAxisInch.Checked) Settings.CpoXGridSpacing = 1.0;

            Settings.CpoYGridSpacing = -1.0;
            if (rbpYAxisQuarter.Checked) Settings.CpoYGridSpacing = 0.25;
            if (rbpYAxisHalf.Checked) Settings.CpoYGridSpacing = 0.5;
            if (rbpYAxisInch.Checked) Settings.CpoYGridSpacing = 1.0;

            Settings.CpoQuestionMarkerIntensity = tbpIntensity.Value;

            Settings.CpoSolidGridLines = cbpUseSolidGridLines.Checked;

            // Monochrome printing comes from the MonochromePrint member, not from a control read
            // in this method.
            Settings.CpoChartPrintMonochrome = MonochromePrint;

            Settings.CvoShowBiometrics = cbShowBiometrics.Checked;

            Settings.CvoRotateQuestionLabelsHorizontal = cbRotateQLabelsHorizontal.Checked;

            Settings.CvoSessionDetailsBeforeBeginChart = cbSessionDetailsBeforeChart.Checked;

            Settings.CvoThickLinesForYESNOResponses = cbThickYESNOLines.Checked;
            Settings.CvEDAGainMirroring = cbEDAGainMirroring.Checked;
            Settings.CvFiveSecondResponseWindowMarkers = cbFiveSecondMarker.Checked;
            // The two five-second marker options are stored as separate booleans from their radio
            // buttons, so both are false if neither is checked.
            Settings.CvFiveSecondMarkerOptionFromStimulusEnd  = rbFiveSecMarkerOptionStimEnd.Checked;
            Settings.CvFiveSecondMarkerOptionFromResponse  = rbFiveSecMarkerOptionFromResponse.Checked;



        }

        private void btnSpeak_Click(object sender, EventArgs e)
        {
            // A new synthesizer is created for each click and sends output to the default audio
            // device. Speak is synchronous, so the click handler does not return until the message
            // has been spoken.
            System.Speech.Synthesis.SpeechSynthesizer speechSynthesizer = new System.Speech.Synthesis.SpeechSynthesizer();
            speechSynthesizer.SetOutputToDefaultAudioDevice();

            string sTestMessage = rtbTestMessage.Text;
            // The combo box must have a selection: an index of -1 makes the Items lookup throw,
            // and each item must be a string for the cast to work.
            string sVoiceSelection = (string)cbVoiceSelect.Items[cbVoiceSelect.SelectedIndex];

            // Everything from the first hyphen onward is cut off and the rest is trimmed, so
            // "Voice A - en-US" becomes "Voice A". A voice whose own name contains a hyphen would
            // be cut short as well.
            if (sVoiceSelection.IndexOf('-') >= 0)
            {
                sVoiceSelection = sVoiceSelection.Substring(0, sVoiceSelection.IndexOf('-')).Trim();
            }

            // SelectVoice needs the exact name of an installed voice and throws if there is none
            // with that name.
            speechSynthesizer.SelectVoice(sVoiceSelection);
            // SpeechSynthesizer.Rate accepts only -10 to 10, so the speed trackbar's range must
            // stay within those limits.
            speechSynthesizer.Rate = tbSpeed.Value;
            speechSynthesizer.Speak(sTestMessage);

            speechSynthesizer.Dispose();
            speechSynthesizer = null;
        }

        /// <summary>
        /// Each screen color button handler passes its own button field to ChangeColor, which
        /// stores the chosen color in that button's BackColor.
        /// </summary>
        private void btnChartBackgroundColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnChartBackgroundColor);
        }

        private void btnXAxisLabelColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnXAxisLabelColor);
        }

        private void btnXAxisGridColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnXAxisGridColor);
        }

        private void btnYAxisGridColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnYAxisGridColor);
        }

        private void btnExamDetailsColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnExamDetailsColor);
        }

        private void btnChartMarkerBackgroundColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnChartMarkerBackgroundColor);
        }

        private void btnQuestionMarkerTextColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnQuestionMarkerTextColor);
        }

        private void btnAnnotationTextColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnAnnotationTextColor);
        }

        private void btnYESNOResponseLineColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnYESNOResponseLineColor);
        }

        private void btnUserEventMarkerLineColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnUserEventMarkerLineColor);
        }

        private void btnPlaybackDataCursorColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnPlaybackDataCursorColor);
        }

        private void btnAnalysisDataCursorColor_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnAnalysisDataCursorColor);
        }

        /// <summary>
        /// The ref parameter means callers must pass an assignable variable, such as a button
        /// field, rather than an expression. The method reads and sets the button's BackColor and
        /// never replaces the button itself.
        /// </summary>
        public void ChangeColor(ref System.Windows.Forms.Button btn)
        {
            // The dialog opens with the button's current color, so pressing OK without picking
            // anything keeps that color.
            colorDialog.Color = btn.BackColor;
            // On Cancel the button and both previews are left untouched.
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                btn.BackColor = colorDialog.Color;
                // Invalidate makes the button repaint with its new color.
                btn.Invalidate();
                // Both the screen and print previews are redrawn whichever button changed, because
                // either set of colors may have been edited.
                DisplayExampleOfCurrentFormSettings();
                DisplayExampleOfCurrentPrintSettings();

            }
        }

    }

}
