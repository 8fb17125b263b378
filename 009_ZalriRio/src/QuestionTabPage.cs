/*
 * A tab page that holds one question and lets callers set the tab's caption through Label.
 */
using System;
using System.Windows.Forms;

namespace ZalriRio {
    public class QuestionTabPage : System.Windows.Forms.TabPage {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Label reads and writes the tab's Text, so it is the caption shown on the tab.
        /// </summary>
        public String Label {
            get { return (Text); }
            set { Text = value; }
        }
        public QuestionSet.Question Question;
        public QuestionTabPage() {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }
}
