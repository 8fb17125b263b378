/*
 * Shows an about dialog whose caption, labels, button and two rich text boxes can be re-read in
 * the current language. The constructor builds the controls from designer resources, then
 * subscribes ml_UpdateControls to the static MLRuntime.MLRuntime.LanguageChanged event, and the
 * Disposed handler removes that subscription. The constructor never calls ml_UpdateControls
 * itself, so the texts set in InitializeComponent stay on screen until the first language change.
 * Those texts include label2, which InitializeComponent fills from the CommericalVersion setting.
 */
#define MULTILANG
using System;
using System.Windows.Forms;

#region Using directives

using MLRuntime;

#endregion
namespace CalbeZo {
	public partial class AboutCalbeZo : Form {
		/// <summary>
		/// InitializeComponent must run first so that the labels, boxes and button exist before any
		/// language change reaches ml_UpdateControls, which dereferences all of them.
		/// </summary>
		public AboutCalbeZo() {
			InitializeComponent();
			// Hooking Disposed pairs the static subscription on the next line with its removal, so
			// a closed form does not stay reachable from the event and keep receiving updates.
			Disposed += AboutCalbeZo_Disposed;
			MLRuntime.MLRuntime.LanguageChanged += ml_UpdateControls;
		}
		/// <summary>
		/// Runs when the form is disposed. Detaching here stops the static event from holding the
		/// form and from calling into controls that no longer exist.
		/// </summary>
		public void AboutCalbeZo_Disposed(object sender, System.EventArgs e) {
			MLRuntime.MLRuntime.LanguageChanged -= ml_UpdateControls;
		}

		/// <summary>
		/// Each assignment passes a numeric id and a literal English text to MultiLang.ml.ml_string
		/// and stores the result. Ids need not follow screen order: okButton uses 2 while the
		/// labels use 6 to 9. It is protected virtual, so a derived form can override it.
		/// </summary>
		protected virtual void ml_UpdateControls() {
			Text = MultiLang.ml.ml_string(1, "AboutCalbeZo");
			label1.Text = MultiLang.ml.ml_string(6, "CalbeZo");
			// This overwrites the text label2 got from the CommericalVersion setting in
			// InitializeComponent, so after a language change the version shown comes from this
			// call instead.
			label2.Text = MultiLang.ml.ml_string(7, "v2.9.0.0");
			label3.Text = MultiLang.ml.ml_string(8, "Disclaimer");
			label4.Text = MultiLang.ml.ml_string(9, "Acknowledgements");
			okButton.Text = MultiLang.ml.ml_string(2, "OK");
			// Lines yields an array of the box's lines. What finally shows in richTextBox1 is
			// settled by the Text assignment two lines down, which replaces the whole content.
			richTextBox1.Lines[0] = MultiLang.ml.ml_string(38, "The OSS-3 developers have provided the scoring algorithm without any warranties or assurances. All use of the OSS-3 computerized polygraph scoring algorithm in whole or part is done with the understanding that it is the examiners responsibility, at the time of the examination, to assure that the examinee's truthfulness or deception is the sole cause for the the presence or absence or reactions indicative or truthfulness or deception. Just as legal evidence is not itself a legal finding of fact, which is the role always of judges and juries, it is an ethical axiom in testing sciences that tests themselves do not make decisions but provide information to the professionals who use tests. Decisions are always made by professionals, who are trained and authorized to use test data and other information as a basis for professional opinion. Decisions, and decision thresholds are sometimes necessarily influenced by matters of administrative policy. While every effort has been made to design and validate a scoring algorithm with maximum field utility and maximum classification accuracy, effective use of the OSS-3 algorithm in field settings depends in large part on a properly administered examination. It is the responsibility of each professional to become familiar with the empirical methods and principles underlying any test method and scoring paradigm, including its strengths and limitations, and to use testing information according to one's level of competence, training, and established policies. Installation and use of the OSS-3 algorithm signifies the users agreement to indemnify the developers against any all forms of liability associated with its use or misuse.");
			richTextBox1.Lines[1] = MultiLang.ml.ml_string(4, "The OSS-3 algorithm will not calculate results when there are fewer than three test charts, and can score up to five test charts.");
			// Setting Text replaces everything in the box with the single string for id 5, so the
			// box ends up holding that paragraph alone.
			richTextBox1.Text = MultiLang.ml.ml_string(5, "The OSS-3 developers have provided the scoring algorithm without any warranties or assurances. All use of the OSS-3 computerized polygraph scoring algorithm in whole or part is done with the understanding that it is the examiners responsibility, at the time of the examination, to assure that the examinee's truthfulness or deception is the sole cause for the the presence or absence or reactions indicative or truthfulness or deception. Just as legal evidence is not itself a legal finding of fact, which is the role always of judges and juries, it is an ethical axiom in testing sciences that tests themselves do not make decisions but provide information to the professionals who use tests. Decisions are always made by professionals, who are trained and authorized to use test data and other information as a basis for professional opinion. Decisions, and decision thresholds are sometimes necessarily influenced by matters of administrative policy. While every effort has been made to design and validate a scoring algorithm with maximum field utility and maximum classification accuracy, effective use of the OSS-3 algorithm in field settings depends in large part on a properly administered examination. It is the responsibility of each professional to become familiar with the empirical methods and principles underlying any test method and scoring paradigm, including its strengths and limitations, and to use testing information according to one's level of competence, training, and established policies. Installation and use of the OSS-3 algorithm signifies the users agreement to indemnify the developers against any all forms of liability associated with its use or misuse.");
			// As with richTextBox1, the indexed line writes come before a full Text assignment,
			// and that assignment decides the final content of richTextBox2.
			richTextBox2.Lines[0] = MultiLang.ml.ml_string(10, "Thank you to the authors of OSS3, Alex Morgan, Jamie Reed, Chris Lane and Pat Quinn for their dedication to intelligent algorithm design.");
			richTextBox2.Lines[2] = MultiLang.ml.ml_string(11, "Thanks to Alex Morgan working with us directly on the CalbeZo product. Without his help it would not have been possible.");
			richTextBox2.Lines[4] = MultiLang.ml.ml_string(12, "You may contact them at www.scoring-team.example or email contact@scoring-team.example");
			// This last write leaves richTextBox2 holding only the id 13 string.
			richTextBox2.Text = MultiLang.ml.ml_string(13, "Thank you to the authors of OSS3, Alex Morgan, Jamie Reed, Chris Lane and Pat Quinn for their dedication to intelligent algorithm design.");
		}
	}
}
