// Stand-in for FPMXLClient.ReportManagement.EPMExcelWorkBookManager (product library): the submit of a workbook. The data
// of every sheet is collected, each sheet's with its own context, into one submission (EPMExcelSheet.submit.cs), confirmed
// when a dialog is wanted and sent; then each sheet is activated in turn while the submit runs (IsOnSubmit), so that the
// add-in computes the sheet's send functions (EVSND, EPMSaveDataOnly, EVCOM), which send their values; without a refresh
// after it, the reports keep what was sent as the server's values.
using System.Collections.ObjectModel;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Common.Extensions;
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class EPMExcelWorkBookManager
    {
        public static void SubmitData(_Workbook book, bool refresh, bool showDialog, bool transfer, ref bool hasSubmitGotRun, ref ReadOnlyCollection<SubmitResult> results, bool checkDataCache)
        {
            FPMXlGlobals.IsOnSubmit = true;
            var dataToSubmit = new DataToSubmit(transfer, checkDataCache);
            var sheets = book.Worksheets.Cast<_Worksheet>().ToList();
            InEachSheetContext(sheets, sheet => new global::FPMXLClient.Office.EPMExcelSheet(sheet).GetAllDataToSubmit(dataToSubmit, refresh));
            dataToSubmit.GetConfirmationMessage(out bool hasData);
            if (hasData && showDialog && !global::FPMXLClient.Persistence.UserPreferenceHelperBase.HideSubmitWarning && !dataToSubmit.ConfirmSubmit())
                return;
            if (hasData)
                results = dataToSubmit.SubmitData();
            hasSubmitGotRun = ActivateEachSheet(book) || hasData;
            if (hasData && !refresh && results.All(r => r.RejectCount == 0))
                new global::FPMXLClient.Office.EPMExcelSheet(sheets[0]).UpdateReportsDataCache(dataToSubmit);
        }

        // Activates each sheet in turn, the active one last so that it stays active (a sheet that is active already, as the
        // only sheet of a book is, raises no activation: the add-in is told of it as of a sheet of a loop); whether a sheet
        // had send functions.
        private static bool ActivateEachSheet(_Workbook book)
        {
            bool sent = false;
            var active = book.ActiveSheet as _Worksheet;
            foreach (var sheet in book.Worksheets.Cast<_Worksheet>().OrderBy(s => s == active).ToList())
            {
                if (book.ActiveSheet == sheet)
                    ForceActivedSheetInLoop?.Invoke(sheet, System.EventArgs.Empty);
                else
                    sheet.Activate();
                sent |= FPMXlGlobals.DataSendFunctionCalculated;
            }
            return sent;
        }
    }
}
