// Stand-in for FPMXLClient.Common.EPMSuppressParams, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class EPMSuppressParams
    {
        public EPMSuppressParams(System.Collections.Generic.List<string> requestedReports, bool isDownAxis, string suppressDefinition, bool suppressZero) {  }
        public bool Equals(EPMSuppressParams item) => default;
        public static bool IsValidForReport(global::FPMXLClient.ReportManagement.IDynamicReport rep, EPMSuppressParams requestedInfoParams, out string errorMessge) { errorMessge = default; return default; }
    }
}
