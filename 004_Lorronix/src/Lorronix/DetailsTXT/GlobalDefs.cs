using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorronix.DetailsTXT
{
    /// <summary>
    /// Layout sizes and type-name strings shared by the field controls.
    /// </summary>
    static public class GlobalDefs
    {
        /// <summary>
        /// Applied on every side, so margin and padding each count twice in a control's height.
        /// </summary>
        public const int MARGIN = 2;
        public const int PADDING = 1;

        public const int DEFAULT_LINE_SPACING = 50;

        // Max number of tabs allowed
        public const int DETAILS_TABCTRL_MAX_TABS = 50;

        // Size of left label column in DetailsTab TabCtrl (percentage)
        public const int DETAILS_LEFT_COLUMN_SIZE_FACTOR = 3;

        // Gap size between left label column and control column (percentage)
        public const int DETAILS_TABCTRL_LEFT_MARGIN = 5;
        /// <summary>
        /// The layout code subtracts these as pixel offsets, while the column factor divides the
        /// client width.
        /// </summary>
        public const int DETAILS_TABCTRL_RIGHT_MARGIN = 5;
        public const int DETAILS_TABCTRL_CENTER_GAP = 5;
        
        // Details.txt XML Element Type strings

        public const string CDETAILSSTATIC_STR = "CDetailsStatic"; 
        /// <summary>
        /// Type names as written in the details file. Matching with == is case-sensitive.
        /// </summary>
        public const string CDETAILSEDIT_STR = "CDetailsEdit";
        public const string CDETAILSRICHEDITCTRL_STR = "CDetailsRichEditCtrl";
        public const string CDETAILSDATETIME_STR = "CDetailsDateTime";
        public const string CDETAILSCOMBOBOX_STR = "CDetailsComboBox"; 
        /// <summary>
        /// This string differs from the class name CDetailsImage.
        /// </summary>
        public const string CDETAILSIMAGEBOX_STR = "CDetailsImageBox";

        // Some default sizes (default IDM_TEST size set to 20) of controls
        public const int DEFAULT_CTRL_HEIGHT = 20;
        public const int DEFAULT_FIRST_CTRL_ID = 1024;
        public const int DEFAULT_FIRST_TAB_ID = 8192;
        /// <summary>
        /// Number of rows given to a multi-row text control.
        /// </summary>
        public const int DEFAULT_MTEXT_CTRL_LSIZE = 4;

        // Field type strings
        public const string FIELDTYPE_TEXT = "text";
        public const string FIELDTYPE_MTEXT = "mtext";
        public const string FIELDTYPE_VSPACE = "vspace";
        public const string FIELDTYPE_DATE = "date";
        public const string FIELDTYPE_COMBO = "combo";
        /// <summary>
        /// Capitalised, unlike the other field type strings. A case-sensitive match needs "Image"
        /// exactly.
        /// </summary>
        public const string FIELDTYPE_IMAGE = "Image";
    }
}
