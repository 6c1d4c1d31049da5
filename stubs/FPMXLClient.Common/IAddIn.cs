// Stand-in for FPMXLClient.Common.IAddIn, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial interface IAddIn
    {
        void ApplyVariablesWorkbook(global::Microsoft.Office.Interop.Excel._Workbook workbook, bool isOpening);
        void ExecuteDefaultReport(bool isLogon);
    }
}
