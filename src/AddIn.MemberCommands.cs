/*
 * Ribbon-level commands on the static partial AddIn class: logging on to connections, moving
 * through and trimming report members, undo, custom member dialogs and MDX display. Connection
 * commands unlock the Excel lock helper, hand credentials to a LogonController and always relock
 * and refresh the logon button, whatever the outcome. Keep and Eliminate first run the same
 * validation that the ribbon uses to enable the command, then parse the selected EPM formula to
 * find its report, save an undo snapshot and refresh that report. Undo restores the saved report
 * versions, clears their cells and refreshes each one while events and screen updating are
 * blocked. Most public entry points catch and log exceptions rather than letting them reach Excel.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using FPMXLClient.Actions;
using FPMXLClient.AddInState;
using FPMXLClient.Common;
using CommonProperties = FPMXLClient.Common.Properties;
using FPMXLClient.Common.PanelManager;
using FPMXLClient.Connection;
using FPMXLClient.Displayer;
using FPMXLClient.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Custom_Actions.EV;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.UILayer.Forms.Classes;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.Custom_Actions.BPC;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.CustomMembers;
using FPMXLClient.UILayer.CustomMembers.Forms;
using Ribbon = FPMXLClient.Common.Ribbon;
using FPMXLClient.RibbonUtilies.Ribbon;
using Microsoft.Office.Core;
using FPMXLClient.AddInState;
using Microsoft.Office.Interop.Excel;
using System.Reflection;

namespace FPMXLClient
{
    internal static partial class AddIn
    {
        /// <summary>
        /// Logs on every unconnected connection referenced by open workbooks, plus any
        /// planning-object connections of the active file that are not yet open. It returns early
        /// when Excel is unavailable, or when every worksheet is empty and no planning-object
        /// connections were found. Failures are logged and rethrown, and the outer finally
        /// refreshes the logon button even on the early returns.
        /// </summary>
        public static void ConnectAllSheets(Credentials credentials, bool includeEvdreSheets)
        {
            try
            {
                if (OfficeApplicationManager.GetExcelApplication() == null)
                    return;

                bool isEmpty = true;

                // The repository may be absent, and so may the planning-object manager for the
                // active file, so the list can stay null here.
                IEpmPlanningObjectManagerRepository epmManagerRepository = ContextObject.Get<IEpmPlanningObjectManagerRepository>();
                IList<ConnectionDescriptor> planningObjectConnectionsList = null;
                if (epmManagerRepository != null)
                {
                    var planningObjectManager = epmManagerRepository.GetPlanningObjectManager(OfficeApplicationManager.OfficeApplication.ActiveOfficeFile);
                    if (planningObjectManager != null)
                        planningObjectConnectionsList = planningObjectManager.GetPlanningObjectsConnectionsList();
                }

                using (PerformanceTrace.StartTrace("Check if All Empty"))
                {
                    // Flattens all worksheets of all open workbooks. The result is true only if
                    // every sheet is empty, so a single non-empty sheet anywhere causes the sheet
                    // logon below.
                    isEmpty = OfficeApplicationManager.GetExcelApplication().Workbooks.Cast<Workbook>()
                      .SelectMany(workbook => workbook.Worksheets.Cast<Worksheet>(), (workbook, worksheet) => worksheet)
                      .All(sheet => EPMExcelHelper.WorksheetIsEmpty(sheet));
                }


                // Nothing to connect. For example, with two blank workbooks and no planning-object
                // connections, the method exits here without unlocking or prompting.
                if (isEmpty && planningObjectConnectionsList.IsNullOrEmpty())
                    return;

                var lockHelper = new EPMExcelLockHelper();

                try
                {
                    // The lock is released for the logon dialogs and restored in the inner
                    // finally, even if a logon throws.
                    lockHelper.Unlock();
                    // A credentials object with three nulls is substituted so the logon controller
                    // never receives null.
                    if (credentials == null)
                        credentials = new Credentials(null, null, null);

                    var controller = new LogonController();
                    if (!isEmpty)
                        controller.InteractiveLogonToAllUnconnectedConnections(credentials, includeEvdreSheets);


                    if (!planningObjectConnectionsList.IsNullOrEmpty())
                    {
                        // Already opened planning-object connections are skipped, so each
                        // remaining descriptor gets exactly one interactive logon.
                        planningObjectConnectionsList = planningObjectConnectionsList.Where(conn => !ConnectionManager.IsConnectionOpened(conn)).ToList();

                        foreach (var dsc in planningObjectConnectionsList)
                            controller.InteractiveLogon(dsc);
                    }
                }

                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);

                    // The exact runtime type is compared, so only these two types keep their type.
                    // Any other exception, including subclasses of these, is rethrown as
                    // FPMXLClientException carrying only the message.
                    if (ex.GetType() == typeof(InvalidConnectionException))
                        throw new InvalidConnectionException(ex.Message);
                    if (ex.GetType() == typeof(InvalidArgException))
                        throw new InvalidArgException(ex.Message);

                    throw new FPMXLClientException(ex.Message);
                }

                finally
                {
                    lockHelper.Lock();
                }
            }
            finally
            {
                UpdateLogonButton();
            }
        }

        /// <summary>
        /// Closes the Data Manager connection before a new one is made. If it is the only opened
        /// BPC10 connection it is disconnected directly; otherwise the broader Data Manager
        /// disconnect is used.
        /// </summary>
        private static void DisconnectDM()
        {
            // Disconnect if a connection for DataManager is Connected
            if (ConnectionManager.DataManagerConnected)
            {
                var openedConnections = ConnectionManager.GetConnnectedBPC10ConnectionDescriptors();
                if (openedConnections.Count == 1 && ConnectionDescriptor.AreEqual(ConnectionManager.DataManagerConnectionDescriptor, openedConnections[0]))
                {
                    ConnectionManager.Disconnect(ConnectionManager.DataManagerConnectionDescriptor);
                }
                else
                {
                    // Disconnect if a connection is already connected by another instance of alias DataManager.CNT
                    ConnectionManager.DisconnectDataManager();
                }
            }
        }

        /// <summary>
        /// Connects the Data Manager from a connection string and records the resulting descriptor
        /// as the Data Manager descriptor. Any failure is logged and surfaces as
        /// InvalidConnectionException, whatever its original type.
        /// </summary>
        public static void ConnectDM(string connectionStirng, Credentials credentials)
        {
            try
            {
                // Send the name of the module at the beginning of the WCF calls.
                BPCProxy.Common.Wcf.SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                // Should be done before any connections attempt
                DisconnectDM();

                // Passing true makes the logon silent, because InternalConnect hands !isSilent to
                // the controller.
                ConnectionDescriptor connectionDesc = InternalConnect(connectionStirng, credentials, true);
                ConnectionManager.DataManagerConnectionDescriptor = connectionDesc;
            }

            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);

                throw new InvalidConnectionException(ex.Message);
            }
            finally
            {
                // The module override is cleared in finally so later WCF calls from other modules
                // are not tagged as Data Manager, even after a failed connect.
                BPCProxy.Common.Wcf.SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        /// <summary>
        /// Connects from a connection string, then runs the default report when the descriptor
        /// reports IsFireFly and the logon was not started from selected files. The second report
        /// argument is the inverse of the UseDefaultQueryLayout preference.
        /// </summary>
        public static void SilentConnect(string connectionStirng, Credentials credentials, bool isSilent)
        {
            ConnectionDescriptor connectionDesc = InternalConnect(connectionStirng, credentials, isSilent);
            if (connectionDesc.IsFireFly() && !FPMXLClient.Logon.FromSelectedFiles)
                ExecuteDefaultReport(true, !UserPreferenceHelperBase.UseDefaultQueryLayout);
        }

        /// <summary>
        /// Resolves the string to a descriptor through the automation helper, then defers to the
        /// descriptor overload.
        /// </summary>
        private static ConnectionDescriptor InternalConnect(string connectionStirng, Credentials credentials, bool isSilent)
        {
            ConnectionDescriptor connectionDesc = EPMAddInAutomation.GetConnectionDescriptor(connectionStirng);

            return InternalConnect(connectionDesc, credentials, isSilent);
        }

        /// <summary>
        /// Performs a non-interactive logon with the lock released, and always relocks and
        /// refreshes the logon button in finally. Both the success branch and the fall-through
        /// return the same descriptor that was passed in, so the logon result does not change the
        /// return value. Exceptions are wrapped using the same exact-type rules as
        /// ConnectAllSheets, but here the generic wrapper also keeps the original as inner
        /// exception.
        /// </summary>
        private static ConnectionDescriptor InternalConnect(ConnectionDescriptor connectionDesc, Credentials credentials, bool isSilent)
        {
            var lockHelper = new EPMExcelLockHelper();

            try
            {
                lockHelper.Unlock();
                if (credentials == null)
                    credentials = new Credentials(null, null, null);

                LogonController controller = new LogonController();
                if( controller.NonInteractiveLogon(connectionDesc, credentials, !isSilent) ) 
                    return connectionDesc;
            }

            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);

                if (ex.GetType() == typeof(InvalidConnectionException))
                    throw new InvalidConnectionException(ex.Message);
                if (ex.GetType() == typeof(InvalidArgException))
                    throw new InvalidArgException(ex.Message);

                throw new FPMXLClientException(ex.Message, ex);
            }

            finally
            {
                lockHelper.Lock();
                UpdateLogonButton();
            }

            return connectionDesc;
        }

        /// <summary>
        /// Expands the selected member one level down. Report execution failures and a missing axis
        /// with custom members each show an error dialog; any other exception is only logged, both
        /// to the trace and to the logger.
        /// </summary>
        public static void ExpandToLower()
        {
            try
            {
                ExpandOrCollapse(true);
            }
            catch (ReportExecutionFailedException reEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, reEx);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, string.Format(CommonProperties.Resources.ErrorExecuteReportFailed, reEx.ReportName), reEx);
            }
            catch (MissingAxisWithCustomMembersException ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, CommonProperties.Resources.ReportCreation_InvalidAxis, ex);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                Logger.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Collapses the selected member one level up. The error handling matches ExpandToLower,
        /// except that unexpected exceptions go only to the trace log.
        /// </summary>
        public static void ContractToHigher()
        {
            try
            {
                ExpandOrCollapse(false);
            }
            catch (ReportExecutionFailedException reEx)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, reEx);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, string.Format(CommonProperties.Resources.ErrorExecuteReportFailed, reEx.ReportName), reEx);
            }
            catch (MissingAxisWithCustomMembersException ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, CommonProperties.Resources.ReportCreation_InvalidAxis, ex);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Public form used to enable Keep and Eliminate; the out values of the full check are
        /// discarded.
        /// </summary>
        public static bool CanKeepOrEliminate(bool keep)
        {
            Worksheet activesheet;
            Range target;
            string localMemberFormula;

            return CanKeepOrEliminate(keep, out activesheet, out target, out localMemberFormula);
        }

        /// <summary>
        /// Decides whether the current selection holds a member that can be kept or eliminated, and
        /// returns the sheet, selection and a formula for the caller. It requires an active
        /// connection, an Excel host, an active worksheet, and neither a protected workbook nor a
        /// locked sheet. Olap members qualify for both actions, local members only for eliminate
        /// (keep false), and any formula containing "[Blank Member]" is refused.
        /// </summary>
        private static bool CanKeepOrEliminate(bool keep, out Worksheet activeSheet, out Range target, out string formula)
        {
            // Out parameters are set first so every early return leaves them null or empty.
            target = null;
            formula = String.Empty;
            activeSheet = null;

            var block = new BlockEvents();

            try
            {
                if (!ConnectionManager.HasActiveConnection())
                {
                    return false;
                }

                //Se l'utente è in modalità Word/Power Point, devo disabilitare tutte le operazioni
                if (OfficeApplicationManager.OfficeApplication.GetApplicationType() != ApplicationType.Excel)
                {
                    return false;
                }

                Workbook evdWorkbook = OfficeApplicationManager.GetExcelActiveWorkbook();

                if (evdWorkbook == null)
                {
                    return false;
                }

                activeSheet = evdWorkbook.ActiveSheet as Worksheet;

                if (activeSheet == null)
                {
                    return false;
                }
                var existingDocumentOptions = DocumentOptionsRepository.GetExistingSheetOptionsOrNull(activeSheet);
                var fileOptions = FileOptionsManager.GetOptionsFile(evdWorkbook);
                if (fileOptions.WorkbookProtected || (existingDocumentOptions != null && existingDocumentOptions.SheetLocked))
                {
                    // Don't call BlockEvents before checking for sheet protection, 
                    // because it is possible a refresh sheet is in progress.
                    return false;
                }

                target = OfficeApplicationManager.GetExcelApplication().Selection as Range;
                if (target == null)
                {
                    return false;
                }

                // Selections larger than 100 in either dimension or in cells are filtered down
                // first, with events blocked. For example, a whole selected column exceeds 100
                // rows and goes through FilterRange; an empty result disables the command.
                if (target.Rows.Count > 100 || target.Columns.Count > 100 || target.Count > 100)
                {
                    block.Block();

                    target = target.FilterRange(true, false);

                    if (target == null || target.Count == 0)
                    {
                        return false;
                    }
                }

                if (target.Count == 1)
                {
                    // A single cell uses the international form of its formula, and that string is
                    // what the caller parses afterwards.
                    if (Convert.ToBoolean(target.HasFormulaEpm()))
                    {
                        formula = ExcelWorkAround.TryGetIntlFormula(target);
                        if (!String.IsNullOrEmpty(formula) && !formula.Contains("[Blank Member]")
                            && (formula.Contains("EPMOlapMember")
                                || (formula.Contains("EPMLocalMember") && !keep)))
                        {
                            return true;
                        }
                    }
                }
                else if (target.Count > 500)
                {
                    // Above 500 cells, the per-cell loop is replaced by Excel's Find on formulas.
                    // The out formula stays empty on this path, and a failed Find is only logged,
                    // so it counts as not found.
                    Range range2 = null;
                    try
                    {
                        range2 = target.Find("EPMOlapMember", Type.Missing, XlFindLookIn.xlFormulas, XlLookAt.xlPart,
                            XlSearchOrder.xlByColumns, XlSearchDirection.xlPrevious, Type.Missing, Type.Missing, Type.Missing);
                        if (range2 != null)
                            return true;
                    }
                    catch (Exception findException)
                    {
                        LogTraceHelper.Error(LoggingCategory.OfficeWrappers, findException);
                    }

                    // Local members are searched only when no Olap member was found, and they
                    // enable only eliminate, so with keep true a sheet holding only local members
                    // returns false.
                    if (range2 == null)
                    {
                        try
                        {
                            range2 = target.Find("EPMLocalMember", Type.Missing, XlFindLookIn.xlFormulas, XlLookAt.xlPart, XlSearchOrder.xlByColumns, XlSearchDirection.xlPrevious, Type.Missing, Type.Missing, Type.Missing);
                        }
                        catch (Exception findException)
                        {
                            LogTraceHelper.Error(LoggingCategory.OfficeWrappers, findException);
                        }
                    }

                    return range2 != null && !keep;
                }
                else
                {
                    // Between 2 and 500 cells each cell is checked in turn, and the first
                    // qualifying formula ends the scan. For example, for three cells where only
                    // the third holds an EPMLocalMember formula, keep true gives false and keep
                    // false gives true.
                    foreach (Range cell in target.Cells)
                    {
                        if (Convert.ToBoolean(cell.HasFormulaEpm()))
                        {
                            formula = cell.Formula as String;
                            if (!String.IsNullOrEmpty(formula) && !formula.Contains("[Blank Member]")
                                && (formula.Contains("EPMOlapMember")
                                    || (formula.Contains("EPMLocalMember") && !keep)))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Unblocking runs on every path. If no Block happened, it is reached without one.
                block.Unblock();
            }

            return false;
        }

        /// <summary>
        /// Carries out Keep or Eliminate on the selection. It validates again with
        /// CanKeepOrEliminate, parses the returned formula to find the owning report, then
        /// snapshots for undo, applies the change and refreshes. Only InvalidActionRangeException
        /// is handled here; other exceptions reach KeepMembers or EliminateMembers, which log them.
        /// </summary>
        private static void PrepareAndCallKeepOrEliminate(bool keep)
        {
            Worksheet activeSheet = null;
            Range target = null;
            string localMemberFormula = String.Empty;

            if (!CanKeepOrEliminate(keep, out activeSheet, out target, out localMemberFormula))
            {
                MessageBoxControler.Show(CommonProperties.Resources.Warning_KeepEliminate_NoAValidRange, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            LocalMemberFormulaParams lm = null;
            // The formula is first read as an analyzer member formula, and as a local member
            // formula only if that parse returns null.
            FormulaParams p = FormulaParams.ParseAnalyzerFunction(target.Worksheet, localMemberFormula);

            if (p == null)
            {
                lm = LocalMemberFormulaParams.ParseLocalMemberFunction(localMemberFormula);
            }

            if (p != null || lm != null)
            {
              List<string> reportList = new List<string>();
              IDynamicReport report;
              Member myRefMember = null;

              if (p != null)
                reportList = p.GetReportIdentList();
              else
                reportList = lm.GetReportIdentList();

              // Only the first report ident is used. If the list is null or empty, nothing happens
              // and no message is shown.
              if (reportList != null && reportList.Count > 0)
              {
                report = EPMExcelReportManagerRepository.GetReportManager(target.Worksheet).LoadReport(reportList[0]);
                if (p != null)
                {
                  // A reference member is resolved only for analyzer formulas; for local members
                  // it stays null and the page-header check below is skipped.
                  myRefMember = report.OlapApplication.GetMemberInfo(p.fullName, report.OfficeDocument);
                }

                IOfficeConnectionContainer cont = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                var undoManager = new EPMOfficeUndoManager(cont);

                // Eliminating a member shown on the page header is refused before any undo
                // snapshot is taken. Keeping one is allowed.
                if (p != null && report.IsOnPageHeader(myRefMember) && !keep)
                {
                  MessageBoxControler.Show(CommonProperties.Resources.Error_EliminatePageHeaderNotAllowed, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                  return;
                }

                try
                {
                  // The snapshot must come before the change so UndoOneAction can restore the
                  // report's previous definition.
                  undoManager.SaveReportsByOfficeDocument();
                  report.KeepOrEliminate(keep, target, activeSheet);

                  EPMExcelReportManagerRepository.GetReportManager(target.Worksheet).RefreshReport(report);

                  // Notifies the repository that the active report changed after the refresh,
                  // using the container's document and the report ident.
                  EPMExcelReportManagerRepository.ActiveReportChanged(cont.GetOfficeDocument(), report.ReportIdent, true);
                }
                catch (InvalidActionRangeException ex)
                {
                  LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);

                  MessageBoxControler.Show(CommonProperties.Resources.Error_range, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
              }
            }
        }

        /// <summary>
        /// Ribbon entry for Keep. Any exception not handled below it is only logged.
        /// </summary>
        public static void KeepMembers()
        {
            try
            {
                PrepareAndCallKeepOrEliminate(true);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Ribbon entry for Eliminate. Any exception not handled below it is only logged.
        /// </summary>
        public static void EliminateMembers()
        {
            try
            {
                PrepareAndCallKeepOrEliminate(false);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }


        /// <summary>
        /// Shows the cell properties through the manager registered in the context object; failures
        /// are logged only.
        /// </summary>
        public static void MemberProperties()
        {
            try
            {
                var cpManager = ContextObject.Get<ICellPropertiesManager>();
                cpManager.DisplayCellProperties();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Used to enable Undo. It requires an opened document, an active container and the Undo
        /// flag in the add-in state before asking the undo manager, and any exception yields false.
        /// </summary>
        public static bool HasActionToUndo()
        {
            try
            {
                if (!AddInStateManager.HasOpenedDocument())
                    return false;

                IOfficeConnectionContainer cont = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                if (cont == null) return false;

                if (!AddInStateManager.CurrentState.HasFlag(AddInState.AddInState.Undo))
                    return false;

                return EPMOfficeUndoManager.HasActionToUndo(cont);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }

            return false;
        }

        /// <summary>
        /// Restores the last saved version of each report in the active container and redraws them.
        /// Events and screen updating are blocked during the redraw and always released in finally;
        /// exceptions are logged only.
        /// </summary>
        public static void UndoOneAction()
        {
            var block = new BlockEvents();
            var blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());

            try
            {
                IOfficeConnectionContainer cont = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(cont);
                EPMOfficeUndoManager undoManager = new EPMOfficeUndoManager(cont);

                List<IDynamicReport> reportsToRefresh = undoManager.RetreiveLastVersionOfReports();

                // An empty result shows the undo limit warning, but execution continues; the loop
                // then does nothing and only the ribbon button is updated.
                if (reportsToRefresh.Count == 0)
                {
                    MessageBoxControler.Show(CommonProperties.Resources.IDS_UNDO_OVERSTACK_LIMIT,
                                             CommonProperties.Resources.Warning, MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning);
                }
                block.Block();
                blockScreenUpdate.Block();

                foreach (IDynamicReport report in reportsToRefresh)
                {
                    // The clean-up runs only when the container's document is a worksheet.
                    // Otherwise the report is refreshed without clearing first.
                    var reportWorkSheet = cont.GetOfficeDocument() as Worksheet;
                    if (reportWorkSheet != null)
                    {
                        var excelCleaner = new ExcelReportCleaner(reportWorkSheet);
                        // The third argument is the inverse of KeepFormulaAfterRefresh, so the
                        // option controls what the clear removes before the report is refreshed
                        // again.
                        excelCleaner.SmartClearForReportDeletion(report, false,
                                                                 !report.ReportOptions.KeepFormulaAfterRefresh);
                    }
                    reportManager.RefreshReport(report);
                }

                // Updates the undo ribbon button after the restore, because the stack has just
                // shrunk.
                undoManager.UpdateUndoRibbonButton();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
            finally
            {
                block.Unblock();
                blockScreenUpdate.Unblock();
            }
        }

        /// <summary>
        /// Opens the custom members manager as a dialog; the using block disposes the form after it
        /// closes.
        /// </summary>
        public static void ManageCustomMembers()
        {
            try
            {
                 using (var f = new CustomMembersManagerDialog())
                {
                    UIHelper.ShowDialog(f);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Opens the custom member import wizard modally and disposes it afterwards; errors are
        /// logged only.
        /// </summary>
        public static void ImportCustomMembers()
        {
            try
            {
                using (var form = new CustomMemberImportWizardForm())
                {
                    UIHelper.ShowDialog(form);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Opens the custom member export wizard modally and disposes it afterwards; errors are
        /// logged only.
        /// </summary>
        public static void ExportCustomMembers()
        {
            try
            {
                using (var form = new CustomMemberExportWizardForm())
                {
                    UIHelper.ShowDialog(form);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Builds the MDX query of the active report and shows it in a window. It does nothing
        /// without an active connection or an active report, and shows an error for connections
        /// other than SAP, or SAPMDB through an ODBO connection.
        /// </summary>
        public static void DisplayMDX()
        {
            try
            {
                IConnection connection = ConnectionManager.GetActiveConnection();
                IOfficeConnectionContainer cont = OfficeApplicationManager.OfficeApplication.GetActiveContainer();

                if (connection != null)
                {
                    // Seulement pour les connection ODBO
                    EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(cont);
                    IDynamicReport rep = reportManager.GetActiveReport();

                    if (rep != null)
                    {
                        var cxType = connection.GetConnectionDescriptor().ConnClass;
                        if (cxType == ConnectionClass.SAP || (cxType == ConnectionClass.SAPMDB && connection is ODBOConnection))
                        {
                            List<CustomMember> lcm = null;
                            Dictionary<String, List<String>> lppd = null;
                            // Only big-volume connections pass the properties needed for the
                            // query; otherwise null is passed. The custom member list starts as
                            // null and is filled or left by CreateMDXQuery through ref, and it is
                            // not used afterwards.
                            if (connection.IsBigVolume)
                            {
                                lppd = reportManager.GetPropertiesNeededForQuery(rep);
                            }
                            String query = connection.CreateMDXQuery(rep, lppd, ref lcm);

                            DisplayMDX dmdx = new DisplayMDX();
                            dmdx.Query = query;
                            dmdx.Show();
                        }
                        else
                        {
                            MessageBoxControler.Show("Only works on ODBO connection..", null,
                                                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Opens the current view preferences dialog in favorite-view mode for the named favorite.
        /// </summary>
        public static void OpenSelectedFavoriteName(string favoriteName)
        {
          CurrentViewPreferencesDialog(UILayer.Forms.CurrentViewPreferencesDialog.ContextOptionsAction.OpenFavoriteView, favoriteName);
        }
     }

}
