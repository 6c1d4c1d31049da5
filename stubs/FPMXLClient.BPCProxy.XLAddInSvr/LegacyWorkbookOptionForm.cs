// Stand-in for FPMXLClient.BPCProxy.XLAddInSvr.LegacyWorkbookOptionForm, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.BPCProxy.XLAddInSvr
{
    public partial class LegacyWorkbookOptionForm : System.Windows.Forms.Form
    {
        public LegacyWorkbookOptionForm(global::Microsoft.Office.Interop.Excel._Workbook activeWorkBook, bool hasServerCapability) {  }
    }
}
