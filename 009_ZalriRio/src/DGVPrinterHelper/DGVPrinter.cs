/*
 * Declares the delegate type for handlers that draw grid cells themselves during printing.
 */
namespace DGVPrinterHelper
{
    public delegate void CellOwnerDrawEventHandler(object sender, DGVCellDrawingEventArgs e);
}
