// Stand-in for FPMXLClient.EvdreManagement.EvdreManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.EvdreManagement
{
    public partial class EvdreManager
    {
        public void AddEvdreReport(global::FPMXLClient.ReportManagement.EvdreReport evdrereport) { }
        public bool FoundInInsertRange(ref global::FPMXLClient.ReportManagement.EvdreReport evdreReport, ref global::Microsoft.Office.Interop.Excel.Range oTargetRange, bool bIsRow) => default;
        public global::FPMXLClient.ReportManagement.EvdreExpansionBaseElement GetExpansionElementForFilter() => default;
        public static event System.EventHandler<global::FPMXLClient.Common.CustomEventArgs.LoadBoxEventArgs> LoadingUIHide;
        public static event System.EventHandler<global::FPMXLClient.Common.CustomEventArgs.LoadBoxEventArgs> LoadingUIShow;
        public static event EventHandler<global::FPMXLClient.ActionResources.VbaCallerEventArgs> VbaCallerRequested;
    }
}
