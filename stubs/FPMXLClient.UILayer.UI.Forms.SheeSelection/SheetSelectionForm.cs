// Stand-in for FPMXLClient.UILayer.UI.Forms.SheeSelection.SheetSelectionForm, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.UI.Forms.SheeSelection
{
    public partial class SheetSelectionForm : System.Windows.Forms.Form
    {
        public SheetSelectionForm() {  }
        public void Initialize(global::Microsoft.Office.Interop.Excel.Workbook book) { }
        public dynamic WorksheetSelection { get; set; }
    }
}
