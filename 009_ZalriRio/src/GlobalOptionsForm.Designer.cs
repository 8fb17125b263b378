using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using SpreadsheetGear;
using Iocomp;

namespace ZalriRio
{
    partial class GlobalOptionsForm
    {
        #region PUBLIC METHODS
        public void CopyInFromSettingsToFormVariables()
        {
            //**SPEECH
            ReadSpeechConfigurationValues();
            //**end SPEECH

            rtbCustomAnnotations.Text = "";
            string[] annotations = Settings.CrCustomAnnotations.Split('|');
            StringBuilder temp = new StringBuilder();
            foreach (String anno in annotations)
            {
                if (anno.Trim().Length > 0)
                    temp.AppendLine(anno.Trim());
            }
            rtbCustomAnnotations.Text = temp.ToString();

            this.rbITPBottom.Checked = false;
            this.rbITPCenter.Checked = false;
            this.rbITPtop.Checked = false;
            switch (Settings.CrInitialTextPosition)
            {
                case 0:
                    rbITPBottom.Checked = true;
                    break;
                case 1:
                    rbITPCenter.Checked = true;
                    break;
                case 2:
                    rbITPtop.Checked = true;
                    break;
                default:
                    rbITPtop.Checked = true;
                    break;
            }
            rbQLabelBottom.Checked = false;
            rbQLabelMiddle.Checked = false;
            rbQLabelTop.Checked = false;
            switch (Settings.CvoQuestionLabelPosition)
            {
                case 0:
                    rbQLabelBottom.Checked = true;
                    break;
                case 1:
                    rbQLabelMiddle.Checked = true;
                    break;
                case 2:
                    rbQLabelTop.Checked = true;
                    break;
                default:
                    rbQLabelMiddle.Checked = true;
                    break;
            }

            cbCollectPupil.Checked = Settings.CrCollectPupil;
            cbShowPupil.Checked = Settings.CrShowPupil;
            cbCollectBlink.Checked = Settings.CrCollectBlink;
            cbShowBlink.Checked = Settings.CrShowBlink;

            cbEnableVRIndicators.Checked = Settings.cvVRIndicators;

            cbEnableRE1RE2Indicators.Checked = Settings.cvRE1RE2Indicators;
            nudRE1and2Threshold1.Value = (decimal)Settings.cvRE12Threshold1;
            nudRE1and2Threshold2.Value = (decimal)Settings.cvRE12Threshold2;
            tbRE1and2RQIndicator1.Text = Settings.cvRE12RQIndicator1;
            tbRE1and2CQIndicator1.Text = Settings.cvRE12CQIndicator1;
            tbRE1and2RQIndicator2.Text = Settings.cvRE12RQIndicator2;
            tbRE1and2CQIndicator2.Text = Settings.cvRE12CQIndicator2;
            tbRE1and2RQIndicator3.Text = Settings.cvRE12RQIndicator3;
            tbRE1and2CQIndicator3.Text = Settings.cvRE12CQIndicator3;

            nudVRThreshold1.Value = (decimal)Settings.cvVRThreshold1;
            nudVRThreshold2.Value = (decimal)Settings.cvVRThreshold2;
            tbVRRQIndicator1.Text = Settings.cvVRRQIndicator1;
            tbVRCQIndicator1.Text = Settings.cvVRCQIndicator1;
            tbVRRQIndicator2.Text = Settings.cvVRRQIndicator2;
            tbVRCQIndicator2.Text = Settings.cvVRCQIndicator2;
            tbVRRQIndicator3.Text = Settings.cvVRRQIndicator3;
            tbVRCQIndicator3.Text = Settings.cvVRCQIndicator3;

            cbDevDiagnosticMode1.Checked = ((cbDevDiagnosticMode1.Enabled == true) && Settings.CrDevDiagnosticMode1);
            cbMetric.Checked = Settings.CvMetric;
            cbHideTimeSpan.Checked = Settings.CvHideTimeSpan;
            cbHideMeasurementUnits.Checked = Settings.CvHideMeasurementUnits;
            cbMeasureEDAAfterOnset.Checked = Settings.CvMeasureEDAAfterOnset;
            cbEnableSimulationMode.Checked = Settings.CrEnableSimulationMode;
            cbParagonSampleRate.SelectedIndex = Settings.CrParagonSampleRate;
            cbShowAudioMeter.Checked = Settings.CrAudioMeterOnVideo;
            cbClearQTypeMarking.Checked = Settings.CrClearQTypeOnSBRelease;
            cbShowQTypesOnVideo.Checked = Settings.CrShowQTypesOnVideo;
            String temp2 = Settings.FeShowColumnsList;
            cbDisplayDate.Checked = temp2.Contains("date");
            cbDisplayExaminee.Checked = temp2.Contains("|examinee");
            cbDisplayExaminer.Checked = temp2.Contains("|examiner");
            cbDisplaySession.Checked = temp2.Contains("|session");
            cbDisplayVideo.Checked = temp2.Contains("|video");
            cbDisplayCharts.Checked = temp2.Contains("|nCharts");
            cbDisplayExams.Checked = temp2.Contains("|nExams");
            cbDisplayConfirmation.Checked = temp2.Contains("|confirmation");
            cbDisplayComments.Checked = temp2.Contains("|comments");
            cbShowSecurityPopups.Checked = Settings.FeShowSecurityPopups;
            cbShowDiagsOnStartup.Checked = Settings.FeShowDiagsOnStartup;
            cbEncryptChartFiles.Checked = Settings.FeEnableSessionEncryption;
            cbHideExaminees.Checked = Settings.FeHideExaminees;

            cbAdvancedView.Checked = Settings.FeAdvancedView;
            cbUseLegacyQuestionEditor.Checked = Settings.FeEnableLegacyEditor;
            cbUseWordpadForReports.Checked = Settings.FeForceWordPadForReports;

            cbRightMarginGap.Checked = Settings.CrRightMarginGap;
            cbNoSpacebarNONE.Checked = Settings.CrNoSpacebarNONE;

            cbCollectEDA.Checked = Settings.CrCollectEDA;
            cbCollectRaw.Checked = Settings.CrCollectRaw;
            cbCollectBP.Checked = Settings.CrCollectBP;
            cbCollectResp1.Checked = Settings.CrCollectResp1;
            cbCollectResp2.Checked = Settings.CrCollectResp2;
            cbCollectEarRaw.Checked = Settings.CrCollectEarRaw;
            cbCollectPGauge.Checked = Settings.CrCollectPGauge;
            cbCollectCM.Checked = Settings.CrCollectCM;
            cbCollectTemp.Checked = Settings.CrCollectTemp;
            cbCollectMMS1.Checked = Settings.CrCollectMMS1;
            cbCollectMMS2.Checked = Settings.CrCollectMMS2;
            cbCollectMMS3.Checked = Settings.CrCollectMMS3;
            cbCollectMMS4.Checked = Settings.CrCollectMMS4;
            cbCollectMMS5.Checked = Settings.CrCollectMMS5;
            cbCollectMMSCombined.Checked = Settings.CrCollectMMSCombined;
            cbCollectAux1.Checked = Settings.CrCollectAux1;
            cbCollectAux2.Checked = Settings.CrCollectAux2;
            cbCollectO2.Checked = Settings.CrCollectO2;
            cbMeterKOhms.Checked = Settings.CrCollectMeterKOhms;
            cbMeterBP.Checked = Settings.CrCollectMeterBP;
            cbMeterBPM.Checked = Settings.CrCollectMeterBPM;
            cbMeterTemperature.Checked = Settings.CrCollectMeterTemperature;
            cbMeterO2.Checked = Settings.CrCollectMeterO2;
            cbCollectGazeXY.Checked = Settings.CrCollectGaze;

            cbRunDiagsOnChartRecStartup.Checked = Settings.CrRunDiagnosticsOnStartup;
            cbRunDiagsWhenChartviewerStarts.Checked = Settings.CvRunDiagnosticsOnStartup;

            SetChartUpdateRateControls(Settings.CrUpdateFrameRate);
            cbMeasureRESPQAnswer.Checked = Settings.CvMeasureRESPQAnswer;
            cbShowEDA.Checked = Settings.CrShowEDA;
            cbShowRaw.Checked = Settings.CrShowRaw;
            cbShowBP.Checked = Settings.CrShowBP;
            cbShowResp1.Checked = Settings.CrShowResp1;
            cbShowResp2.Checked = Settings.CrShowResp2;
            cbShowEarRaw.Checked = Settings.CrShowEarRaw;
            cbShowPGauge.Checked = Settings.CrShowPGauge;
            cbShowCM.Checked = Settings.CrShowCM;
            cbShowTemp.Checked = Settings.CrShowTemp;
            cbShowMMS1.Checked = Settings.CrShowMMS1;
            cbShowMMS2.Checked = Settings.CrShowMMS2;
            cbShowMMS3.Checked = Settings.CrShowMMS3;
            cbShowMMS4.Checked = Settings.CrShowMMS4;
            cbShowMMS5.Checked = Settings.CrShowMMS5;
            cbShowMMSCombined.Checked = Settings.CrShowMMSCombined;
            cbShowAux1.Checked = Settings.CrShowAux1;
            cbShowAux2.Checked = Settings.CrShowAux2;
            cbShowO2.Checked = Settings.CrShowO2;

            tbF1Text.Text = Settings.CrF1Text;
            tbF2Text.Text = Settings.CrF2Text;
            tbF3Text.Text = Settings.CrF3Text;
            tbF4Text.Text = Settings.CrF4Text;
            tbF5Text.Text = Settings.CrF5Text;
            tbF6Text.Text = Settings.CrF6Text;
            tbF7Text.Text = Settings.CrF7Text;
            tbF8Text.Text = Settings.CrF8Text;
            tbF9Text.Text = Settings.CrF9Text;
            tbF10Text.Text = Settings.CrF10Text;
            tbF11Text.Text = Settings.CrF11Text;
            tbF12Text.Text = Settings.CrF12Text;

            tbMMS1Label.Text = Settings.CrMMS1Label;
            tbMMS2Label.Text = Settings.CrMMS2Label;
            tbMMS3Label.Text = Settings.CrMMS3Label;
            tbMMS4Label.Text = Settings.CrMMS4Label;
            tbMMS5Label.Text = Settings.CrMMS5Label;
            tbPGLabel.Text = Settings.CrPGaugeLabel;

            //fill the combos for the qtypename dropdowns
            PopulateQTypeNameCombos();

            //Q Type Colors and Icons
            SetDefaultColorBandValues();
            Dictionary<string, int> qIconDefs = Settings.CgoQTypeIconSelections;
            cbQTIcon0.SelectedIndex = qIconDefs["Type0"];
            cbQTIcon1.SelectedIndex = qIconDefs["Type1"];
            cbQTIcon2.SelectedIndex = qIconDefs["Type2"];
            cbQTIcon3.SelectedIndex = qIconDefs["Type3"];
            cbQTIcon4.SelectedIndex = qIconDefs["Type4"];
            cbQTIcon5.SelectedIndex = qIconDefs["Type5"];
            cbQTIcon6.SelectedIndex = qIconDefs["Type6"];
            cbQTIcon7.SelectedIndex = qIconDefs["Type7"];
            cbQTIcon8.SelectedIndex = qIconDefs["Type8"];
            cbQTIcon9.SelectedIndex = qIconDefs["Type9"];
            cbQTIcon10.SelectedIndex = qIconDefs["Type10"];
            cbQTIcon11.SelectedIndex = qIconDefs["Type11"];
            cbQTIconDefault.SelectedIndex = qIconDefs["TypeDefault"];

            Dictionary<string, Color> qColorDefs = Settings.CgoQTypeColorSelections;
            btnCBType0.BackColor = qColorDefs["Type0"];
            btnCBType1.BackColor = qColorDefs["Type1"];
            btnCBType2.BackColor = qColorDefs["Type2"];
            btnCBType3.BackColor = qColorDefs["Type3"];
            btnCBType4.BackColor = qColorDefs["Type4"];
            btnCBType5.BackColor = qColorDefs["Type5"];
            btnCBType6.BackColor = qColorDefs["Type6"];
            btnCBType7.BackColor = qColorDefs["Type7"];
            btnCBType8.BackColor = qColorDefs["Type8"];
            btnCBType9.BackColor = qColorDefs["Type9"];
            btnCBType10.BackColor = qColorDefs["Type10"];
            btnCBType11.BackColor = qColorDefs["Type11"];
            btnCBDefault.BackColor = qColorDefs["TypeDefault"];

            Dictionary<string, int> qNamesDefs = Settings.CgoQTypeNameSelections;
            cbQType2Name.SelectedIndex = qNamesDefs["Type2"];
            cbQType3Name.SelectedIndex = qNamesDefs["Type3"];
            cbQType4Name.SelectedIndex = qNamesDefs["Type4"];
            cbQType5Name.SelectedIndex = qNamesDefs["Type5"];
            cbQType6Name.SelectedIndex = qNamesDefs["Type6"];
            cbQType9Name.SelectedIndex = qNamesDefs["Type9"];
            cbQType10Name.SelectedIndex = qNamesDefs["Type10"];
            cbQType11Name.SelectedIndex = qNamesDefs["Type11"];

            cbDisAutoCenterTrace.Checked = Settings.CrDisableAutoCenterOnSensitivityAdjust;
            cbEnAutoCenterTraceOnDrag.Checked = Settings.CrEnableAutoCenterOnPenControlDrag;
            cbCheckForCameraOnStartup.Checked = Settings.CrCheckForCameraOnStartup;
            cbStartVRecInPreview.Checked = Settings.CrStartVideoRecordInPreviewMode;
            nudPiezoNoiseRejection.Value = (decimal)Settings.CrPGaugeMMSNoiseRejection;
            nudSecToRecAfterEndOfChart.Value = (decimal)Settings.CrSecToRecordAfterEndOfChart;
            cbShowLastChartAfterEndChart.Checked = Settings.CrShowLastChartAfterEndChart;
            nudQuestionLengthTime.Value = (decimal)Settings.CrQuestionLengthTimerValue;
            cbEnforceQuestionLengthTimer.Checked = Settings.CrEnforceQuestionLengthTimer;
            cbUsePlusMinusForYesNo.Checked = Settings.CrUsePlusMinusForYesNo;
            cbAutoCenterBeforeEachQuestion.Checked = Settings.CrAutoCenterBeforeEachQuestion;
            cbNoCenteringArrows.Checked = Settings.CrNoCenteringArrows;
            cbMarkKOhmsOnALL.Checked = Settings.CrMarkKOhmsOnALLQuestions;
            cbMarkKOhmsOnXAndXX.Checked = Settings.CrMarkKOhmsOnXAndXXQuestions;
            cbMarkBPOnALL.Checked = Settings.CrMarkBPOnALLQuestions;
            cbMarkBPOnXAndXX.Checked = Settings.CrMarkBPOnXAndXXQuestions;
            cbMarkBPMOnALL.Checked = Settings.CrMarkBPMOnALLQuestions;
            cbMarkBPMOnXAndXX.Checked = Settings.CrMarkBPMOnXAndXXQuestions;
            cbMarkTempOnALL.Checked = Settings.CrMarkTempOnALLQuestions;
            cbMarkTempOnXAndXX.Checked = Settings.CrMarkTempOnXAndXXQuestions;
            cbMarkspO2OnALL.Checked = Settings.CrMarkspO2OnALLQuestions;
            cbMarkspO2OnXAndXX.Checked = Settings.CrMarkspO2OnXAndXXQuestions;
            cbStartTimerOnSBRelease.Checked = Settings.CrStartTimerOnSBRelease;
            cbEnableBPCuffPressurePopup.Checked = Settings.CrBPCuffPressureCheckPopup;
            nudBPChangeAllowed.Value = (decimal)Settings.CrMaxBPChangeAllowed;

            //chart viewer controls
            cvShowAutoEDA.Checked = Settings.CvShowEDA;
            cvShowRawEDA.Checked = Settings.CvShowRaw;
            cvShowBP.Checked = Settings.CvShowBP;
            cvShowResp1.Checked = Settings.CvShowResp1;
            cvShowResp2.Checked = Settings.CvShowResp2;
            cvShowEarRaw.Checked = Settings.CvShowEarRaw;
            cvShowPGauge.Checked = Settings.CvShowPGauge;
            cvShowCM.Checked = Settings.CvShowCM;
            cvShowTemp.Checked = Settings.CvShowTemp;
            cvShowMMS1.Checked = Settings.CvShowMMS1;
            cvShowMMS2.Checked = Settings.CvShowMMS2;
            cvShowMMS3.Checked = Settings.CvShowMMS3;
            cvShowMMS4.Checked = Settings.CvShowMMS4;
            cvShowMMS5.Checked = Settings.CvShowMMS5;
            cvShowMMSCombined.Checked = Settings.CvShowMMSCombined;
            cvShowAux1.Checked = Settings.CvShowAux1;
            cvShowAux2.Checked = Settings.CvShowAux2;
            cvShowO2.Checked = Settings.CvShowO2;
            cvShowHRV.Checked = Settings.CvShowHRV;
            cvShowVMR.Checked = Settings.CvShowVMR;
            cvShowRE1.Checked = Settings.CvShowRE1;
            cvShowRE2.Checked = Settings.CvShowRE2;
            cbCalculateHRV.Checked = Settings.CvCalculateHRV;
            cbCalculateVMR.Checked = Settings.CvCalculateVMR;
            cbCalculateRE1.Checked = Settings.CvCalculateRE1;
            cbCalculateRE2.Checked = Settings.CvCalculateRE2;
            cvShowPupil.Checked = Settings.CvShowPupil;
            cvShowBlink.Checked = Settings.CvShowBlink;


            //chart viewer combos
            cbEDAMeasurement.SelectedItem = Settings.CvEDAMeasurement;
            cbEDARawMeasurement.SelectedItem = Settings.CvEDARawMeasurement;
            cbBPMeasurement.SelectedItem = Settings.CvBPMeasurement;
            cbResp1Measurement.SelectedItem = Settings.CvResp1Measurement;
            cbResp2Measurement.SelectedItem = Settings.CvResp2Measurement;
            cbEarRawMeasurement.SelectedItem = Settings.CvEarRawMeasurement;
            cbPGaugeMeasurement.SelectedItem = Settings.CvPGaugeMeasurement;
            cbTemperatureMeasurement.SelectedItem = Settings.CvTemperatureMeasurement;
            cbCMMeasurement.SelectedItem = Settings.CvCMMeasurement;
            cbPupilMeasurement.SelectedItem = Settings.CvPupilMeasurement;
            cbMMS1Measurement.SelectedItem = Settings.CvMMS1Measurement;
            cbMMS2Measurement.SelectedItem = Settings.CvMMS2Measurement;
            cbMMS3Measurement.SelectedItem = Settings.CvMMS3Measurement;
            cbMMS4Measurement.SelectedItem = Settings.CvMMS4Measurement;
            cbMMS5Measurement.SelectedItem = Settings.CvMMS5Measurement;
            cbMMSCombinedMeasurement.SelectedItem = Settings.CvMMSCombinedMeasurement;
            cbAux1Measurement.SelectedItem = Settings.CvAux1Measurement;
            cbAux2Measurement.SelectedItem = Settings.CvAux2Measurement;
            cbOxygenMeasurement.SelectedItem = Settings.CvOxygenMeasurement;

            //chart viewer numeric controls
            nudEDAInterval.Value = (decimal)Settings.CvEDAInterval;
            nudEDARawInterval.Value = (decimal)Settings.CvEDARawInterval;
            nudBPInterval.Value = (decimal)Settings.CvBPInterval;
            nudResp1Interval.Value = (decimal)Settings.CvResp1Interval;
            nudResp2Interval.Value = (decimal)Settings.CvResp2Interval;
            nudEarRawInterval.Value = (decimal)Settings.CvEarRawInterval;
            nudPGaugeInterval.Value = (decimal)Settings.CvPGaugeInterval;
            nudTempInterval.Value = (decimal)Settings.CvTemperatureInterval;
            nudCMInterval.Value = (decimal)Settings.CvCMInterval;
            nudPupilInterval.Value = (decimal)Settings.CvPupilInterval;
            nudMMS1Interval.Value = (decimal)Settings.CvMMS1Interval;
            nudMMS2Interval.Value = (decimal)Settings.CvMMS2Interval;
            nudMMS3Interval.Value = (decimal)Settings.CvMMS3Interval;
            nudMMS4Interval.Value = (decimal)Settings.CvMMS4Interval;
            nudMMS5Interval.Value = (decimal)Settings.CvMMS5Interval;
            nudMMSCombInterval.Value = (decimal)Settings.CvMMSCombinedInterval;
            nudAux1Interval.Value = (decimal)Settings.CvAux1Interval;
            nudAux2Interval.Value = (decimal)Settings.CvAux2Interval;
            nudO2Interval.Value = (decimal)Settings.CvOxygenInterval;

            //chart viewer checkboxes
            cbEDAFixed.Checked = Settings.CvEDAFixed;
            cbEDARawFixed.Checked = Settings.CvEDARawFixed;
            cbBPFixed.Checked = Settings.CvBPFixed;
            cbResp1Fixed.Checked = Settings.CvResp1Fixed;
            cbResp2Fixed.Checked = Settings.CvResp2Fixed;
            cbEarRawFixed.Checked = Settings.CvEarRawFixed;
            cbPGaugeFixed.Checked = Settings.CvPGaugeFixed;
            cbTemperatureFixed.Checked = Settings.CvTemperatureFixed;
            cbCMFixed.Checked = Settings.CvCMFixed;
            cbPupilFixed.Checked = Settings.CvPupilFixed;
            cbMMS1Fixed.Checked = Settings.CvMMS1Fixed;
            cbMMS2Fixed.Checked = Settings.CvMMS2Fixed;
            cbMMS3Fixed.Checked = Settings.CvMMS3Fixed;
            cbMMS4Fixed.Checked = Settings.CvMMS4Fixed;
            cbMMS5Fixed.Checked = Settings.CvMMS5Fixed;
            cbMMSCombinedFixed.Checked = Settings.CvMMSCombinedFixed;
            cbAux1Fixed.Checked = Settings.CvAux1Fixed;
            cbAux2Fixed.Checked = Settings.CvAux2Fixed;
            cbOxygenFixed.Checked = Settings.CvOxygenFixed;

            cbSubmitScoreEDA.Checked = Settings.CvEDASubmitScore;
            cbSubmitScoreEDARaw.Checked = Settings.CvEDARawSubmitScore;
            cbSubmitScoreBP.Checked = Settings.CvBPSubmitScore;
            cbSubmitScoreResp1.Checked = Settings.CvResp1SubmitScore;
            cbSubmitScoreResp2.Checked = Settings.CvResp2SubmitScore;
            cbSubmitScoreEarRaw.Checked = Settings.CvEarRawSubmitScore;
            cbSubmitScorePGauge.Checked = Settings.CvPGaugeSubmitScore;
            cbSubmitScoreTemp.Checked = Settings.CvTemperatureSubmitScore;
            cbSubmitScoreCM.Checked = Settings.CvCMSubmitScore;
            cbSubmitScorePupil.Checked = Settings.CvPupilSubmitScore;
            cbSubmitScoreAux1.Checked = Settings.CvAux1SubmitScore;
            cbSubmitScoreAux2.Checked = Settings.CvAux2SubmitScore;
            cbSubmitScoreO2.Checked = Settings.CvO2SubmitScore;
            cbSubmitScoreMMS1.Checked = Settings.CvMMS1SubmitScore;
            cbSubmitScoreMMS2.Checked = Settings.CvMMS2SubmitScore;
            cbSubmitScoreMMS3.Checked = Settings.CvMMS3SubmitScore;
            cbSubmitScoreMMS4.Checked = Settings.CvMMS4SubmitScore;
            cbSubmitScoreMMS5.Checked = Settings.CvMMS5SubmitScore;
            cbSubmitScoreMMSCombined.Checked = Settings.CvMMSCombinedSubmitScore;
            cbSubmitScoreHRV.Checked = Settings.CvHRVSubmitScore;
            cbSubmitScoreVMR.Checked = Settings.CvVMRSubmitScore;
            cbSubmitScoreRE1.Checked = Settings.CvRE1SubmitScore;
            cbSubmitScoreRE2.Checked = Settings.CvRE2SubmitScore;

            btnChartBackgroundColor.BackColor = Settings.CvoChartBackgroundColor;
            btnXAxisLabelColor.BackColor = Settings.CvoXAxisLabelColor;
            btnXAxisGridColor.BackColor = Settings.CvoXAxisGridColor;
            btnYAxisGridColor.BackColor = Settings.CvoYAxisGridColor;
            btnExamDetailsColor.BackColor = Settings.CvoExamDetailsColor;
            btnChartMarkerBackgroundColor.BackColor = Settings.CvoChartMarkerBackgroundColor;
            btnQuestionMarkerTextColor.BackColor = Settings.CvoQuestionMarkerTextColor;
            btnAnnotationTextColor.BackColor = Settings.CvoAnnotationTextColor;
            btnYESNOResponseLineColor.BackColor = Settings.CvoYESNOResponseLineColor;
            btnUserEventMarkerLineColor.BackColor = Settings.CvoUserEventMarkerLineColor;
            btnPlaybackDataCursorColor.BackColor = Settings.CvoPlaybackDataCursorColor;
            btnAnalysisDataCursorColor.BackColor = Settings.CvoAnalysisDataCursorColor;
            double dblSetting;
            dblSetting = Settings.CvoXGridSpacing;
            if (dblSetting < 0)
            {
                this.rbXAxisOff.Checked = true;
            }
            if (dblSetting == .25)
            {
                this.rbXAxisQuarter.Checked = true;
            }
            if (dblSetting == .5)
            {
                this.rbXAxisHalf.Checked = true;
            }
            if (dblSetting == 1)
            {
                this.rbXAxisInch.Checked = true;
            }
            singleChartDialog1.GridSpacingX = dblSetting;

            dblSetting = Settings.CvoYGridSpacing;
            if (dblSetting < 0)
            {
                this.rbYAxisOff.Checked = true;
            }
            if (dblSetting == .25)
            {
                this.rbYAxisQuarter.Checked = true;
            }
            if (dblSetting == .5)
            {
                this.rbYAxisHalf.Checked = true;
            }
            if (dblSetting == 1)
            {
                this.rbYAxisInch.Checked = true;
            }
            singleChartDialog1.GridSpacingY = dblSetting;
            int iSetting;
            iSetting = Settings.CvoChartFontSize;
            switch (iSetting)
            {
                case 0:
                    rbSmallFont.Checked = true;
                    break;
                case 1:
                    rbMediumFont.Checked = true;
                    break;
                case 2:
                    rbLargeFont.Checked = true;
                    break;
                default:
                    rbMediumFont.Checked = true;
                    break;
            }
            tbIntensity.Value = Settings.CvoQuestionMarkerIntensity;
            singleChartDialog1.SetPlotLimitBandXIntensityByName("QuestionMarker", Settings.CvoQuestionMarkerIntensity);
            singleChartDialog1.SetPlotLimitBandXIntensityByName("BeginChartMarker", Settings.CvoQuestionMarkerIntensity);
            singleChartDialog1.SetPlotLimitBandXIntensityByName("EndChartMarker", Settings.CvoQuestionMarkerIntensity);
            cbUseSolidGridLines.Checked = Settings.CvoSolidGridLines;
            btnMovementArrowColor.BackColor = Settings.CvoMovementArrowColor;

            btnpMovementArrowColor.BackColor = Settings.CpoMovementArrowColor;
            btnpChartBackgroundColor.BackColor = Settings.CpoChartBackgroundColor;
            btnpXAxisLabelColor.BackColor = Settings.CpoXAxisLabelColor;
            btnpXAxisGridColor.BackColor = Settings.CpoXAxisGridColor;
            btnpYAxisGridColor.BackColor = Settings.CpoYAxisGridColor;
            btnpExamDetailsColor.BackColor = Settings.CpoExamDetailsColor;
            btnpChartMarkerBackgroundColor.BackColor = Settings.CpoChartMarkerBackgroundColor;
            btnpQuestionMarkerTextColor.BackColor = Settings.CpoQuestionMarkerTextColor;
            btnpAnnotationTextColor.BackColor = Settings.CpoAnnotationTextColor;
            btnpYESNOResponseLineColor.BackColor = Settings.CpoYESNOResponseLineColor;
            btnpUserEventMarkerLineColor.BackColor = Settings.CpoUserEventMarkerLineColor;
            btnpPlaybackDataCursorColor.BackColor = Settings.CpoPlaybackDataCursorColor;
            btnpAnalysisDataCursorColor.BackColor = Settings.CpoAnalysisDataCursorColor;
            dblSetting = Settings.CpoXGridSpacing;
            if (dblSetting < 0)
            {
                this.rbpXAxisOff.Checked = true;
            }
            if (dblSetting == .25)
            {
                this.rbpXAxisQuarter.Checked = true;
            }
            if (dblSetting == .5)
            {
                this.rbpXAxisHalf.Checked = true;
            }
            if (dblSetting == 1)
            {
                this.rbpXAxisInch.Checked = true;
            }
            singleChartDialog2.GridSpacingX = dblSetting;

            dblSetting = Settings.CpoYGridSpacing;
            if (dblSetting < 0)
            {
                this.rbpYAxisOff.Checked = true;
            }
            if (dblSetting == .25)
            {
                this.rbpYAxisQuarter.Checked = true;
            }
            if (dblSetting == .5)
            {
                this.rbpYAxisHalf.Checked = true;
            }
            if (dblSetting == 1)
            {
                this.rbpYAxisInch.Checked = true;
            }
            singleChartDialog2.GridSpacingY = dblSetting;
            tbpIntensity.Value = (Settings.CpoQuestionMarkerIntensity);
            singleChartDialog2.SetPlotLimitBandXIntensityByName("QuestionMarker", Settings.CpoQuestionMarkerIntensity);
            singleChartDialog2.SetPlotLimitBandXIntensityByName("BeginChartMarker", Settings.CpoQuestionMarkerIntensity);
            singleChartDialog2.SetPlotLimitBandXIntensityByName("EndChartMarker", Settings.CpoQuestionMarkerIntensity);
            cbpUseSolidGridLines.Checked = Settings.CpoSolidGridLines;
            this.MonochromePrint = Settings.CpoChartPrintMonochrome;

            cbShowBiometrics.Checked = Settings.CvoShowBiometrics;
            cbRotateQLabelsHorizontal.Checked = Settings.CvoRotateQuestionLabelsHorizontal;
            cbSessionDetailsBeforeChart.Checked = Settings.CvoSessionDetailsBeforeBeginChart;
            cbThickYESNOLines.Checked = Settings.CvoThickLinesForYESNOResponses;
            cbEDAGainMirroring.Checked = Settings.CvEDAGainMirroring;
            cbEDAGainMirror2.Checked = this.cbEDAGainMirroring.Checked;
            cbFiveSecondMarker.Checked = Settings.CvFiveSecondResponseWindowMarkers;
            rbFiveSecMarkerOptionStimEnd.Checked = Settings.CvFiveSecondMarkerOptionFromStimulusEnd;
            rbFiveSecMarkerOptionFromResponse.Checked = Settings.CvFiveSecondMarkerOptionFromResponse;

            DisplayExampleOfCurrentFormSettings();
            DisplayExampleOfCurrentPrintSettings();


        }
        #endregion PUBLIC METHODS
    }
}
