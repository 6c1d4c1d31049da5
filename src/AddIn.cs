/*
 * Dispatches ribbon command ids to the add-in's refresh, expand, submit, commit, transfer and
 * cell-locking routines, and opens the help and the report manager dialog. ExecuteUICommand uses
 * SelectedSheets, which StoreSeletedSheets fills, to choose between a multi-sheet refresh and a
 * single-sheet action. Errors become a logged entry, an optional dialog and a false result.
 * AddDynReport and ReportManager share one sequence: get the container's report manager, show the
 * report manager dialog, back up reports for undo after OK, hook the loading box and message
 * events, run the VBA before-refresh hook, refresh, run the after-refresh hook, and unhook
 * everything in finally.
 */
namespace FPMXLClient
{
    #region Usings
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Interop.Word;
    using Microsoft.Office.Interop.PowerPoint;

    using Books;
    using AddInState;
    using Common;
    using Common.CustomEventArgs;
    using Common.Filters;
    using Connection;
    using Context;
    using EvdreCommon;
    using EvdreManagement;
    using Export;
    using Forms;
    using Forms.Base.Classes;
    using Forms.BudgetImport;
    using Forms.Classes;
    using Forms.Classes.SyncGridHandlers;
    using Forms.Options;
    using Forms.ReportManager;
    using Forms.ReportManager.Wizard;
    using LogSettings;
    using Logging;
    using Office;
    using OlapUtilities;
    using OlapUtilities.Filter;
    using OlapUtilities.Filter.Advanced;
    using OlapUtilities.Variables;
    using ReportManagement;
    using Resources = Common.Properties.Resources;
    using UILayer;
    using UILayer.Classes;
    using UILayer.UI;
    using Utils;
    using AddinTable = UILayer.UI.AddinTable;
    using System.Runtime.InteropServices;
    using FPMXLClient.API;
    #endregion

    #region AddIn

    internal static partial class AddIn
    {
        #region constants

        /// <summary>
        /// Name of this Plugin as it is shown ain in the report manager
        /// </summary>
        public const string g_plugInRegFriendlyName = "SAP BusinessObjects FPM Excel Client";

        private const int MaxPromptTry = 3;

        /// <summary>
        /// default application toolbar layout
        /// </summary>
        public const string g_plugInToolbarLayout = "Toolbar";

        /// <summary>
        /// Excel UndoSheet of current Excel workbook
        /// </summary>
        public const string g_undoSheetName = "__Analyzer_UndoSheet";

        /// <summary>
        /// undo registered menu command ide
        /// </summary>
        public const string g_menuCommandId = "__Analyzer_Menu_Id_";

        public const string g_customMembersDispatcher = "AnalyzerCMDispatcher";

        /// <summary>
        /// name of the custom meber name value pair
        /// </summary>
        public const string g_customMembers = "AnalyzerCustomMembers";

        /// <summary>
        /// Like the other Analyzer-prefixed constants here, the value itself is the key string, so
        /// editing it changes the name being written or looked up rather than just a label.
        /// </summary>
        public const string g_connectionInfo = "AnalyzerDocumentConnectionDesc";

        public const string g_isNotAFreeForm = "AnalyzerIsNotAFreeForm";

        public const string g_filteringInfo = "AnalyzerFiltering";

        public const string g_sortingInfo = "AnalyzerSorting";

        public const string g_rankingInfo = "AnalyzerRanking";

        public const string g_attributesInfo = "AnalyzerAttributes";

        public const string g_dynamicDefinedDownAxis = "AnalyzerDynDownAxis";

        public const string g_dynamicDefinedAcrossAxis = "AnalyzerDynAcrossAxis";

        public const string g_dynamicPageHeaders = "AnalyzerPageHeaders";

        public const string g_flashVarsDispatcher = "AnalyzerFVDispatcher";

        public const string g_flashVars = "AnalyzerFlashVars";

        public const string g_flashMovieDataDispatcher = "AnalyzerFlashDataDispatcher";

        public const string g_flashMovieData = "AnalyzerFlashMovieData";

        public const string g_upExceptionsInfo = "AnalyzerUpExceptions";

        public const long adStateInterrupted = -1;

