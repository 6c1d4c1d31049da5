// Stand-in for FPMXLClient.Office.EPMExcelHelper, part of a library of the product that the repository does not hold.
// This part opens Excel's built-in Style dialog for one of the add-in's cell styles.
using System;

namespace FPMXLClient.Office
{
    public partial class EPMExcelHelper
    {
        // Excel's built-in dialog number of the Style dialog (xlDialogStyle).
        private const int StyleDialogId = 44;

        public static bool OpenExcelStylesDialog(string styleName)
        {
            global::Microsoft.Office.Interop.Excel.Application excel = OfficeApplicationManager.GetExcelApplication();
            if (excel == null || string.IsNullOrEmpty(styleName))
            {
                return false;
            }
            return excel.Dialogs[(global::Microsoft.Office.Interop.Excel.XlBuiltInDialog)StyleDialogId].Show();
        }
    }
}
