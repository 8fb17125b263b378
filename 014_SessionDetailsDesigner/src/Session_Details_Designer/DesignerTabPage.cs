/*
 * Builds a designer tab page holding one LTDataGridView that fills the page. The constructor adds
 * its six columns in a fixed order, so the Type and Tracking columns can only take values from
 * their item lists. AddComboItem extends the Type list after construction.
 */
using System.Windows.Forms;
using Limestone.Controls;

namespace Session_Details_Designer
{
    /// <summary>
    /// A designer tab: one grid row per field of a Details.txt tab, with the columns Prompt, Type,
    /// VarName, Value, Tracking and a button column that inserts the row's marker.
    /// </summary>
    public class DesignerTabPage : TabPage
    {
        public LTDataGridView dataGridView;
        DataGridViewComboBoxColumn _typeColumn;

        public DesignerTabPage()
        {
            dataGridView = new LTDataGridView();
            dataGridView.Dock = DockStyle.Fill;
            // Rows are added and removed only by code; the grid's blank new row and its Delete key
            // are turned off.
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            _typeColumn = new DataGridViewComboBoxColumn { Name = "Type", HeaderText = "Type" };
            // Items hold display text, so "date" becomes "Date/Time"; a Type cell's value must
            // equal one of these texts, and DgvFieldTypeEncode turns it back.
            foreach (string sType in new[] { "text", "mtext", "combo", "date", "vspace" })
                _typeColumn.Items.Add(MainForm.DgvFieldTypeDecode(sType));
            DataGridViewComboBoxColumn tracking = new DataGridViewComboBoxColumn { Name = "Tracking", HeaderText = "Tracking" };
            tracking.Items.AddRange("YES", "NO");
            dataGridView.Columns.Add("Prompt", "Prompt");
            dataGridView.Columns.Add(_typeColumn);
            dataGridView.Columns.Add("VarName", "VarName");
            dataGridView.Columns.Add("Value", "Value");
            dataGridView.Columns.Add(tracking);
            // Every row's button shows "<< >>"; the header text is localized string 69.
            dataGridView.Columns.Add(new DataGridViewButtonColumn { Name = "Insert Marker", HeaderText = MultiLang.ml.ml_string(69, "Insert Marker"), Text = "<< >>", UseColumnTextForButtonValue = true });
            Controls.Add(dataGridView);
        }

        public void AddComboItem(string sItem)
        {
            _typeColumn.Items.Add(sItem);
        }
    }
}