        /// <summary>
        /// Holds 31, which matches Excel's own limit on the length of a worksheet name.
        /// </summary>
        public const int INTEL_FORMAT_MAX_SHEET_NAME = 31;

        #endregion

        #region P/Invoke

        /// <summary>
        /// Restore focus to the excel application window.
        /// </summary>
        /// <param name="hwnd">Window handle.</param>
        /// <returns>unmaned</returns>
        [DllImport("user32")]
        public static extern int SetActiveWindow(int hwnd);

        #endregion P/Invoke

        #region variables

        internal static ShowLoadBoxDelegate _showLoadBox;

        internal static HideLoadBoxDelegate _hideLoadBox;

        internal static IEPMReportManager _epmReportManager;

        private static UIActionManager ui;

        private static IVariableContainerList _variableContainerList;

        private static IConnectionManager _connectionManager;

        #endregion

        #region accessors

        /// <summary>
        /// Plain pass-through to _bActivated with no checks, so any caller can switch the flag
        /// either way.
        /// </summary>
        public static bool Activated
        {
            get { return _bActivated; }
            set { _bActivated = value; }
        }

        /// <summary>
        /// StoreSeletedSheets fills this with compatible selected worksheets sorted by name, or
        /// sets it to null when that method fails; ExecuteUICommand reads its Count to pick
        /// multi-sheet refresh.
        /// </summary>
        public static List<_Worksheet> SelectedSheets { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Returns true whenever the switch finishes, including for an id that matches no case, in
        /// which case nothing runs. InternalServerErrorException is caught first and shown in a web
        /// browser error dialog; any other exception is logged and shown as a warning; both paths
        /// return false.
        /// </summary>
        public static bool ExecuteUICommand(string commandId)
        {
            bool returnValue;
            try
            {
                switch (commandId)
                {
                    case "Test":
                        // Runs only when an Excel workbook is active; if the active sheet is a
                        // chart sheet, the as-cast yields null and that null is what
                        // GetReportDefinition2 receives with id "000".
                        _Workbook actualworkbook = OfficeApplicationManager.GetExcelActiveWorkbook();
                        if (actualworkbook != null)
                        {
                            var worksheet = actualworkbook.ActiveSheet as Worksheet;
                            EPMAddInAutomation.GetReportDefinition2(worksheet, "000", false);
                        }
                        break;
                    case "ResfreshActiveReport":
                        RefreshActiveReport();
                        break;
                    case "RefreshDefaultButton":
                    case "ResfreshWorksheet":
                    case "ResfreshWorksheetEvdre":
                        // With more than one stored sheet the multi-sheet path runs with true; a
                        // null list, zero or one sheet refreshes only the current sheet. Example:
                        // Sheet1 and Sheet2 grouped gives Count 2, so
                        // RefreshSelectedSheetsWithScan(true) runs.
                        if (SelectedSheets != null && SelectedSheets.Count > 1)
                        {
                            RefreshSelectedSheetsWithScan(true);
                        }
                        else
                        {
                            RefreshSheetWithScan();
                        }
                        break;
                    case "RefreshDefaultButtonEvdre":
                        // Same test as the plain refresh commands, but the multi-sheet call gets
                        // false; the single-sheet fallback is the same RefreshSheetWithScan.
                        if (SelectedSheets != null && SelectedSheets.Count > 1)
                        {
                            RefreshSelectedSheetsWithScan(false);
                        }
                        else
                        {
                            RefreshSheetWithScan();
                        }
                        break;
                    case "RefreshReportsDataOnly":
                        RefreshReportsData();
                        break;

                    case "ExpandDefaultButtonEvdre":
                    case "ExpandWorksheetEvdre":
                        // With several sheets selected, expand commands go through the multi-sheet
                        // refresh with true instead of ExpandEvdreSheet; only a single sheet
                        // reaches ExpandEvdreSheet.
                        if (SelectedSheets != null && SelectedSheets.Count > 1)
                        {
                            RefreshSelectedSheetsWithScan(true);
                        }
                        else
                        {
                            ExpandEvdreSheet();
                        }
                        break;
                    case "ExpandWorkbookEvdre":
                        ExpandEvdreCurrentWorkbook();
                        break;
                    case "ResfreshWorkbook":
                        RefreshBookWithScan();
                        break;
                    case "ResfreshWorkbookEvdre":
                        RefreshBookEvdreWithScan();
                        break;
                    case "ResfreshSelectedCells":
                    case "ResfreshSelectedCellsEvdre":
                        ResfreshSelectedData();
                        break;
                    case "SubmitSheetDataButton":
                        SubmitSheet();
                        break;
                    case "SubmitAndRefreshDefaultButton":
                    case "SubmitAndRefreshSheetDataButton":
                        SubmitAndRefreshSheet();
                        break;
                    case "SubmitWorkbookDataButton":
                        // The first argument is null for both workbook submit commands; only the
                        // second flag differs, false here and true for submit-and-refresh below.
                        SubmitWorkbook(null, false, true);
                        break;
                    case "SubmitAndRefreshWorkbookDataButton":
                        SubmitWorkbook(null, true, true);
                        break;
                    case "CommitChangesButton":
                        CommitChanges();
                        break;
                    case "AbortChangesButton":
                        AbortChanges();
                        break;
                    case "TransferDefaultButton":
                    case "TransferWorksheet":
                        TransferWorksheetData();
                        break;
                    case "TransferWorkbook":
                        TransferWorkbookData();
                        break;
                    case "TransferRollback":
                        TransferRollback();
                        break;
                    case "LockCells":
                        // One method serves both commands: true locks the selected input cells and
                        // false unlocks them.
                        LockSelectedInputCells(true);
                        break;
                    case "UnlockCells":
                        LockSelectedInputCells(false);
                        break;
                }
                // Reached after every case, so success means only that no exception escaped the
                // chosen routine.
                returnValue = true;
            }
            catch (InternalServerErrorException ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowWebBrowserErrorDialog(ex);
                returnValue = false;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                // With either silent flag set, the dialog is suppressed but the error is still
                // logged and false is still returned.
                if (!FPMXlGlobals.SilentConnect && !FPMXlGlobals.IsOnSilentMode)
                {
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, ex);
                }
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Runs only in Excel with an active workbook and reads the selection from the workbook's
        /// first window. Non-worksheet items, data cache sheets, formatting sheets and sheets
        /// EPMExcelSheet does not report as compatible are dropped. An early return leaves
        /// SelectedSheets as it was; an exception sets it to null.
        /// </summary>
        public static void StoreSeletedSheets()
        {
            try
            {
                var selectedSheets = new List<_Worksheet>();
                // The list above is only assigned at the end, so returning here keeps the previous
                // SelectedSheets value.
                if (OfficeApplicationManager.OfficeApplication.GetApplicationType() != ApplicationType.Excel)
                {
                    return;
                }

                var activeWorkbook = OfficeApplicationManager.GetExcelActiveWorkbook();
                if (activeWorkbook == null)
                {
                    return;
                }

                var activeSheet = activeWorkbook.ActiveSheet as Worksheet;
                if (activeWorkbook.Windows.Count > 0)
                {
                    // Excel interop collections are 1-based, so index 1 is the first window.
                    var mainWin = activeWorkbook.Windows[1];
                    foreach (var item in mainWin.SelectedSheets)
                    {
                        // The as-cast gives null for chart sheets, which are skipped with the
                        // other excluded sheet kinds.
                        var sheet = item as _Worksheet;
                        if (sheet == null || EvdreDataCacheManager.IsDataCacheSheet(sheet) || FormattingSheet.IsAFormattingSheet(sheet))
                        {
                            continue;
                        }

                        var epmSheet = new EPMExcelSheet(sheet);
                        if (!epmSheet.IsCompatibleSheet())
                        {
                            continue;
                        }

                        selectedSheets.Add(sheet);
                    }
                }

                if (activeSheet != null)
                {
                    // Worksheet.Select with its default Replace argument makes this one sheet the
                    // whole selection, so the grouped selection is collapsed once it has been
                    // recorded.
                    activeSheet.Select();
                }

                // Uses the default string ordering of names, so Sheet10 comes before Sheet2.
                SelectedSheets = (from t in selectedSheets
                                  orderby t.Name
                                  select t).ToList();
            }
            catch (Exception ex)
            {
                // A null list makes ExecuteUICommand fall back to single-sheet actions until the
                // next successful call.
                SelectedSheets = null;
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Reset the Help form.
        /// </summary>
        public static void ResetHelpForm()
        {
            // Clearing the cached reference makes the next OpenHelpFormToDisplayHelp build a new
            // HelpForm.
            _helpForm = null;
        }

        /// <summary>
        /// Opens the help in an Internet Explorer.
        /// </summary>
        public static void DisplayHelp()
        {
            try
            {
                HelpFileLocalizer helpFileLocalizer = new HelpFileLocalizer();

                // Starts IExplore.exe with the localized help URI; if the process cannot start,
                // the error is logged and the help form is shown instead. Failures outside this
                // inner block are only logged, with no dialog.
                if (FPMXlGlobals.UseIeToShowDocumentation)
                {
                    try
                    {
                        Process processStart = new Process()

                        {
                            StartInfo = new ProcessStartInfo("IExplore.exe")
                            {
                                WindowStyle = ProcessWindowStyle.Normal,
                                Arguments = helpFileLocalizer.HelpUri.OriginalString
                            }
                        };

                        processStart.Start();
                    }
                    catch (Exception err)
                    {
                        LogTraceHelper.Error(LoggingCategory.AnalyzerOne, "Error when opening Internet Explorer with the EPM Help");
                        LogTraceHelper.Error(LoggingCategory.AnalyzerOne, err);

                        OpenHelpFormToDisplayHelp(helpFileLocalizer);
                    }
                }
                else
                {
                    OpenHelpFormToDisplayHelp(helpFileLocalizer);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Reuses the cached form and creates one only when none is held, then shows and focuses
        /// it.
        /// </summary>
        private static void OpenHelpFormToDisplayHelp(FPMXLClient.Utils.HelpFileLocalizer helpFileLocalizer)
        {
            if (_helpForm == null)
            {
                _helpForm = new HelpForm(helpFileLocalizer);
            }

            _helpForm.Show();
            _helpForm.Focus();
        }

        /// <summary>
        /// Starts an Add-In Report Definition process inside Excel client. If connection is successfully established redirects the open the report wizard.
        /// If not then show connection dialog. 
        /// </summary>
        public static void AddDynReport()
        {
            // Created before the try block so the finally block can relock on every path,
            // including the early returns.
            EPMExcelLockHelper lockHelper = new EPMExcelLockHelper();

            try
            {
                ConnectionDescriptor connectionDescriptor = OfficeApplicationManager.OfficeApplication.GetDefaultConnectionDescriptorForActiveContainer();

                // With no default connection descriptor for the active container, the method
                // returns with no message; finally still runs.
                if (connectionDescriptor == null)
                {
                    return;
                }

                IConnection currentConnection = ConnectionManager.GetConnection(connectionDescriptor);
                IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();

                EPMReportManager rm = EPMExcelReportManagerRepository.GetReportManager(container);

                // only allowed to create on data sheets not in PP
                if (AddInStateManager.CurrentStateCompliesTo(AddInState.AddInState.IsOnExposedSheet))
                {
                    // The creation is stopped only when both conditions hold: an exposed sheet in
                    // Word or PowerPoint. In Excel, this check always lets creation continue.
                    if (OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.Word
                        || OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.PowerPoint)
                    {
                        return;
                    }
                }

                // Null is passed because no report exists yet; ReportManager passes the active
                // report instead.
                rm.EnsureDependencyLoading(null);

                using (var reportManagerDialog = new ReportManagerDialog(connectionDescriptor, currentConnection.GetApplication(connectionDescriptor.GetApplicationName()), null))
                {
                    if (UIHelper.ShowDialog(reportManagerDialog) == DialogResult.OK)
                    {
                        //Backup all the reports in order to enable the undo operation
                        var undo = new EPMOfficeUndoManager(container);
                        // The backup is taken only after OK, so cancelling the dialog leaves no
                        // undo snapshot.
                        undo.SaveReportsByOfficeDocument();

                        // Subscribed only after OK; the finally block unsubscribes them on every
                        // path.
                        EPMReportManager.LoadingUIShow += LoadBox.Show;
                        EPMReportManager.LoadingUIHide += LoadBox.Hide;
                        MessageManager.MessageRequested += MessageRequested;
                        LoadBox.Show(Common.Properties.Resources.IDS_PROCESS_PROGRESS, true);

                        // Unlocked for the refresh work here and locked again in finally, whatever
                        // the outcome.
                        lockHelper.Unlock();

                        // When the container already has an active report, the
                        // hide-empty-rows/columns setting is removed from the sheet options stored
                        // under "FPMExcelClientSheetOptions".
                        if (rm.HasAnActiveReport())
                        {
                            IPersistHelper persistHelper = container.GetPersistHelper("FPMExcelClientSheetOptions");
                            SheetOptions options = DocumentOptionsRepository.GetSheetOptions(persistHelper);
                            options.RemoveHideEmptyRowsColumns();
                        }

                        // The active connection, application name and report id are taken from the
                        // dialog's report before refreshing, so the new report becomes the active
                        // one.
                        ConnectionManager.SetActiveConnectionDescriptor(reportManagerDialog.Report.ConnectionDescriptor);
                        ConnectionManager.SetActiveApplicationName(reportManagerDialog.Report.ApplicationName);
                        OfficeApplicationManager.ActiveReportID = reportManagerDialog.Report.ReportIdent;
                        // A false result from the VBA hook cancels the refresh. Returning here
                        // still runs finally, which relocks, hides the load box and unhooks the
                        // events.
                        if (!VbaEventCaller.BeforeRefresh())
                        {
                            return;
                        }

                        rm.RefreshNewReport(reportManagerDialog.Report);
                        VbaEventCaller.AfterRefresh();

                        // Inputable state is refreshed only when an Excel workbook is active, so
                        // Word and PowerPoint skip it.
                        if (OfficeApplicationManager.GetExcelActiveWorkbook() != null)
                        {
                            AddInStateManager.UpdateInputable(OfficeApplicationManager.GetExcelActiveWorkbook());
                        }

                        // For FireFly connections a variables-changed notification follows,
                        // passing an empty string and true.
                        if (connectionDescriptor.IsFireFly())
                        {
                            // Firefly applies synchronization through variables.
                            EPMExcelReportManagerRepository.VariablesChanged(container, string.Empty, true);
                        }
                    }
                }
            }
            catch (CantCreateTable tableEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, tableEx);
                // The dialog shows the inner exception's message as its detail text.
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.CreateTable_Ex_Title, Resources.CreateTable_Ex_TableTooBig, tableEx.InnerException.Message);
            }
            catch (CantWriteBecauseOfOverwrittingException writeEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, writeEx);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.IDS_ERROR_CANT_WRITE_REPORT_OVERWRITING, writeEx);
            }
            catch (ReportExecutionFailedException reEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, reEx);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, string.Format(Resources.ErrorExecuteReportFailed, reEx.ReportName), reEx);
            }
            catch (MissingAxisWithCustomMembersException maEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, maEx);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.ReportCreation_InvalidAxis, maEx);
            }
            catch (ExcelLimitException excelEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, excelEx);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.IDSE_ERR_TITLE_REPORT, excelEx);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.IDSE_ERR_TITLE_GENERAL, ex);
            }
            finally
            {
                // Order of cleanup: relock, finish the cancel request with (false, true), hide the
                // load box, then remove the three event handlers.
                lockHelper.Lock();
                FinalizeCancelRequest(false, true);
                LoadBox.Hide();

                EPMReportManager.LoadingUIShow -= LoadBox.Show;
                EPMReportManager.LoadingUIHide -= LoadBox.Hide;
                MessageManager.MessageRequested -= MessageRequested;
            }
        }

        /// <summary>
        /// With no active report this hands off to AddDynReport and returns; otherwise it edits the
        /// existing report. Unlike AddDynReport, every catch here logs and rethrows, and some also
        /// show a dialog first, so callers see the exception. The refresh flag set on OK drives the
        /// print-area update and the active-report notification in finally.
        /// </summary>
        public static void ReportManager()
        {
            var container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
            var refresh = false;
            EPMReportManager reportsManager = null;
            try
            {
                reportsManager = EPMExcelReportManagerRepository.GetReportManager(container);

                // Print areas are processed before the dialog opens and updated again in finally
                // only when the dialog was confirmed.
                reportsManager.ProcessPrintAreas();

                var report = reportsManager.GetActiveReport();
                if (report == null)
                {
                    AddDynReport();
                    return;
                }

                // The dynamic selection backup is checked only when both the global setting and
                // the report's own sheet option are on.
                if (FPMXlGlobals.RestoreDynamicVersionOnEditReport && report.ReportOptions.SheetOptions.RestoreDynamicOnRefresh)
                {
                    report.CheckDynamicSelectionBackup();
                }

                reportsManager.EnsureDependencyLoading(report);

                //Backup all the reports in order to enable the undo operation
                var undo = new EPMOfficeUndoManager(container);

                using (var reportManagerDialog =
                    new ReportManagerDialog(report.ConnectionDescriptor, report.OlapApplication, report))
                {
                    if (UIHelper.ShowDialog(reportManagerDialog) == DialogResult.OK)
                    {
                        // Set before the VBA hook runs, so even a vetoed refresh still triggers
                        // UpdatePrintAreas and ActiveReportChanged in finally.
                        refresh = true;

                        undo.SaveReportsByOfficeDocument();

                        EPMReportManager.LoadingUIShow += LoadBox.Show;
                        EPMReportManager.LoadingUIHide += LoadBox.Hide;
                        MessageManager.MessageRequested += MessageRequested;
                        LoadBox.Show(Common.Properties.Resources.IDS_PROCESS_PROGRESS, true);

                        if (!VbaEventCaller.BeforeRefresh())
                        {
                            return;
                        }

                        reportsManager.RefreshReport(reportManagerDialog.Report);
                        VbaEventCaller.AfterRefresh();

                        if (OfficeApplicationManager.GetExcelActiveWorkbook() != null)
                        {
                            AddInStateManager.UpdateInputable(OfficeApplicationManager.GetExcelActiveWorkbook());
                        }
                    }
                }
            }
            catch (NoActiveReportFoundException ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                throw;
            }
            catch (CantChangeTableSize tableEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, tableEx);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.ResizeTable_Ex_Tile, Resources.ResizeTable_Ex_ResizeTooBig, tableEx.InnerException.Message);
                // After the dialog the exception is rethrown, so the caller still sees the
                // failure.
                throw;
            }
            catch (InvalidConnectionException conEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, conEx);
                throw;
            }
            catch (ReportExecutionFailedException reEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, reEx);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, string.Format(Resources.ErrorExecuteReportFailed, reEx.ReportName), reEx);
                throw;
            }
            catch (CantWriteBecauseOfOverwrittingException writeEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, writeEx);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.IDS_ERROR_CANT_WRITE_REPORT_OVERWRITING, writeEx);
                throw;
            }
            catch (MissingAxisWithCustomMembersException maEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, maEx);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.ReportCreation_InvalidAxis, maEx);
                throw;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                throw;
            }
            finally
            {
                // The second argument is false here, where AddDynReport passes true; there is no
                // lock helper to restore in this method.
                FinalizeCancelRequest(false, false);
                LoadBox.Hide();

                EPMReportManager.LoadingUIShow -= LoadBox.Show;
                EPMReportManager.LoadingUIHide -= LoadBox.Hide;
                MessageManager.MessageRequested -= MessageRequested;

                if (refresh)
                {
                    // reportsManager is null only when GetReportManager threw before assignment;
                    // refresh is still false in that case, so this guard is an extra check.
                    if (reportsManager != null)
                    {
                        reportsManager.UpdatePrintAreas();
                    }

                    // Notifies with the container's document, the report id currently held by
                    // OfficeApplicationManager, and true.
                    EPMExcelReportManagerRepository.ActiveReportChanged(container.GetOfficeDocument(), OfficeApplicationManager.ActiveReportID, true);
                }
            }
        }

        /// <summary>
        /// Opens the workstatus setting only when the controller reports one; otherwise it shows a
        /// warning message box and changes nothing.
        /// </summary>
        public static void EditWorkstatus()
        {
            UILayer.Classes.WorkstatusController workstatusController = new UILayer.Classes.WorkstatusController();
            if (workstatusController.HasWorkstatus)
            {
                workstatusController.SetWorkstatus();
            }
            else
            {
                MessageBoxControler.Show(Common.Properties.Resources.IDS_WORKSTATUS_NOWORKSTATUS, Common.Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion
    }

    #endregion AddIn
}
