// Stand-in for FPMXLClient.Office.ExcelApplication, part of a library of the product that the repository does not hold:
// the office application around the Excel host (Microsoft.Office.Interop.Excel._Application stand-in).
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using Xl = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Office
{
    public partial class ExcelApplication : OfficeApplication, IExcelApplication
    {
        public ExcelApplication(Xl._Application application) : base(application) { }

        private Xl._Application App => (Xl._Application)Host;

        public override ApplicationType GetApplicationType() => ApplicationType.Excel;
        public override int GetVersion() => (int)double.Parse(App.Version, System.Globalization.CultureInfo.InvariantCulture);
        public override string GetDocumentGenericName() => "Workbook";
        public override bool IsReportFormattingAvailable() => true;
        public override bool IsPageHeaderAvailable() => true;
        public override IWordAndPptContainer GetActiveWdPptContainer() => null;

        // Excel runs no command of the add-in while sheet tabs are grouped: the add-in first selects the active sheet alone.
        public override bool CanExecuteCommand() => base.CanExecuteCommand() && !(App.ActiveWindow?.SelectedSheets.Count > 1);

        public override IOfficeFile ActiveOfficeFile => App.ActiveWorkbook == null ? null : new ExcelOfficeFile(App.ActiveWorkbook) as IOfficeFile;

        public override IOfficeConnectionContainer TryGetActiveContainer() => GetContainer(App.ActiveSheet);

        // A container is the add-in's view of one worksheet.
        public override IOfficeConnectionContainer GetContainer(object file) =>
            file is Xl._Worksheet sheet ? new EPMExcelSheet(sheet) as IOfficeConnectionContainer : file as IOfficeConnectionContainer;

        public ReportManagement.SheetOptions GetActiveSheetOptionsOrDefault() =>
            (TryGetActiveContainer() as EPMExcelSheet)?.GetSheetOptions() as ReportManagement.SheetOptions;

        public override void ActivateOfficeFile(string name)
        {
            var book = App.Workbooks.Cast<Xl.Workbook>().FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));
            if (book == null) return;
            book.Activate();
            OnActiveOfficeFileChanged();
        }

        public override void CreateOfficeDocument()
        {
            App.Workbooks.Add();
            OnActiveOfficeFileChanged();
        }

        public override string GetActiveOfficeFileSaveName() => App.ActiveWorkbook?.Name ?? string.Empty;
        public override IntPtr GetApplicationHwnd() => new IntPtr(App.Hwnd);
        public override bool IsVisible() => App.Visible;
        public override void Quit() => App.Quit();
        public override object GetDisplayAlerts() => App.DisplayAlerts;
        public override void SetDisplayAlert(object displayAlerts) => App.DisplayAlerts = Convert.ToBoolean(displayAlerts);
        public override void SetDisplayAlertsOff() => App.DisplayAlerts = false;

        // Without a prompt the workbooks close unsaved, as the user would have answered "Don't save";
        // with one, the host decides (the in-memory host asks nobody and closes them as they are).
        public override void CloseAllDocsBeforeCloseApp(bool promptUser)
        {
            foreach (var book in App.Workbooks.Cast<Xl.Workbook>().ToList())
            {
                if (promptUser) book.Close();
                else book.Close(false);
            }
        }

        public override Microsoft.Office.Core.CommandBarControls GetContextualMenuControls() => App.CommandBars["Cell"].Controls;

        protected override IEnumerable<IOfficeFile> EnumerateOfficeFiles() =>
            App.Workbooks.Cast<Xl.Workbook>().Select(b => new ExcelOfficeFile(b) as IOfficeFile);

        protected override IEnumerable<IOfficeConnectionContainer> EnumerateContainers(bool allFiles)
        {
            var books = allFiles ? App.Workbooks.Cast<Xl.Workbook>() : new[] { App.ActiveWorkbook }.Where(b => b != null);
            return books.SelectMany(b => b.Sheets.Cast<object>()).Select(GetContainer);
        }
    }
}
