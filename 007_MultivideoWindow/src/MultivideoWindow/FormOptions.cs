/*
 * Options dialog that edits the program's stored settings in Properties.Settings.Default: frame
 * rate, image size, quality, time stamp and annotation switches, three video input channels (audio
 * device, video device, caption, vertical flip), a normal-mode audio device and caption, and the
 * snapshot source. The owner fills the device name lists through the *_Clear and *_Add methods.
 * LoadComboListValues copies those lists into the combo boxes, and LoadProgramProperties then
 * selects entries by stored name, so the two must run in that order. Showing the form, Cancel,
 * Undo and Defaults rebuild the controls from settings, while OK writes them back with
 * SaveProgramProperties and raises PropertiesChangedEvent. A user close only hides the form, so
 * one instance is reused, and it follows MLRuntime.LanguageChanged until it is disposed.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using MultiLang;

namespace MultivideoWindow
{
    public partial class FormOptions : Form
    {
        /// <summary>
        /// In this class the event is raised only from the OK handler, after the settings were
        /// saved, so handlers can read the new values from Settings.Default.
        /// </summary>
        public event PropertiesChangedEventHandler PropertiesChangedEvent;
        public delegate void PropertiesChangedEventHandler(object sender, PropertiesChangedEventArgs e);
        /// <summary>
        /// One instance is created in the constructor and passed on every raise; the shown code
        /// never sets anything on it.
        /// </summary>
        private PropertiesChangedEventArgs propertiesChangedEventArgs;
        /// <summary>
        /// Device display names in the order they were added; after VideoDevices_Clear, index 0 is
        /// "Off". LoadComboListValues fills the combo boxes in this same order, so a saved
        /// *DeviceIndex value is a position in this list.
        /// </summary>
        private ArrayList _videoDevices;
        private ArrayList _audioDevices;
        /// <summary>
        /// Without subscribers the event field is null, so the check avoids a
        /// NullReferenceException.
        /// </summary>
        protected virtual void OnOptionsChanged(PropertiesChangedEventArgs e)
        {
            if (PropertiesChangedEvent != null)
                PropertiesChangedEvent(this, e);

        }

        public FormOptions()
        {
            // Must run first: it creates every control the following lines touch.
            InitializeComponent();

            // RichTextBox alignment applies to the selected paragraphs, so selecting everything
            // first right-aligns the whole text of this read-only label.
            label17.SelectAll();
            label17.SelectionAlignment = HorizontalAlignment.Right;

            label16.SelectAll();
            label16.SelectionAlignment = HorizontalAlignment.Right;

            label6.SelectAll();
            label6.SelectionAlignment = HorizontalAlignment.Right;

            // The lists start empty, without the "Off" entry, until the owner calls the *_Clear
            // methods; before that, IndexOf("Off") in LoadProgramProperties yields -1 and the
            // selection is cleared.
            propertiesChangedEventArgs = new PropertiesChangedEventArgs();
            _audioDevices = new ArrayList();
            _videoDevices = new ArrayList();

            // MLRuntime.LanguageChanged is static, so this subscription keeps the form reachable;
            // FormOptions_Disposed removes it.
            MLRuntime.MLRuntime.LanguageChanged += new MLRuntime.MLRuntime.LanguageChangedDelegate(ml_UpdateControls);
            this.Disposed += new System.EventHandler(FormOptions_Disposed);
        }

        public void VideoDevices_Clear()
        {
            // "Off" is put back at index 0, so index 0 always means no device after a clear. A
            // real device named "Off" is renamed to "Off (1)" by VideoDevices_Add, so it cannot be
            // confused with this entry.
            _videoDevices.Clear();
            _videoDevices.Add("Off");
        }
        public int VideoDevices_Count()
        {
            // The count includes the "Off" entry, so a clear followed by one device gives 2.
            return _videoDevices.Count;
        }
        public string VideoDevices_GetName(int nIndex)
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException.
            return (string)_videoDevices[nIndex];
        }

        public void VideoDevices_Add(string sName)
        {
            string nm = sName;
            // Duplicate names get a numeric suffix. For example, with "Off", "Cam" and "Cam (1)"
            // already present, adding "Cam" tries "Cam (1)", then "Cam (2)", which is free, so
            // "Cam (2)" is stored. The match is case-sensitive, so "cam" and "Cam" both stay
            // unchanged.
            for (int i = 1; i < 1000; i++)
            {
                if (_videoDevices.Contains(nm)) nm = sName + " (" + i.ToString() + ")";
                else break;
            }

            // If all 999 suffixes collide, the last candidate "name (999)" is added without a
            // further check.
            _videoDevices.Add(nm);
        }
        public int GetConfirmedVideoDevice(int nSelected)
        {
            // Clamps a stored index that is past the current list to 0, the "Off" entry. With
            // "Off" plus two cameras (Count 3), 3 becomes 0 and 2 stays 2; a negative index is
            // returned unchanged.
            if( nSelected >= _videoDevices.Count ) nSelected = 0;
            return nSelected;
        }
        public int GetConfirmedAudioDevice(int nSelected)
        {
            // Same clamp against the audio list.
            if (nSelected >= _audioDevices.Count) nSelected = 0;
            return nSelected;
        }

        public void AudioDevices_Clear()
        {
            // Mirrors VideoDevices_Clear: index 0 of the audio list is "Off".
            _audioDevices.Clear();
            _audioDevices.Add("Off");
        }
        public int AudioDevices_Count()
        {
            return _audioDevices.Count;
        }

        public string AudioDevices_GetName(int nIndex)
        {
            return (string)_audioDevices[nIndex];
        }

        public void AudioDevices_Add(string sName)
        {
            string nm = sName;
            // Same renaming as VideoDevices_Add, checked only against the audio list, so an audio
            // and a video device may keep the same name.
            for (int i = 1; i < 1000; i++)
            {
                if (_audioDevices.Contains(nm)) nm = sName + " (" + i.ToString() + ")";
                else break;
            }
            _audioDevices.Add(nm);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Saving first captures the edited controls. Rebuilding the lists and reloading then
            // puts the controls in the state the saved settings produce. That reload also runs the
            // device-name check and saves again.
            SaveProgramProperties();
            LoadComboListValues();
            LoadProgramProperties();

            // Raised only after Save, so listeners see the new values.
            OnOptionsChanged(propertiesChangedEventArgs);
            // Hidden rather than closed so the same instance and its device lists are reused;
            // VisibleChanged reloads everything at the next show.
            this.Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Discards unsaved edits by rebuilding every control from the stored settings.
            LoadComboListValues();
            LoadProgramProperties();
            this.Hide();
        }

        private void btnDefaults_Click(object sender, EventArgs e)
        {
            // Restores and persists the default settings. No event is raised, so the owner learns
            // of the change only after a later OK. Default device names that are not in the
            // current lists fall back to "Off".
            MultivideoWindow.Properties.Settings.Default.Reset();

            LoadComboListValues();
            LoadProgramProperties();

        }

        private void btnUndo_Click(object sender, EventArgs e)
        {
            // Same reload as Cancel, but the dialog stays open.
            LoadComboListValues();
            LoadProgramProperties();

        }

        private void FormOptions_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close (title bar button, Alt+F4) is cancelled and turned into a hide.
            // Other reasons, such as application exit or a Windows shutdown, let the close
            // proceed.
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
                // The reload runs for every close reason, so unsaved edits are dropped either way.
                LoadComboListValues();

            LoadProgramProperties();
            this.Hide();
        }


        private void FormOptions_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged also fires when the form hides; only showing it reloads, so device
            // lists changed while hidden appear at the next show.
            if (this.Visible)
            {
                LoadComboListValues();
                LoadProgramProperties();
            }
        }

        /// <summary>
        /// Lets the owner check the stored device names against the current lists without showing
        /// the form. False means at least one name is absent and its control now shows "Off".
        /// Settings keep the old names until an OK save, and this call also writes the settings
        /// through LoadProgramProperties.
        /// </summary>
        public bool ReconcileProgramSettings()
        {
            LoadComboListValues();
            return LoadProgramProperties();
        }

        private void LoadComboListValues()
        {
            // Clearing the items also clears each selection (index -1), so LoadProgramProperties
            // must follow to select entries again.
            cbVideoChannel1.Items.Clear();
            cbVideoChannel2.Items.Clear();
            cbVideoChannel3.Items.Clear();
            cbAudioChannel1.Items.Clear();
            cbAudioChannel2.Items.Clear();
            cbAudioChannel3.Items.Clear();
            cbAudioNormalMode.Items.Clear();
            // Items are added in list order, so a combo index equals the position in _videoDevices
            // that GetConfirmedVideoDevice checks.
            foreach (string sName in _videoDevices)
            {
                cbVideoChannel1.Items.Add(sName);
                cbVideoChannel2.Items.Add(sName);
                cbVideoChannel3.Items.Add(sName);
            }
            // The audio list feeds four combo boxes, including the normal-mode one.
            foreach (string sName in _audioDevices)
            {
                cbAudioChannel1.Items.Add(sName);
                cbAudioChannel2.Items.Add(sName);
                cbAudioChannel3.Items.Add(sName);
                cbAudioNormalMode.Items.Add(sName);
            }

        }

        /// <summary>
        /// Returns false when any stored audio or video device name is missing from the current
        /// lists. That control then selects the "Off" entry, which the lists always hold at index
        /// 0 untranslated.
        /// </summary>
        private bool LoadProgramProperties()
        {
            // Starts true and turns false at the first of the seven device lookups (three channel
            // audio, three channel video, normal-mode audio) that fails; later lookups still run.
            bool tempSwitch = true;
            String tempStr = "";
            // A stored index below -1 or at least the item count throws
            // ArgumentOutOfRangeException; -1 clears the selection.
            cbTargetVideoSize.SelectedIndex = MultivideoWindow.Properties.Settings.Default.TargetVideoSizeIndex;
            // The stored integer is matched as text; for example, 15 selects the item whose text
            // is exactly "15". With no such item, IndexOf gives -1 and nothing is selected.
            cbTargetFPS.SelectedIndex = cbTargetFPS.Items.IndexOf(MultivideoWindow.Properties.Settings.Default.TargetFrameRate.ToString());
            cbTimeStampEnabled.Checked = MultivideoWindow.Properties.Settings.Default.TimeStampEnabled;
            cbAnnotationsEnabled.Checked = MultivideoWindow.Properties.Settings.Default.AnnotationsEnabled;
            // Same range rule as the image size index.
            cbVideoQuality.SelectedIndex = MultivideoWindow.Properties.Settings.Default.VideoQuality;
            cbVideoPreviewOnly.Checked = MultivideoWindow.Properties.Settings.Default.VideoPreviewOnly;

            // Channel 1 - Audio
            tempStr = MultivideoWindow.Properties.Settings.Default.Channel1AudioDeviceName;
            // Exact, case-sensitive match on the stored name. Suppose a second identical camera
            // was saved as "Cam (1)" and only one is plugged in now: the lookup fails and the
            // control falls back to "Off".
            if (cbAudioChannel1.Items.Contains(tempStr))
                cbAudioChannel1.SelectedIndex = cbAudioChannel1.Items.IndexOf(tempStr);
            else
            {
                tempSwitch = false;
                // If the list never received "Off", IndexOf returns -1 and the selection is simply
                // cleared.
                cbAudioChannel1.SelectedIndex = cbAudioChannel1.Items.IndexOf("Off");
            }
            // Channel 1 - Video
            tempStr = MultivideoWindow.Properties.Settings.Default.Channel1VideoDeviceName;
            if (cbVideoChannel1.Items.Contains(tempStr))
                cbVideoChannel1.SelectedIndex = cbVideoChannel1.Items.IndexOf(tempStr);
            else
            {
                tempSwitch = false;
                cbVideoChannel1.SelectedIndex = cbVideoChannel1.Items.IndexOf("Off");
            }
            // Channel 1 - Caption
            tbCaptionVideoChannel1.Text = MultivideoWindow.Properties.Settings.Default.Channel1Caption;
            // Flip settings are plain booleans and need no lookup.
            cbChannel1FlipImage.Checked = MultivideoWindow.Properties.Settings.Default.Channel1VertFlipVideo;

            // Channel 2 - Enabled
            cbChannel2Enabled.Checked = MultivideoWindow.Properties.Settings.Default.Channel2Enabled;
            // Channel 2 - Audio
            tempStr = MultivideoWindow.Properties.Settings.Default.Channel2AudioDeviceName;
            if (cbAudioChannel2.Items.Contains(tempStr))
                cbAudioChannel2.SelectedIndex = cbAudioChannel2.Items.IndexOf(tempStr);
            else
            {
                tempSwitch = false;
                cbAudioChannel2.SelectedIndex = cbAudioChannel2.Items.IndexOf("Off");
            }
            // Channel 2 - Video
            tempStr = MultivideoWindow.Properties.Settings.Default.Channel2VideoDeviceName;
            if (cbVideoChannel2.Items.Contains(tempStr))
                cbVideoChannel2.SelectedIndex = cbVideoChannel2.Items.IndexOf(tempStr);
            else
            {
                tempSwitch = false;
                cbVideoChannel2.SelectedIndex = cbVideoChannel2.Items.IndexOf("Off");
            }
            // Channel 2 - Caption
            tbCaptionVideoChannel2.Text = MultivideoWindow.Properties.Settings.Default.Channel2Caption;
            cbChannel2FlipImage.Checked = MultivideoWindow.Properties.Settings.Default.Channel2VertFlipVideo;

            // Channel 3 - Enabled
            cbChannel3Enabled.Checked = MultivideoWindow.Properties.Settings.Default.Channel3Enabled;
            // Channel 3 - Audio
            tempStr = MultivideoWindow.Properties.Settings.Default.Channel3AudioDeviceName;
            if (cbAudioChannel3.Items.Contains(tempStr))
                cbAudioChannel3.SelectedIndex = cbAudioChannel3.Items.IndexOf(tempStr);
            else
            {
                tempSwitch = false;
                cbAudioChannel3.SelectedIndex = cbAudioChannel3.Items.IndexOf("Off");
            }
            // Channel 3 - Video
            tempStr = MultivideoWindow.Properties.Settings.Default.Channel3VideoDeviceName;
            if (cbVideoChannel3.Items.Contains(tempStr))
                cbVideoChannel3.SelectedIndex = cbVideoChannel3.Items.IndexOf(tempStr);
            else
            {
                tempSwitch = false;
                cbVideoChannel3.SelectedIndex = cbVideoChannel3.Items.IndexOf("Off");
            }
            // Channel 3 - Caption
            tbCaptionVideoChannel3.Text = MultivideoWindow.Properties.Settings.Default.Channel3Caption;
            cbChannel3FlipImage.Checked = MultivideoWindow.Properties.Settings.Default.Channel3VertFlipVideo;

            // Normal - Audio
            tempStr = MultivideoWindow.Properties.Settings.Default.NormalModeAudioDeviceName;
            if (cbAudioNormalMode.Items.Contains(tempStr))
                cbAudioNormalMode.SelectedIndex = cbAudioNormalMode.Items.IndexOf(tempStr);
            else
            {
                tempSwitch = false;
                cbAudioNormalMode.SelectedIndex = cbAudioNormalMode.Items.IndexOf("Off");
            }
            // Normal - Caption
            tbCaptionNormalMode.Text = MultivideoWindow.Properties.Settings.Default.NormalModeCaption;

            // All four buttons are cleared first. The switch below has no default, so a stored
            // value outside 0 to 3 leaves none of them checked.
            rbSnapshotCombined.Checked = false;
            rbSnapshotVideo1.Checked = false;
            rbSnapshotVideo2.Checked = false;
            rbSnapshotVideo3.Checked = false;
            // 0 selects the combined snapshot and 1 to 3 a single video input, the same mapping
            // SaveProgramProperties writes.
            int ss = MultivideoWindow.Properties.Settings.Default.SnapshotCameraSelect;
            switch (ss) {
                case 0: rbSnapshotCombined.Checked = true; break;
                case 1: rbSnapshotVideo1.Checked = true; break;
                case 2: rbSnapshotVideo2.Checked = true; break;
                case 3: rbSnapshotVideo3.Checked = true; break;
            }

            // Persists the settings even though this method only reads them, so every reload,
            // including ReconcileProgramSettings, writes the settings store.
            MultivideoWindow.Properties.Settings.Default.Save();
            return tempSwitch;
        }

        private void SaveProgramProperties()
        {

            // Both the item text and its index are stored. LoadProgramProperties restores the
            // selection from the index alone.
            MultivideoWindow.Properties.Settings.Default.TargetVideoSizeName = (String)cbTargetVideoSize.SelectedItem;
            MultivideoWindow.Properties.Settings.Default.TargetVideoSizeIndex = cbTargetVideoSize.SelectedIndex;
            // Index 0 gives 640 x 480 and index 1 gives 320 x 240. Any other index, such as -1
            // when nothing is selected, leaves the stored width and height as they were.
            switch (cbTargetVideoSize.SelectedIndex)
            {
                case 0:
                    MultivideoWindow.Properties.Settings.Default.TargetVideoWidth = 640;
                    MultivideoWindow.Properties.Settings.Default.TargetVideoHeight = 480;
                    break;
                case 1:
                    MultivideoWindow.Properties.Settings.Default.TargetVideoWidth = 320;
                    MultivideoWindow.Properties.Settings.Default.TargetVideoHeight = 240;
                    break;
            }
            MultivideoWindow.Properties.Settings.Default.VideoQuality = cbVideoQuality.SelectedIndex;
            // Parses the selected item text, so "25" stores 25. No selection passes null, which
            // Convert.ToInt32 turns into 0; non-numeric text throws FormatException.
            MultivideoWindow.Properties.Settings.Default.TargetFrameRate = Convert.ToInt32((String)cbTargetFPS.SelectedItem);
            MultivideoWindow.Properties.Settings.Default.TimeStampEnabled = cbTimeStampEnabled.Checked;
            MultivideoWindow.Properties.Settings.Default.AnnotationsEnabled = cbAnnotationsEnabled.Checked;
            MultivideoWindow.Properties.Settings.Default.VideoPreviewOnly = cbVideoPreviewOnly.Checked;
            // Channel 1 is stored as enabled regardless of any control on the form.
            MultivideoWindow.Properties.Settings.Default.Channel1Enabled = true;
            // With no selection, the name is stored as null and the index as -1.
            MultivideoWindow.Properties.Settings.Default.Channel1AudioDeviceName = (String)cbAudioChannel1.SelectedItem;
            MultivideoWindow.Properties.Settings.Default.Channel1AudioDeviceIndex = cbAudioChannel1.SelectedIndex;
            MultivideoWindow.Properties.Settings.Default.Channel1VideoDeviceName = (String)cbVideoChannel1.SelectedItem;
            MultivideoWindow.Properties.Settings.Default.Channel1VideoDeviceIndex = cbVideoChannel1.SelectedIndex;
            MultivideoWindow.Properties.Settings.Default.Channel1Caption = tbCaptionVideoChannel1.Text;
            MultivideoWindow.Properties.Settings.Default.Channel1VertFlipVideo = cbChannel1FlipImage.Checked;
            MultivideoWindow.Properties.Settings.Default.Channel2Enabled = cbChannel2Enabled.Checked;
            MultivideoWindow.Properties.Settings.Default.Channel2AudioDeviceName = (String)cbAudioChannel2.SelectedItem;
            MultivideoWindow.Properties.Settings.Default.Channel2AudioDeviceIndex = cbAudioChannel2.SelectedIndex;
            MultivideoWindow.Properties.Settings.Default.Channel2VideoDeviceName = (String)cbVideoChannel2.SelectedItem;
            MultivideoWindow.Properties.Settings.Default.Channel2VideoDeviceIndex = cbVideoChannel2.SelectedIndex;
            MultivideoWindow.Properties.Settings.Default.Channel2Caption = tbCaptionVideoChannel2.Text;
            MultivideoWindow.Properties.Settings.Default.Channel2VertFlipVideo = cbChannel2FlipImage.Checked;
            MultivideoWindow.Properties.Settings.Default.Channel3Enabled = cbChannel3Enabled.Checked;
            MultivideoWindow.Properties.Settings.Default.Channel3AudioDeviceName = (String)cbAudioChannel3.SelectedItem;
            MultivideoWindow.Properties.Settings.Default.Channel3AudioDeviceIndex = cbAudioChannel3.SelectedIndex;
            MultivideoWindow.Properties.Settings.Default.Channel3VideoDeviceName = (String)cbVideoChannel3.SelectedItem;
            MultivideoWindow.Properties.Settings.Default.Channel3VideoDeviceIndex = cbVideoChannel3.SelectedIndex;
            MultivideoWindow.Properties.Settings.Default.Channel3Caption = tbCaptionVideoChannel3.Text;
            MultivideoWindow.Properties.Settings.Default.Channel3VertFlipVideo = cbChannel3FlipImage.Checked;
            MultivideoWindow.Properties.Settings.Default.NormalModeAudioDeviceName = (String)cbAudioNormalMode.SelectedItem;
            MultivideoWindow.Properties.Settings.Default.NormalModeAudioDeviceIndex = cbAudioNormalMode.SelectedIndex;
            MultivideoWindow.Properties.Settings.Default.NormalModeCaption = tbCaptionNormalMode.Text;
            // Starts at 0 (combined), and each later check overrides it. The buttons share one
            // group box, so at most one of the three single-input buttons is checked.
            MultivideoWindow.Properties.Settings.Default.SnapshotCameraSelect = 0;
            if (rbSnapshotVideo1.Checked == true)
                MultivideoWindow.Properties.Settings.Default.SnapshotCameraSelect = 1;
            if (rbSnapshotVideo2.Checked == true)
                MultivideoWindow.Properties.Settings.Default.SnapshotCameraSelect = 2;
            if (rbSnapshotVideo3.Checked == true)
                MultivideoWindow.Properties.Settings.Default.SnapshotCameraSelect = 3;

            // Persists the values assigned above; the PropertiesChangedEvent raised from the OK
            // handler follows this write.
            MultivideoWindow.Properties.Settings.Default.Save();

        }
        /// <summary>
        /// Runs on every MLRuntime.LanguageChanged raise. Each text comes from ml.ml_string, called
        /// with a numeric id and the English text shown on the same line.
        /// </summary>
        protected virtual void ml_UpdateControls()
        {
            this.Text                       = ml.ml_string(21, "Multivideo Window Options"); //Form
            btnCancel.Text                  = ml.ml_string(33, "Cancel"); //Button
            btnDefaults.Text                = ml.ml_string(38, "Defaults"); //Button
            btnOK.Text                      = ml.ml_string(34, "OK"); //Button
            btnUndo.Text                    = ml.ml_string(39, "Undo"); //Button
            cbAnnotationsEnabled.Text       = ml.ml_string(32, "Enabled"); //CheckBox
            // Assigning Items[0] to Items[4] needs each device combo box to hold at least five
            // entries when the language changes; otherwise the assignment throws
            // ArgumentOutOfRangeException.
            cbAudioChannel1.Items[0]        = ml.ml_string(27, "10"); //ComboBox
            cbAudioChannel1.Items[1]        = ml.ml_string(26, "15"); //ComboBox
            cbAudioChannel1.Items[2]        = ml.ml_string(25, "20"); //ComboBox
            cbAudioChannel1.Items[3]        = ml.ml_string(24, "25"); //ComboBox
            cbAudioChannel1.Items[4]        = ml.ml_string(23, "30"); //ComboBox
            cbAudioChannel2.Items[0]        = ml.ml_string(27, "10"); //ComboBox
            cbAudioChannel2.Items[1]        = ml.ml_string(26, "15"); //ComboBox
            cbAudioChannel2.Items[2]        = ml.ml_string(25, "20"); //ComboBox
            cbAudioChannel2.Items[3]        = ml.ml_string(24, "25"); //ComboBox
            cbAudioChannel2.Items[4]        = ml.ml_string(23, "30"); //ComboBox
            cbAudioChannel3.Items[0]        = ml.ml_string(27, "10"); //ComboBox
            cbAudioChannel3.Items[1]        = ml.ml_string(26, "15"); //ComboBox
            cbAudioChannel3.Items[2]        = ml.ml_string(25, "20"); //ComboBox
            cbAudioChannel3.Items[3]        = ml.ml_string(24, "25"); //ComboBox
            cbAudioChannel3.Items[4]        = ml.ml_string(23, "30"); //ComboBox
            cbAudioNormalMode.Items[0]      = ml.ml_string(27, "10"); //ComboBox
            cbAudioNormalMode.Items[1]      = ml.ml_string(26, "15"); //ComboBox
            cbAudioNormalMode.Items[2]      = ml.ml_string(25, "20"); //ComboBox
            cbAudioNormalMode.Items[3]      = ml.ml_string(24, "25"); //ComboBox
            cbAudioNormalMode.Items[4]      = ml.ml_string(23, "30"); //ComboBox
            cbChannel1FlipImage.Text        = ml.ml_string(48, "Flip Image (Vertical)"); //CheckBox
            cbChannel2Enabled.Text          = ml.ml_string(32, "Enabled"); //CheckBox
            cbChannel2FlipImage.Text        = ml.ml_string(48, "Flip Image (Vertical)"); //CheckBox
            cbChannel3Enabled.Text          = ml.ml_string(32, "Enabled"); //CheckBox
            cbChannel3FlipImage.Text        = ml.ml_string(48, "Flip Image (Vertical)"); //CheckBox
            // LoadProgramProperties finds the frame rate by IndexOf on these texts, and
            // SaveProgramProperties parses them with Convert.ToInt32. A text that is not a plain
            // decimal number therefore breaks both the lookup and the save.
            cbTargetFPS.Items[0]            = ml.ml_string(23, "30"); //ComboBox
            cbTargetFPS.Items[1]            = ml.ml_string(24, "25"); //ComboBox
            cbTargetFPS.Items[2]            = ml.ml_string(25, "20"); //ComboBox
            cbTargetFPS.Items[3]            = ml.ml_string(26, "15"); //ComboBox
            cbTargetFPS.Items[4]            = ml.ml_string(27, "10"); //ComboBox
            cbTargetFPS.Items[5]            = ml.ml_string(28, "5"); //ComboBox
            cbTargetFPS.Items[6]            = ml.ml_string(29, "3"); //ComboBox
            cbTargetFPS.Items[7]            = ml.ml_string(30, "1"); //ComboBox
            // The order must stay 640 x 480 then 320 x 240, because SaveProgramProperties maps
            // index 0 and 1 to those sizes.
            cbTargetVideoSize.Items[0]      = ml.ml_string(36, "640 x 480"); //ComboBox
            cbTargetVideoSize.Items[1]      = ml.ml_string(37, "320 x 240"); //ComboBox
            cbTimeStampEnabled.Text         = ml.ml_string(32, "Enabled"); //CheckBox
            cbVideoChannel1.Items[0]        = ml.ml_string(27, "10"); //ComboBox
            cbVideoChannel1.Items[1]        = ml.ml_string(26, "15"); //ComboBox
            cbVideoChannel1.Items[2]        = ml.ml_string(25, "20"); //ComboBox
            cbVideoChannel1.Items[3]        = ml.ml_string(24, "25"); //ComboBox
            cbVideoChannel1.Items[4]        = ml.ml_string(23, "30"); //ComboBox
            cbVideoChannel2.Items[0]        = ml.ml_string(27, "10"); //ComboBox
            cbVideoChannel2.Items[1]        = ml.ml_string(26, "15"); //ComboBox
            cbVideoChannel2.Items[2]        = ml.ml_string(25, "20"); //ComboBox
            cbVideoChannel2.Items[3]        = ml.ml_string(24, "25"); //ComboBox
            cbVideoChannel2.Items[4]        = ml.ml_string(23, "30"); //ComboBox
            cbVideoChannel3.Items[0]        = ml.ml_string(27, "10"); //ComboBox
            cbVideoChannel3.Items[1]        = ml.ml_string(26, "15"); //ComboBox
            cbVideoChannel3.Items[2]        = ml.ml_string(25, "20"); //ComboBox
            cbVideoChannel3.Items[3]        = ml.ml_string(24, "25"); //ComboBox
            cbVideoChannel3.Items[4]        = ml.ml_string(23, "30"); //ComboBox
            // The selected index, not this text, is stored as VideoQuality, so the order Low,
            // Normal, High defines the stored values 0, 1, 2.
            cbVideoQuality.Items[0]         = ml.ml_string(52, "Low        (126 MB/Hour)"); //ComboBox
            cbVideoQuality.Items[1]         = ml.ml_string(53, "Normal  (315 MB/Hour)"); //ComboBox
            cbVideoQuality.Items[2]         = ml.ml_string(54, "High       (470 MB/Hour)"); //ComboBox
            cbVideoPreviewOnly.Text         = ml.ml_string(32, "Enabled");
            checkBox4.Text                  = ml.ml_string(49, "Enabled (Always)"); //CheckBox

            // Plain labels; label6, label16 and label17 are read-only RichTextBoxes given text the
            // same way.
            label1.Text                     = ml.ml_string(22, "Camera FPS:"); //Label
            label10.Text                    = ml.ml_string(31, "Caption:"); //Label
            label11.Text                    = ml.ml_string(44, "Time Stamp:"); //Label
            label12.Text                    = ml.ml_string(45, "Annotations:"); //Label
            label13.Text                    = ml.ml_string(56, "Main Caption:"); //Label
            label14.Text                    = ml.ml_string(46, "Audio Device:"); //Label
            label15.Text                    = ml.ml_string(31, "Caption:"); //Label
            label16.Text                    = ml.ml_string(55, "Output Video Quality:"); //Label
            label17.Text                    = ml.ml_string(51, "Video Preview Only:"); //Label
            label2.Text                     = ml.ml_string(46, "Audio Device:"); //Label
            label3.Text                     = ml.ml_string(31, "Caption:"); //Label
            label4.Text                     = ml.ml_string(47, "Video Device:"); //Label
            label5.Text                     = ml.ml_string(47, "Video Device:"); //Label
            label6.Text                     = ml.ml_string(35, "Camera Image Size:"); //Label
            label7.Text                     = ml.ml_string(46, "Audio Device:"); //Label
            label8.Text                     = ml.ml_string(46, "Audio Device:"); //Label
            label9.Text                     = ml.ml_string(47, "Video Device:"); //Label

            tabPage1.Text                   = ml.ml_string(50, "General"); //TabPage
            tabPage2.Text                   = ml.ml_string(40, "Video In 1"); //TabPage
            tabPage3.Text                   = ml.ml_string(41, "Video In 2"); //TabPage
            tabPage4.Text                   = ml.ml_string(42, "Video In 3"); //TabPage
            // Each caption box is overwritten with its default text, replacing any unsaved edit;
            // an OK pressed after a language change therefore stores these default captions.
            tbCaptionNormalMode.Lines    = new string[] { ml.ml_string(43, "Session Name Here") }; //TextBox
            tbCaptionNormalMode.Text        = ml.ml_string(43, "Session Name Here"); //TextBox
            tbCaptionVideoChannel1.Lines = new string[] { ml.ml_string(40, "Video In 1") }; //TextBox
            tbCaptionVideoChannel1.Text     = ml.ml_string(40, "Video In 1"); //TextBox
            tbCaptionVideoChannel2.Lines = new string[] { ml.ml_string(41, "Video In 2") }; //TextBox
            tbCaptionVideoChannel2.Text     = ml.ml_string(41, "Video In 2"); //TextBox
            tbCaptionVideoChannel3.Lines = new string[] { ml.ml_string(42, "Video In 3") }; //TextBox
            tbCaptionVideoChannel3.Text     = ml.ml_string(42, "Video In 3"); //TextBox
        }

    /// <summary>
    /// Delegates compare equal by target and method, so removing a new delegate over
    /// ml_UpdateControls drops the one added in the constructor. The static event then no longer
    /// holds or calls into the disposed form.
    /// </summary>
    public void FormOptions_Disposed(object sender, EventArgs e)
        {
            MLRuntime.MLRuntime.LanguageChanged -= new MLRuntime.MLRuntime.LanguageChangedDelegate(ml_UpdateControls); 
        }
    }
}
