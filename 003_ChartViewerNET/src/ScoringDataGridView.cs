/*
 * A user control holding one read-only grid without row adding, deleting or multi-select.
 */
using System.Windows.Forms;

namespace ChartViewerNET
{
	public partial class ScoringDataGridView : UserControl
	{
		public ScoringDataGridView()
		{
			InitializeComponent();
		}
	}//class
}
