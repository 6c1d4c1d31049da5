// Stand-in for FPMXLClient.Connection.TransformationFileValidationStatusForm, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class TransformationFileValidationStatusForm : System.Windows.Forms.Form
    {
        public TransformationFileValidationStatusForm(global::Microsoft.Office.Interop.Excel._Workbook excelActiveWorkbook, bool arg1, object arg2, bool arg3, bool arg4) {  }
        public bool StartValidation() => default;
        public global::FPMXLClient.ReportManagement.Migration.ValidationDataInfo ValidationData { get; set; }
    }
}
