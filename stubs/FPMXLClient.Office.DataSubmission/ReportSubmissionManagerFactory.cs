// Stand-in for FPMXLClient.Office.DataSubmission.ReportSubmissionManagerFactory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office.DataSubmission
{
    public partial class ReportSubmissionManagerFactory
    {
        public static void CloseBook(global::Microsoft.Office.Interop.Excel._Workbook workbook) { }
    }
}
