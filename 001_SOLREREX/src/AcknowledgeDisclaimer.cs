/*
 * Shows the scoring algorithm's disclaimer in a dialog whose OK button is enabled or disabled to
 * match the agreement checkbox. The designer half creates the text box, checkbox and buttons,
 * gives the buttons OK and Cancel dialog results, and wires the checkbox Click to the handler
 * here. ml_UpdateControls sets every caption and the disclaimer body through
 * MultiLang.ml.ml_string, each by a numeric id with English text passed alongside. Nothing here
 * calls it, so captions come from the form resources until it is run.
 */
using System;
using System.Windows.Forms;

namespace SOLREREX
{
    public partial class AcknowledgeDisclaimer : Form
    {
        public AcknowledgeDisclaimer()
        {
            // Must run before any control field is used, because it is what creates those
            // controls; touching them earlier would hit null references.
            InitializeComponent();
        }

        /// <summary>
        /// Wired to checkBox1.Click in InitializeComponent, so it runs on mouse clicks and on
        /// keyboard toggles of the box.
        /// </summary>
        private void checkBox1_Click(object sender, EventArgs e)
        {
            // A CheckBox flips Checked before raising Click, so this reads the new state: ticking
            // enables OK and unticking disables it again.
            okButton.Enabled = checkBox1.Checked;
        }
        /// <summary>
        /// Protected and virtual, so a derived form can replace or extend how captions are applied.
        /// </summary>
        protected virtual void ml_UpdateControls()
        {
            // Ids 1 to 5 each belong to one piece of text on this form: 1 is the title, 2 the
            // disclaimer body, 3 the checkbox, 4 Cancel and 5 OK.
            this.Text = MultiLang.ml.ml_string(1, "SOLREREX Disclaimer");
            this.cancelButton.Text = MultiLang.ml.ml_string(4, "Cancel");
            this.checkBox1.Text = MultiLang.ml.ml_string(3, "I Agree to the above terms and conditions...");
            this.disclaimerRichTextBox.Lines[0] = MultiLang.ml.ml_string(2, "The SOLREREX developer has provided the scoring algorithm without any warranties or assurances. " +
                "All use of the SOLREREX computerized polygraph scoring algorithm in whole or part is done with the understanding that it is the examiners responsibility, " +
                "at the time of the examination, to assure that the examinee's truthfulness or deception is the sole cause for the the presence or absence or " +
                "reactions indicative or truthfulness or deception. Just as legal evidence is not itself a legal finding of fact, which is the role always of judges " +
                "and juries, it is an ethical axiom in testing sciences that tests themselves do not make decisions but provide information to the professionals who use tests. " +
                "Decisions are always made by professionals, who are trained and authorized to use test data and other information as a basis for professional opinion. " +
                "Decisions, and decision thresholds are sometimes necessarily influenced by matters of administrative policy. While every effort has been made to design and validate " +
                "a scoring algorithm with maximum field utility and maximum classification accuracy, effective use of the SOLREREX algorithm in field settings depends in large " +
                "part on a properly administered examination. It is the responsibility of each professional to become familiar with the empirical methods and principles " +
                "underlying any test method and scoring paradigm, including its strengths and limitations, and to use testing information according to one's level of competence, " +
                "training, and established policies. Installation and use of the SOLREREX algorithm signifies the users agreement to indemnify the developers against any all forms of liability associated with its use or misuse.");
            // Assigning Text replaces the whole content of the rich text box with the string for
            // id 2, the same id and English text as the line above.
            this.disclaimerRichTextBox.Text = MultiLang.ml.ml_string(2, "The SOLREREX developer has provided the scoring algorithm without any warranties or assurances. " +
                "All use of the SOLREREX computerized polygraph scoring algorithm in whole or part is done with the understanding that it is the examiners responsibility, " +
                "at the time of the examination, to assure that the examinee's truthfulness or deception is the sole cause for the the presence or absence or " +
                "reactions indicative or truthfulness or deception. Just as legal evidence is not itself a legal finding of fact, which is the role always of judges " +
                "and juries, it is an ethical axiom in testing sciences that tests themselves do not make decisions but provide information to the professionals who use tests. " +
                "Decisions are always made by professionals, who are trained and authorized to use test data and other information as a basis for professional opinion. " +
                "Decisions, and decision thresholds are sometimes necessarily influenced by matters of administrative policy. While every effort has been made to design and validate " +
                "a scoring algorithm with maximum field utility and maximum classification accuracy, effective use of the SOLREREX algorithm in field settings depends in large " +
                "part on a properly administered examination. It is the responsibility of each professional to become familiar with the empirical methods and principles " +
                "underlying any test method and scoring paradigm, including its strengths and limitations, and to use testing information according to one's level of competence, " +
                "training, and established policies. Installation and use of the SOLREREX algorithm signifies the users agreement to indemnify the developers against any all forms of liability associated with its use or misuse.");
            // Only the label changes here; OK's Enabled state is left to the checkbox handler.
            this.okButton.Text = MultiLang.ml.ml_string(5, "OK");
        }
    }
}
