/*
 * Lets the user pick a subject photo from the JPEG files in a session folder. Initialize clears
 * the previous choice and rebuilds the thumbnail strip through LoadThumbnailsFromFolder. It then
 * preloads the folder's subject_photo.bmp into the large preview if that file exists, and shows
 * the form. Clicking a thumbnail loads that file into the preview and records its path; Apply
 * hides the form and raises ApplyChanges so the owner can read SelectedImage and SelectedFile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ChartViewerNET {
    public class ExamineeImageSelector : Form {
        private const int ThumbWidth = 100;
        private const int ThumbHeight = 100;

        private IContainer components;
        private Button btnApply;
        private Button btnCancel;
        private FlowLayoutPanel flpThumbnails;
        private Label label1;
        private PictureBox pbSelected;
        private Label label2;

        public event EventHandler ApplyChanges;

        /// <summary>
        /// Holds every thumbnail from the last load, so the next load can detach their handlers and
        /// dispose them.
        /// </summary>
        private List<PictureBox> PictureBoxes = new List<PictureBox>();

        public ExamineeImageSelector() {
            InitializeComponent();
        }

        public Image SelectedImage {
            get { return pbSelected.Image; }
        }

        /// <summary>
        /// Stays null until a thumbnail is chosen, because the preloaded subject_photo.bmp sets
        /// only the image, not this path.
        /// </summary>
        public string SelectedFile {
            get { return pbSelected.Tag as string; }
        }

        public void Initialize(string txtDirectory) {
            //To CLEAR the old image
            pbSelected.Image = null;
            pbSelected.Tag = null;

            //Load in new thumbnails
            LoadThumbnailsFromFolder(txtDirectory);
            // With no thumbnails the method returns before making the form visible.
            if (flpThumbnails.Controls.Count == 0) {
                MessageBox.Show("There are no images to choose from in this session.", "Subject Image Selector");
                return;
            }
            //Set image to current subject_photo
            string cur = "";
            // Builds the path with or without a trailing separator, e.g. C:\s and C:\s\ both give
            // C:\s\subject_photo.bmp.
            if (txtDirectory.EndsWith(@"\"))
                cur = txtDirectory + "subject_photo.bmp";
            else
                cur = txtDirectory + @"\subject_photo.bmp";
            // When there is no existing photo, the form is shown with an empty preview.
            if(!File.Exists(cur)) {
                pbSelected.Image = null;
                Visible = true;
                return;
            }
            //To load the image without locking the file: if we don't do a deep´ copy, then the file will be locked 
            Bitmap bmOrg = (Bitmap)Image.FromStream(new MemoryStream(File.ReadAllBytes(cur)));
            Bitmap bmCopy = new Bitmap(bmOrg);
            pbSelected.Image = bmCopy;
            bmOrg.Dispose();
            Visible = true;
        }

        /// <summary>
        /// The old thumbnails are cleared even when the folder does not exist, so a missing folder
        /// leaves an empty panel.
        /// </summary>
        public void LoadThumbnailsFromFolder(string txtDirectory) {
            //Clean out any old pictures into the trash
            foreach (PictureBox p in PictureBoxes) {
                // One method serves both click and double-click, so both subscriptions are removed
                // before disposal.
                p.DoubleClick -= new EventHandler(Pic_DoubleClick);
                p.Click -= new EventHandler(Pic_DoubleClick);
                p.Dispose();
            }
            flpThumbnails.Controls.Clear();
            PictureBoxes.Clear();
            PictureBoxes = new List<PictureBox>();

            if (!Directory.Exists(txtDirectory)) {
                return;
            }

            //Read the images in
            List<string> images = new List<string>();
            // Only .jpg files at the top level are listed.
            string[] extensions = { "*.jpg" };

            foreach (string ext in extensions) {
                images.AddRange(Directory.GetFiles(txtDirectory, ext, SearchOption.TopDirectoryOnly));
            }
            // The default string comparer sorts by full path, so thumbnails appear in file-name
            // order.
            images.Sort();
            //Insert the files into the flow layout panel
            foreach (string fileName in images) { 
                // Each thumbnail is a 100x100 zoomed box. The bitmap is built from the file's
                // bytes rather than its path, so the file is not held open.
                var pic = new PictureBox {
                    ClientSize = new Size(ThumbWidth, ThumbHeight),
                    Image = new Bitmap(new MemoryStream(File.ReadAllBytes(fileName))),
                    SizeMode = PictureBoxSizeMode.Zoom
                };
                pic.DoubleClick += Pic_DoubleClick;
                pic.Click += Pic_DoubleClick;
                pic.Tag = fileName;
                pic.Parent = flpThumbnails;
                PictureBoxes.Add(pic);
            }
        }

        private void Pic_DoubleClick(object sender, EventArgs e) {
            PictureBox pic = sender as PictureBox;
            SelectExamineePhoto(pic);
        }

        /// <summary>
        /// If the file has been removed since loading, the click is ignored and the previous
        /// selection stays. Otherwise the path and a full-size copy of the image replace the
        /// preview.
        /// </summary>
        private void SelectExamineePhoto(PictureBox pic) {
            string fileName = pic.Tag as string;
            if (!File.Exists(fileName)) {
                return;
            }
            //Set the new file to be the selected image, full size
            pbSelected.Tag = fileName;
            Bitmap bmOrg = (Bitmap)Image.FromStream(new MemoryStream(File.ReadAllBytes(fileName)));
            Bitmap bmCopy = new Bitmap(bmOrg);
            pbSelected.Image = bmCopy;
            bmOrg.Dispose();
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            //When user cancels, Just closes form. No changes at all
            Visible = false;
        }

        /// <summary>
        /// Hides the form first, then notifies subscribers, who read SelectedImage and SelectedFile
        /// from this instance.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e) {
            //Applys any changes made
            Visible = false;
            if (ApplyChanges != null)
                ApplyChanges(this, new EventArgs());
        }
        /// <summary>
        /// A close by the user acts like Cancel: the form is hidden, not disposed, so Initialize
        /// can reuse it.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e) {
            if (e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                Visible = false;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExamineeImageSelector));
            btnApply = new Button();
            btnCancel = new Button();
            flpThumbnails = new FlowLayoutPanel();
            label1 = new Label();
            pbSelected = new PictureBox();
            label2 = new Label();
            ((ISupportInitialize)pbSelected).BeginInit();
            SuspendLayout();
            //
            // btnApply
            //
            resources.ApplyResources(btnApply, "btnApply");
            btnApply.Name = "btnApply";
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += new EventHandler(btnSelect_Click);
            //
            // btnCancel
            //
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            //
            // flpThumbnails
            //
            resources.ApplyResources(flpThumbnails, "flpThumbnails");
            flpThumbnails.BackColor = Color.White;
            flpThumbnails.BorderStyle = BorderStyle.Fixed3D;
            flpThumbnails.Name = "flpThumbnails";
            //
            // label1
            //
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            //
            // pbSelected
            //
            pbSelected.BackColor = Color.LightGreen;
            pbSelected.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(pbSelected, "pbSelected");
            pbSelected.Name = "pbSelected";
            pbSelected.TabStop = false;
            //
            // label2
            //
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            //
            // ExamineeImageSelector
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label2);
            Controls.Add(pbSelected);
            Controls.Add(label1);
            Controls.Add(flpThumbnails);
            Controls.Add(btnCancel);
            Controls.Add(btnApply);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "ExamineeImageSelector";
            TopMost = true;
            FormClosing += new FormClosingEventHandler(OnFormClosing);
            ((ISupportInitialize)pbSelected).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
