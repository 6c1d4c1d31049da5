// Stand-in for FPMXLClient.Office.EPMExcelSheet, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. The sheet wraps the
// worksheet it is made from; its options are the ones DocumentOptionsRepository keeps for that worksheet.
using System;
using System.Linq;

namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet
    {
        private readonly global::Microsoft.Office.Interop.Excel._Worksheet _sheet;
        public EPMExcelSheet(object sourceSheet) { _sheet = sourceSheet as global::Microsoft.Office.Interop.Excel._Worksheet; }
        // Whether a formula of the sheet calls a function that reads the model's data cache (EVGET, EVGTS, EVSND, EVCOM).
        public bool ContainsCacheFunctions() => FormulasCall(@"EV(GET|GTS|SND|COM)");
        // Whether a formula of the sheet calls an EV or EPM worksheet function (EVGET, EPMContextMember, ...).
        public bool ContainsEVFunctions() => FormulasCall(@"EV[A-Z]{3}|EPM[A-Za-z]+");
        public bool ContainsEVFunctions(bool arg0) => ContainsEVFunctions();

        private bool FormulasCall(string functions)
        {
            if (_sheet == null)
                return false;
            var call = new System.Text.RegularExpressions.Regex(@"(?<![A-Za-z0-9_.])(" + functions + @")\s*\(", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            foreach (global::Microsoft.Office.Interop.Excel.Range cell in _sheet.UsedRange.Cells)
                if (cell.Formula is string formula && formula.StartsWith("=") && call.IsMatch(formula))
                    return true;
            return false;
        }
        public static void ForeachCellInRange(global::Microsoft.Office.Interop.Excel.Range captionRange, System.Action<string> arg1) { if (captionRange == null) return; foreach (global::Microsoft.Office.Interop.Excel.Range cell in captionRange) arg1(Convert.ToString(cell.Value2)); }
        public new global::FPMXLClient.Common.ConnectionDescriptor GetDefaultConnectionDescriptor() => GetStoredDefaultConnectionDescriptor();
        public override object GetOfficeDocument() => _sheet;
        public override string GetName() => _sheet?.Name ?? string.Empty;
        public dynamic GetPersistHelper() => GetPersistHelper(null);
        // The connection of the sheet's report with that id; none when the sheet holds no such report.
        public global::FPMXLClient.Common.ConnectionDescriptor GetReportConnectionDescriptor(object activeReportForInputID) => _sheet == null ? null : EPMExcelReportManagerRepository.GetReportManager(_sheet).GetConnectionDescriptor(activeReportForInputID);
        public dynamic GetSheetOptions() => global::FPMXLClient.ReportManagement.DocumentOptionsRepository.GetSheetOptions(_sheet);
        public static bool HasConnectionWhichSupportsCustomMembers() => global::FPMXLClient.Connection.ConnectionManager.GetAllInitializedConnections().Values
            .Any(c => global::FPMXLClient.Connection.ProviderSupport.HasCapability(c.ConnectionDescriptor, global::FPMXLClient.Common.ProviderCapability.CustomMembers));
        public bool IsEvdreSheet { get; set; }
        // The custom members that the sheet's workbook keeps for it, in the model of each open connection (CustomMemberHelper.kept.cs).
        public static void LoadCustomMembers(global::Microsoft.Office.Interop.Excel._Worksheet worksheet)
        {
            foreach (var connection in global::FPMXLClient.Connection.ConnectionManager.GetAllInitializedConnections().Values)
                global::FPMXLClient.Common.CustomMemberHelper.LoadKept(connection.GetActiveApplication() as global::FPMXLClient.OlapUtilities.OlapApplication, worksheet.Parent, worksheet);
        }
        // Locks again, for each open connection, the context members that the sheet and its workbook keep; then computes the
        // send functions that a submit's activation of the sheet found (EPMExcelSheet.send.cs).
        public void LoadWorksheetContext(bool arg0)
        {
            var sheet = _sheet;
            if (sheet == null) return;
            foreach (var connection in global::FPMXLClient.Connection.ConnectionManager.GetAllInitializedConnections().Values)
            {
                var application = connection.GetActiveApplication();
                if (application == null) continue;
                string name = connection.GetConnectionName(application.ApplicationName);
                global::FPMXLClient.ReportManagement.FileOptionsManager.LoadCurrentView(name, application, sheet.Parent);
                global::FPMXLClient.ReportManagement.SheetOptions.LoadCurrentView(name, application, ref sheet);
            }
            SendPendingFunctions();
        }
        public void OnlineMode() { }
        public void OperationAfterSubmit(bool refresh, bool canSubmit) { }
        public bool Protected { get; set; }
        public void RefreshRange(global::Microsoft.Office.Interop.Excel.Range r) { }
        public static dynamic SheetOnRefresh { get; set; }
        public static System.Collections.Generic.Dictionary<string, string> MapCellReferenceToMemberID { get; set; } = new System.Collections.Generic.Dictionary<string, string>();
    }
}
