// Stand-in for FPMXLClient.Office.DataSubmission.ReportSubmission, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office.DataSubmission
{
    public partial class ReportSubmission
    {
        public static bool IsAReportSubmisssionSerialization(string strOleObj) => default;
    }
}
