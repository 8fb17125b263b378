namespace VideoInputDLL
{
    using System.Windows.Forms;

    /*---------------------------------------------------------------------------*/
    public partial class VideoControl : UserControl
    {
      /*---------------------------------------------------------------*/
    }
}
