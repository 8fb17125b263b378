/*
 * Sets every cell of the given range to an empty string, visiting rows and then columns relative
 * to the range.
 */
using SpreadsheetGear;

namespace CalbeZo
{
    static class ExcelHelper
    {
        public static void ClearAllCells(IRange range)
        {
            for (int r = 0; r < range.Cells.RowCount; r++)
            {
                for (int c = 0; c < range.Cells.ColumnCount; c++)
                    range.Cells[r, c].Value = "";
            }

        }
    }
}
