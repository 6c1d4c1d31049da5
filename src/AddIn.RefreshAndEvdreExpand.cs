/*
 * Implements the ribbon commands that refresh reports, expand EVDRE sheets and workbooks, insert
 * EVDRE members, switch axes, open the connection manager, and copy or paste reports through the
 * clipboard. Most commands share one bracket: unlock sheets or workbooks, suspend screen updating,
 * alerts or events, attach the shared load box to the report and EVDRE managers' static loading
 * events and to the message manager, do the work, then reverse each step in a finally block.
 * Refreshes set a global refresh flag while they run. On exit they call FinalizeCancelRequest,
 * which, when a refresh cancel is pending, puts reports back to the last versions kept by the undo
 * manager. Special copy packs the active report, its connection, credentials and custom members
 * into one encrypted clipboard string; special paste decrypts that string, logs on to the copied
 * connection and places the report in the active container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Common.Cryptography;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Context;
using FPMXLClient.EvdreManagement;
using FPMXLClient.EvdreManagement.Options;
using FPMXLClient.ExcelUIDialog;
using FPMXLClient.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Functions;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OfficeGUI.ApplicationLayer;
using FPMXLClient.OfficeGUI.FormsInformations.DataObjects;
using FPMXLClient.OfficeGUI.Forms;
using FPMXLClient.OfficeGUI.Forms.ImportWizard_Page1;
using FPMXLClient.OfficeGUI.Forms.ImportWizard_Page2;
using FPMXLClient.OfficeGUI.Forms.ImportWizard_Page3;
using FPMXLClient.OfficeGUI.Forms.ImportWizard_Page4;
using FPMXLClient.OfficeGUI.Forms.ImportWizard_Page5;
using FPMXLClient.OfficeGUI.Forms.ImportWizard_Page6;
using FPMXLClient.OfficeGUI.Forms.ImportWizard_Page7;
using FPMXLClient.OfficeGUI.PropertyHandlerImp;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.ReportManagement.PlugIn;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.UI.Forms.SheeSelection;
using FPMXLClient.UILayer.UI.Forms.Views.ConnectionManager;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using CustomTaskPane = FPMXLClient.Office.CustomTaskPane;
using Range = Microsoft.Office.Interop.Excel.Range;
using UI = FPMXLClient.UILayer.UI;

namespace FPMXLClient
{
    internal static partial class AddIn
    {
        #region Handling Of cancel requestion

        /// <summary>
        /// Finalizes the cancel request after the process (Cancel process is desynchronized)
        /// </summary>
        /// <param name="applyOnExcelWorkbook">if set to <c>true</c> [apply on excel workbook].</param>
        /// <param name="notifyActiveReportChanged">if set to <c>true</c> [notify active report changed].</param>
        private static void FinalizeCancelRequest(bool applyOnExcelWorkbook, bool notifyActiveReportChanged)
        {
            // Does nothing unless a refresh cancel is pending. The work sits in try/finally so
            // that the pending request is passed to Handle even when restoring a report throws.
            if (CancelRequestManager.Pending(CancelActionType.Refreshing))
            {
                try
                {
                    // applyOnExcelWorkbook selects the scope. True walks every worksheet of every
                    // open workbook, which is what the workbook-level refreshes pass. False
                    // restores only the active container and can then raise the active-report
                    // notification.
                    if (applyOnExcelWorkbook)
                    {
                        // Without an Excel application there is nothing to walk, and the
                        // workbook-wide branch restores nothing.
                        if (OfficeApplicationManager.GetExcelApplication() != null)
                        {
                            foreach (_Workbook workbook in OfficeApplicationManager.GetExcelApplication().Workbooks)
                            {
                                foreach (_Worksheet worksheet in workbook.Worksheets)
                                {
                                    // Each worksheet gets its own container wrapper, report
                                    // manager and undo manager. The undo manager supplies the last
                                    // stored version of each report on that sheet.
                                    var officeContainer = new EPMExcelSheet(worksheet);
                                    EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(officeContainer);
                                    var undoManager = new EPMOfficeUndoManager(officeContainer);
                                    List<IDynamicReport> lastVersionOfReports = undoManager.RetreiveLastVersionOfReports();

                                    // In the workbook-wide branch every stored version is applied,
                                    // with no filter on an expanded report.
                                    foreach (IDynamicReport lastVersion in lastVersionOfReports)
                                    {
                                        reportManager.UpdateConnectedReport(lastVersion);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Active-container branch. Unlike the workbook loop, it uses
                        // GetActiveContainer and applies the expanded-report filter below.
                        IOfficeConnectionContainer officeContainer = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                        EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(officeContainer);
                        var undoManager = new EPMOfficeUndoManager(officeContainer);
                        List<IDynamicReport> lastVersionOfReports = undoManager.RetreiveLastVersionOfReports();

                        foreach (IDynamicReport lastVersion in lastVersionOfReports)
                        {
                            // Filter on the report being expanded. When
                            // FPMXlGlobals.ExpandedReportIdent is null or empty, every stored
                            // version is applied. Otherwise only the version whose ident matches
                            // it, or whose across-axis or down-axis owner is that ident, is
                            // applied. Example: with ExpandedReportIdent "R1", versions for "R1"
                            // and for a report with DownAxisOwner "R1" are restored, while an
                            // unrelated report "R2" keeps its current state.
                            if (string.IsNullOrEmpty(FPMXlGlobals.ExpandedReportIdent) || lastVersion.ReportIdent == FPMXlGlobals.ExpandedReportIdent || lastVersion.AcrossAxisOwner == FPMXlGlobals.ExpandedReportIdent || lastVersion.DownAxisOwner == FPMXlGlobals.ExpandedReportIdent)
                            {
                                reportManager.UpdateConnectedReport(lastVersion);
                            }
                        }

                        // Raises the active-report-changed notification for the container's
                        // document and the current ActiveReportID after the reports were replaced.
                        if (notifyActiveReportChanged)
                            EPMExcelReportManagerRepository.ActiveReportChanged(officeContainer.GetOfficeDocument(), OfficeApplicationManager.ActiveReportID, true);
                    }
                }
                finally
                {
                    // Runs even when restoring fails, so the pending Refreshing cancel is always
                    // passed to Handle.
                    CancelRequestManager.Handle(CancelActionType.Refreshing);
                }
            }
        }
        #endregion

        /// <summary>
        /// Refreshes every report of the active container with alerts off and the worksheet
        /// unlocked. It returns early when there is no active container or the report manager has
        /// nothing to refresh. The finally block then resets the refresh flags, runs the cancel
        /// restore, hides the load box, detaches every handler, relocks and restores alerts.
        /// </summary>
        public static void RefreshSheetWithScan()
        {
            using (var mainPerf = PerformanceTrace.StartMethodTrace(LevelLog.Info, "RefreshSheetWithScan"))
            {
                EPMExcelLockHelper lockHelper = null;
                // Read before alerts are switched off, so that the finally block restores the
                // user's own setting instead of forcing one.
                object isDisplayingAlert = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();

                try
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
                    // TryGetActiveContainer can return null; the command then ends quietly, and
                    // the finally block still runs its clean-up.
                    IOfficeConnectionContainer officeContainer = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();

                    if (officeContainer == null)
                        return;

                    // Only worksheets are unlocked. For any other document lockHelper stays null,
                    // and the finally block skips Lock.
                    var excelSheet = officeContainer.GetOfficeDocument() as Worksheet;
                    if (excelSheet != null)
                    {
                        lockHelper = new EPMExcelLockHelper(excelSheet);
                        lockHelper.Unlock(excelSheet);
                    }

                    using (PerformanceTrace.StartTrace(string.Concat("Refresh sheet ", officeContainer.GetName())))
                    {
                        using (PerformanceTrace.StartTrace(LevelLog.Debug, "Warning in case of big report management"))
                        {
                            EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(officeContainer);

                            // Stops before any handler is attached or the load box is shown. The
                            // -= lines in finally are still harmless, because removing a delegate
                            // that was never added leaves an event unchanged.
                            if (!reportManager.HasRefreshRepport())
                                return;
                        }

                        using (PerformanceTrace.StartMethodTrace("Loading box management"))
                        {
                            // Each += on these static events has a matching -= in finally. Without
                            // it, every further refresh would add another copy of the same
                            // handlers.
                            EPMReportManager.LoadingUIShow += UI.LoadBox.Show;
                            EPMReportManager.LoadingUIHide += UI.LoadBox.Hide;
                            EvdreManager.LoadingUIShow += UI.LoadBox.Show;
                            EvdreManager.LoadingUIHide += UI.LoadBox.Hide;
                            MessageManager.MessageRequested += MessageRequested;

                            // The load box is shown tied to CancelActionType.Refreshing, the same
                            // type that FinalizeCancelRequest and the generic catch test with
                            // CancelRequestManager.Pending.
                            UI.LoadBox.Show(Resources.IDS_PROCESS_PROGRESS, CancelActionType.Refreshing, true);
                        }

                        // Global flag held for the duration of the refresh and cleared first thing
                        // in finally.
                        FPMXlGlobals.IsOnRefreshAction = true;

                        using (PerformanceTrace.StartMethodTrace("Refresh Document"))
                        {
                            // Static switch on the undo manager, set only around this document
                            // refresh and reset in finally even when RefreshDocument throws.
                            EPMOfficeUndoManager.SaveOnlyAfterReportsAreLoaded = true;
                            officeContainer.RefreshDocument(true, true);
                        }

                        // Reached only when RefreshDocument returns normally. The cell locking
                        // state is updated with a null argument.
                        UpdateCellLockingState(null);
                    }
                }
                catch (CantWriteBecauseOfOverwrittingException ex)
                {
                    // An overwrite conflict is logged and shown as an error dialog, and is not
                    // rethrown.
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.IDS_ERROR_CANT_WRITE_REPORT_OVERWRITING, ex);
                }
                catch (Exception ex)
                {
                    // Any other exception is swallowed when a refresh cancel is pending; the
                    // cancel restore in finally then takes over. Without a pending cancel, the
                    // exception is logged and rethrown after finally has run.
                    if (!CancelRequestManager.Pending(CancelActionType.Refreshing))
                    {
                        LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                        throw;
                    }
                }
                finally
                {
                    using (PerformanceTrace.StartTrace(LevelLog.Debug, "Refresh Sheet With Scan FINALLY"))
                    {
                        EPMOfficeUndoManager.SaveOnlyAfterReportsAreLoaded = false;
                        FPMXlGlobals.IsOnRefreshAction = false;
                        // Passes false and true, so only the active container's reports are
                        // restored and the active-report notification is raised.
                        FinalizeCancelRequest(false, true);
                        UI.LoadBox.Hide();

                        EPMReportManager.LoadingUIShow -= UI.LoadBox.Show;
                        EPMReportManager.LoadingUIHide -= UI.LoadBox.Hide;
                        EvdreManager.LoadingUIShow -= UI.LoadBox.Show;
                        EvdreManager.LoadingUIHide -= UI.LoadBox.Hide;
                        MessageManager.MessageRequested -= MessageRequested;

                        // Relocks only when a worksheet was unlocked above.
                        if (lockHelper != null)
                            lockHelper.Lock();

                        // Puts back the alert value captured at entry.
                        OfficeApplicationManager.OfficeApplication.SetDisplayAlert(isDisplayingAlert);

                        // Last step, after all UI state is restored: the WPF thread helper is
                        // asked to ensure the dispatcher is not blocked, with the label "refresh".
                        WPFUILayer.Helpers.ThreadHelper.TryEnsureDispatcherIsNotBlocked("refresh");
                    }
                }
            }
        }

        /// <summary>
        /// Expands the active container's EVDRE document with screen updating blocked, locking
        /// lifted and sheet protection removed. There is no catch, so an error reaches the caller
        /// after the finally block has hidden the load box, relocked, reprotected, cleared
        /// IsOnRefresh, detached the handlers and unblocked the screen.
        /// </summary>
        public static void ExpandEvdreSheet()
        {
            using (var mainPerf = PerformanceTrace.StartMethodTrace(LevelLog.Info, "ExpandEvdreSheet"))
            {
                BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());

                // The parameterless lock helper is created before the try, so it is never null,
                // and Lock is called unconditionally in finally.
                EPMExcelLockHelper lockHelper = new EPMExcelLockHelper();
                SheetProtectionManager protectionManager = null;
                _Worksheet sheet = null;

                try
                {
                    blockScreenUpdate.Block();
                    lockHelper.Unlock();
                    EvdreManager.LoadingUIShow += UI.LoadBox.Show;
                    EvdreManager.LoadingUIHide += UI.LoadBox.Hide;
                    MessageManager.MessageRequested += MessageRequested;

                    // This method uses IsOnRefresh, not the IsOnRefreshAction flag used by the
                    // scan refreshes.
                    FPMXlGlobals.IsOnRefresh = true;
                    // This overload of Show gets no CancelActionType, so this expand is not tied
                    // to the Refreshing cancel handling.
                    UI.LoadBox.Show(Resources.IDS_PROCESS_PROGRESS, true);

                    IOfficeConnectionContainer officeContainer = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                    // A non-worksheet document casts to null, and protection handling is skipped
                    // for it.
                    sheet = officeContainer.GetOfficeDocument() as _Worksheet;

                    if (sheet != null)
                    {
                        protectionManager = new SheetProtectionManager(sheet);
                        // Protection is removed before ExpandDocument and put back in finally only
                        // when a protection manager was created here.
                        protectionManager.UnprotectSheet();
                    }

                    officeContainer.ExpandDocument();

                }
                finally
                {
                    // Clean-up starts with the load box, so it closes even when the expand throws.
                    UI.LoadBox.Hide();
                    lockHelper.Lock();

                    if (sheet != null && protectionManager != null)
                    {
                        protectionManager.ProtectSheet();
                    }

                    FPMXlGlobals.IsOnRefresh = false;
                    EvdreManager.LoadingUIShow -= UI.LoadBox.Show;
                    EvdreManager.LoadingUIHide -= UI.LoadBox.Hide;
                    MessageManager.MessageRequested -= MessageRequested;
                    // Screen updating is unblocked last, after protection and locking are back in
                    // place.
                    blockScreenUpdate.Unblock();
                    WPFUILayer.Helpers.ThreadHelper.TryEnsureDispatcherIsNotBlocked("evdre");
                }
            }
        }

        /// <summary>
        /// Expands the active sheet, then refreshes it with RefreshSheetWithScan unless the active
        /// workbook's legacy options set EvdreRefreshBySheet; in that case only the expand runs.
        /// Errors from either step are logged and shown in a dialog. The method returns false on
        /// every path.
        /// </summary>
        public static bool EvdreExpandRefreshActiveSheet()
        {
            try
            {
                ExpandEvdreSheet();

                _Workbook workbook = OfficeApplicationManager.GetExcelActiveWorkbook() as _Workbook;

                // The options are read from the active workbook after the expand has finished.
                LegacyWorkbookOptions options = LegacyWorkbookOptions.RetrieveFromWorkbook(workbook);

                if (!options.EvdreRefreshBySheet)
                {
                    RefreshSheetWithScan();
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Error, ex);
            }

            return false;
        }

        /// <summary>
        /// Lets the user pick worksheets of the active workbook in a selection form, then refreshes
        /// that selection through the workbook manager. Closing the form with any result other than
        /// OK does nothing. Errors are logged and shown, and false is returned on every path.
        /// </summary>
        public static bool EvdreExpandRefreshActiveSelectedSheet()
        {
            try
            {
                using (var form = new SheetSelectionForm())
                {
                    Workbook book = OfficeApplicationManager.GetExcelActiveWorkbook() as Workbook;
                    // The form is initialized from the active workbook before it is shown, so its
                    // WorksheetSelection refers to sheets of that same book.
                    form.Initialize(book);

                    if (UIHelper.ShowDialog(form) == DialogResult.OK)
                    {
                        EPMExcelWorkBookManager.RefreshBook(book, true, false, form.WorksheetSelection);
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Error, ex);
            }

            return false;
        }

        /// <summary>
        /// Expands the EVDRE content of the whole active workbook with locking lifted, screen
        /// updating and events blocked, and the load box hooked up. Errors are logged and rethrown
        /// after the finally block reverses the setup.
        /// </summary>
        public static void ExpandEvdreCurrentWorkbook()
        {
            using (var perf = PerformanceTrace.StartMethodTrace("ExpandEvdreCurrentWorkbook"))
            {
                EPMExcelLockHelper lockHelper = new EPMExcelLockHelper();
                BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());
                // Unlike ExpandEvdreSheet, this also blocks events for the duration of the expand.
                ReportManagement.BlockEvents blockEvents = new BlockEvents();

                _Workbook workbook;

                try
                {
                    lockHelper.Unlock();
                    blockScreenUpdate.Block();
                    blockEvents.Block();
                    EvdreManager.LoadingUIShow += UI.LoadBox.Show;
                    EvdreManager.LoadingUIHide += UI.LoadBox.Hide;
                    MessageManager.MessageRequested += MessageRequested;

                    // The workbook is taken from the Excel application's ActiveWorkbook, not from
                    // the active container.
                    workbook = OfficeApplicationManager.GetExcelApplication().ActiveWorkbook;
                    UI.LoadBox.Show(Resources.IDS_PROCESS_PROGRESS, true);

                    // The sheet locker helper is disposed right after ExpandBook, before the outer
                    // finally runs, including when ExpandBook throws.
                    using (EVDRESheetLockerHelper helper = new EVDRESheetLockerHelper(workbook))
                    {
                        EPMExcelWorkBookManager.ExpandBook(workbook);
                    }
                }
                catch (Exception ex)
                {
                    // Logged here, then rethrown to the caller after the finally block.
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                    throw;
                }
                finally
                {
                    UI.LoadBox.Hide();
                    EvdreManager.LoadingUIShow -= UI.LoadBox.Show;
                    EvdreManager.LoadingUIHide -= UI.LoadBox.Hide;
                    MessageManager.MessageRequested -= MessageRequested;
                    // Teardown runs in reverse order of setup: events first, then screen updating,
                    // then locking.
                    blockEvents.Unblock();
                    blockScreenUpdate.Unblock();
                    lockHelper.Lock();
                    WPFUILayer.Helpers.ThreadHelper.TryEnsureDispatcherIsNotBlocked("evdre");
                }
            }
        }

        /// <summary>
        /// Expands each open workbook in turn through the workbook manager, with no locking, screen
        /// or event blocking around it. The first failure ends the loop; it is logged and shown.
        /// Returns false on every path.
        /// </summary>
        public static bool EvdreExpandAll()
        {
            try
            {
                _Workbook workbook;
                // The enumerator is walked by hand, with a finally that disposes it when it
                // implements IDisposable, which is what foreach does over a non-generic
                // collection.
                IEnumerator enumerator = OfficeApplicationManager.GetExcelApplication().Workbooks.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        workbook = (_Workbook)enumerator.Current;

                        EPMExcelWorkBookManager.ExpandBook(workbook);
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Error, ex);
            }

            return false;
        }

        /// <summary>
        /// Refreshes the active range of the active container when it is an EPMExcelSheet. Any
        /// exception is logged and shown in a dialog. Returns false on every path.
        /// </summary>
        public static bool EvdreRefreshRange()
        {
            try
            {
                var officeSheet = OfficeApplicationManager.OfficeApplication.GetActiveContainer() as EPMExcelSheet;
                officeSheet.RefreshActiveRange();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Error, ex);
            }

            return false;
        }

        /// <summary>
        /// Runs the EVDRE member inserter only when there is an active workbook, its active sheet
        /// is a Worksheet, and that sheet has EVDRE reports; otherwise nothing happens. Returns
        /// false on every path.
        /// </summary>
        public static bool EvdreInsertMembers()
        {
            try
            {
                _Workbook wkb = OfficeApplicationManager.GetExcelActiveWorkbook();
                Worksheet wks = null;

                if (wkb != null)
                {
                    // The as-cast gives null for a sheet that is not a Worksheet, for example a
                    // chart sheet, and the check below then skips insertion.
                    wks = wkb.ActiveSheet as Worksheet;
                }

                if (wks != null)
                {
                    if (EvdreManagerRepository.HasEvdreReports(wks))
                    {
                        EvdreMembersInserter inserter = new EvdreMembersInserter(wks);
                        inserter.DoInsertMembers();
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Error, ex);
            }

            return false;
        }

        /// <summary>
        /// Hands the axis switch to the vertical task pane control and returns its result. It
        /// returns false when the pane has no content control, and also when anything throws,
        /// because every exception is swallowed here, including a failed cast of the content
        /// control.
        /// </summary>
        public static bool SwitchAxes()
        {
            try
            {
                ITaskPaneManager taskPane = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager();
                VerticalTaskPaneUserControl control = (VerticalTaskPaneUserControl)taskPane.VerticalTaskPaneContentControl;

                if (control != null)
                {
                    return control.SwitchAxes();
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Shows the connection manager dialog for the current exclusive connection with locking
        /// lifted. Locking is restored in finally; errors are logged and rethrown.
        /// </summary>
        public static void ConnectionManagerDialog()
        {
            var lockHelper = new EPMExcelLockHelper();
            try
            {
                lockHelper.Unlock();
                var currentConnectionId = OfficeApplicationManager.OfficeApplication.GetCurrentExclusiveConnectionUniqueId();
                using (var form = new ConnectionManagerBasicDialog(currentConnectionId))
                {
                    UIHelper.ShowDialog(form);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                throw;
            }
            finally
            {
                lockHelper.Lock();
            }
        }

        /// <summary>
        /// Copies the active report to the clipboard as one encrypted text. It shows an error and
        /// stops when there is no active report or the report manager has no connection descriptor
        /// for it. Nothing is copied when the report's serialization is null or empty.
        /// </summary>
        public static void SpecialCopy()
        {
            IOfficeConnectionContainer officeContainer = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
            EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(officeContainer.GetOfficeDocument());
            IDynamicReport report = reportManager.GetActiveReport();
            if (report is null)
            {
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Report_NoSelection);
                return;
            }

            ConnectionDescriptor connDesc = reportManager.GetConnectionDescriptor(report.ReportIdent);
            if (connDesc is null)
            {
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.SpecialCopy_Error);
                return;
            }

            // The report's own serialization is the last section of the clipboard text.
            string serialisationReports = report.GetSerialisation();
            IConnection iConn = ConnectionManager.GetConnection(report.ConnectionDescriptor);
            // Reentrance credentials of the live connection. When there are none, the credentials
            // section of the clipboard text stays empty.
            Credentials credsForCurrentConn = iConn.GetReentranceCredentials();

            string credsForCurrentConnSerialized = string.Empty;
            if (credsForCurrentConn != null)
            {
                // The credentials are wrapped in CredentialsForSerialization and turned into XML.
                var credentialsForSerialization = new CredentialsForSerialization { Credentials = credsForCurrentConn };
                credsForCurrentConnSerialized = SerializeHelper.GetXmlFromObject(credentialsForSerialization);
            }

            if (!string.IsNullOrEmpty(serialisationReports))
            {
                // Four sections, each preceded by a marker, in the order credentials, connection
                // persist name, custom members, report. Example: with no credentials the text
                // starts "||FPMPC||||FPMCC||", then the persist name, "||FPMCM||", the custom
                // members and "||FPMRPT||" before the report. SpecialPaste passes this text, once
                // decrypted, to GetDataFromSpecialPaste.
                string datasToCopy = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}",
                        "||FPMPC||",
                        credsForCurrentConnSerialized,
                        "||FPMCC||",
                        connDesc.GetPersistName(),
                        "||FPMCM||",
                        CustomMemberHelper.GetSerialisation(report.OlapApplication, officeContainer),
                        "||FPMRPT||",
                        serialisationReports);

                // The whole string is encrypted before it reaches the clipboard; SpecialPaste
                // reverses this with StringEncryption.Decrypt.
                Clipboard.SetText(StringEncryption.Encrypt(datasToCopy));
            }
        }

        /// <summary>
        /// Rebuilds a report copied by SpecialCopy into the active container. It logs on to the
        /// copied connection, first without interaction using the copied credentials and
        /// interactively if that fails, merges the copied custom members, then lets the report
        /// manager place the report. An empty clipboard or no active container ends quietly, and
        /// each known failure type gets its own logged message and dialog.
        /// </summary>
        public static void SpecialPaste()
        {
            string clipBoardData = Clipboard.GetText();

            // Clipboard text that is null or empty ends the command before decryption.
            if (string.IsNullOrEmpty(clipBoardData))
                return;

            // Decryption and the container lookup run before the try block, so an exception raised
            // here goes to the caller and not to the paste error dialogs below.
            clipBoardData = StringEncryption.Decrypt(clipBoardData);
            IOfficeConnectionContainer officeContainer = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();

            if (officeContainer == null)
                return;

            EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(officeContainer.GetOfficeDocument());

            try
            {
                // Splits the decrypted text into the report, credentials, connection descriptor
                // and custom members.
                reportManager.GetDataFromSpecialPaste(clipBoardData, out DynamicReport drep, out Credentials copiedCredentials, out ConnectionDescriptor copiedConnectionDescriptor, out CustomMembersSetPersistency copiedCustomMembersHolder);
                // A missing report or connection descriptor is turned into CantSpecialPasteReport,
                // which the first catch shows as an information dialog.
                if (drep != null && copiedConnectionDescriptor != null)
                {
                    var logonController = new LogonController();
                    // Interactive logon is used only when the non-interactive logon with the
                    // copied credentials returns false.
                    if (!logonController.NonInteractiveLogon(copiedConnectionDescriptor, copiedCredentials))
                    {
                        logonController.InteractiveLogon(copiedConnectionDescriptor);
                    }

                    // The copied custom members are merged into the target container before the
                    // report is processed.
                    CustomMemberHelper.MergeCustomMemberAfterSpecialPaste(copiedConnectionDescriptor, copiedCustomMembersHolder, officeContainer);

                    reportManager.ProcessSpecialPaste(drep, copiedConnectionDescriptor);
                }
                else
                {
                    throw new CantSpecialPasteReport(CantSpecialPasteReportType.ReportErrorInConnection);
                }
            }
            catch (CantSpecialPasteReport ex)
            {
                // Catch order matters: the specific exception types come before the general
                // Exception. The paste-report and general cases use the information icon;
                // connection and overwrite failures use the error icon.
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, ex.ToString());
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Info, Resources.SpecialPaste_ErrorTitle, ex.ToString());
            }
            catch (InvalidConnectionException ex)
            {
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, Resources.SpecialPaste_ConnectionException);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.SpecialPaste_ConnectionExceptionTitle, Resources.SpecialPaste_ConnectionException, ex.Message);
            }
            catch (CantWriteBecauseOfOverwrittingException ex)
            {
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, Resources.SpecialPaste_OverWritting);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.SpecialPaste_OverWrittingTitle, Resources.SpecialPaste_OverWritting, ex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure is logged as an error with the resource text and message, and
                // shown to the user.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, Resources.SpecialPaste_Error + " : " + ex.Message);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Info, Resources.SpecialPaste_ErrorTitle, Resources.SpecialPaste_Error, ex.Message);
            }
        }
    }
}
