/*
 * Shows a disclaimer that the user must tick before the OK button is usable, and relabels the
 * dialog's controls when the language changes. The designer gives the two buttons DialogResult.OK
 * and DialogResult.Cancel, so a caller using ShowDialog learns the choice from the returned
 * result. The constructor subscribes ml_UpdateControls to the static
 * MLRuntime.MLRuntime.LanguageChanged event, and the Disposed handler detaches it. The constructor
 * does not call ml_UpdateControls, so the designer texts show until a language change.
 */
#define MULTILANG
using System;
using System.Windows.Forms;
using MLRuntime;

namespace CalbeZo {
	public partial class AcknowledgeDisclaimer : Form {
		/// <summary>
		/// InitializeComponent runs first because it also wires checkBox1_Click, and the controls
		/// must exist before any LanguageChanged call touches them.
		/// </summary>
		public AcknowledgeDisclaimer() {
			InitializeComponent();
			Disposed += AcknowledgeDisclaimer_Disposed;
			MLRuntime.MLRuntime.LanguageChanged += ml_UpdateControls;
		}

		/// <summary>
		/// Copies the box's state onto OK after every click. Checking enables OK and unchecking
		/// disables it again, so agreement can be withdrawn before closing. The Cancel button is
		/// never affected.
		/// </summary>
		private void checkBox1_Click(object sender, EventArgs e) {
			okButton.Enabled = checkBox1.Checked;
		}
		/// <summary>
		/// Removing the handler on dispose keeps the static event from holding this form and from
		/// calling into disposed controls after the dialog closes.
		/// </summary>
		public void AcknowledgeDisclaimer_Disposed(object sender, System.EventArgs e) {
			MLRuntime.MLRuntime.LanguageChanged -= ml_UpdateControls;
		}
		/// <summary>
		/// Fetches each caption by numeric id, with a literal English fallback, through
		/// MultiLang.ml.ml_string. The &amp; in the button texts marks the Alt-key access letter.
		/// </summary>
		protected virtual void ml_UpdateControls() {
			Text = MultiLang.ml.ml_string(23, "OSS Disclaimer");
			cancelButton.Text = MultiLang.ml.ml_string(25, "&Cancel");
			checkBox1.Text = MultiLang.ml.ml_string(24, "I Agree to the above terms and conditions...");
			// This line and the next both use id 3. The Text assignment that follows replaces the
			// whole box content, so it decides what the disclaimer box shows.
			disclaimerRichTextBox.Lines[0] = MultiLang.ml.ml_string(3, "The OSS-3 developers have provided the scoring algorithm without any warranties or assurances. All use of the OSS-3 computerized polygraph scoring algorithm in whole or part is done with the understanding that it is the examiners responsibility, at the time of the examination, to assure that the examinee's truthfulness or deception is the sole cause for the the presence or absence or reactions indicative or truthfulness or deception. Just as legal evidence is not itself a legal finding of fact, which is the role always of judges and juries, it is an ethical axiom in testing sciences that tests themselves do not make decisions but provide information to the professionals who use tests. Decisions are always made by professionals, who are trained and authorized to use test data and other information as a basis for professional opinion. Decisions, and decision thresholds are sometimes necessarily influenced by matters of administrative policy. While every effort has been made to design and validate a scoring algorithm with maximum field utility and maximum classification accuracy, effective use of the OSS-3 algorithm in field settings depends in large part on a properly administered examination. It is the responsibility of each professional to become familiar with the empirical methods and principles underlying any test method and scoring paradigm, including its strengths and limitations, and to use testing information according to one's level of competence, training, and established policies. Installation and use of the OSS-3 algorithm signifies the users agreement to indemnify the developers against any all forms of liability associated with its use or misuse.");
			disclaimerRichTextBox.Text = MultiLang.ml.ml_string(3, "The OSS-3 developers have provided the scoring algorithm without any warranties or assurances. All use of the OSS-3 computerized polygraph scoring algorithm in whole or part is done with the understanding that it is the examiners responsibility, at the time of the examination, to assure that the examinee's truthfulness or deception is the sole cause for the the presence or absence or reactions indicative or truthfulness or deception. Just as legal evidence is not itself a legal finding of fact, which is the role always of judges and juries, it is an ethical axiom in testing sciences that tests themselves do not make decisions but provide information to the professionals who use tests. Decisions are always made by professionals, who are trained and authorized to use test data and other information as a basis for professional opinion. Decisions, and decision thresholds are sometimes necessarily influenced by matters of administrative policy. While every effort has been made to design and validate a scoring algorithm with maximum field utility and maximum classification accuracy, effective use of the OSS-3 algorithm in field settings depends in large part on a properly administered examination. It is the responsibility of each professional to become familiar with the empirical methods and principles underlying any test method and scoring paradigm, including its strengths and limitations, and to use testing information according to one's level of competence, training, and established policies. Installation and use of the OSS-3 algorithm signifies the users agreement to indemnify the developers against any all forms of liability associated with its use or misuse.");
			// okButton is relabelled last. Its Enabled state is left as checkBox1_Click set it, so
			// a language change does not re-enable OK.
			okButton.Text = MultiLang.ml.ml_string(26, "&OK");
		}
	}
}
