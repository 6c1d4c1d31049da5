/*
 * Static add-in commands for comments, performance tracing, journals, the Excel function wizard,
 * member-ID formula rewriting, EVDRE report migration, the recorder, cube information, and logon
 * and logoff. Most commands read the active connection from ConnectionManager and Excel through
 * OfficeApplicationManager. Logon and Logoff share process-wide flags (FPMXlGlobals.IsLoggingIn,
 * IsOnDisconnection, IsOnRefreshAction) and Excel's DisplayAlerts setting, and each restores the
 * setting it changed in a finally block. Both end by refreshing UI state: Logoff calls
 * UpdateLogonButton, and Logon replays the sheet-activate handler or invalidates the ribbon.
 * CloseApplication shuts down the managed facade before it delegates to Logoff.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.Actions.Data;
using FPMXLClient.Actions.Data.Proxy;
using FPMXLClient.AddInState;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.EvdreManagement;
using FPMXLClient.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.UI;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.Migration;
using CurrentViewUtilities = FPMXLClient.OlapUtilities.CurrentViewUtilities;

namespace FPMXLClient
{
    internal static partial class AddIn
    {
        public static void PauseRefreshState(bool pause)
        {
            // The preference stores the negation of the argument, so passing true stores
            // PauseRefresh = false. Save then persists the new value at once rather than waiting
            // for a later save.
            FPMXLClient.Persistence.UserPreferenceHelperBase.PauseRefresh = !pause;
            FPMXLClient.Persistence.UserPreferenceHelperBase.Save();
        }

        public static void AddNewComment()
        {
            // A new controller is built on every call, so no comment state carries over between
            // invocations.
            FPMXLClient.UILayer.Classes.UICommentController controller = new UILayer.Classes.UICommentController();
            controller.AddNewComment();
        }

		public static string GetPerfTraceFilePath()
		{
			// The perf-trace path is derived from the current log path, so both files sit in the
			// same relative location.
			string logFilePath = Logger.GetLogRelativeFilePath();

			// Replace changes every occurrence of "Log_", not just the file-name prefix. For
			// example, "Logs/Log_a.txt" becomes "Logs/PerfTrace_a.txt".
			logFilePath = logFilePath.Replace("Log_", "PerfTrace_");
			return logFilePath;
		}
        public static void BlockPerformanceTrace(bool blockPerformanceTrace)
        {
            // This sets a static switch on PerformanceTrace, so it affects every later trace in
            // the process until it is set again.
            PerformanceTrace.BlockPerformanceTrace = blockPerformanceTrace;
        }

        public static void FindComments()
        {
            UILayer.Classes.UICommentController controller = new UILayer.Classes.UICommentController();
            controller.FindComments();
        }

        public static void OpenJournals()
        {
            try
            {
                // There are two separate guards. The first checks that some BPC10 connection is
                // connected. The second checks that the active connection itself is a
                // BPC10Connection. Each failure shows its own warning.
                if (ConnectionManager.HasConnectedBPC10Connection())
                {
                    IConnection conn = ConnectionManager.GetActiveConnection();
                    if (conn is BPC10Connection)
                    {
                        BPC10Connection bpcConn = conn as BPC10Connection;
                        // The action link is built for the connection's app set and its active
                        // application, and then carries the per-dimension context filled in below.
                        ActionLink actionLink = ActionLinkFactory.BuildActionLink("MNU_eJOURNAL_QUERY", true, ActionLinkType.WorkflowActivityAction, bpcConn.GetAppSetName(), bpcConn.GetActiveApplicationName());

                        List<ActionContextItem> actionContextItems = new List<ActionContextItem>();
                        // If the active application is not a BPC10Application, the cast yields
                        // null. The link is then sent without any context items.
                        BPC10Application bpcApp = conn.GetActiveApplication() as BPC10Application;
                        if (bpcApp != null)
                        {
                            List<Dimension> dimensionList = bpcApp.GetDimensionList();
                            // Each dimension adds one context item that pairs the dimension ID
                            // with the code of its current-view member at Context level. The
                            // journal query therefore opens on the user's current context.
                            foreach (Dimension dim in dimensionList)
                            {
                                ActionContextItem actionContextItem = new ActionContextItem();
                                actionContextItem.MemberName = dim.GetCurrentViewMember(CurrentViewUtilities.CurrentViewLevel.Context, bpcApp).Code;
                                actionContextItem.DimName = dim.ID;
                                actionContextItems.Add(actionContextItem);
                            }
                            actionLink.Context.ContextItem = actionContextItems.ToArray();
                        }

                        // The presentation supplies the localized name and description for the
                        // link before it is wrapped in a one-element link set and executed.
                        actionLink.AddPresentation(Common.Properties.Resources.Journals_ActionLinkName, Common.Properties.Resources.Journals_ActionLinkDescription);

                        ActionLinkSet actionLinkSet = ActionLinkSetFactory.BuildActionLinkSet(new ActionLink[] { actionLink });
                        bpcConn.DoBPFAction(actionLinkSet, bpcConn.GetConnectionDescriptor());
                    }
                    else
                    {
                        MessageBoxControler.Show(Common.Properties.Resources.ActiveConnectionNotBpc, Common.Properties.Resources.IDSE_ERR_TITLE_WARNING, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    MessageBoxControler.Show(Common.Properties.Resources.NotConnectedToBPC, Common.Properties.Resources.IDSE_ERR_TITLE_WARNING, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or running the action is logged and shown as an error
                // dialog, so the command never throws to its caller.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.IDSE_ERR_TITLE_GENERAL, ex);
            }
        }
        /// <summary>
        /// Displays Excel UDF Function Wizard
        /// </summary>
        public static void DisplayFunctionWizard()
        {
            try
            {
                // The flag stays true only while the wizard dialog is open. The finally block
                // clears it even when Show throws.
                AddInConfiguration.IsEditingUDF = true;

                Microsoft.Office.Interop.Excel._Application excelApp = OfficeApplicationManager.GetExcelApplication();
                excelApp.Dialogs[Microsoft.Office.Interop.Excel.XlBuiltInDialog.xlDialogFunctionWizard].Show();

            }
            catch (Exception ex)
            {
                // Errors here are only logged; the user gets no dialog.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
            finally
            {
                AddInConfiguration.IsEditingUDF = false;
            }
        }
        /// <summary>
        /// Insert EPMMemberId in EV function formula for Excel reports
        /// </summary>
        public static void InsertEPMMemberIDInEPMFomulas()
        {
            // The lock and screen-update helpers are created before the try block so that the
            // finally block can always call Lock and Unblock on them.
            EPMExcelLockHelper lockHelper = new EPMExcelLockHelper();
            BlockScreenUpdate screenUpdate = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());
            try
            {
                // If the member-ID preference is off, the command only warns and changes no
                // formulas. The finally block still runs its cleanup.
                if (UserPreferenceHelperBase.UseEPMMemberIDInEVFomulas == false)
                {
                    MessageBoxControler.Show(Common.Properties.Resources.Need_Enable_UseEPMMemberID, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // The workbook is unlocked and screen updating blocked before any cell is
                    // rewritten. The finally block reverses both in the opposite order.
                    lockHelper.Unlock();
                    screenUpdate.Block();

                    // The loading-box and message handlers are attached only for the length of the
                    // rewrite. The finally block detaches them with equal delegates. Removing a
                    // delegate that was never added is a no-op in C#, so the warning path is
                    // unaffected.
                    EPMReportManager.LoadingUIShow += new EventHandler<Common.CustomEventArgs.LoadBoxEventArgs>(LoadBox.Show);
                    EPMReportManager.LoadingUIHide += new EventHandler<Common.CustomEventArgs.LoadBoxEventArgs>(LoadBox.Hide);
                    MessageManager.MessageRequested += new EventHandler(MessageRequested);

                    // Only compatible sheets that are not formatting sheets are rewritten, each
                    // over its UsedRange. A progress box names each sheet as it is processed.
                    foreach (Microsoft.Office.Interop.Excel.Worksheet activeWorksheet in OfficeApplicationManager.GetExcelApplication().ActiveWorkbook.Worksheets)
                    {
                        EPMExcelSheet epmSheet = new EPMExcelSheet(activeWorksheet);
                        if (epmSheet.IsCompatibleSheet() && !FormattingSheet.IsAFormattingSheet(activeWorksheet))
                        {
                            LoadBox.Show(Common.Properties.Resources.IDS_PROCESS_PROGRESS + " - " + activeWorksheet.Name, true);
                            EPMFunctionUtils.CapsulateReferenceToEPMMemberID(activeWorksheet, activeWorksheet.UsedRange);
                        }
                    }
                }
            }
            finally
            {
                LoadBox.Hide(true);
                EPMReportManager.LoadingUIShow -= new EventHandler<Common.CustomEventArgs.LoadBoxEventArgs>(LoadBox.Show);
                EPMReportManager.LoadingUIHide -= new EventHandler<Common.CustomEventArgs.LoadBoxEventArgs>(LoadBox.Hide);
                MessageManager.MessageRequested -= new EventHandler(MessageRequested);

                // The refresh-action flag is cleared unconditionally, on success, failure or the
                // warning path.
                FPMXlGlobals.IsOnRefreshAction = false;
                screenUpdate.Unblock();
                lockHelper.Lock();
            }

        }

        /// <summary>
        /// Collect and migrate EVDRE reports 
        /// </summary>
        public static void CollectEVDREAndMigrate()
        {

            try
            {
                // If the migration connection check fails, the command returns without changing
                // the active connection.
                if (!EvdreMigrationModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                // The migration connection becomes the active one before the dialog opens, and it
                // stays active after the command ends.
                ConnectionManager.SetActiveConnectionDescriptor(ConnectionManager.MigrationConnectionDescriptor);

                using (ReportCollectorDialog dialog = new ReportCollectorDialog(ConnectionManager.MigrationConnection))
                {
                    if (UIHelper.ShowDialog(dialog) == DialogResult.OK)
                    {
                        UIReportsCollectorResult collectionParams = dialog.ReportCollectionParameters;
                        // The location chosen in the dialog selects one of four collectors, and
                        // all of them work against the migration connection.
                        switch (collectionParams.ReportLocation)
                        {
                            case MigrationCollectorType.ActiveWorksheet:
                                ActiveCollector wksMigrator = new ActiveCollector();
                                wksMigrator.MigrateActiveWorksheet(ConnectionManager.MigrationConnection);
                                break;
                            case MigrationCollectorType.ActiveWorkbook:
                                ActiveCollector wbMigrator = new ActiveCollector();
                                wbMigrator.MigrateActiveWorkbook(ConnectionManager.MigrationConnection);
                                break;
                            case MigrationCollectorType.BPC:
                                BPCReportCollector bpcCollector = new BPCReportCollector(ConnectionManager.MigrationConnection);
                                BPC10FolderPath bpcFolder = dialog.BPC10FolderPath;
                                // The BPC folder branch is skipped when the dialog returns no
                                // folder path.
                                if (bpcFolder != null)
                                {
                                    bpcCollector.MigrateReports(
                                        bpcFolder,
                                        collectionParams.DoCopy,
                                        ConnectionManager.MigrationConnection,
                                        new MigrationLogger());
                                }
                                break;
                            case MigrationCollectorType.LocalFolder:
                                LocalReportCollector localCollector = new LocalReportCollector(ConnectionManager.MigrationConnection);

                                // The local folder branch is skipped when the requested path is
                                // null or empty.
                                if (!string.IsNullOrEmpty(collectionParams.LocalFolderRequested))
                                {
                                    localCollector.MigrateReports(collectionParams.LocalFolderRequested,
                                        collectionParams.DoCopy,
                                        ConnectionManager.MigrationConnection,
                                        new MigrationLogger());
                                }
                                break;

                        }
                        // The success message is shown after the switch for any confirmed dialog,
                        // including when the chosen branch skipped migration.
                        ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Asterisk, string.Format(Common.Properties.Resources.IDS_EVDRE_MIGRATION_ENDS_SUCCESSFULLY,
                                Environment.NewLine));

                    }
                }

            }
            catch (ReportExecutionFailedException exc)
            {
                // Report execution failures are caught first, because a catch for a derived
                // exception must come before the general one. They show a dialog that names the
                // failing report.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exc);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, string.Format(Common.Properties.Resources.ErrorExecuteReportFailed, exc.ReportName), exc);
            }
            catch (Exception exc)
            {
                // Every other exception is only logged, so the user sees no error.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exc);
                return;
            }
        }

        /// <summary>
        /// Start or Stop Recording Code
        /// </summary>
        public static void StartStopRecorder()
        {
            // The recorder is toggled from its current state, so each call either starts or stops
            // it.
            if (RecorderPlayer.RecorderManager.IsRecording)
                RecorderPlayer.RecorderManager.StopRecorder();
            else
                RecorderPlayer.RecorderManager.StartRecorder();
        }

        /// <summary>
        /// handle click on the Cube Info
        /// </summary>
        public static void CubeInfo()
        {
            try
            {

                if(ConnectionManager.GetActiveConnection() == null)
                    return;

                    // Cube properties are only offered for ODBO-class connections; for any other
                    // class the command does nothing.
                    if ((ConnectionManager.GetActiveConnection().GetConnectionDescriptor().ConnClass == ConnectionClass.ODBO))
                    {
                        List<Connection.CUBE_SCHEMA> cubeInformation = new List<Connection.CUBE_SCHEMA>();
                        Connection.ODBOConnection conn = ConnectionManager.GetActiveConnection() as Connection.ODBOConnection;
                        if(conn != null)
                        {
                            cubeInformation = conn.GetCubeProperties();
                        }
                        // The ADO.NET ODBO connection is tried as a fallback when the first lookup
                        // leaves the list null.
                        if (cubeInformation == null)
                        {
                            Connection.ADONET_ODBOConnection conn1 = ConnectionManager.GetActiveConnection() as Connection.ADONET_ODBOConnection;
                            if (conn1 != null)
                            {
                                cubeInformation = conn1.GetCubeProperties();
                            }
                        }
                        if (cubeInformation != null)
                        {
                            // The active application is cast directly to OlapApplication. The
                            // dialog receives the cube properties, the hierarchy count and the
                            // member count from that application.
                            OlapApplication olapApp = (OlapApplication)ConnectionManager.GetActiveConnection().GetActiveApplication();
                            using (CubePropertiesDialog cubePropertiesDialog = new CubePropertiesDialog(cubeInformation, olapApp.GetAllHierarchyInfo().Count, olapApp.GetMembersCount()))
                            {
                                UIHelper.ShowDialog(cubePropertiesDialog);
                            }
                        }
                    }          
            }
            catch (Exception ex)
            {
                // Failures are only logged, with no dialog shown.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }


        private static void CheckAndUpdateCurrentView()
        {
            ITaskPaneManager taskPaneManager = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager();
            // The static current view is reinitialized only when the task pane matching its
            // orientation is visible. A vertical view with only the horizontal pane shown, for
            // example, is left alone.
            if (((CurrentViewContainer.IsCurrentViewVertical && taskPaneManager.VerticalTaskPaneIsVisible) ||
                (!CurrentViewContainer.IsCurrentViewVertical && taskPaneManager.HorizontalTaskPaneIsVisible)))
            {
                CurrentViewContainer.InitializeStaticCurrentView();
            }
        }


        public static void CloseApplication()
        {
            if (ManagedFacadeAccescor.ManagedFacade != null)
            {
                // The facade is nulled after Shutdown, so a second call to CloseApplication skips
                // the shutdown.
                ManagedFacadeAccescor.ManagedFacade.Shutdown();
                ManagedFacadeAccescor.ManagedFacade = null;
            }
            // The disconnection flag is raised before Logoff runs, so code reached during logoff
            // can tell that the application is closing.
            FPMXlGlobals.IsOnDisconnection = true;
            Logoff();
        }


        public static void Logoff()
        {
            // With no initialized connections, all cleanup is skipped and only the logon button
            // state is refreshed.
            if (ConnectionManager.GetAllInitializedConnections().Count > 0)
            {

                ClearEVPROCache();
                // DisplayAlerts is saved before it is turned off and restored in the finally
                // block, so Excel prompts raised during cleanup are suppressed.
                object previousAlertValue = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
                try
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
                    Tracer.Info(LoggingCategory.Connection, "Logoff action at {0}", DateTime.Now);
                    DefaultTupleList.Clear();

                    // Variable containers are persisted into each open Office file before the
                    // variable list is cleaned. Reversing the order would persist empty
                    // containers.
                    if (FireflyConnection.InstanceCreated)
                    {
                        OfficeApplicationManager.OfficeApplication.OfficeFiles.ForEach(VariablePersistHelper.PersistContainers);
                        VariableContainerList.Instance.Clean();
                    }

                    EPMExcelWorkBookManager.ClearOfflineWorkbooks();
                    EPMExcelReportManagerRepository.LogOff();
                    // Connections are closed after the offline workbooks and report managers are
                    // cleared, and before the planning sessions are closed.
                    ConnectionManager.CloseAllConnections();
                    AddInStateManager.HasPlanningObjectModificationsToSubmit = false;
                    PlanningSessionManager.CloseAllPlanningSessions();

                    BOEData.BoeSessionReferenceForLocalLogon.Clear();

                    if (OfficeApplicationManager.GetExcelApplication() != null)
                    {
                        foreach (Microsoft.Office.Interop.Excel.Workbook wkb in OfficeApplicationManager.GetExcelApplication().Workbooks)
                        {
                            foreach (Microsoft.Office.Interop.Excel.Worksheet activeSheet in wkb.Worksheets)
                            {
                                SheetOptions sheetOptions = DocumentOptionsRepository.GetExistingSheetOptionsOrNull(activeSheet);
                                EPMExcelSheet excelSheet = new EPMExcelSheet(activeSheet);
                                // A sheet with no stored options counts as a possible EPM sheet.
                                // Only sheets explicitly marked as not EPM are skipped here.
                                if (sheetOptions == null || (!sheetOptions.IsNotAnEPMSheet))
                                {
                                    // The connection named range is erased only from sheets with
                                    // no formatting role, no data cache, no reports, no EVDRE and
                                    // no EV functions. Sheets that still hold EPM content keep
                                    // their connection range.
                                    if (!FormattingSheet.IsAFormattingSheet(activeSheet) && !EvdreDataCacheManager.IsDataCacheSheet(activeSheet) && !excelSheet.HasReports() && !excelSheet.IsEvdreSheet && !excelSheet.ContainsEVFunctions(true))
                                    {
                                        // A failure to erase one sheet's range is swallowed, so
                                        // the loop continues over the remaining sheets and
                                        // workbooks.
                                        try
                                        {
                                            ConnectionNamedRange range = new ConnectionNamedRange(activeSheet);
                                            range.EraseFromSheet();

                                        }
                                        catch
                                        {
                                        }
                                    }
                                }


                            }
                        }
                    }

                    // After the connections are closed, the task panes are hidden, the undo stack
                    // and current view are cleared, and the active UI action instance is released.
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(false);
                    EPMOfficeUndoManager.ClearUndoStack();
                    CurrentViewContainer.Clean();
                    UIActionManager.ReleaseActiveInstance();
                }
                finally
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(previousAlertValue);
                    // Collecting, waiting for finalizers, then collecting again also reclaims
                    // objects that only became unreachable once their finalizers ran.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
            }
            // The logon buttons are refreshed on every call, whether or not a cleanup ran.
            UpdateLogonButton();
        }

        private static void UpdateLogonButton()
        {
            // Office 2003 uses the classic menu bar, so the two logon controls are updated there.
            // Later versions invalidate the same two ribbon control IDs so that their state is
            // re-queried.
            if (FPMXlGlobals.Office2003)
            {
                ClassicalMenu.UpdateClassicalMenu("Logon");
                ClassicalMenu.UpdateClassicalMenu("DataManagerLogonButton");
            }
            else
            {
                // The ribbon invalidation is skipped when no ribbon UI has been captured.
                if (RibbonActionManager.RibbonUI != null)
                {
                    RibbonActionManager.RibbonUI.InvalidateControl("Logon");
                    RibbonActionManager.RibbonUI.InvalidateControl("DataManagerLogonButton");
                }
            }
        }

        public static void Logon()
        {
            // The current DisplayAlerts value is saved first, so the finally block can restore it
            // even if logon fails at any step.
            object previousAlertValue = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
            try
            {
                // IsLoggingIn is raised before anything else and cleared in the finally block, so
                // it cannot stay set after an exception.
                FPMXlGlobals.IsLoggingIn = true;
                Tracer.Info(LoggingCategory.Connection, "Logon action at {0}", DateTime.Now);
                OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
                System.Version assemblyVersion = new System.Version(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

                // The logged product version is Major.Minor.Build, and the Revision component is
                // logged separately as the build number.
                string productVersionInString = string.Empty + assemblyVersion.Major + "." + assemblyVersion.Minor + "." + assemblyVersion.Build;
                string productBuildInString = (assemblyVersion.Revision).ToString();
                Tracer.Info(LoggingCategory.AnalyzerOne, "Product version = {0} , Build = {1}", productVersionInString, productBuildInString);

                string CurrentExclusiveConnectionUniqueId = OfficeApplicationManager.OfficeApplication.GetCurrentExclusiveConnectionUniqueId();

                LogonController controller = new Forms.Classes.LogonController();
                // The interactive logon is given the current exclusive connection ID. A null
                // result means no new connection, and most of the post-logon work is then skipped.
                IUserConnection newConnection = controller.InteractiveLogon(false, CurrentExclusiveConnectionUniqueId);
                IOfficeConnectionContainer logonRelatedContainer = null;

                // For a Firefly connection, the add-in tries the active container and adds a new
                // workbook when none exists and Excel is available.
                if (newConnection != null && newConnection.ConnectionDescriptor != null && newConnection.ConnectionDescriptor.IsFireFly())
                {
                    logonRelatedContainer = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                    if (logonRelatedContainer == null)
                    {
                        Microsoft.Office.Interop.Excel._Application excelApp = OfficeApplicationManager.GetExcelApplication();
                        if (excelApp != null)
                        {
                            excelApp.Workbooks.Add();
                        }
                    }
                }

                // The container is still null after a new workbook is added, so this general
                // lookup supplies it in that case as well as for non-Firefly connections.
                if (logonRelatedContainer == null)
                {
                    logonRelatedContainer = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                }
                // The sheet-options persist helper is taken from the logon-related container
                // before the document is connected.
                IPersistHelper persistOptions = logonRelatedContainer.GetPersistHelper("FPMExcelClientSheetOptions");
                if (newConnection != null)
                {
                    if (newConnection.ConnectionDescriptor != null)
                    {
                        if (EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile != null)
                        {
                            // Reactivating the last opened file is gated on Office version 15 or
                            // later. The same gate is repeated after the refresh and again in the
                            // finally block.
                            if (OfficeApplicationManager.OfficeApplication.GetVersion() >= 15)
                                OfficeApplicationManager.OfficeApplication.ActivateOfficeFile(EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile.Name);
                        }
                        object currentDocument = OfficeApplicationManager.GetCurrentDocument(true);
                        Microsoft.Office.Interop.Excel._Workbook workbook = currentDocument as Microsoft.Office.Interop.Excel._Workbook;
                        // With no current document, the panes are hidden and the active connection
                        // descriptor is cleared, so no sheet is connected.
                        if (currentDocument == null)
                        {
                            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(false);
                            ConnectionManager.SetActiveConnectionDescriptor(null);
                        }
                        else
                        {
                            ChangeWorkBookOnlineState(true);

                            IConnection conn = ConnectionManager.GetConnection(newConnection.ConnectionDescriptor);
                            // All sheets are connected with the new connection's credentials
                            // before EVDRE detection and any refresh.
                            ConnectAllSheets(conn.GetCredentials(), true);
                            bool foundEvdre = false;
                            if (workbook != null)
                            {
                                EPMExcelWorkBookManager.DetectEvdreFunctionsInWorkbook(workbook);
                                foundEvdre = EvdreManagerRepository.hasEVDREInWorkbook(workbook);
                                if (foundEvdre)
                                {
                                    EvdreManagement.Options.LegacyWorkbookOptions legacyOptions = EvdreManagement.Options.LegacyWorkbookOptions.RetrieveFromWorkbook(workbook);
                                    // Expanding on open takes precedence over refreshing on open.
                                    // The EVDRE refresh runs only when expansion is off.
                                    if (legacyOptions.ExpandOnWorkbookOpen)
                                    {
                                        ExpandEvdreCurrentWorkbook();
                                    }
                                    else
                                    {
                                        if (legacyOptions.RefreshOnOpen)
                                        {
                                            RefreshBookEvdreWithScan();
                                        }
                                    }
                                }
                            }
                            // The regular refresh-on-open option is read from the file options
                            // only when the workbook holds no EVDRE.
                            if (!foundEvdre)
                            {
                                IFileOptions fileOptions = FileOptionsManager.GetOptionsFile(currentDocument);

                                if (fileOptions.RefreshOnOpen)
                                {
                                    // A workbook gets a book-wide refresh. Any other document type
                                    // gets a refresh of the current sheet only.
                                    if (workbook != null)
                                    {
                                        RefreshBookWithScan();
                                    }
                                    else
                                    {
                                        RefreshSheetWithScan();
                                    }
                                }
                            }

                        }

                        SheetOptions documentOptions = DocumentOptionsRepository.GetSheetOptions(persistOptions);
                        LogonController.AutoActiveEPMSheet(logonRelatedContainer);

                        // The task panes are shown only for an EPM sheet. With exclusive
                        // extensions, pane visibility first follows the report-edition and
                        // current-view pane preferences.
                        if (documentOptions.IsAnEPMSheet)
                        {
                            if (ConnectionManager.ExtensionManager.HasExclusiveExtensions())
                            {
                                OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().TaskPaneVisible = FPMXLClient.Persistence.UserPreferenceHelperBase.ShowReportEditionPane || FPMXLClient.Persistence.UserPreferenceHelperBase.ShowCurrentViewPane;
                            }
                            ITaskPaneManager taskPaneManager = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager();
                            taskPaneManager.ShowBothTaskPane();
                        }
                        if (workbook != null)
                        {
                            ApplyVariablesWorkbook(workbook, true);
                        }
                        // When Excel is absent, the flag is cleared before the current-view check.
                        // Otherwise that check runs while IsLoggingIn is still true.
                        if (OfficeApplicationManager.GetExcelApplication() == null)
                        {
                            FPMXlGlobals.IsLoggingIn = false;
                        }
                        CheckAndUpdateCurrentView();
                        FPMXlGlobals.IsLoggingIn = false;

                        if (OfficeApplicationManager.GetExcelApplication() != null)
                        {
                            if (EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile != null)
                            {
                                if (OfficeApplicationManager.OfficeApplication.GetVersion() >= 15)
                                    OfficeApplicationManager.OfficeApplication.ActivateOfficeFile(EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile.Name);
                            }

                            // The sheet-activate handler is called directly so that per-sheet UI
                            // state is rebuilt for the sheet that is now active.
                            ExcelEvents.xlAppEvents_SheetActivate(OfficeApplicationManager.GetExcelApplication().ActiveSheet);
                        }
                        // A default report runs only for Firefly connections that were not opened
                        // from selected files. Its second argument is the negation of the
                        // default-query-layout preference.
                        if (newConnection.ConnectionDescriptor.IsFireFly() && !FPMXLClient.Logon.FromSelectedFiles)
                        {
                            ExecuteDefaultReport(true, !FPMXLClient.Persistence.UserPreferenceHelperBase.UseDefaultQueryLayout);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logon failures are only logged. The finally block still restores the flags, the
                // active file and DisplayAlerts.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
            finally
            {

                FPMXlGlobals.IsLoggingIn = false;
                // This final UI refresh has its own try block, so an error here cannot prevent
                // DisplayAlerts from being restored.
                try
                {
                    if (OfficeApplicationManager.GetExcelApplication() != null)
                    {
                        if (OfficeApplicationManager.GetExcelApplication().ActiveSheet != null)
                        {
                            if (EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile != null)
                            {
                                if (OfficeApplicationManager.OfficeApplication.GetVersion() >= 15)
                                {
                                    OfficeApplicationManager.OfficeApplication.ActivateOfficeFile(EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile.Name);

                                    // LastOpenedOfficeFile is cleared only inside the version-15
                                    // branch, after it has been reactivated.
                                    EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile = null;
                                }
                            }

                            ExcelEvents.xlAppEvents_SheetActivate(OfficeApplicationManager.GetExcelApplication().ActiveSheet);
                        }
                        else
                        {
                            // Without an active sheet, the whole ribbon is invalidated instead of
                            // replaying the sheet-activate handler.
                            RibbonActionManager.RibbonUI.Invalidate();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }

                // DisplayAlerts is restored last, after all UI refresh work, whether logon
                // succeeded or failed.
                OfficeApplicationManager.OfficeApplication.SetDisplayAlert(previousAlertValue);
            }
        }

        public static void BooksLogon()
        {
        }
    }
}
