using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Speech.Synthesis;


using MultiLang;

namespace QuestionEditor
{
    public partial class ModifyResponsesForm : Form
    {
        public ModifyResponsesForm()
        {
            InitializeComponent();
            // Register Events
            MLRuntime.MLRuntime.LanguageChanged += new MLRuntime.MLRuntime.LanguageChangedDelegate(ml_UpdateControls);
            // LanguageChanged is static, so its subscription keeps this form reachable after it
            // closes. The Disposed handler detaches it; each form instance must subscribe exactly
            // once.
            this.Disposed += new System.EventHandler(ModifyResponsesForm_Disposed);
        }

        // When the form is about to load fill the lists
        private void On_FormLoad(object sender, EventArgs e)
        {
            GenerateDefinedTypesList();
        }


        // when the add button is pushed
        // see if there's any text
        // see if it equals an already existing response
        //   if not, add it to the responses
        //   else tell the user
        // else tell the user
        private void addTypeButton_Click(object sender, EventArgs e)
        {
            // Matching is exact and case-sensitive, so "Yes" and "yes" are both accepted as
            // separate responses.
            if (addTypeTextBox.Text != "")
            {
                bool alreadyExists = false;

                // search for matches
                foreach (object i in definedTypesListBox.Items)
                {
                    if (i.ToString() == addTypeTextBox.Text)
                    {
                        alreadyExists = true;
                    }
                }

                // create message boxes for complaint
                if (alreadyExists)
                {
                    MessageBox.Show(ml.ml_string(51, "You can not have two identical responses."));
                }
                else
                {
                    definedTypesListBox.Items.Add(addTypeTextBox.Text);
                }
            }
            else
            {
                MessageBox.Show(ml.ml_string(52, "You must have a response entered into the Add Response text field."));
            }
        }

        // when the remove button is pushed
        // make sure the user has an item selected and that there's at least one item in the list
        //   remove the item from the list
        private void removeTypeButton_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected. Count > 1 keeps at least one response,
            // so trying to remove the last one does nothing and shows no message.
            if (definedTypesListBox.SelectedIndex != -1 && definedTypesListBox.Items.Count > 1)
                definedTypesListBox.Items.RemoveAt(definedTypesListBox.SelectedIndex);
        }

        // when the reset button is pushed
        // (warn the user first)
        //   reset the responses to default
        //   clear the list
        //   fill the list
        private void resetButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(ml.ml_string(53, "Are you sure you wish to restore the responses to their default settings?"), 
                ml.ml_string(104, "Warning"), MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                // The list box must be empty before refilling because GenerateDefinedTypesList
                // only appends. With four entries shown and three defaults, skipping this would
                // show seven.
                definedTypesListBox.Items.Clear();
                QuestionResponses.Default.Reset();
                // Must come after Reset so the refill reads the restored values.
                GenerateDefinedTypesList();
            }
        }

        // when the save button is pushed
        //    clear the stored responses
        //    add the list to the stored responses
        //    save the responses setting
        private void saveButton_Click(object sender, EventArgs e)
        {
            // The stored collection is replaced wholesale, in list-box order. The button's
            // DialogResult of OK then closes the dialog once this handler returns.
            QuestionResponses.Default.Response.Clear();
            foreach (object i in definedTypesListBox.Items)
            {
                String type = i.ToString();
                QuestionResponses.Default.Response.Add(type);
            }
            QuestionResponses.Default.Save();
        }

        // when the cancel button is pushed do nothing
        private void canelButton_Click(object sender, EventArgs e)
        {
        }

        // generates the responses through a list and adding it 
        // to the responses list box
        // get the current responses
        // translate into an array
        // for the length of the array...
        // add the array item to the list box
        public void GenerateDefinedTypesList()
        {
            // Appends without clearing, so callers must start from an empty list box. An empty
            // setting adds nothing.
            String[] tempTypes = new String[QuestionResponses.Default.Response.Count];
            QuestionResponses.Default.Response.CopyTo(tempTypes, 0);

            for (int i = 0; i < tempTypes.Length; i++)
            {
                definedTypesListBox.Items.Add(tempTypes[i]);
            }
        }

        // multi language functions

        protected virtual void ml_UpdateControls()
        {
            this.Text = ml.ml_string(1, "Modify Responses");
            addTypeButton.Text = ml.ml_string(57, "Add");
            addTypeLabel.Text = ml.ml_string(2, "Add Response");
            canelButton.Text = ml.ml_string(8, "Cancel");
            label1.Text = ml.ml_string(6, "Defined Responses");
            removeTypeButton.Text = ml.ml_string(5, "Remove");
            resetButton.Text = ml.ml_string(58, "Reset To Defaults ");
            saveButton.Text = ml.ml_string(7, "Save");
        }

        // dispose
        public void ModifyResponsesForm_Disposed(object sender, EventArgs e)
        {
            // Unregister events
            MLRuntime.MLRuntime.LanguageChanged -= new MLRuntime.MLRuntime.LanguageChangedDelegate(ml_UpdateControls);
        }
    }
}
