using System;
using System.Drawing;
using System.Windows.Forms;

namespace Limestone.Controls
{
    /// <summary>
    /// The command key an LTDataGridView hands to its OnCommandKey handlers; a handler sets
    /// keyHandled to stop the grid's own processing of the key.
    /// </summary>
    public class LTDataGridViewEvent : EventArgs
    {
        public Keys cmdKey;
        public bool keyHandled;
    }

    /// <summary>
    /// A DataGridView that passes command keys to its owner first and, when DragDropEnabled, lets
    /// rows be dragged to a new position (raising DragDropEnd after the move).
    /// </summary>
    public class LTDataGridView : DataGridView
    {
        public delegate void LTDataGridViewEventHandlerFunction(object sender, LTDataGridViewEvent e);
        public delegate void LTDataGridViewCMDKeyHandlerFunction(object sender, LTDataGridViewEvent e);

        public event LTDataGridViewEventHandlerFunction DragDropEnd;
        public event LTDataGridViewCMDKeyHandlerFunction OnCommandKey;

        bool _dragDropEnabled;
        int _dragRow = -1;

        public LTDataGridView()
        {
            DragDropEnabled = true;
        }

        public bool DragDropEnabled
        {
            get { return _dragDropEnabled; }
            set { _dragDropEnabled = value; AllowDrop = value; }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (OnCommandKey != null)
            {
                LTDataGridViewEvent e = new LTDataGridViewEvent();
                e.cmdKey = keyData;
                OnCommandKey(this, e);
                if (e.keyHandled) return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        // A row is dragged by its row header.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTestInfo hit = HitTest(e.X, e.Y);
            _dragRow = (DragDropEnabled && hit.Type == DataGridViewHitTestType.RowHeader) ? hit.RowIndex : -1;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragRow >= 0 && (e.Button & MouseButtons.Left) != 0)
            {
                int row = _dragRow;
                _dragRow = -1;
                DoDragDrop(Rows[row], DragDropEffects.Move);
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effect = e.Data.GetDataPresent(typeof(DataGridViewRow)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            DataGridViewRow row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
            if (row == null || row.DataGridView != this) return;
            Point p = PointToClient(new Point(e.X, e.Y));
            int target = HitTest(p.X, p.Y).RowIndex;
            if (target < 0) target = Rows.Count - 1;
            if (target == row.Index) return;
            Rows.Remove(row);
            Rows.Insert(target, row);
            ClearSelection();
            row.Selected = true;
            if (DragDropEnd != null) DragDropEnd(this, new LTDataGridViewEvent());
        }
    }
}
