// Stand-in for FPMXLClient.ReportManagement.EPMExcelWorkBookManager (product library): the submit of a workbook. The data
// of every sheet is collected into one submission (EPMExcelSheet.submit.cs), confirmed when a dialog is wanted and sent;
// without a refresh after it, the reports keep what was sent as the server's values.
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
            var dataToSubmit = new DataToSubmit(transfer, checkDataCache);
            var sheets = book.Worksheets.Cast<_Worksheet>().Select(w => new global::FPMXLClient.Office.EPMExcelSheet(w)).ToList();
            foreach (var sheet in sheets)
                sheet.GetAllDataToSubmit(dataToSubmit, refresh);
            dataToSubmit.GetConfirmationMessage(out bool hasData);
            if (!hasData || (showDialog && !global::FPMXLClient.Persistence.UserPreferenceHelperBase.HideSubmitWarning && !dataToSubmit.ConfirmSubmit()))
                return;
            results = dataToSubmit.SubmitData();
            hasSubmitGotRun = true;
            if (!refresh && results.All(r => r.RejectCount == 0))
                sheets[0].UpdateReportsDataCache(dataToSubmit);
        }
    }
}
