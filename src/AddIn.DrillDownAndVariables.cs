/*
 * Handles EVDRE drill navigation and filter building, creates the default report for the active
 * Office document, rewrites reports, and prompts for and applies query variables. Drill commands
 * choose a path from the workbook's legacy ExpansionOptions value. One path is a cell-based
 * DrillDown through DrillDownManager. The other is member navigation followed by ExpandEvdreSheet,
 * and both paths then re-run the sheet selection-change handler. ExecuteDefaultReport gets a
 * persist helper and a report manager from a host-specific helper, places the new report below
 * existing ones, and either refreshes it or opens the report manager dialog. Variable prompting
 * sets FPMXlGlobals.IsVariablesPrompted for its duration, shows either the BAPI or the general
 * prompt dialog, and passes the changed applications on to ApplyVariablesChanges, whose overloads
 * here all end in the four-argument form.
 */
namespace FPMXLClient
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using Microsoft.Office.Interop.Excel;

    using FPMXLClient.UILayer;
    using FPMXLClient.UILayer.Classes;
    using FPMXLClient.EvdreManagement;
    using FPMXLClient.EvdreManagement.Options;
    using FPMXLClient.Persistence;
    using FPMXLClient.ReportManagement;
    using FPMXLClient.Forms.ReportManager;
    using FPMXLClient.OlapUtilities;
    using FPMXLClient.Connection;
    using FPMXLClient.Common;
    using FPMXLClient.Common.Properties;
    using FPMXLClient.Office;
    using FPMXLClient.Logging;

    internal static partial class AddIn
    {
        #region eVDRe
        /// <summary>
        /// Activates the next element.
        /// </summary>
        public static bool EvdreDrillDown()
        {
            // Stays false unless a member was found and drilled, or DrillDown reported a selected
            // member; any exception also forces false.
            bool ret = false;

            try
            {
                // When the legacy workbook option ExpansionOptions equals 1, the drill goes
                // through DrillDown on the active cell. Otherwise the active cell's member is
                // resolved here and the EVDRE sheet is expanded for it.
                if (LegacyWorkbookOptions.RetrieveFromWorkbook(OfficeApplicationManager.GetExcelActiveWorkbook()).ExpansionOptions
                        == 1)
                {
                    ret = AddIn.DrillDown(false);
                }
                else
                {
                    var activeCell = OfficeApplicationManager.GetExcelActiveWorkbook().Application.ActiveCell;
                    // Null when the cell is empty or holds a number inside an EVDRE data range;
                    // then nothing is drilled and the method returns false.
                    Member selectedMember = AddIn.EvdreGetMember(activeCell);
                    if (selectedMember != null)
                    {
                        // The member's ID is recorded with DrillDownManager first, and only then
                        // is the EVDRE sheet re-expanded.
                        DrillDownManager.AfterDrillDown(
                            ConnectionManager.GetActiveConnection().GetActiveApplication(), selectedMember.ID);

                        AddIn.ExpandEvdreSheet();

                        ret = true;
                    }
                }

                // Re-runs the selection-change handler with the current sheet and cell, so state
                // that depends on the selection follows the sheet after the drill. Because this
                // call is inside the try, a failure here is reported like a drill failure.
                ExcelEvents.xlAppEvents_SheetSelectionChange(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet, OfficeApplicationManager.GetExcelApplication().ActiveCell);
            }
            catch (Exception drilldownException)
            {
                // Failures are logged and shown in an error dialog rather than propagated, so the
                // caller only sees false.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, drilldownException);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Error, drilldownException);

                ret = false;
            }

            return ret;
        }

        public static void EvdreBuildFilter()
        {
            try
            {
                // Each step needs the one before it: an active workbook, a worksheet as the active
                // sheet (a chart sheet fails the cast), EVDRE reports on it, and an expansion
                // element for the filter. If any is missing, the command does nothing.
                _Workbook activWb = OfficeApplicationManager.GetExcelActiveWorkbook();
                if (activWb != null)
                {
                    Worksheet ws = activWb.ActiveSheet as Worksheet;

                    if (ws != null)
                    {
                        if (EvdreManagerRepository.HasEvdreReports(ws))
                        {
                            EvdreManager em = EvdreManagerRepository.GetEvdreManager(ws);

                            EvdreExpansionBaseElement expElement = em.GetExpansionElementForFilter();

                            if (expElement != null)
                            {
                                using (var eVdReBFform = new FPMXLClient.UILayer.UI.Forms.BuildFilter.EvdreBuildFilter())
                                {
                                    // The form is initialized with a clone, not with the manager's
                                    // own expansion element; only the resulting filter text leaves
                                    // the dialog.
                                    expElement = expElement.Clone();
                                    // Init form
                                    eVdReBFform.Initialize(expElement);

                                    if (UIHelper.ShowDialog(eVdReBFform) == System.Windows.Forms.DialogResult.OK)
                                    {
                                        // On OK the filter text is written into whichever cell is
                                        // active at that moment, replacing its content; nothing
                                        // else on the sheet changes.
                                        string strPaste = eVdReBFform.Filter;
                                        Range ra = ws.Application.ActiveCell;
                                        ra.Value2 = strPaste;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception buildFilterException)
            {
                // Errors from any step, including building or showing the dialog, are logged and
                // shown, not rethrown.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, buildFilterException);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Error, buildFilterException);
            }
        }

        /// <summary>
        /// Gets the member at selected position.
        /// </summary>
        /// <param name="activeCell">selected cell</param>
        /// <returns>element at selected Index</returns>
        private static Member EvdreGetMember(Range activeCell)
        {
            // Value2 gives the raw cell value; an empty cell yields null and so no member.
            object objectValue = activeCell.Value2;
            if (objectValue == null)
            {
                return null;
            }

            string activeCellValueAsString = Convert.ToString(objectValue);
            if (String.IsNullOrEmpty(activeCellValueAsString))
            {
                return null;
            }

            // A value that parses as a number counts as data when it sits inside an EVDRE data
            // range, and the method returns null. A number outside those ranges, or text that
            // throws FormatException, falls through to the member lookup. For example, "1500" in a
            // data cell gives null, while "ACTUAL" in a header cell is looked up.
            try
            {
                // Parsing uses the current culture, so whether a string counts as numeric depends
                // on the user's decimal and group separators.
                Convert.ToDouble(activeCellValueAsString);
                if (AddIn.IsCellInEvdreDataAera(activeCell))
                {
                    return null;
                }
            }
            catch (FormatException)
            {
            }

            // The cell text is used unchanged as the key for the member lookup in the active
            // connection's active application.
            return ConnectionManager.GetActiveConnection().GetActiveApplication().TryGetMemberInfo(activeCellValueAsString, null);
        }

        private static bool IsCellInEvdreDataAera(Range activeCell)
        {
            // sheet may be null
            EvdreManager evdreManager = EvdreManagerRepository.GetEvdreManager(OfficeApplicationManager.GetCurrentDocument() as Worksheet, true);
            // Without reports no data range exists, so numeric values are then looked up as
            // members.
            var evdreReports = evdreManager.GetEvdreReport();
            if (evdreReports == null)
            {
                return false;
            }

            // Returns true as soon as any report's data range contains the cell.
            foreach (var evdreReport in evdreReports)
            {
                if (evdreReport.IsCellInsideDataRange(activeCell))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Used by the option-1 path of the drill commands. backward is passed with the active cell
        /// to DrillDownManager.DrillDown, and any member it returns is recorded with
        /// AfterDrillDown.
        /// </summary>
        public static bool DrillDown(bool backward)
        {
            try
            {
                // If the active sheet is not a _Worksheet, the cast yields null and the next line
                // throws. That exception is caught below and shown, and the method returns false.
                _Worksheet sheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet;
                Member sel = DrillDownManager.DrillDown(sheet.Application.ActiveCell, backward);
                // True only when DrillDownManager returned a member; the selection-change handler
                // runs in both cases.
                bool ret = sel != null;

                if (ret)
                {
                    DrillDownManager.AfterDrillDown(ConnectionManager.GetActiveConnection().GetActiveApplication(), sel.ID);
                }

                ExcelEvents.xlAppEvents_SheetSelectionChange(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet, OfficeApplicationManager.GetExcelApplication().ActiveCell);
                return ret;
            }
            catch (Exception errorOccurred)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, errorOccurred);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Error, errorOccurred);
            }

            return false;
        }

        /// <summary>
        /// With ExpansionOptions equal to 1, it drills backward from the active cell. Otherwise
        /// DrillDownManager.GoBack is called and the EVDRE sheet is re-expanded. DrillDown's result
        /// is ignored because DrillDown already reports its own errors.
        /// </summary>
        public static void DrillDownGoBack()
        {
            try
            {
                if (LegacyWorkbookOptions.RetrieveFromWorkbook(OfficeApplicationManager.GetExcelActiveWorkbook()).ExpansionOptions
                        == 1)
                {
                    AddIn.DrillDown(true);
                }
                else
                {
                    DrillDownManager.GoBack();
                    AddIn.ExpandEvdreSheet();
                }

                ExcelEvents.xlAppEvents_SheetSelectionChange(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet, OfficeApplicationManager.GetExcelApplication().ActiveCell);
            }
            catch (Exception drilldownException)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, drilldownException);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Error, drilldownException);
            }
        }

        /// <summary>
        /// Mirrors DrillDownGoBack: the option-1 path drills forward from the active cell, and the
        /// other path calls DrillDownManager.GoForward before re-expanding.
        /// </summary>
        public static void DrillDownGoForward()
        {
            try
            {
                if (LegacyWorkbookOptions.RetrieveFromWorkbook(OfficeApplicationManager.GetExcelActiveWorkbook()).ExpansionOptions
                        == 1)
                {
                    AddIn.DrillDown(false);
                }
                else
                {
                    DrillDownManager.GoForward();
                    AddIn.ExpandEvdreSheet();
                }

                ExcelEvents.xlAppEvents_SheetSelectionChange(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet, OfficeApplicationManager.GetExcelApplication().ActiveCell);
            }
            catch (Exception drilldownException)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, drilldownException);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Error, drilldownException);
            }
        }

        /// <summary>
        /// Applies EVDRE formatting to the range through a new EvdreFormatting on each call. A null
        /// range returns at once, and every exception from formatting is swallowed, so callers
        /// never see a failure.
        /// </summary>
        public static void doChangeCellFormat(Range oTarget)
        {
            EvdreFormatting ef = null;

            try
            {
                if (oTarget == null)
                {
                    return;
                }

                ef = new EvdreFormatting();
                ef.doChangeCellFormat(oTarget);
            }
            catch
            {
            }
            finally
            {
                ef = null;
            }

            return;
        }

        #endregion

        #region Ribbon Handlers

        /// <summary>
        /// If a connected descriptor exists for the id "NonExclusiveConnectionId", the user is
        /// logged off; otherwise a logon starts.
        /// </summary>
        internal static void LogonLogoff()
        {
            if (ConnectionManager.GetFirstConnectedConnectionDescriptor("NonExclusiveConnectionId") != null)
            {
                Logoff();
            }
            else
            {
                Logon();
            }
        }

        /// <summary>
        /// Stores the inverse of isDefault: passing true stores false, and passing false stores
        /// true.
        /// </summary>
        internal static void SetDefaultOfflineMode(bool isDefault)
        {
            // Update UserPreferenceHelperBase and not UserPreferenceHelper to avoid serialization of the whole workbook in the IPersistHelper.
            UserPreferenceHelperBase.OfflineUnprotected = !isDefault ? true : false;
        }

        /// <summary>
        /// Creates a default report for the active Office document. isLogon lets the host helpers
        /// cancel creation when the document already has reports. initializeDefaultLayout stops
        /// right after the report is created, skipping its refresh and the report manager dialog.
        /// </summary>
        public static void ExecuteDefaultReport(bool isLogon, bool initializeDefaultLayout)
        {
            IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
            if (container == null)
            {
                return;
            }

            IPersistHelper persistHelper = null;
            EPMReportManager epmReportManager = null;
            // Each host type wraps its document and fills persistHelper and epmReportManager by
            // reference. An unhandled application type, or a document of the wrong type, leaves
            // both null, which ends the method below.
            switch (OfficeApplicationManager.OfficeApplication.GetApplicationType())
            {
                case ApplicationType.Excel:
                    Worksheet sheet = container.GetOfficeDocument() as Worksheet;
                    if (sheet != null)
                    {
                        EPMExcelSheet epmExcelSheet = new EPMExcelSheet(sheet);
                        ExecuteExcelReport(epmExcelSheet, isLogon, ref persistHelper, ref epmReportManager);
                    }
                    break;
                case ApplicationType.Word:
                    Microsoft.Office.Interop.Word.Document doc = container.GetOfficeDocument() as Microsoft.Office.Interop.Word.Document;
                    if (doc != null)
                    {
                        EPMWordDoc epmWordDoc = new EPMWordDoc(doc);
                        ExecuteWordPowerPointReport(epmWordDoc, isLogon, ref persistHelper, ref epmReportManager);
                    }
                    break;
                case ApplicationType.PowerPoint:
                    Microsoft.Office.Interop.PowerPoint.Presentation pptpres = container.GetOfficeDocument() as Microsoft.Office.Interop.PowerPoint.Presentation;
                    if (pptpres != null)
                    {
                        EPMPptPres epmPptPres = new EPMPptPres(pptpres);
                        ExecuteWordPowerPointReport(epmPptPres, isLogon, ref persistHelper, ref epmReportManager);
                    }
                    break;
            }

            // A null persistHelper also covers the logon case where the helpers found existing
            // reports or EV functions, so no default report is added to such a document.
            if (!ConnectionManager.HasActiveConnection() || persistHelper == null || epmReportManager == null)
            {
                return;
            }

            ConnectionDescriptor descriptorForReport = OfficeApplicationManager.OfficeApplication.GetDefaultConnectionDescriptorForActiveContainer();
            IConnection connectionForReport = ConnectionManager.GetConnection(descriptorForReport);

            // This identifier is also used below to delete the report if the report manager dialog
            // is not confirmed.
            string reportId = epmReportManager.GetFreeReportIdentifier();
            // The new report is anchored at cell (1,1) unless Excel has an active cell. In that
            // case it starts at the active cell, or below the existing reports when the active
            // cell is inside one of them.
            Cell cellRef = new Cell(1, 1);

            if (OfficeApplicationManager.GetExcelApplication() != null)
            {
                bool usedRange = false;
                Microsoft.Office.Interop.Excel.Range activeCell = OfficeApplicationManager.GetExcelApplication().ActiveCell;
                cellRef = activeCell == null ? new Cell(1, 1) : new Cell(activeCell);

                if (activeCell != null)
                {
                    Cell cellOk = new Cell(activeCell);
                    var reportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.GetCurrentDocument());
                    // Every connected report on the current document is checked. A report without
                    // a loaded sheet report is loaded first, so its area including page headers
                    // can be computed.
                    var reportList = new List<IDynamicReport>(reportManager.GetAllConnectedReports());
                    var listPastedReport = new List<KeyValuePair<Cell, Cell>>();

                    foreach (var reportTest in reportList)
                    {
                        if (reportTest.GetSheetReport() == null)
                        {
                            reportManager.LoadReport(reportTest.ReportIdent);
                        }
                        KeyValuePair<Cell, Cell> coordTest = EPMExcelHelper.GetReportAreaWithPageHeaders(reportTest);

                        // internal forms use +1 to activate the head
                        coordTest.Value.m_row = coordTest.Value.m_row + 1;
                        coordTest.Value.m_column = coordTest.Value.m_column + 1;

                        // Each area, with its end moved by one row and one column, is kept so the
                        // lowest end row can be found when the active cell is covered.
                        listPastedReport.Add(coordTest);

                        // usedRange becomes true when the active cell lies in any report's shifted
                        // area. Once it is true, the short-circuit || skips the test for later
                        // reports, but they are still loaded and collected.
                        usedRange = usedRange ||
                            EPMExcelHelper.CheckCellListInclusion(new List<Cell>() { cellOk }, coordTest, false);
                    }

                    if (usedRange)
                    {
                        // The new report starts two rows below the lowest shifted end row, in
                        // column 1. For example, shifted end rows 12 and 30 give an anchor at row
                        // 32, column 1.
                        int maxValueRow = listPastedReport.Max(cr => cr.Value.m_row);
                        cellRef = new Cell(maxValueRow + 2, 1);
                    }
                }
            }

            // The report is built for the application named by the active container's default
            // connection descriptor, with the persist helper, id and anchor found above.
            DynamicReport reportFPM = connectionForReport.CreateDefaulReport(
                connectionForReport.GetApplication(descriptorForReport.GetApplicationName()),
                persistHelper, reportId, cellRef);

            // Layout initialization only needs the report created, so it returns before the
            // refresh and the dialog.
            if (initializeDefaultLayout)
            {
                return;
            }

            if (reportFPM == null)
            {
                return;
            }

            // A valid definition is refreshed at once. Otherwise the report id list is saved first
            // and the report manager dialog opens for this report. OK refreshes the report; any
            // other result deletes it by the id obtained earlier.
            if (reportFPM.IsValidDefinition)
            {
                epmReportManager.RefreshNewReport(reportFPM);
            }
            else
            {
                epmReportManager.SaveReportIdList(reportFPM);
                using (ReportManagerDialog view = new ReportManagerDialog(reportFPM.ConnectionDescriptor, reportFPM.OlapApplication, reportFPM))
                {
                    if (UIHelper.ShowDialog(view) == DialogResult.OK)
                    {
                        epmReportManager.RefreshNewReport(reportFPM);
                    }
                    else
                    {
                        epmReportManager.DeleteReport(reportId, false);
                    }
                }
            }
        }

        /// <summary>
        /// On logon, a sheet that already has reports or contains EV functions gets a null
        /// persistHelper, so ExecuteDefaultReport stops without creating a report; otherwise both
        /// outputs stay set.
        /// </summary>
        private static void ExecuteExcelReport(EPMExcelSheet epmExcelSheet, bool isLogon, ref IPersistHelper persistHelper, ref EPMReportManager epmReportManager)
        {
            persistHelper = epmExcelSheet.GetPersistHelper();
            epmReportManager = EPMExcelReportManagerRepository.GetReportManager(epmExcelSheet) as EPMReportManager;

            if (isLogon)
            {
                if (epmReportManager.GetReportsCount() > 0 || epmExcelSheet.ContainsEVFunctions())
                {
                    //Report defined then nothing to do when logon
                    persistHelper = null;
                }
            }
        }

        /// <summary>
        /// Same as the Excel case, but only the report count is checked; there is no EV function
        /// test for these documents.
        /// </summary>
        private static void ExecuteWordPowerPointReport(EPMWordAndPpt epmWordAndPpt, bool isLogon, ref IPersistHelper persistHelper, ref EPMReportManager epmReportManager)
        {
            persistHelper = epmWordAndPpt.GetPersistHelper();
            epmReportManager = EPMExcelReportManagerRepository.GetReportManager(epmWordAndPpt) as EPMReportManager;

            if (isLogon)
            {
                if (epmReportManager.GetReportsCount() > 0)
                {
                    persistHelper = null;
                }
            }
        }

        /// <summary>
        /// Rewrites either the active report or the whole document of the active container. Display
        /// alerts are switched off and the lock helper unlocked for the duration; the original
        /// alert setting is captured first so the finally block can restore it.
        /// </summary>
        internal static void RewriteReports(bool onlyActive)
        {
            using (PerformanceTrace.StartMethodTrace(LevelLog.MethodTrace, "RefreshSheetWithScan"))
            {
                EPMExcelLockHelper epmLockHelper = new EPMExcelLockHelper();
                var currentDisplayAlert = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
                try
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
                    epmLockHelper.Unlock();

                    IOfficeConnectionContainer c = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                    if (c == null)
                    {
                        // Returning here still runs the finally block, which relocks and restores
                        // alerts even though nothing was refreshed.
                        return;
                    }

                    using (PerformanceTrace.StartTrace("Rewrite sheet " + c.GetName()))
                    {
                        // Both global flags are raised before refreshing and cleared in the
                        // finally block whether or not the refresh throws.
                        FPMXlGlobals.IsOnRewriteMode = true;
                        FPMXlGlobals.IsOnRefreshAction = true;

                        if (onlyActive)
                        {
                            c.RefreshActiveReport();
                        }
                        else
                        {
                            using (var t = PerformanceTrace.StartMethodTrace("Rewrite Document"))
                            {
                                c.RefreshDocument(false, false);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Unlike the drill commands, errors here are logged and rethrown, so the
                    // caller must handle them; by then the finally block has already restored the
                    // flags, the lock and the alerts.
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                    throw;
                }
                finally
                {
                    using (PerformanceTrace.StartTrace(LevelLog.Verbose, "Rewrite Sheet FINALLY"))
                    {
                        FPMXlGlobals.IsOnRefreshAction = false;
                        FPMXlGlobals.IsOnRewriteMode = false;
                        epmLockHelper.Lock();
                        OfficeApplicationManager.OfficeApplication.SetDisplayAlert(currentDisplayAlert);
                    }
                }
            }
        }

        /// <summary>
        /// When prompting does not succeed, the merged-variables setting is set to the opposite of
        /// isMerged and false is returned; on success nothing else changes.
        /// </summary>
        internal static bool PromptVariables(PrompVariableMode prompVariableMode, bool isMerged)
        {
            if (!PromptVariables(prompVariableMode))
            {
                OfficeContainerHelper.SetVariableMerged(!isMerged);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Starts with a try count of 3, the value at which ForceCheckedWhenLoaded stays false.
        /// </summary>
        internal static bool PromptVariables(PrompVariableMode promptVariableMode)
        {
            return PromptVariables(promptVariableMode, 3);
        }

        /// <summary>
        /// IsVariablesPrompted is true for the whole call and is reset in finally on every exit.
        /// The mode picks which applications are prompted. The BAPI dialog is used when all of them
        /// qualify for it. After OK in the general dialog, the applications whose containers hold
        /// variables are passed on as changed.
        /// </summary>
        private static bool PromptVariables(PrompVariableMode promptVariableMode, int nbTry)
        {
            FPMXlGlobals.IsVariablesPrompted = true;

            List<IOlapApplication> allConnectedApplications = new List<IOlapApplication>();
            List<IOlapApplication> applications = new List<IOlapApplication>();

            try
            {
                // All query-connected applications are collected first, because
                // ApplyVariablesChanges later receives this full list alongside the changed ones.
                AddIn.GetAllQueryConnectedApplications(allConnectedApplications, true);

                // TreatDependentApplicationOnly narrows the list to the default query's
                // application when default query variables exist, and otherwise takes all of them.
                // Any other mode leaves the list empty, which returns false below.
                switch (promptVariableMode)
                {
                    case PrompVariableMode.TreatDependentApplicationOnly:
                        if (HasDefaultQueryVariables())
                        {
                            GetDefaultQueryApplication(applications);
                        }
                        else
                        {
                            applications = allConnectedApplications;
                        }
                        break;
                    case PrompVariableMode.TreatAllConnectedApplications:
                        applications = allConnectedApplications;
                        break;
                    default:
                        break;
                }

                // A try count of 0 ends the prompt with false before any dialog is shown.
                if (applications.IsNullOrEmpty() || nbTry == 0)
                {
                    return false;
                }

                // The BAPI dialog is used only when every application is SAP, accepts text for
                // variables, and either has no mandatory variables or has
                // FPMXlGlobals.VariableIsMandatory set to Never. One application failing any test
                // sends all of them to the general dialog.
                if (applications.All(a =>
                    a.IsSAP && a.IsTextAccepted(TextOption.TextForVariables)
                    && (!a.VariableContainer.HasMandatoryVariables
                        || FPMXlGlobals.VariableIsMandatory == TextVariableMandatoryType.Never)))
                {
                    // On OK the BAPI path refreshes reports and formulas for these applications
                    // directly, instead of going through ApplyVariablesChanges, and returns the
                    // dialog result.
                    var res = PromptVariablesBapi(applications, nbTry);
                    if (res)
                    {
                        RefreshApplicationsReportsAndFormulas(applications, false);
                    }

                    return res;
                }

                var variablesPromptViewModel = new WPFUILayer.ViewModel.PromptVariables.VariablesPromptViewModel(applications);
                // if this is not the first prompt then force to checked mandatory vars that are not in value
                variablesPromptViewModel.ForceCheckedWhenLoaded = nbTry < 3;
                // The dialog size comes from the view model, with a minimum of 500 by 300.
                var variablesPromptView = new WPFUILayer.View.VariablesPromptView()
                                              {
                                                  ViewModel = variablesPromptViewModel,
                                                  Width = variablesPromptViewModel.DefaultWidth,
                                                  Height = variablesPromptViewModel.DefaultHeight,
                                                  MinWidth = 500,
                                                  MinHeight = 300
                                              };
                variablesPromptView.ShowDialog(true);

                // Cancelling returns false without applying anything; the finally block still
                // clears IsVariablesPrompted.
                if (variablesPromptViewModel.DialogResult != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }

                // Transient applications are dropped from both lists after the dialog, so they are
                // neither applied as changed nor included in the full list.
                allConnectedApplications.RemoveAll(a => a.IsTransient);
                applications.RemoveAll(a => a.IsTransient);

                var changedApplications = new List<IOlapApplication>();
                // An application counts as changed when its variable container holds at least one
                // variable.
                applications.ForEach(app => CheckApplicationPromptedVariables(app, changedApplications));

                // The two false arguments mark these applications as not new and the call as not
                // happening on opening.
                AddIn.ApplyVariablesChanges(allConnectedApplications, changedApplications, false, false);
            }
            catch (CantWriteBecauseOfOverwrittingException e)
            {
                // A write blocked by overwriting is shown as a warning, and the method then still
                // returns true. Other exceptions propagate after the finally block clears the
                // flag.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                ErrorMessageHelper.ShowErrorDialog(
                    SeverityIcon.Warning, Resources.IDS_ERROR_CANT_WRITE_REPORT_OVERWRITING, e);
            }
            finally
            {
                FPMXlGlobals.IsVariablesPrompted = false;
            }

            return true;
        }

        /// <summary>
        /// Shows the BAPI variable dialog and returns true only on OK. It applies no changes
        /// itself; PromptVariables refreshes reports and formulas after a true result.
        /// </summary>
        public static bool PromptVariablesBapi(List<IOlapApplication> applications, int nbTry)
        {
            var variablesPromptViewModel =
                new WPFUILayer.ViewModel.PromptVariables.Bapi.BapiVariablesPromptViewModel(applications);
            // if this is not the first prompt then force to checked mandatory vars that are not in value
            variablesPromptViewModel.ForceCheckedWhenLoaded = nbTry < 3;
            var variablesPromptView = new WPFUILayer.View.Bapi.BapiVariablesPromptView()
                                          {
                                              ViewModel = variablesPromptViewModel,
                                              Width = variablesPromptViewModel.DefaultWidth,
                                              Height = variablesPromptViewModel.DefaultHeight,
                                              MinWidth = 500,
                                              MinHeight = 300
                                          };
            variablesPromptView.ShowDialog(true);

            if (variablesPromptViewModel.DialogResult != System.Windows.Forms.DialogResult.OK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the application to the changed applications when its variables were prompted.
        /// </summary>
        private static void CheckApplicationPromptedVariables(IOlapApplication application, List<IOlapApplication> changedApplications)
        {
            // Null or already-listed applications are ignored, so each application appears in the
            // list at most once.
            if (application == null || changedApplications.Contains(application))
            {
                return;
            }

            if (application.VariableContainer != null && !application.VariableContainer.Variables.IsNullOrEmpty())
            {
                changedApplications.Add(application);
            }
        }

        /// <summary>
        /// Across all worksheets, collects the application of every connected report whose
        /// variables are not empty and applies their changes. This runs only when a
        /// FireflyConnection instance exists, a connection is active and NeedApplyVariablesChange
        /// is set. The flag is cleared only after changes are applied, so a workbook without such
        /// reports leaves it set.
        /// </summary>
        public static void ApplyVariablesWorkbook(_Workbook workbook, bool atTheConnection)
        {
            var applications = new List<IOlapApplication>();
            if (FireflyConnection.InstanceCreated && ConnectionManager.HasActiveConnection()
                && FPMXlGlobals.NeedApplyVariablesChange)
            {
                foreach (object sheet in workbook.Worksheets)
                {
                    EPMReportManager epmRepmanager = EPMExcelReportManagerRepository.GetReportManager(sheet);
                    var all = from r in epmRepmanager.GetAllConnectedReports()
                              where !r.OlapApplication.VariableContainer.Variables.IsNullOrEmpty()
                              select r;
                    // An application used by several reports is added once per report.
                    applications.AddRange(from r in all select r.OlapApplication);
                }
            }

            if (!applications.IsNullOrEmpty() && FPMXlGlobals.NeedApplyVariablesChange)
            {
                ApplyVariablesChanges(applications, atTheConnection);
                FPMXlGlobals.NeedApplyVariablesChange = false;
            }
        }

        /// <summary>
        /// A single application becomes the only changed one, with isOpening false.
        /// </summary>
        public static void ApplyVariablesChanges(IOlapApplication application)
        {
            ApplyVariablesChanges(application, false);
        }

        /// <summary>
        /// The list becomes the changed set, with isOpening false.
        /// </summary>
        public static void ApplyVariablesChanges(List<IOlapApplication> applications)
        {
            ApplyVariablesChanges(applications, false);
        }

        /// <summary>
        /// The full list is rebuilt from all query-connected applications, and this application is
        /// passed as the only changed one, marked as new.
        /// </summary>
        public static void ApplyVariablesChanges(IOlapApplication application, bool isOpening)
        {
            List<IOlapApplication> allApplications = new List<IOlapApplication>();
            List<IOlapApplication> changedApplications = new List<IOlapApplication>() { application };
            GetAllQueryConnectedApplications(allApplications, false);
            ApplyVariablesChanges(allApplications, changedApplications, true, isOpening);
        }

        /// <summary>
        /// Same as the single-application form, but with a list of changed applications.
        /// </summary>
        public static void ApplyVariablesChanges(List<IOlapApplication> applications, bool isOpening)
        {
            List<IOlapApplication> allApplications = new List<IOlapApplication>();
            GetAllQueryConnectedApplications(allApplications, false);
            ApplyVariablesChanges(allApplications, applications, true, isOpening);
        }

        /// <summary>
        /// Passes false for isOpening and forwards the rest unchanged.
        /// </summary>
        public static void ApplyVariablesChanges(
            List<IOlapApplication> allApplications, List<IOlapApplication> applications, bool isNewApplication)
        {
            ApplyVariablesChanges(allApplications, applications, isNewApplication, false);
        }
        #endregion
    }
}
