// Stand-in for FPMXLClient.EvdreManagement.EvdreManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. The engine's refresh or expand of
// sheets that hold an EVDRE asks the add-in for the book's VBA hooks around it (VbaCallerRequested).
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.ActionResources.Windows.ViewModels;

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

        // Runs the refresh (or expand) of the sheets; when one of them holds an EVDRE, BeforeRefresh (BeforeExpand) is asked
        // first and an answer of False stops it, AfterRefresh (AfterExpand) after it.
        internal static void RunWithHooks(IEnumerable<global::Microsoft.Office.Interop.Excel._Worksheet> sheets, bool expand, Action work)
        {
            var evdre = sheets.OfType<global::Microsoft.Office.Interop.Excel.Worksheet>().Any(EvdreManagerRepository.HasEvdreFunctions);
            if (evdre && !AskVba(expand ? VbaCallerType.BeforeExpand : VbaCallerType.BeforeRefresh))
                return;
            work();
            if (evdre)
                AskVba(expand ? VbaCallerType.AfterExpand : VbaCallerType.AfterRefresh);
        }

        // The add-in's answer for the hook; no answer, or any but False, lets the work go on.
        private static bool AskVba(VbaCallerType type)
        {
            var request = new global::FPMXLClient.ActionResources.VbaCallerEventArgs { VbaCallerType = type };
            VbaCallerRequested?.Invoke(null, request);
            return !(request.Response is bool allowed) || allowed;
        }
    }
}
