using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


using System.Speech.Synthesis;


using MultiLang;

namespace QuestionEditor
{
    public partial class ModifyTypesForm : Form
    {
        public ModifyTypesForm()
        {
            InitializeComponent();
            // Register Events
            MLRuntime.MLRuntime.LanguageChanged += new MLRuntime.MLRuntime.LanguageChangedDelegate(ml_UpdateControls);
            // The static LanguageChanged event holds this instance until ModifyTypesForm_Disposed
            // removes the handler. Register once per instance so that one removal fully detaches
            // it.
            this.Disposed += new System.EventHandler(ModifyTypesForm_Disposed);
        }

        // when the form is going to load, fill the lists
        private void On_FormLoad(object sender, EventArgs e)
        {
            GenerateDefinedTypesList();
        }

        // when the add button is pushed
        // see if the user entered text
        // go through the list and see if there's any identical items
        //   if there is, report the error
        //   else add the type from the types list box
        // else tell the user to add some text
        private void addTypeButton_Click(object sender, EventArgs e)
        {
            // The duplicate check is ordinal and case-sensitive, so "Essay" and "essay" both pass.
            // An entry is added only when no existing item's text equals the box exactly.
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
                    MessageBox.Show(ml.ml_string(54, "You can not have two identical types."));
                }
                else
                {
                    definedTypesListBox.Items.Add(addTypeTextBox.Text);
                }
            }
            else
            {
                MessageBox.Show(ml.ml_string(55, "You must have a type entered into the Add Type text field."));
            }
        }

        // when the remove button is pushed
        // make sure the user is removing a selected item and there are at least 2 items in the list
        //    remove the item from the list
        private void removeTypeButton_Click(object sender, EventArgs e)
        {
            // Nothing happens unless an item is selected (index not -1) and at least two items
            // remain. Saving can therefore never store an empty type list from this dialog.
            if (definedTypesListBox.SelectedIndex != -1 && definedTypesListBox.Items.Count > 1)
                definedTypesListBox.Items.RemoveAt(definedTypesListBox.SelectedIndex);
        }

        // when the reset button is pushed
        // warn the user that they will lose the customized setting
        //   reset the types to the default values
        //   clear the list
        //   fill the list of types
        private void resetButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(ml.ml_string(56, "Are you sure you wish to restore the types to their default settings?"), 
                    ml.ml_string(104, "Warning"), MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                // Reset and Clear may swap places, but both must precede the refill. Otherwise old
                // and default types would appear together.
                QuestionTypes.Default.Reset();
                definedTypesListBox.Items.Clear();
                GenerateDefinedTypesList();
            }
        }

        // when the save button is pushed
        //    clear the types within the application setting
        //    go through the list of types and...
        //    add the list type into the application setting
        //    save the changes
        private void saveButton_Click(object sender, EventArgs e)
        {
            // Clearing first makes the saved setting mirror the list box exactly, including its
            // order. The Save button's DialogResult of OK closes the dialog after this runs.
            QuestionTypes.Default.Types.Clear();
            foreach (object i in definedTypesListBox.Items)
            {
                String type = i.ToString();
                QuestionTypes.Default.Types.Add(type);
            }
            QuestionTypes.Default.Save();
        }

        // when the cancel button is pushed, do nothing - the types will remain untouched
        private void canelButton_Click(object sender, EventArgs e)
        {
        }

        // generates the types through a list and adding it 
        // to the types list box
        // get the current question types
        // make a string of the length of that count of items
        // go through the types and set it equal to the string
        // for each item in the string, add it to the questions typed list box
        public void GenerateDefinedTypesList()
        {
            // Only adds items; On_FormLoad relies on the list box starting empty, and the reset
            // handler clears it first.
            String[] tempTypes = new String[QuestionTypes.Default.Types.Count];
            QuestionTypes.Default.Types.CopyTo(tempTypes, 0);

            foreach(String item in tempTypes)
            {
                definedTypesListBox.Items.Add(item);
            }
        }

        // multi language functions

        protected virtual void ml_UpdateControls()
        {
            // Only wired to LanguageChanged here, so captions come from the designer resources
            // until the language changes.
            this.Text = ml.ml_string(9, "Modify Types");
            addTypeButton.Text = ml.ml_string(59, "Add");
            addTypeLabel.Text = ml.ml_string(10, "Add Type");
            canelButton.Text = ml.ml_string(8, "Cancel");
            label1.Text = ml.ml_string(11, "Defined Types");
            removeTypeButton.Text = ml.ml_string(5, "Remove");
            resetButton.Text = ml.ml_string(3, "Reset To Defaults ");
            saveButton.Text = ml.ml_string(7, "Save");
        }

        // dispose
        public void ModifyTypesForm_Disposed(object sender, EventArgs e)
        {
            // Unregister events
            MLRuntime.MLRuntime.LanguageChanged -= new MLRuntime.MLRuntime.LanguageChangedDelegate(ml_UpdateControls);
        }
    }
}
