/*
 * Routes Excel application events into the add-in. RegisterExcelEvents subscribes the static
 * handlers, and each handler turns one Excel event into report, connection, task-pane and ribbon
 * updates. Opening a workbook prepares every sheet and records the workbook in _workbookOpening;
 * the next activation of that same workbook runs the VBA open event and the refresh-on-open check,
 * then clears the record. Sheet activation, selection change and cell change work out the active
 * connection, application and report from the cell under the cursor, recognise new members, and
 * push input or refreshes, while double-click opens member selectors for EPM formula cells and
 * rewrites them. The handlers share static state in FPMXlGlobals, TechnicalCategory and
 * OfficeApplicationManager.ActiveReportID, set flags around their work, reset them in finally
 * blocks, and pair every Block of the event and screen-update blockers with an Unblock.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using FPMXLClient.OlapUtilities;
using FPMXLClient.RibbonUtilies;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Office;
using FPMXLClient.Common;
using FPMXLClient.Logging;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Interface;
using System.IO;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.UILayer.UI;
using FPMXLClient.ReportManagement;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;
using FPMXLClient.ReportManagement.Migration;
using FPMXLClient.Migration.Report_Migration;
using FPMXLClient.UILayer.UI.Forms;
using FPMXLClient.OlapUtilities.Utilities;
using FPMXLClient.Persistence;
using FPMXLClient.Forms;
using FPMXLClient.AddInState;
using FPMXLClient.Connection.Extensibility;
using FPMXLClient.EvdreCommon.Enum;
using FPMXLClient.EvdreManagement;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;
using System.Reflection;
using WPFUILayer.ViewModel.Options;
using WPFUILayer.View.Factories;
using WPFUILayer.Model.MemberSelection;
using FPMXLClient.DataManager;
using FPMXLClient.DataManager.Business;
using FPMXLClient.DataManager.UI.Forms;
using FPMXLClient.DataManager.Transformation;
using FPMXLClient.DataManager.Conversion;

namespace FPMXLClient
{
    /// <summary>
    /// Has only static members, so every handler works on process-wide state: the three fields
    /// below, the FPMXlGlobals flags, and the repositories keyed by workbook or sheet. Nothing here
    /// locks. The handlers call each other directly: activation calls selection change, and cell
    /// change can call AfterCalculate. A flag set in one handler is therefore visible to the
    /// handlers it calls until its finally block resets it.
    /// </summary>
    public class ExcelEvents
    {
        #region Fields

        /// <summary>
        /// EVCVW interop is asynchronous
        /// we pass result with the following variable
        /// </summary>
        private static Property _displayPropertyForEVCVW;

        /// <summary>
        /// EVMBR interop is asynchronous
        /// we pass result with the following variable
        /// </summary>
        private static Property _displayPropertyForEVMBR;

        /// <summary>
        /// Workbook being opened, used to call the open workbook VBA event on activation
        /// </summary>
        public static _Workbook _workbookOpening = null;

        #endregion

        #region Properties

        /// <summary>
        /// Resolved from ContextObject on every access, with no caching in this class. It is used
        /// to persist planning functions on save and to release them on close.
        /// </summary>
        public static IEpmPlanningObjectManagerRepository EpmPlanningFunctionManagerRepository
        {
            get { return ContextObject.Get<IEpmPlanningObjectManagerRepository>(); }
        }

        /// <summary>
        /// Also resolved from ContextObject on each access. Workbook activation uses it to apply
        /// pending variable changes.
        /// </summary>
        public static IAddIn EpmAddIn
        {
            get { return ContextObject.Get<IAddIn>(); }
        }

        #endregion

        /// <summary>
        /// Does nothing for a null argument. Each call adds one more subscription to every event,
        /// so calling it twice would make each handler run twice per event; it should be called
        /// once per events source.
        /// </summary>
        public static void RegisterExcelEvents(RawXLEvents xlAppEvents)
        {
            if (xlAppEvents != null)
            {
                xlAppEvents.xlSheetChange += new RawXLEvents.DSheetChange(xlAppEvents_SheetChange);
                xlAppEvents.xlSheetBeforeDoubleClick += new RawXLEvents.DSheetBeforeDoubleClick(xlAppEvents_SheetBeforeDoubleClick);
                xlAppEvents.xlSheetBeforeRightClick += new RawXLEvents.DSheetBeforeRightClick(xlAppEvents_SheetBeforeRightClick);
                xlAppEvents.xlSheetActivate += new RawXLEvents.DSheetActivate(xlAppEvents_SheetActivate);
                xlAppEvents.xlSheetSelectionChange += new RawXLEvents.DSheetSelectionChange(xlAppEvents_SheetSelectionChange);
                xlAppEvents.xlAfterCalculate += new RawXLEvents.DAfterCalculate(xlAppEvents_AfterCalculate);

                // In embedded mode the workbook save, close, activate and open events are not
                // subscribed, so none of the processing in those four handlers happens through
                // Excel events. Deactivation and new-workbook handling stay wired in both modes.
                if (!AddInConfiguration.RunningEmbedded)
                {
                    xlAppEvents.xlWorkbookBeforeSave += new RawXLEvents.DWorkbookBeforeSave(xlAppEvents_WorkbookBeforeSave);
                    xlAppEvents.xlWorkbookBeforeClose += new RawXLEvents.DWorkbookBeforeClose(xlAppEvents_WorkbookBeforeClose);
                    xlAppEvents.xlWorkbookActivate += new RawXLEvents.DWorkbookActivate(xlAppEvents_WorkbookActivate);
                    xlAppEvents.xlWorkbookOpen += new RawXLEvents.DWorkbookOpen(xlAppEvents_WorkbookOpen);
                }
                xlAppEvents.xlWorkbookDeactivate += new RawXLEvents.DWorkbookDeactivate(xlAppEvents_WorkbookDeactivate);
                xlAppEvents.xlNewWorkbook += new RawXLEvents.DNewWorkbook(xlAppEvents_NewWorkbook);

                // Only when the reported application version is below 12 does each sheet
                // calculation also run AfterCalculate, through xlAppEvents_xlSheetCalculate.
                if (OfficeApplicationManager.OfficeApplication.GetVersion() < 12)
                {
                    xlAppEvents.xlSheetCalculate += new RawXLEvents.DSheetCalculate(xlAppEvents_xlSheetCalculate);
                }

                // These three subscriptions come from the add-in rather than from Excel. A change
                // of the default connection re-runs the selection-change logic, and the two
                // forced-activation events re-run sheet activation, one with the worksheet-loop
                // flag and one without it.
                OfficeApplicationManager.OfficeApplication.ActiveConnectionContainerDefaultConnectionChanged += new EventHandler(OfficeApplication_ActiveConnectionContainerDefaultConnectionChanged);
                EPMExcelWorkBookManager.ForceActivedSheet += EPMExcelWorkBookManager_ForceActivedSheet;
                EPMExcelWorkBookManager.ForceActivedSheetInLoop += EPMExcelWorkBookManager_ForceActivedSheetInLoop;
            }
        }

        /// <summary>
        /// When workbook is activate
        /// </summary>
        /// <param name="workbook"></param>
        public static void xlAppEvents_WorkbookActivate(_Workbook workbook)
        {
            // Every failure below ends in the outer catch and is only logged, so Excel never sees
            // an exception from activation. The inner try blocks let later steps run even when an
            // earlier one fails.
            try
            {
                // In single-pane mode the task pane must exist before anything else. A
                // CancelException is logged as information and any other failure is logged as an
                // error; both end the whole activation early, skipping the online-state, variables
                // and VBA-open steps.
                if (FPMXlGlobals.IsSinglePaneInstanciation)
                {
                    try
                    {
                        new ExcelOfficeFile(workbook).CreateTaskPaneIfRequired();
                    }
                    catch (CancelException ex)
                    {
                        FPMXLClient.Logging.LogTraceHelper.Info(LoggingCategory.AnalyzerOneExcelEvents, ex.Message);
                        return;
                    }
                    catch (Exception ex)
                    {
                        FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                        return;
                    }
                }

                DefaultTupleList.Clear();

                bool modifiedAddInState = false;

                // AddInState is a flag set, so the AND isolates the HasOpenedDocument bit.
                // modifiedAddInState records that this call turned the bit on, and only in that
                // case is the command state refreshed further down.
                if ((AddInStateManager.CurrentState & AddInState.AddInState.HasOpenedDocument) != AddInState.AddInState.HasOpenedDocument)
                {
                    modifiedAddInState = true;
                    AddInStateManager.HasOpenedDocument(true);
                }

                // A workbook goes online only when some connection is connected and the user did
                // not put this workbook offline. A failure is logged and activation continues.
                if (ConnectionManager.HasConnectedConnection() && !EPMExcelWorkBookManager.UserPutWorkbookOffline(workbook))
                {
                    try
                    {
                        AddIn.ChangeWorkBookOnlineState(true);
                    }
                    catch (Exception ex)
                    {
                        FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                    }
                }

                try
                {
                    // Keeps the ribbon toggle in step with this workbook's own offline state,
                    // which is looked up per workbook.
                    RibbonActionManager.SetPressed("WorkOfflineButton", EPMExcelWorkBookManager.WorkbookIsOffline(workbook));
                }
                catch (Exception ex)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }

                // ComingFromWorkbookActivate is true only while the nested sheet activation runs.
                // The finally resets it even when that call throws, so later sheet activations
                // coming from Excel are not taken for workbook activations.
                try
                {
                    //For overwrittingCheck
                    FPMXlGlobals.ComingFromWorkbookActivate = true;

                    xlAppEvents_SheetActivate(workbook.ActiveSheet);
                }
                finally
                {
                    FPMXlGlobals.ComingFromWorkbookActivate = false;
                }

                // Pending variable changes are applied once. The finally clears the flag even when
                // applying throws, so a failing apply is not retried on every following
                // activation.
                if (FPMXlGlobals.NeedApplyVariablesChange)
                {
                    try
                    {
                        EpmAddIn.ApplyVariablesWorkbook(workbook, true);
                    }
                    finally
                    {
                        FPMXlGlobals.NeedApplyVariablesChange = false;
                    }
                }

                // The current view is loaded only when a connection is active, using that
                // connection's name for its active application and the active application itself.
                if (ConnectionManager.HasActiveConnection())
                    WorkbookOptions.LoadCurrentView(ConnectionManager.GetActiveConnection().GetConnectionNameForActiveApplication(), ConnectionManager.GetActiveConnection().GetActiveApplication(), workbook);

                // When OptimizeCurrentViewInitialization is on, this step is skipped here. Sheet
                // activation, called above, still initializes the static current view in its
                // finally block whenever connections exist.
                if (!FPMXlGlobals.OptimizeCurrentViewInitialization)
                {
                    CurrentViewContainer.InitializeStaticCurrentView();
                }

                // Command state is refreshed here only if this call turned HasOpenedDocument on.
                if (modifiedAddInState)
                {
                    AddInCommandManager.AddInStateManager_AddInStateChanged(null, new EventArgs());
                }

                try
                {
                    // Runs only on the first activation after xlAppEvents_WorkbookOpen recorded
                    // this same workbook. A workbook whose name ends in .XLAM, in any letter case,
                    // skips the VBA open event but still goes through ForceRefresh with
                    // usedOptionsRefreshOnOpen true.
                    if (_workbookOpening == workbook)
                    {
                        if (!workbook.Name.EndsWith(".XLAM", StringComparison.OrdinalIgnoreCase))
                        {
                            // Both blockers are created before the try and released in its
                            // finally, so events and screen updating are unblocked again even when
                            // the VBA open macro fails.
                            BlockEvents blockEvents = new BlockEvents();
                            BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());

                            try
                            {
                                blockEvents.Block();
                                blockScreenUpdate.Block();

                                VbaEventCaller.OpenWorkbook();

                            }
                            finally
                            {
                                blockEvents.Unblock();
                                blockScreenUpdate.Unblock();
                            }
                        }
                        // ForceRefresh may start a workbook refresh or an EVDRE expansion. Any
                        // exception from it or from the VBA call is logged, and the finally below
                        // clears _workbookOpening in every case.
                        ForceRefresh(workbook, true);
                    }
                }
                catch (Exception ex)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }
                finally
                {
                    //Used for call BeforeOpen VBA event
                    _workbookOpening = null;

                }

                try
                {
                    // Each task pane's planning-function view refreshes only when that view exists
                    // and a connection is active. A failure here is logged and does not undo the
                    // earlier steps.
                    AddIn.UpdateTaskPaneOnOfficeApplicationEvent(delegate (VerticalTaskPaneUserControl taskPane)
                    {
                        if (taskPane.PlanningFunctionViewModel != null && ConnectionManager.HasActiveConnection())
                        {
                            taskPane.PlanningFunctionViewModel.RefreshAction();
                        }
                    }
                    );
                }
                catch (Exception ex)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
        }

        /// <summary>
        /// Marks that a new document was created, makes sure the new workbook has a task pane, and
        /// flags each pane's active-sheet connection view model as dirty. Any failure is only
        /// logged.
        /// </summary>
        private static void xlAppEvents_NewWorkbook(_Workbook workbook)
        {
            try
            {
                EPMOpenSaveOfficeContainerProvider.NewOfficeDocumentCreated = true;

                // The condition reduces to: not single-pane, or single-pane without one pane per
                // document. In single-pane mode with one pane per document, no pane is created
                // here.
                if (!FPMXlGlobals.IsSinglePaneInstanciation ||
                (FPMXlGlobals.IsSinglePaneInstanciation && !OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().OneTaskPanePerDocument))
                    new ExcelOfficeFile(workbook).CreateTaskPaneIfRequired();

                AddIn.UpdateTaskPaneOnOfficeApplicationEvent(delegate (VerticalTaskPaneUserControl taskPane)
                    {
                        taskPane.ConnectionsViewModel.ConnectionManagerActiveSheetConnectionViewModel.IsDirty = true;
                    }
                );
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
        }

        /// <summary>
        /// When workbook is opened
        /// </summary>
        /// <param name="workbook"></param>
        public static void xlAppEvents_WorkbookOpen(_Workbook workbook)
        {

            // Overload subscribed to Excel's open event. It passes true for both flags, so
            // TryEnsureCorrectlyDisplayed runs after processing.
            xlAppEvents_WorkbookOpen(workbook, true, true);
        }

        /// <summary>
        /// When workbook is opened
        /// </summary>
        /// <param name="workbook"></param>
        public static void xlAppEvents_WorkbookOpen(_Workbook workbook, bool usedOptionsRefreshOnOpen)
        {
            // Overload for calls made by the add-in. calledByExcel is false, so the final
            // TryEnsureCorrectlyDisplayed step is skipped.
            xlAppEvents_WorkbookOpen(workbook, usedOptionsRefreshOnOpen, false);
        }

        /// <summary>
        /// When workbook is opened
        /// </summary>
        /// <param name="workbook"></param>
        public static void xlAppEvents_WorkbookOpen(_Workbook workbook, bool usedOptionsRefreshOnOpen, bool calledByExcel)
        {
            // Processing order: online states are cleared, and variable containers are loaded
            // unless the workbook came from book structure, from the server or from BPF. A BPF
            // open then makes sure a task pane exists. Next, with events, screen updates and
            // alerts blocked, each worksheet is migrated and repaired, EVDRE functions are
            // detected, all sheets are connected, and the workbook is recorded for its first
            // activation. The finally restores events, screen updating and the saved alert setting
            // even when a step fails.
            using (PerformanceTrace analyzerOneExcelEvents_WorkbookOpen = PerformanceTrace.StartMethodTrace("xlAppEvents_WorkbookOpen"))
            {
                BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());
                EPMExcelWorkBookManager.ClearOnlineStateMap();

                // Variable containers and Firefly query variables are loaded only for ordinary
                // opens. Opens flagged as from book structure, from the server or from BPF skip
                // this block.
                if (!FPMXlGlobals.FromBookStructure &&
                    !FPMXlGlobals.IsOpeningItemFromServer &&
                    !FPMXlGlobals.OpenedFromBPF)
                {
                    EPMOpenSaveOfficeContainerProvider.OfficeDocumentOpened = true;

                    VariablePersistHelper.LoadOfficeVariableContainers(new ExcelOfficeFile(workbook));

                    //When a workbook is opened, all sheet have to be connected 
                    //so applies variables to the storage
                    if (FireflyConnection.InstanceCreated && ConnectionManager.HasActiveConnection())
                    {
                        IConnection activeConnection = ConnectionManager.GetActiveConnection();

                        // Only a Firefly active connection gets its query and variables selected
                        // here, and only when a Firefly connection instance already exists.
                        if (activeConnection.ConnectionDescriptor.IsFireFly())
                        {
                            FireflyLogon.SelectQueryAndVariables(activeConnection, activeConnection.ConnectionDescriptor);
                        }
                    }
                }


                // For BPF opens outside single-pane-per-document mode, the task pane is created
                // first. A cancel or failure returns right away, before anything is blocked, so
                // nothing needs unblocking and no sheet is processed.
                if (!FPMXlGlobals.IsSinglePaneInstanciation ||
                (FPMXlGlobals.IsSinglePaneInstanciation && !OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().OneTaskPanePerDocument))
                {
                    if (FPMXlGlobals.OpenedFromBPF)
                    {
                        try
                        {
                            new ExcelOfficeFile(workbook).CreateTaskPaneIfRequired();
                        }
                        catch (CancelException ex)
                        {
                            FPMXLClient.Logging.LogTraceHelper.Info(LoggingCategory.AnalyzerOneExcelEvents, ex.Message);
                            return;
                        }
                        catch (Exception ex)
                        {
                            FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                            return;
                        }
                    }
                }

                // The current alert setting is kept so that the finally can restore exactly what
                // the user had, rather than simply turning alerts back on.
                BlockEvents blockEvents = new BlockEvents();
                Object displayAlerts = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();

                try
                {
                    using (PerformanceTrace trace = PerformanceTrace.StartMethodTrace("WorkbookOpen EpmAddIn handler"))
                    {
                        blockEvents.Block();
                        blockScreenUpdate.Block();

                        OfficeApplicationManager.OfficeApplication.SetDisplayAlertsOff();
                        OfficeApplicationManager.OfficeApplication.PerformAutomationRegistration();

                        // Each worksheet has its own try, so a failure on one sheet is logged and
                        // the remaining sheets are still migrated, repaired and loaded. Per sheet,
                        // the order is sheet-option migration, then the text-box workaround, then
                        // custom members.
                        foreach (Worksheet sheet in workbook.Worksheets)
                        {
                            try
                            {
                                ConvertSheetOptionFromAnalyzer75ToEpm10(sheet);

                                UseMicrosoftWorkaroundForXL10TextBoxes(sheet);

                                LoadCustomMemberForTheWorksheet(sheet);
                            }
                            catch (Exception ex)  //Excel throws exception when saving
                            {
                                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                            }
                        }

                        // Formatting migration runs once per workbook, after the per-sheet loop.
                        ConvertFormattingSheetFromAnalyzer75ToEPM10(workbook);

                        // EVDRE detection runs when the application version is below 15, or when
                        // at least one office file is already known to the application.
                        if (OfficeApplicationManager.OfficeApplication.GetVersion() < 15 ||
                            OfficeApplicationManager.OfficeApplication.OfficeFiles.Count > 0)
                        {
                            EPMExcelWorkBookManager.DetectEvdreFunctionsInWorkbook(workbook);
                        }

                        // With an active connection, all sheets are connected using that
                        // connection's credentials before the workbook is recorded for activation.
                        if (ConnectionManager.HasActiveConnection())
                            AddIn.ConnectAllSheets(ConnectionManager.GetActiveConnection().GetCredentials(), false);

                        // Reached only when nothing earlier in this try threw past the per-sheet
                        // catches. Otherwise the field is not set, and the next activation runs
                        // neither the VBA open event nor ForceRefresh for this workbook.
                        _workbookOpening = workbook;

                        AddInCommandManager.AddInStateManager_AddInStateChanged(null, new EventArgs());

                        AddIn.UpdateTaskPaneOnOfficeApplicationEvent(delegate (VerticalTaskPaneUserControl taskPane)
                        {
                            taskPane.ConnectionsViewModel.ConnectionManagerActiveSheetConnectionViewModel.IsDirty = true;
                        }
                        );
                    }
                }
                catch (Exception ex)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }
                finally
                {
                    // Runs on success and on failure alike: events and screen updating come back,
                    // and the saved alert setting is restored.
                    blockEvents.Unblock();
                    blockScreenUpdate.Unblock();
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(displayAlerts);

                    // Only opens raised by Excel get this display step; add-in callers pass
                    // calledByExcel false.
                    if (calledByExcel && workbook != null)
                    {
                        OfficeFileBase officeFile = new ExcelOfficeFile(workbook);
                        officeFile.TryEnsureCorrectlyDisplayed();
                    }
                }
            }
        }

        /// <summary>
        /// Convert and replace sheet options if we are using an old worksheet
        /// </summary>
        /// <param name="ws">Worksheet</param>
        private static void ConvertSheetOptionFromAnalyzer75ToEpm10(Worksheet ws)
        {
            // Gated by HasToSupportAnalyzer75Migration. ReadDataFromSheet returns true only when
            // the sheet still holds old options. Those options are copied into the current
            // SheetOptions and saved, and only then removed, so a failure during the save leaves
            // the old data in place for the next open.
            if (!FPMXlGlobals.HasToSupportAnalyzer75Migration)
                return;

            SheetOptions75 sheetOptions75 = new SheetOptions75();
            if (sheetOptions75.ReadDataFromSheet(ws))
            {
                EPMExcelSheet wsOfficeSheet = new EPMExcelSheet(ws);

                SheetOptions sheetOptions = wsOfficeSheet.GetSheetOptions();

                sheetOptions75.SetUPSheetOptions(sheetOptions);

                sheetOptions.Save();

                sheetOptions75.RemoveData(ws);
            }
        }

        /// <summary>
        /// On multiple MsgBox excel textbox loses all links with windows; so hide them
        /// and make them move and size with cells.
        /// </summary>
        /// <param name="ws"></param>
        private static void UseMicrosoftWorkaroundForXL10TextBoxes(Worksheet ws)
        {
            // Gated by a constant. Only controls whose names IsEPMControl accepts are touched:
            // they are hidden, and their placement is set to move-and-size unless it already
            // equals 1, the value of xlMoveAndSize. The OLE collection is 1-based, and its count
            // is read once before the loop.
            if (!FPMXlConst.UseMicrosoftWorkaroundForXL10TextBoxes)
                return;

            OLEObjects oleObjects = ws.OLEObjects(Missing.Value) as OLEObjects;

            int objectCount = oleObjects.Count;
            for (int i = 1; i <= objectCount; i++)
            {
                OLEObject anObject = oleObjects.Item(i) as OLEObject;
                var name = anObject.Name;

                if (SheetPersistHelper.IsEPMControl(name))
                {
                    if (anObject.Visible)
                    {
                        anObject.Visible = false;
                    }
                    if (Convert.ToInt32(anObject.Placement) != 1)
                        anObject.Placement = XlPlacement.xlMoveAndSize;
                }
            }
        }

        /// <summary>
        /// Convert and replace formatting sheet if we are using an old worksheet
        /// </summary>
        /// <param name="workbook">Workbook</param>
        private static void ConvertFormattingSheetFromAnalyzer75ToEPM10(_Workbook workbook)
        {
            // Gated by the migration flag and a null check. Any exception from the formatting
            // migration is caught and discarded without logging, so opening continues with the
            // remaining steps.
            if (!FPMXlGlobals.HasToSupportAnalyzer75Migration)
                return;

            if (workbook == null)
                return;

            try
            {
                var formattingMigrationManager = new FormattingMigrationManager(workbook);

                formattingMigrationManager.ProcessFormattingMigration();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Load the list of Custom Members referenced in the worksheet
        /// </summary>
        /// <param name="worksheet"></param>
        private static void LoadCustomMemberForTheWorksheet(_Worksheet worksheet)
        {
            // A null sheet does nothing. Custom members are loaded only when some connection
            // supports them, and a load failure is logged without stopping the caller's sheet
            // loop.
            if (worksheet == null)
                return;

            if (EPMExcelSheet.HasConnectionWhichSupportsCustomMembers())
            {
                try
                {
                    EPMExcelSheet.LoadCustomMembers(worksheet);
                }
                catch (Exception ex)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }
            }
        }

        /// <summary>
        /// On active sheet
        ///     when the sheet is a report sheet : active the task pane and specified report
        ///     else Only apply the report if one was specified.
        /// </summary>
        /// <param name="Sh"></param>
        public static void xlAppEvents_SheetActivate(object Sh)
        {
            // Excel's activation path. fromWorksheetLoop is false, so the contextual menu is
            // updated unless SkipContextualMenuUpdateWithoutRightClick is set.
            xlAppEvents_SheetActivate(Sh, false);
        }

        /// <summary>
        /// On active sheet
        ///     when the sheet is a report sheet : active the task pane and specified report
        ///     else Only apply the report if one was specified.
        /// </summary>
        /// <param name="Sh"></param>
        public static void xlAppEvents_SheetActivate(object Sh, bool fromWorksheetLoop)
        {
            // Sh may be a chart or another non-worksheet sheet, in which case activateSheet is
            // null. An EPMExcelSheet is still built around null, but its sheet-specific calls are
            // reached only after the null checks below.
            Worksheet activateSheet = Sh as Worksheet;
            IEPMExcelSheet analyzerSheet = new EPMExcelSheet(activateSheet);
            var taskPaneVisibilityUpdateRequired = false;
            if (null != activateSheet)
            {
                // ActivateUserOptions returns whether task-pane visibility must be recomputed. The
                // answer is used only in the online branch below.
                taskPaneVisibilityUpdateRequired = analyzerSheet.ActivateUserOptions();

                TraceActivatedSheetExclusiveConnectionOwner(analyzerSheet);
            }

            // In single-pane mode, the first activated worksheet creates the task pane when none
            // exists yet.
            if (FPMXlGlobals.IsSinglePaneInstanciation && OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().Count == 0 && activateSheet != null)
                new ExcelOfficeFile(activateSheet.Parent as Workbook).CreateTaskPaneIfRequired();

            BlockScreenUpdate blockScreen = null;

            try
            {
                // These per-sheet flags are cleared on every activation. AfterCalculate reads the
                // cache, EV and EVDRE flags to decide whether the sheet's status named range needs
                // saving, and the submit check below reads DataSendFunctionCalculated.
                FPMXlGlobals.CacheFunctionCalculated = false;
                FPMXlGlobals.EVFunctionCalculated = false;
                FPMXlGlobals.EVDREFunctionCalculated = false;
                FPMXlGlobals.DataSendFunctionCalculated = false;
                FPMXlGlobals.CommentSendFunctionCalculated = false;
                FPMXlGlobals.ReadOnlyDataFunctionCalculated = false;

                bool HasDynamicReport = false;
                ReportManagement.SheetOptions sheetOptions = null;

                // Report and connection work happens only when at least one connection is
                // initialized. Without connections, the method still runs EVDRE detection and the
                // finally block.
                if (ConnectionManager.GetAllInitializedConnections().Count > 0)
                {
                    // A non-worksheet sheet clears the active connection and report, hides both
                    // task panes and invalidates the ribbon. The return still passes through the
                    // finally block.
                    if (null == activateSheet)
                    {
                        ConnectionManager.SetActiveConnectionDescriptor(null);
                        EPMExcelReportManagerRepository.ActiveReportChanged(null, null);
                        OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(false);
                        if (null != RibbonActionManager.RibbonUI)
                        {
                            RibbonActionManager.RibbonUI.Invalidate();
                        }
                        return;
                    }

                    // During a workbook submit, and only when LookForSendFunctionsOnWorkbookSubmit
                    // is set, a compatible non-formatting sheet is scanned for send functions, and
                    // the result is stored in DataSendFunctionCalculated.
                    if (FPMXlGlobals.IsOnSubmit && (!FPMXlGlobals.DataSendFunctionCalculated) && FPMXlGlobals.LookForSendFunctionsOnWorkbookSubmit && (null != activateSheet) && (!FormattingSheet.IsAFormattingSheet(activateSheet)) && analyzerSheet.IsCompatibleSheet())
                    {
                        FPMXlGlobals.DataSendFunctionCalculated = ((EPMExcelSheet)analyzerSheet).UpdateSendFunctionsGlobals();
                    }

                    // Disconnected reports on the sheet are reconnected before the options, locks
                    // and TDH reloads are read.
                    EPMReportManager reportsManager = EPMExcelReportManagerRepository.GetReportManager(activateSheet);
                    reportsManager.ConnectAllDisconnectedReports();

                    sheetOptions = DocumentOptionsRepository.GetExistingSheetOptionsOrNull(activateSheet);

                    // Input and lock states are not updated during a workbook refresh. The
                    // effective lock combines the sheet-level lock, which is false when the sheet
                    // has no options, with the workbook protection flag from the file options.
                    if (!FPMXlGlobals.IsOnRefreshWorkbook)
                    {
                        _Workbook originalWorkbook = activateSheet.Parent as _Workbook;

                        FPMXLClient.ReportManagement.IFileOptions fileOptions = FileOptionsManager.GetOptionsFile(originalWorkbook);

                        AddInStateManager.UpdateInputable(originalWorkbook);

                        bool lockForced = false;

                        if (null != sheetOptions)
                            lockForced = sheetOptions.SheetLocked;

                        AddInStateManager.UpdateLocked(lockForced, fileOptions.WorkbookProtected);
                    }

                    // Whether the sheet has dynamic reports is passed on to EVDRE detection below.
                    HasDynamicReport = reportsManager.GetAllDynamicReports().Count > 0;

                    //Reload reports for TDH sheets
                    ReloadReportsForTDH(activateSheet, reportsManager);
                }

                // Contextual menus are updated only for activations coming from Excel rather than
                // forced loops, and not while SkipContextualMenuUpdateWithoutRightClick is set.
                if (!fromWorksheetLoop && !FPMXlGlobals.SkipContextualMenuUpdateWithoutRightClick)
                    AddIn.UpdateContextualMenuVisibility(Sh as _Worksheet, null);

                //Even when we don't have connection we want to protect UDF
                if (ConnectionManager.GetAllInitializedConnections().Count > 0)
                {
                    // Screen updating is blocked only when connections exist. Otherwise
                    // blockScreen stays null, and the finally unblocks only a blocker that was
                    // actually created.
                    blockScreen = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());
                    blockScreen.Block();
                }

                EvdreManagerRepository.ActiveSheetEvdreDetection(activateSheet, HasDynamicReport);

                //Even when we don't have connection we want to protect UDF
                if (ConnectionManager.GetAllInitializedConnections().Count > 0)
                {
                    // Clearing ActiveReportID makes the selection-change pass below treat any
                    // non-null report identifier under the active cell as a new active report, so
                    // that pass reads that report's descriptor and application.
                    OfficeApplicationManager.ActiveReportID = null;

                    // Formatting sheets and incompatible sheets get no report, no task panes and
                    // no active connection, and their formatting-sheet state is reset.
                    if (((null != activateSheet) && FormattingSheet.IsAFormattingSheet(activateSheet)) || ((null != activateSheet) && !analyzerSheet.IsCompatibleSheet()))
                    {
                        EPMExcelReportManagerRepository.ActiveReportChanged(activateSheet, null);
                        OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(false);
                        FormattingSheetRepository.ResetFormattingSheet(activateSheet);
                        ConnectionManager.SetActiveConnectionDescriptor(null);
                        return;
                    }

                    OfficeApplicationManager.OfficeApplication.OnActiveConnectionContainerDefaultConnectionChanged(false);

                    // Cleared a second time, after the default-connection notification, so that
                    // the selection-change comparison below always starts from null.
                    OfficeApplicationManager.ActiveReportID = null;

                    // Online sheets without reports take the sheet's default connection descriptor
                    // and its application; on sheets with reports, that choice is left to the
                    // selection-change pass. Offline sheets clear the active connection and hide
                    // the panes.
                    if (analyzerSheet.IsOnline())
                    {
                        if (!analyzerSheet.HasReports())
                        {
                            ConnectionDescriptor defaultDescriptor = analyzerSheet.GetDefaultConnectionDescriptor();
                            ConnectionManager.SetActiveConnectionDescriptor(defaultDescriptor);
                            if (null != defaultDescriptor)
                            {
                                ConnectionManager.SetActiveApplicationName(defaultDescriptor.GetApplicationName());
                            }
                            EPMExcelReportManagerRepository.ActiveReportChanged(activateSheet, null);
                        }

                        if (taskPaneVisibilityUpdateRequired)
                        {
                            // Visibility is recomputed only when ActivateUserOptions asked for it.
                            // The pane is visible when either the report-edition or the
                            // current-view preference is on.
                            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().TaskPaneVisible = UserPreferenceHelperBase.ShowReportEditionPane || UserPreferenceHelperBase.ShowCurrentViewPane;
                        }
                        OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane();
                    }
                    else
                    {
                        ConnectionManager.SetActiveConnectionDescriptor(null);
                        OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(false);
                    }

                    if (OfficeApplicationManager.GetExcelApplication() != null)
                    {
                        // The active cell is replayed through the selection-change handler, with
                        // fromWorksheetLoop passed on, so the active report follows the cursor on
                        // the new sheet. Context options and the worksheet context are updated
                        // after that.
                        Range taget = OfficeApplicationManager.GetExcelApplication().ActiveCell;
                        xlAppEvents_SheetSelectionChange(Sh, taget, fromWorksheetLoop);

                        AddInStateManager.UpdateContextOptionsState();

                        analyzerSheet.LoadWorksheetContext(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are always logged. Only a server error with code UJXO_META_EXCEPTION_021,
                // compared without case, and InvalidCSVException are also shown to the user.
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);

                if ((ex is Common.Exception.CustomApplicationServerErrorException &&
                    String.Compare((ex as Common.Exception.CustomApplicationServerErrorException).Code, "UJXO_META_EXCEPTION_021", true) == 0) ||
                    ex is InvalidCSVException)
                {
                    UILayer.ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.Error, ex);
                }
            }
            finally
            {
                // Runs on every path, including the early returns. It first initializes the
                // current view or hides the panes, depending on connections, then refreshes the
                // classical menu or the ribbon, and finally releases the screen blocker.
                if (ConnectionManager.GetAllInitializedConnections().Count > 0)
                {
                    CurrentViewContainer.InitializeStaticCurrentView();
                }
                else
                {
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(false);
                }

                if (FPMXlGlobals.Office2003)
                {
                    ClassicalMenu.UpdateAllClassicalMenu();
                }
                else if (RibbonActionManager.RibbonUI != null)
                {
                    RibbonActionManager.RibbonUI.Invalidate();
                }

                if (null != blockScreen)
                {
                    blockScreen.Unblock();
                }
            }
        }

        /// <summary>
        /// Reloads the dynamic reports of TDH enabled applications that still use the default key date.
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="reportManager"></param>
        private static void ReloadReportsForTDH(Worksheet worksheet, EPMReportManager reportManager)
        {
            // Reloads each dynamic report whose application is TDH-enabled and whose key date
            // equals "0000-00-01". The clipboard is saved before the first such reload and
            // restored in the finally only if it was saved, so sheets with no matching report
            // never touch it. A failure is logged and stops the remaining reloads.
            using (PerformanceTrace trace = PerformanceTrace.StartMethodTrace(string.Format("ReloadReportsForTDH on worksheet {0}", worksheet.Name)))
            {
                //The clipboard is saved before the first reload and restored at the end
                ClipboadSaver clipboadSaver = new ClipboadSaver(worksheet.Application);
                bool clipboardMonitored = false;

                try
                {
                    // Holds the identifiers that LoadReport reports as reloaded along with the
                    // current report. A later report in the loop whose identifier is already in
                    // this set is skipped. Example: if loading A also reloads B, B is not loaded a
                    // second time.
                    HashSet<string> reportsReloaded = new HashSet<string>();

                    foreach (DynamicReport report in reportManager.GetAllDynamicReports())
                    {
                        if (!reportsReloaded.Contains(report.ReportIdent))
                        {
                            if (report.OlapApplication != null && report.OlapApplication.IsTDHEnabled && report.KeyDate == "0000-00-01")
                            {
                                if (!clipboardMonitored)
                                {
                                    clipboadSaver.Save();
                                    clipboardMonitored = true;
                                }
                                report.ResetSheetReport();
                                report.DownAxis.ResultMembers = null;
                                report.AcrossAxis.ResultMembers = null;

                                List<string> otherReportsReloaded;

                                reportManager.LoadReport(report.ReportIdent, true, out otherReportsReloaded);

                                reportsReloaded.AddRange(otherReportsReloaded);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }
                finally
                {
                    if (clipboardMonitored)
                        clipboadSaver.Restore();
                }
            }
        }

        /// <summary>
        /// Make some initialization according to connection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void OfficeApplication_ActiveConnectionContainerDefaultConnectionChanged(object sender, EventArgs e)
        {
            // Triggered when the active container's default connection changes. It finds the
            // active sheet and replays the selection-change logic on its active cell.
            // EPMUserCancelApplicationLoadingException is logged and rethrown to whoever raised
            // the event; every other exception is logged and swallowed.
            try
            {
                _Workbook ActiveWb = OfficeApplicationManager.GetExcelActiveWorkbook();

                if (ActiveWb == null)
                {
                    return;
                }

                _Worksheet activeSheet = null;

                try
                {
                    // A failure while reading the active sheet, or a chart sheet that fails the
                    // cast, leaves activeSheet null.
                    activeSheet = ActiveWb.ActiveSheet as _Worksheet;
                }
                catch (Exception)
                {
                }

                // Without a worksheet, the active descriptor falls back to the application's
                // default container descriptor, and the application name is set when that
                // descriptor is not null.
                if (activeSheet == null)
                {
                    ConnectionDescriptor defaultDescriptor = OfficeApplicationManager.OfficeApplication.DefaultActiveContainerConnectionDescriptor;
                    ConnectionManager.SetActiveConnectionDescriptor(defaultDescriptor);
                    if (null != defaultDescriptor)
                    {
                        ConnectionManager.SetActiveApplicationName(defaultDescriptor.GetApplicationName());
                    }
                    return;
                }

                bool initializeApplication = true;

                // When a Firefly connection instance exists and an item is being opened from the
                // server, the selection-change replay is skipped.
                if (FireflyConnection.InstanceCreated)
                {
                    if (FPMXlGlobals.IsOpeningItemFromServer)
                    {
                        initializeApplication = false;
                    }
                }

                if (initializeApplication)
                {
                    Range target = OfficeApplicationManager.GetExcelApplication().ActiveCell;
                    // The non-catching variant is used so that a cancel exception thrown during
                    // application loading reaches the catch blocks here and can be rethrown.
                    xlAppEvents_SheetSelectionChangeWithoutCatch(activeSheet, target);
                }
            }
            catch (EPMUserCancelApplicationLoadingException ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                throw;
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
        }

        /// <summary>
        /// Update task pane on EPMExcelWorkBookManager.ForceActivedSheetInLoop event emit
        /// </summary>
        /// <param name="sender">EPMExcelWorkBookManager</param>
        /// <param name="e">Empty args</param>
        static void EPMExcelWorkBookManager_ForceActivedSheetInLoop(object sender, EventArgs e)
        {
            // sender is passed through as the sheet, so a sender that isn't a Worksheet takes the
            // non-worksheet path in xlAppEvents_SheetActivate. fromWorksheetLoop true suppresses
            // contextual-menu updates.
            xlAppEvents_SheetActivate(sender, true);
        }

        /// <summary>
        /// Update task pane on EPMExcelWorkBookManager.ForceActivedSheet event emit
        /// </summary>
        /// <param name="sender">EPMExcelWorkBookManager</param>
        /// <param name="e">Empty args</param>
        static void EPMExcelWorkBookManager_ForceActivedSheet(object sender, EventArgs e)
        {
            // Same as the loop variant, but with fromWorksheetLoop false, so the contextual menu
            // is updated.
            xlAppEvents_SheetActivate(sender);
        }

        /// <summary>
        /// Promotes the sheet's stored function flags from false to true when the matching global
        /// flag was set since the last activation. A stored null is left alone and a stored true is
        /// never set back to false. Save is called once, and only when some flag changed. Example:
        /// HasEVFunctions false with EVFunctionCalculated true gives HasEVFunctions true and one
        /// save.
        /// </summary>
        static void AfterCalculateUpdateCellBasedFunctionsNameRange(_Worksheet worksheet)
        {
            CellBasedFunctionStatusNamedRange cellBasedFunctionStatusNamedRange = new CellBasedFunctionStatusNamedRange(worksheet);

            //Save new state in hidden cell
            bool needSave = false;

            if (cellBasedFunctionStatusNamedRange.HasCacheFunctions != null && !cellBasedFunctionStatusNamedRange.HasCacheFunctions.Value &&
            FPMXlGlobals.CacheFunctionCalculated)
            {
                cellBasedFunctionStatusNamedRange.HasCacheFunctions = true;
                needSave = true;
            }

            if (cellBasedFunctionStatusNamedRange.HasEVFunctions != null && !cellBasedFunctionStatusNamedRange.HasEVFunctions.Value
                && FPMXlGlobals.EVFunctionCalculated)
            {
                cellBasedFunctionStatusNamedRange.HasEVFunctions = true;
                needSave = true;
            }

            if (cellBasedFunctionStatusNamedRange.HasEVDREFunctions != null
                && !cellBasedFunctionStatusNamedRange.HasEVDREFunctions.Value
                && FPMXlGlobals.EVDREFunctionCalculated)
            {
                cellBasedFunctionStatusNamedRange.HasEVDREFunctions = true;
                needSave = true;
            }

            if (needSave)
            {
                cellBasedFunctionStatusNamedRange.Save();
            }
        }

        /// <summary>
        /// Get dimension and hierarchy
        /// </summary>
        /// <param name="dimension"></param>
        /// <param name="hierarchy"></param>
        /// <returns></returns>
        private static bool GetDimensionAndHierarchyFromTechnicalCategory(out Dimension dimension, out Hierarchy hierarchy, OlapApplication olapApplication)
        {
            // Resolves TechnicalCategory.EVMBRDimension into a dimension of olapApplication and,
            // when possible, a hierarchy. With CanMixHierarchyMembers the whole string is a
            // dimension name; otherwise it is read as dimension:hierarchy or
            // dimension:hierarchy:version. If no dimension results, either directly or from the
            // hierarchy's parent, an error box naming the text is shown and false is returned. An
            // empty string always ends that way.
            dimension = null;
            hierarchy = null;

            if (!string.IsNullOrEmpty(TechnicalCategory.EVMBRDimension))
            {
                if (olapApplication.CanMixHierarchyMembers)
                {
                    dimension = olapApplication.GetDimensionInfo(TechnicalCategory.EVMBRDimension);
                }
                else
                {
                    // A colon counts as a separator only at index 2 or later. Example: in "A:B"
                    // the colon is at index 1, so the full text is looked up as a hierarchy name.
                    int index = TechnicalCategory.EVMBRDimension.IndexOf(':');
                    if (index > 1)
                    {
                        string[] dhParts = TechnicalCategory.EVMBRDimension.Split(':');
                        string dimensionName = dhParts[0];
                        string hierarchyName = dhParts[1];
                        // With three or more parts, the last part is a version, and everything
                        // between the first and last parts, joined back with colons, is the
                        // hierarchy. Example: "DIM:H:X:V1" gives dimension DIM, hierarchy "H:X"
                        // and version V1; "DIM:H:V1" gives hierarchy H and version V1.
                        if (dhParts.Count() >= 3)
                        {
                            //Case hierarchy name contains ':' that is included within the separator
                            hierarchyName = string.Join(":", dhParts.Skip(1).Take(dhParts.Count() - 2));

                            string version = dhParts.Last();
                            hierarchy = olapApplication.GetHierarchyInfo(hierarchyName, dimensionName, version);
                        }
                        else
                        {
                            // With exactly two parts, the hierarchy is looked up by name and
                            // dimension, then retried through the versioned lookup with the
                            // arguments swapped. Example: "ACCOUNT:H1" tries
                            // GetHierarchyInfo("H1", "ACCOUNT") and then
                            // GetHierarchyInfoWithVersion("ACCOUNT", "H1").
                            hierarchy = olapApplication.GetHierarchyInfo(hierarchyName, dimensionName);
                            if (hierarchy == null)
                            {
                                hierarchy = olapApplication.GetHierarchyInfoWithVersion(dimensionName, hierarchyName);
                            }
                        }

                        // For Firefly applications, an unknown hierarchy is created when its
                        // dimension exists. It is a physical HierarchyParentChild whose two
                        // constructor arguments are both the hierarchy name; it is added to the
                        // dimension, and its ID is appended to every property's hierarchy list.
                        if (hierarchy == null && olapApplication.IsFireflyApplication)
                        {
                            dimension = olapApplication.GetDimensionInfo(dimensionName, false);

                            if (dimension != null)
                            {
                                hierarchy = new HierarchyParentChild(hierarchyName, hierarchyName);
                                hierarchy.IsPhysical = true;

                                dimension.AddChild(hierarchy);

                                foreach (var property in dimension.AllProperties)
                                {
                                    property.HierarchyList.Add(hierarchy.ID);
                                }
                            }
                        }
                    }
                    else
                    {
                        hierarchy = olapApplication.GetHierarchyInfo(TechnicalCategory.EVMBRDimension);
                    }
                }
            }

            // When only a hierarchy was found, its parent supplies the dimension. A parent that
            // isn't a Dimension leaves the dimension null, which ends in the error box.
            if (dimension == null && hierarchy != null)
            {
                dimension = hierarchy.Parent as Dimension;
            }

            if (dimension == null)
            {
                MessageBoxControler.Show(string.Format(FPMXLClient.Common.Properties.AdditionalResources.UDFInvalidHierarchyName, TechnicalCategory.EVMBRDimension), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Allow to update epmselectmemberid formula
        /// </summary>
        /// <param name="formula"></param>
        /// <param name="target"></param>
        /// <param name="analyzerSheet"></param>
        private static bool DoubleClickOnEPMSelectMemberIDFormula(string formula, Range target, EPMExcelSheet analyzerSheet)
        {
            // The EVMBR fields are cleared first. Re-entering the cell's formula further down
            // makes Excel recalculate the cell, and the fields are read right after that, so
            // values from an earlier double-click are never reused. The method returns true on
            // every path that does not throw, so the caller always cancels Excel's default
            // double-click action.
            TechnicalCategory.EVMBRFilter = string.Empty;
            TechnicalCategory.EVMBRMember = string.Empty;
            TechnicalCategory.EVMBRConnection = string.Empty;
            TechnicalCategory.EVMBRDimension = string.Empty;

            string ConnectionCellRef = string.Empty;
            string DimensionCellRef = string.Empty;
            string FilterCellRef = string.Empty;

            // Parsing happens only when the formula contains the list separator. The function name
            // and every parenthesis are removed, the rest is split on the separator, and each of
            // the first three arguments is kept as a cell reference only when it contains no
            // double quote. Example with a comma separator: =EPMSelectMemberID(B1,"ACCOUNT",C3)
            // gives connection B1, dimension null and filter C3. Without a separator, the three
            // references stay empty strings.
            if (formula.Contains(ExcelWorkAround.ListSeparator))
            {
                string evmbr = formula;

                evmbr = evmbr.Replace("=EPMSelectMemberID", "");

                // remove ) & ( parenthèse
                evmbr = evmbr.Replace("(", "");
                evmbr = evmbr.Replace(")", "");

                evmbr = evmbr.Substring(0, evmbr.Length);

                //Extract formula parameters
                string[] detail = evmbr.Split(new char[] { ExcelWorkAround.ListSeparator });

                ConnectionCellRef = detail.Length < 1 ? null : (detail[0].Contains("\"") ? null : detail[0].Replace("\"", ""));
                DimensionCellRef = detail.Length < 2 ? null : (detail[1].Contains("\"") ? null : detail[1].Replace("\"", ""));
                FilterCellRef = detail.Length < 3 ? null : (detail[2].Contains("\"") ? null : detail[2].Replace("\"", ""));
            }

            // Re-entering the formula forces this cell to recalculate. The connection, dimension,
            // filter and member fields are read from TechnicalCategory after this point.
            target.Formula = target.Formula;

            _Worksheet worksheet = null;
            OlapApplication olapApplication = null;
            // GetConnection also fills olapApplication and worksheet through ref. A missing
            // connection or application ends the double-click silently with true.
            IConnection connection = FunctionUtils.GetConnection(TechnicalCategory.EVMBRConnection, ref olapApplication, ref worksheet, true);

            if (connection == null || olapApplication == null)
            {
                return true;
            }

            Dimension dimension;
            Hierarchy hierarchy;
            if (!GetDimensionAndHierarchyFromTechnicalCategory(out dimension, out hierarchy, olapApplication))
            {
                return true;
            }

            //Since 2010.1.000, it is possible to use the EPMSelecteMemberID before the selected HB dimension is loaded
            if (olapApplication.IsFireflyApplication)
            {
                (connection as IFireFlyConnection).LoadDimensionMembers(olapApplication, dimension, hierarchy.Code, null, true);
            }

            Member prevValue = null;
            // The member previously stored in the formula is resolved first. Big-volume
            // applications create it from an MDX query, using the cell's displayed text as
            // caption; other applications look it up against the sheet. An empty member field
            // skips both.
            if (!string.IsNullOrEmpty(TechnicalCategory.EVMBRMember))
            {
                if (olapApplication.IsBigVolume)
                {
                    prevValue = olapApplication.CreateMemberFromMDXQueryIfNotExist(TechnicalCategory.EVMBRMember, target.Value2 as string, string.Empty, default(int?), default(uint?), hierarchy, false, true);
                }
                else
                {
                    prevValue = olapApplication.TryGetMemberInfo(TechnicalCategory.EVMBRMember, analyzerSheet);
                }
            }

            //If prev value not valid
            if (prevValue == null)
            {
                //If hierarchy not null, try default member of this hierarchy
                prevValue = hierarchy != null ? hierarchy.DefaultMember : olapApplication.GetDefaultMember(dimension);
            }

            // Without a usable previous member, the preselection has already fallen back to the
            // hierarchy's default member, or to the dimension's default when no hierarchy was
            // resolved. The selector element is built on the hierarchy when one exists, otherwise
            // on the whole dimension.
            ReportManagerElement takedElement = hierarchy != null
                ? new ReportManagerElement(hierarchy, HierarchyUsage.None, olapApplication)
                : new ReportManagerElement(dimension, HierarchyUsage.None, olapApplication);

            //To use parameter display property, search in dimention
            Property displayProp = dimension.DisplayProperties.FirstOrDefault(p => p.Caption == TechnicalCategory.EVMBRFilter) ?? dimension.DefaultDisplayProperty;
            // The filter argument is matched against the captions of the dimension's display
            // properties; an empty or unknown caption falls back to the default display property.
            // displayProp can still change if the user picks another property in the selector.
            takedElement.DisplayProperty = displayProp;

            Member result = null;
            // WPF path: the previous member is the only preselection. The handler writes into the
            // local displayProp through its closure and is removed in the finally, so the shared
            // factory event keeps no handler once the dialog is closed. Only a result of exactly
            // one member counts; zero or several members leave result null, and nothing is
            // written.
            if (connection.UseWpfMemberSelector)
            {
                takedElement.SelectedMembers.Clear();

                if (prevValue != null)
                {
                    takedElement.SelectedMembers.Add(new CellInfo(prevValue, DynamicExpansionType.None));
                }

                var contextOptions = MemberSelectorOptions.GetEpmSelectMemberOptions(connection);

                EventHandler<DisplayPropertyChangedEventArgs> displayPropertyChangedHandler = (sender, e) => displayProp = e.Property;
                try
                {
                    MemberSelectorFactory.DisplayPropertyChanged += displayPropertyChangedHandler;
                    var wpfMemberSelectorResult = MemberSelectorFactory.ShowDialog(connection, olapApplication, takedElement, contextOptions, null, null, null, string.Empty);

                    if (wpfMemberSelectorResult != null && wpfMemberSelectorResult.Count == 1)
                    {
                        Member m = wpfMemberSelectorResult[0].GetMember(olapApplication);
                        // Big-volume connections add the chosen member to the application before
                        // it is written to the cell.
                        if (connection.IsBigVolume)
                        {
                            olapApplication.AddMember(m);
                        }
                        result = m;
                    }
                }
                finally
                {
                    MemberSelectorFactory.DisplayPropertyChanged -= displayPropertyChangedHandler;
                }
            }

            // Legacy dialog path, used when the connection does not use the WPF selector. It
            // preselects the previous member and clears the filtering rules; on OK it takes the
            // chosen display property and the first selected member.
            if (!connection.UseWpfMemberSelector)
            {
                using (ReportManagerMemberSelectorDialog memberSelectorDlg = new ReportManagerMemberSelectorDialog(olapApplication, HierarchyUsage.None, takedElement, false))
                {
                    if (prevValue != null)
                    {
                        memberSelectorDlg.MembersSelected.Add(MemberSelectorResultHelper.Build(new CellInfo(prevValue, DynamicExpansionType.None), null, takedElement.DisplayProperty, olapApplication));
                    }
                    memberSelectorDlg.InitialFilteringRules = null;
                    memberSelectorDlg.FilteringRulesErrorMessage = string.Empty;

                    DialogResult res = UIHelper.ShowDialog(memberSelectorDlg, null, true);

                    if (res == DialogResult.OK)
                    {
                        displayProp = memberSelectorDlg.PropertyToDisplay;
                        CellInfo ci = memberSelectorDlg.MembersSelected.First().CellInfo;
                        result = ci.GetMember(olapApplication);
                    }
                }

            }

            // The formula is rewritten only when a member was chosen. It is written on the
            // worksheet returned by GetConnection or, when that is null, on the sheet that owns
            // the target cell.
            if (result != null)
                analyzerSheet.SetEPMSelectMemberIDFormula((worksheet ?? FunctionUtils.GetWorksheetCaller(ref target)), target, TechnicalCategory.EVMBRConnection, ConnectionCellRef, TechnicalCategory.EVMBRDimension, DimensionCellRef, FilterCellRef, result, displayProp, olapApplication);

            return true;
        }

        /// <summary>
        /// Allow to update epmselectmultimemberid formula
        /// </summary>
        /// <param name="formula"></param>
        /// <param name="target"></param>
        /// <param name="analyzerSheet"></param>
        private static bool DoubleClickOnEPMSelectMultiMemberIDFormula(string formula, Range target, EPMExcelSheet analyzerSheet)
        {
            // Same flow as the single-member case, but for a list. The previous selection comes
            // from a member range paired cell by cell with a caption range, and every member
            // chosen in the selector is written back. Returns true on every path that does not
            // throw.
            TechnicalCategory.EVMBRMember = string.Empty;
            TechnicalCategory.EVMBRConnection = string.Empty;
            TechnicalCategory.EVMBRDimension = string.Empty;
            TechnicalCategory.EVMBRFilter = string.Empty;

            string connectionCellRef = string.Empty;
            string dimensionCellRef = string.Empty;
            string memberCellRef = string.Empty;
            string captionCellRef = string.Empty;


            // return is it contains members => V14.0 syntax
            if (formula.Contains(ExcelWorkAround.ListSeparator))
            {
                // The first two arguments are kept as cell references only when unquoted, while
                // the third and fourth, the member and caption ranges, simply lose their quotes.
                // Example with a comma separator:
                // =EPMSelectMultiMemberID(B1,"ACCOUNT",D2:D5,E2:E5) gives B1, null, D2:D5 and
                // E2:E5.
                string evmbr = formula;

                evmbr = evmbr.Replace("=EPMSelectMultiMemberID", "");

                // remove ) & ( parenthèse
                evmbr = evmbr.Replace("(", "");
                evmbr = evmbr.Replace(")", "");

                evmbr = evmbr.Substring(0, evmbr.Length);

                //Extract formula parameters
                string[] detail = evmbr.Split(new char[] { ExcelWorkAround.ListSeparator });

                connectionCellRef = detail.Length < 1 ? null : (detail[0].Contains("\"") ? null : detail[0].Replace("\"", ""));
                dimensionCellRef = detail.Length < 2 ? null : (detail[1].Contains("\"") ? null : detail[1].Replace("\"", ""));
                memberCellRef = detail.Length < 3 ? null : detail[2].Replace("\"", "");
                captionCellRef = detail.Length < 4 ? null : detail[3].Replace("\"", "");
            }

            // Re-entering the formula makes Excel recalculate this cell before the
            // TechnicalCategory fields are read.
            target.Formula = target.Formula;

            _Worksheet worksheet = null;
            OlapApplication olapApplication = null;
            IConnection connection = FunctionUtils.GetConnection(TechnicalCategory.EVMBRConnection, ref olapApplication, ref worksheet, true);

            if (connection == null || olapApplication == null)
            {
                return true;
            }

            Dimension dimension = null;
            Hierarchy hierarchy = null;
            if (!GetDimensionAndHierarchyFromTechnicalCategory(out dimension, out hierarchy, olapApplication))
            {
                return true;
            }

            //Since 2010.1.000, it is possible to use the EPMSelecteMultiMemberID before the selected HB dimension is loaded
            if (olapApplication.IsFireflyApplication)
            {
                (connection as IFireFlyConnection).LoadDimensionMembers(olapApplication, dimension, hierarchy.Code, null, true);
            }

            // The element uses HierarchyUsage.Row here, unlike the None usage of the single-member
            // case, and the legacy dialog below is opened in multi-selection mode.
            ReportManagerElement takedElement = hierarchy != null
                ? new ReportManagerElement(hierarchy, HierarchyUsage.Row, olapApplication)
                : new ReportManagerElement(dimension, HierarchyUsage.Row, olapApplication);

            //To use parameter display property
            Property displayProp = dimension.DisplayProperties.FirstOrDefault(p => p.Caption == TechnicalCategory.EVMBRFilter) ?? dimension.DefaultDisplayProperty;
            takedElement.DisplayProperty = displayProp;

            List<string> captionList = new List<string>();
            Range captionRange = ExcelWorkAround.GetRange(worksheet, captionCellRef);
            Range memberRange = ExcelWorkAround.GetRange(worksheet, memberCellRef);

            // Both ranges must resolve on the worksheet, have the same number of rows and columns,
            // and not overlap. Each failure shows its own error box and returns true without
            // opening the selector. Example: D2:D5 with E2:E5 passes, while D2:D5 with D4:D7 fails
            // the overlap check.
            if (memberRange == null || captionRange == null)
            {
                MessageBoxControler.Show(FPMXLClient.Common.Properties.AdditionalResources.RangeInvalidError, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }

            if (memberRange.Rows.Count != captionRange.Rows.Count || memberRange.Columns.Count != captionRange.Columns.Count)
            {
                MessageBoxControler.Show(FPMXLClient.Common.Properties.AdditionalResources.RangesSizeError, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }

            if (OfficeApplicationManager.GetExcelApplication().Intersect(memberRange, captionRange) != null)
            {
                MessageBoxControler.Show(FPMXLClient.Common.Properties.AdditionalResources.RangesIntersectionError, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }

            // Captions are collected first, so that the member walk below can pair the n-th member
            // cell with the n-th caption, in the order ForeachCellInRange visits cells.
            EPMExcelSheet.ForeachCellInRange(captionRange, (string value) => captionList.Add(value));

            List<Member> selectedMembers = null;

            var captionListEnumerator = captionList.GetEnumerator();
            List<CellInfo> prevValues = new List<CellInfo>();
            // The enumerator advances for every member cell, including empty ones, so the pairs
            // stay aligned; once the captions run out, the remaining member cells are ignored.
            // Empty cells and members that cannot be resolved add nothing to prevValues.
            // Big-volume members are created with the paired caption, or with an empty string when
            // that caption is null.
            EPMExcelSheet.ForeachCellInRange(memberRange, (string value) =>
            {
                if (!captionListEnumerator.MoveNext())
                    return;

                if (!string.IsNullOrEmpty(value))
                {
                    Member m = null;
                    if (olapApplication.IsBigVolume)
                    {
                        m = olapApplication.CreateMemberFromMDXQueryIfNotExist(value, captionListEnumerator.Current ?? string.Empty, string.Empty, default(int?), default(uint?), hierarchy, false, true);
                    }
                    else
                    {
                        m = olapApplication.TryGetMemberInfo(value, analyzerSheet);
                    }

                    if (m != null)
                    {
                        prevValues.Add(new CellInfo(m, DynamicExpansionType.None));
                    }
                }
            });

            if (connection.UseWpfMemberSelector)
            {
                takedElement.SelectedMembers.Clear();
                takedElement.SelectedMembers.AddRange(prevValues);

                // The multi-member selector options are used, and the whole previous selection is
                // passed in as the preselection.
                var contextOptions = MemberSelectorOptions.GetEpmMultiSelectMemberOptions(connection);

                EventHandler<DisplayPropertyChangedEventArgs> displayPropertyChangedHandler = (sender, e) => displayProp = e.Property;
                try
                {
                    MemberSelectorFactory.DisplayPropertyChanged += displayPropertyChangedHandler;
                    var wpfMemberSelectorResult = MemberSelectorFactory.ShowDialog(connection, olapApplication, takedElement, contextOptions, null, null, null, string.Empty);

                    // Every returned cell becomes a member. A null result leaves selectedMembers
                    // null, so nothing is written, and big-volume connections then add each chosen
                    // member to the application.
                    if (wpfMemberSelectorResult != null)
                    {
                        selectedMembers = wpfMemberSelectorResult.Select(ci => ci.GetMember(olapApplication)).ToList();
                    }
                }
                finally
                {
                    MemberSelectorFactory.DisplayPropertyChanged -= displayPropertyChangedHandler;
                }

                if (selectedMembers != null && connection.IsBigVolume)
                {
                    selectedMembers.ForEach(m => olapApplication.AddMember(m));
                }
            }

            // Legacy path: before GetMembers, each selected cell gets an expansion with the total
            // before and an empty offset. One selection can therefore yield several members, and
            // all of them are appended in order.
            if (!connection.UseWpfMemberSelector)
            {
                using (ReportManagerMemberSelectorDialog memberSelectorDlg = new ReportManagerMemberSelectorDialog(olapApplication, HierarchyUsage.Row, takedElement, true))
                {
                    foreach (CellInfo cI in prevValues)
                    {
                        memberSelectorDlg.MembersSelected.Add(MemberSelectorResultHelper.Build(cI, null, takedElement.DisplayProperty, olapApplication));
                    }
                    memberSelectorDlg.InitialFilteringRules = null;
                    memberSelectorDlg.FilteringRulesErrorMessage = string.Empty;

                    DialogResult res = UIHelper.ShowDialog(memberSelectorDlg, null, true);

                    if (res == DialogResult.OK)
                    {
                        displayProp = memberSelectorDlg.PropertyToDisplay;
                        selectedMembers = new List<Member>();
                        foreach (var cI in memberSelectorDlg.MembersSelected)
                        {
                            cI.CellInfo.ExpandParameters = new MemberExpandParameters { TotalBefore = true };
                            cI.CellInfo.OffsetParameters = new MemberOffsetParameters();

                            selectedMembers.AddRange(cI.CellInfo.GetMembers(olapApplication));
                        }
                    }
                }
            }

            // Any non-null list is written, including an empty one. The member field read during
            // recalculation is passed along with the references and ranges.
            if (selectedMembers != null)
                analyzerSheet.SetEPMSelectMultiMemberIDFormula(worksheet, target, TechnicalCategory.EVMBRConnection, connectionCellRef, TechnicalCategory.EVMBRDimension, dimensionCellRef, memberCellRef, captionCellRef, memberRange, captionRange, selectedMembers, TechnicalCategory.EVMBRMember, displayProp, olapApplication);

            return true;
        }

        /// <summary>
        /// Determines whether given range is locked. If locked property is not sure (multiiple values), gets default value
        /// </summary>
        /// <param name="range"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        private static bool IsRangeLocked(Range range, bool defaultValue)
        {
            // Range.Locked is not a plain bool when the range mixes locked and unlocked cells. A
            // null value, a failed cast or any COM error gives defaultValue.
            try
            {
                if (range.Locked != null)
                    return (bool)range.Locked;
            }
            catch (Exception)
            {
            }
            return defaultValue;
        }


        #region EvmbrManagement

        /// <summary>
        /// Parse EVMBR arguments
        /// </summary>
        /// <param name="formula"></param>
        internal static void ParseEVMbrParameters(string formula)
        {
            // Fills the four EVMBR cell-reference fields from the formula text. Either function
            // name and all parentheses are removed, the rest is split on the list separator, and
            // arguments 1, 3, 4 and 5 are kept as references only when they contain no double
            // quote; argument 2 is not stored. Example with a comma separator:
            // =EPMSelectMember(A1,"x",B2,"D",C3) gives connection A1, filter B2, dimension null
            // and display flag C3.
            string evmbr = formula;

            evmbr = evmbr.Replace("=EPMSelectMember", "");
            evmbr = evmbr.Replace("=EVMBR", "");

            // remove ) & ( parenthèse
            evmbr = evmbr.Replace("(", "");
            evmbr = evmbr.Replace(")", "");

            evmbr = evmbr.Substring(0, evmbr.Length);

            //Extract formula parameters
            string[] detail = evmbr.Split(new char[] { ExcelWorkAround.ListSeparator });

            TechnicalCategory.EVMBRConnectionCellRef = detail.Length < 1 ? null : (detail[0].Contains("\"") ? null : detail[0].Replace("\"", ""));
            TechnicalCategory.EVMBRFilterCellRef = detail.Length < 3 ? null : (detail[2].Contains("\"") ? null : detail[2].Replace("\"", ""));
            TechnicalCategory.EVMBRDimensionCellRef = detail.Length < 4 ? null : (detail[3].Contains("\"") ? null : detail[3].Replace("\"", ""));
            TechnicalCategory.EVMBRIsDisplayUsingDimPreferencesCellRef = detail.Length < 5 ? null : (detail[4].Contains("\"") ? null : detail[4].Replace("\"", ""));
        }

        /// <summary>
        /// Update member
        /// </summary>
        /// <param name="target"></param>
        /// <param name="prevValue"></param>
        /// <param name="cellInfo"></param>
        /// <param name="applicationFromEVMBR"></param>
        /// <param name="analyzerSheet"></param>
        /// <param name="displayProperty"></param>
        private static void UpdateMemberForEVMBR(Range target, Member prevValue, CellInfo cellInfo, OlapApplication applicationFromEVMBR, EPMExcelSheet analyzerSheet, Property displayProperty)
        {
            // A non-null display property is stored on the previous member's dimension as the
            // default for EPM functions, so it lives on the dimension object rather than on the
            // cell; null keeps the current default. The formula is then rebuilt from the chosen
            // member plus all EVMBR values and cell references read during recalculation.
            if (displayProperty != null)
            {
                prevValue.Dimension.DefaultDisplayPropertyForEpmFunctions = displayProperty;
            }

            Member takedMember = cellInfo.GetMember(applicationFromEVMBR);

            analyzerSheet.SetEVMBRFormula(target, takedMember, TechnicalCategory.EVMBRConnection, TechnicalCategory.EVMBRFilter, TechnicalCategory.EVMBRDimension, TechnicalCategory.EVMBRIsDisplayUsingDimPreferences, TechnicalCategory.EVMBRConnectionCellRef, TechnicalCategory.EVMBRFilterCellRef, TechnicalCategory.EVMBRDimensionCellRef, TechnicalCategory.EVMBRIsDisplayUsingDimPreferencesCellRef);
        }

        /// <summary>
        /// Update member
        /// </summary>
        /// <param name="target"></param>
        /// <param name="cellInfo"></param>
        /// <param name="applicationFromEVCVW"></param>
        /// <param name="analyzerSheet"></param>
        /// <param name="connectionFromEVCVW"></param>
        /// <param name="dimensionPreferences"></param>
        /// <param name="displayProperty"></param>
        private static void UpdateMemberForEVCVW(Range target, CellInfo cellInfo, OlapApplication applicationFromEVCVW, EPMExcelSheet analyzerSheet, IConnection connectionFromEVCVW, CurrentViewDimensionPreferences dimensionPreferences, Property displayProperty)
        {
            // Preferences change only when a preference object and a new property both exist and
            // the property differs from the stored one; choosing the caption property stores null.
            // The new preference is saved for this connection and application and pushed to the
            // current-view display.
            if (dimensionPreferences != null && displayProperty != null && displayProperty != dimensionPreferences.DisplayProperty)
            {
                //We want to save for tasks pane usage
                if (displayProperty.Name == Property.CaptionPropertyGUID)
                {
                    dimensionPreferences.DisplayProperty = null;
                }
                else
                {
                    dimensionPreferences.DisplayProperty = displayProperty;
                }

                // Save current dimension display preferences
                UserPreferenceHelper.Save(connectionFromEVCVW.GetConnectionName(applicationFromEVCVW.ApplicationName), applicationFromEVCVW);

                // Modify dimension display
                CurrentViewContainer.UpdateCurrentViewDisplayInfo(dimensionPreferences);
            }

            // A VBA handler returning false cancels the change. Any preference already saved above
            // stays saved.
            if (!VbaEventCaller.BeforeCurrentViewChange())
            {
                return;
            }

            // After the member is set, the current-view options refresh, the cell formula is
            // re-entered so the cell recalculates, and AfterCalculate runs directly; only then
            // does the VBA after-change event fire.
            Member takedMember = cellInfo.GetMember(applicationFromEVCVW);

            analyzerSheet.SetCurrentViewMember(connectionFromEVCVW, applicationFromEVCVW, takedMember);

            CurrentViewContainer.RefreshStaticCurrentViewOptions();

            target.Formula = target.Formula;

            //In case the workbook was just opened, the sheet was not refresh correctly 
            //because caption of def mem where not known
            xlAppEvents_AfterCalculate();

            VbaEventCaller.AfterCurrentViewChange();
        }


        /// <summary>
        /// Driver-based refresh after an input. For each parameter registered for the sheet, a
        /// changed cell that lies inside the parameter's range and inside a checked report's area
        /// causes partial refreshes of the same row or column, both in that report and in every
        /// report sharing its row headers. Example in row mode, with report area B2:F10 and a
        /// change at D5: the report itself refreshes B5:C5 and E5:F5, and a sharing report with
        /// area H2:K10 refreshes H5:K5. In column mode the same change gives D2:D4 and D6:D10.
        /// </summary>
        private static void RefreshDriverBased(Range Target, _Worksheet currSheet, EPMExcelSheet analyzerSheet, EPMExcelReportManager currReportManager)
        {
            List<MetaData_Utils.RangeSingleDefinition> rangesToRefresh = new List<MetaData_Utils.RangeSingleDefinition>();
            IDynamicReport reportToCalculate = null;
            foreach (EPMDriverBasedRefreshParams driverBasedRefreshParams in SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[currSheet])
            {
                List<IDynamicReport> reportsToCheck = new List<IDynamicReport>();
                // An empty report name checks every report. A named report is checked only when it
                // is the active report.
                if (String.IsNullOrEmpty(driverBasedRefreshParams.Report))
                {
                    reportsToCheck.AddRange(currReportManager.GetReports());
                }
                else
                {
                    IDynamicReport report = currReportManager.GetDynamicReport(driverBasedRefreshParams.Report);
                    if (OfficeApplicationManager.ActiveReportID == report.ReportIdent)
                    {
                        reportsToCheck.Add(report);
                    }
                }
                Range rangeInDefinition = driverBasedRefreshParams.Range;
                var definitionBound = new MetaData_Utils.RangeSingleDefinition(rangeInDefinition);

                // The containment tests use the bounds from GetReportAreaWithoutSharedAxis and are
                // inclusive on both ends.
                var changedCell = new Cell(Target);

                // vérifier si la cellule modifiee est dans la definition
                if (EPMExcelHelper.CheckCellListInclusion(new List<Cell> { changedCell }, new KeyValuePair<Cell, Cell>(definitionBound.TopLeft, definitionBound.BottomRight), false))
                {
                    foreach (IDynamicReport report in reportsToCheck)
                    {
                        // vérifier si la cellule modifiée est dans la zone du rapport
                        var reportBound = EPMExcelHelper.GetReportAreaWithoutSharedAxis(report);
                        if (reportBound.Key != null && reportBound.Value != null &&
                            changedCell.m_column >= reportBound.Key.m_column && changedCell.m_column <= reportBound.Value.m_column &&
                            changedCell.m_row >= reportBound.Key.m_row && changedCell.m_row <= reportBound.Value.m_row)
                        {
                            var reportAndDependenciesSharingRowHeaders = currReportManager.GetReportAndDependenciesSharingRowHeaders(report);
                            foreach (string reportCarbonCopied in reportAndDependenciesSharingRowHeaders)
                            {
                                IDynamicReport localReport = currReportManager.GetDynamicReport(reportCarbonCopied);
                                var reportLocalBound = EPMExcelHelper.GetReportAreaWithoutSharedAxis(localReport);

                                // is local report equal to report with modifications
                                if (localReport.ReportIdent == report.ReportIdent)
                                {
                                    if (driverBasedRefreshParams.ApplyRow)
                                        rangesToRefresh.Add(new MetaData_Utils.RangeSingleDefinition(new Cell(changedCell.m_row, reportLocalBound.Key.m_column), new Cell(changedCell.m_row, changedCell.m_column - 1)));
                                    else
                                        rangesToRefresh.Add(new MetaData_Utils.RangeSingleDefinition(new Cell(reportLocalBound.Key.m_row, changedCell.m_column), new Cell(changedCell.m_row - 1, changedCell.m_column)));
                                    if (driverBasedRefreshParams.ApplyRow)
                                        rangesToRefresh.Add(new MetaData_Utils.RangeSingleDefinition(new Cell(changedCell.m_row, changedCell.m_column + 1), new Cell(changedCell.m_row, reportLocalBound.Value.m_column)));
                                    else
                                        rangesToRefresh.Add(new MetaData_Utils.RangeSingleDefinition(new Cell(changedCell.m_row + 1, changedCell.m_column), new Cell(reportLocalBound.Value.m_row, changedCell.m_column)));
                                }
                                else
                                {
                                    if (driverBasedRefreshParams.ApplyRow)
                                        rangesToRefresh.Add(new MetaData_Utils.RangeSingleDefinition(new Cell(changedCell.m_row, reportLocalBound.Key.m_column), new Cell(changedCell.m_row, reportLocalBound.Value.m_column)));
                                    else
                                        rangesToRefresh.Add(new MetaData_Utils.RangeSingleDefinition(new Cell(reportLocalBound.Key.m_row, changedCell.m_column), new Cell(reportLocalBound.Value.m_row, changedCell.m_column)));
                                }
                            }
                            //déterminer les plannings qui ont besoin d’un refresh
                            if (!String.IsNullOrEmpty(driverBasedRefreshParams.TargetReport) && rangesToRefresh.Count > 0)
                            {
                                // A target report is remembered only when some range is already
                                // queued. With several matching parameters or reports the last one
                                // wins, and that report is fully refreshed after the partial
                                // ranges.
                                reportToCalculate = currReportManager.GetDynamicReport(driverBasedRefreshParams.TargetReport);
                            }
                        }
                    }
                }
            }

            // Each queued range is activated and refreshed in turn under a loading box, which the
            // finally hides even when a refresh fails. The failure itself propagates to the
            // cell-change handler's catch blocks.
            if (rangesToRefresh.Count > 0)
            {
                try
                {
                    LoadBox.Show("Driver Based Plannings Execution");
                    foreach (MetaData_Utils.RangeSingleDefinition rangeToRefresh in rangesToRefresh)
                    {
                        Range rangeToActivate = rangeToRefresh.GetRange(currSheet);
                        rangeToActivate.Activate();
                        analyzerSheet.RefreshActiveRange();
                    }
                }
                finally
                {
                    LoadBox.Hide();
                }
            }

            if (reportToCalculate != null)
            {
                try
                {
                    LoadBox.Show("Driver Refresh Report " + reportToCalculate.ReportIdent);
                    currReportManager.RefreshReport(reportToCalculate);
                }
                finally
                {
                    LoadBox.Hide();
                }
            }

        }

        /// <summary>
        /// Sets the sheet report's ScanException when the report cannot be updated. Reports for
        /// which IsBpcReport is true are checked by dimension lists; the others are checked by
        /// hierarchy lists, one list per axis from three calls that each set one flag. The
        /// cell-change handler then treats the report as failed: it writes the cell values back and
        /// flashes the cells red.
        /// </summary>
        private static void CheckIfTheReportCanBeUpdate(EPMExcelReportManager epmExcelReportManager, IDynamicReport dynamicReport)
        {
            string objectDescription;

            if (dynamicReport.IsBpcReport())
            {
                Dimension faultyDimension = epmExcelReportManager.CheckIfTheReportCanBeUpdateWithDimension(dynamicReport, dynamicReport.GetDimensionListFromAxis(true, false, false), dynamicReport.GetDimensionListFromAxis(false, true, false), dynamicReport.GetDimensionListFromAxis(false, false, true), out objectDescription);

                if (faultyDimension == null)
                    return;

                dynamicReport.GetSheetReport().ScanException = new Exception(Common.Properties.Resources.ImpossibleReportUpdateTitle);
            }
            else
            {
                Hierarchy faultyHierarchy = epmExcelReportManager.CheckIfTheReportCanBeUpdateWithHierarchy(dynamicReport, dynamicReport.GetHierarchieListFromAxis(true, false, false), dynamicReport.GetHierarchieListFromAxis(false, true, false), dynamicReport.GetHierarchieListFromAxis(false, false, true), out objectDescription);

                if (faultyHierarchy == null)
                    return;

                dynamicReport.GetSheetReport().ScanException = new Exception(Common.Properties.Resources.ImpossibleReportUpdateTitle);
            }
        }

        #endregion

        #region Workbook save & open methods

        /// <summary>
        /// Check for refresh on workbook open
        /// </summary>
        /// <param name="Wb"></param>
        /// <param name="usedOptionsRefreshOnOpen"></param>
        public static void ForceRefresh(_Workbook Wb, bool usedOptionsRefreshOnOpen)
        {
            // Acts only when refresh-on-open is requested, a connection is active and no
            // collection is running. EVDRE workbooks use their legacy options, where
            // expand-on-open takes precedence over refresh-on-open; other workbooks use
            // RefreshOnOpen from their file options. The commands are dispatched by their UI
            // command names.
            if (usedOptionsRefreshOnOpen
                && ConnectionManager.HasActiveConnection()
                && !FPMXlGlobals.IsOnCollection)
            {
                if (EvdreManagerRepository.hasEVDREInWorkbook(Wb))
                {
                    EvdreManagement.Options.LegacyWorkbookOptions options = FPMXLClient.EvdreManagement.Options.LegacyWorkbookOptions.RetrieveFromWorkbook(Wb);

                    if (options.ExpandOnWorkbookOpen)
                    {
                        AddIn.ExecuteUICommand("ExpandWorkbookEvdre");
                    }
                    else if (options.RefreshOnOpen)
                    {
                        AddIn.ExecuteUICommand("ResfreshWorkbook");
                    }
                }
                else
                {
                    IFileOptions fileOptions = FileOptionsManager.GetOptionsFile(Wb);
                    if (fileOptions.RefreshOnOpen)
                    {
                        AddIn.ExecuteUICommand("ResfreshWorkbook");
                    }
                }

            }
        }

        /// <summary>
        /// Verbose tracing only, and only when exclusive connection extensions exist. The sheet is
        /// traced as a plain Excel sheet, as an ordinary EPM sheet, or as the sheet of a known
        /// exclusive extension; an identifier that matches no extension is not traced.
        /// </summary>
        private static void TraceActivatedSheetExclusiveConnectionOwner(IEPMExcelSheet epmExcelSheet)
        {
            if (!ConnectionManager.ExtensionManager.HasExclusiveExtensions())
                return;

            if (epmExcelSheet.GetSheetOptions().IsNotAnEPMSheet)
            {
                Tracer.Verbose(LoggingCategory.AnalyzerOne, string.Format("Activated sheet '{0}' is an Excel sheet.", epmExcelSheet.GetDisplayName()));
                return;
            }

            string exclusiveConnectionUniqueId = epmExcelSheet.GetExclusiveConnectionUniqueId();

            if (exclusiveConnectionUniqueId == "NonExclusiveConnectionId")
            {
                Tracer.Verbose(LoggingCategory.AnalyzerOne, string.Format("Activated sheet '{0}' is an EPM sheet.", epmExcelSheet.GetDisplayName()));
                return;
            }

            IConnectionExtension exclusiveExtension = ConnectionManager.ExtensionManager.GetByUniqueId(exclusiveConnectionUniqueId);

            if (exclusiveExtension == null)
                return;

            Tracer.Verbose(LoggingCategory.AnalyzerOne, string.Format("Activated sheet '{0}' is an exclusive connection extension '{1}' - '{2}' sheet.", epmExcelSheet.GetDisplayName(), exclusiveExtension.UniqueID, exclusiveExtension.ProviderName));
        }

        #endregion

        #region Before Close

        /// <summary>
        /// Clean task pane
        /// </summary>
        /// <param name="workbook"></param>
        /// <param name="cancel"></param>
        public static void xlAppEvents_WorkbookBeforeClose(_Workbook workbook, ref bool cancel)
        {
            // Persists variables, asks about unsaved transformation or conversion workbooks, then
            // removes custom members and releases every per-workbook repository. Exceptions are
            // logged and do not cancel the close.
            try
            {
                if (ConnectionManager.HasConnectedConnection())
                {
                    VariablePersistHelper.PersistContainers(new ExcelOfficeFile(workbook));
                }

                // The formatting-sheet map is cleared through a call that takes no workbook, and
                // this happens before the save prompt, so it is cleared even when the close is
                // then cancelled.
                FormattingSheet.ClearMapOfIsAFormattingSheet();

                // Only unsaved transformation or conversion workbooks prompt here. When the prompt
                // sets cancel, the handler returns before any repository is released, so the
                // workbook stays fully registered.
                if (!workbook.Saved)
                {
                    if (DataManagerHelper.IsTransformationWorkbook(workbook))
                    {
                        SaveTransformationFile(workbook, ref cancel);
                    }
                    else if (DataManagerHelper.IsConversionWorkbook(workbook))
                    {
                        SaveConversionFile(workbook, ref cancel);
                    }

                    if (cancel)
                        return;
                }

                // Custom members are deleted for every connection with the CustomMember
                // capability, for each of its applications and each worksheet of this workbook,
                // before the report and option repositories are closed.
                foreach (IConnection connection in ConnectionManager.GetAllInitializedConnections().Values)
                {
                    if (ProviderSupport.HasCapability(connection.ConnectionDescriptor, ProviderCapability.CustomMember))
                    {
                        foreach (OlapApplication application in connection.GetApplicationList())
                        {
                            foreach (Worksheet sheet in workbook.Worksheets)
                            {
                                EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
                                List<CustomMember> customMembers = application.GetAllCustomMembers(epmSheet);
                                foreach (CustomMember customMember in customMembers)
                                {
                                    CustomMemberHelper.DeleteCustomMember(connection, application, epmSheet, customMember);
                                }
                            }
                        }
                    }
                }

                // From here on, each repository releases what it keeps for this workbook.
                FormattingSheetRepository.ResetFormattingSheet(workbook);

                EPMExcelReportManagerRepository.CloseBook(workbook);

                EpmPlanningFunctionManagerRepository.CloseDoc(workbook);

                DocumentOptionsRepository.CloseBook(workbook);

                EPMOfficeUndoManager.CloseBook(workbook);

                FPMXLClient.EvdreManagement.EvdreManagerRepository.RemoveAllSheetsFromWorkbook(workbook as Microsoft.Office.Interop.Excel.Workbook);

                FPMXLClient.Office.Flash.FlashMovieManagerFactory.CloseBook(workbook);

                FileOptionsManager.CloseBook(workbook);

                FPMXLClient.Office.DataSubmission.ReportSubmissionManagerFactory.CloseBook(workbook);

                //Update new state
                AddIn.UpdateTaskPaneOnOfficeApplicationEvent(delegate (VerticalTaskPaneUserControl taskPane)
                {
                    taskPane.ConnectionsViewModel.ConnectionManagerActiveSheetConnectionViewModel.IsDirty = true;
                });

                // When the close handler gets this far, the pending open record is dropped, so no
                // later activation runs the VBA open event for it.
                _workbookOpening = null;
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
        }


        /// <summary>
        /// Yes validates the conversion format and saves the file, asking for a target in a browser
        /// when the file is new and saving in place otherwise. It then sends the file and its XML
        /// description for the chosen team, falling back to the company team. No marks the workbook
        /// saved, so Excel closes it without its own prompt; Cancel keeps it open. A browser cancel
        /// or any exception also cancels the close, and an exception marks the workbook unsaved.
        /// </summary>
        private static void SaveConversionFile(_Workbook Wb, ref bool Cancel)
        {
            DialogResult result = MessageBoxControler.Show(Common.Properties.Resources.Conversion_SaveChanges, Common.Properties.Resources.IDMPS_TITLE_QBEX, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            switch (result)
            {
                case DialogResult.Yes:
                    try
                    {
                        string uniqueId = string.Empty;
                        string fileName = string.Empty;
                        string fileNameWithExtension = string.Empty;
                        BPC10Team fileTeam = null;

                        bool valid = ConversionManager.ValidateFormat(Wb, out uniqueId);
                        // When ValidateFormat returns false, nothing is saved or sent, and Cancel
                        // keeps its incoming value.
                        if (valid)
                        {
                            bool isNew = DataManagerHelper.IsConversionFileNew(Wb, true);
                            if (isNew)
                            {
                                using (FileBrowserDialog browser = new FileBrowserDialog(DataManagerFilesBusinessContext.Instance.GetCurrentTeams(true, true, false, false), BPC10Module.ApplicationAdministration, BPC10SubModule.Conversion, ConnectionManager.DataManagerApplication))
                                {
                                    browser.DialogType = FILE_BROWSER_DIALOG_TYPE.SAVE;
                                    browser.AddFilters(BrowserFilter.ConversionFilesBrowserFilters);
                                    if (UIHelper.ShowDialog(browser) == System.Windows.Forms.DialogResult.OK)
                                    {
                                        fileName = browser.FileName;
                                        fileTeam = browser.SelectedTeam;
                                        DataManagerHelper.SaveWorkbookOnDisk(Wb, fileTeam, fileName, browser.FolderPath.SubFolder, BPC10SubModule.Conversion, out fileNameWithExtension);
                                    }
                                    else
                                    {
                                        Cancel = true;
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                // An existing file is saved in place, and its full local path is
                                // what gets sent. fileTeam is null here, which triggers the
                                // company-team fallback below.
                                Wb.Save();
                                fileName = Wb.Name;
                                fileNameWithExtension = Path.Combine(Wb.Path, Wb.Name);
                                fileTeam = null;
                            }

                            if (null == fileTeam)
                            {
                                fileTeam = DataManagerFilesBusinessContext.Instance.GetCompanyTeam() as BPC10Team;
                            }

                            DataManagerHelper.SendDataManagerFile(fileNameWithExtension, fileTeam, fileName, BPC10SubModule.Conversion);
                            DataManagerHelper.SendXMLDataManagerFile(fileNameWithExtension, fileTeam, uniqueId, fileName, BPC10SubModule.Conversion);

                            MessageBoxControler.Show(Common.Properties.Resources.Conversion_ValidationSuccess, Common.Properties.Resources.IDMPS_TITLE_QBEX, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    catch (Exception ex)
                    {
                        FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.DataManager, ex);
                        MessageBoxControler.Show(ex, Common.Properties.Resources.Conversion_ValidationError, Common.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Wb.Saved = false;
                        Cancel = true;
                    }
                    break;
                case DialogResult.No:
                    Wb.Saved = true;
                    Cancel = false;
                    break;
                case DialogResult.Cancel:
                    Cancel = true;
                    break;
            }
        }


        /// <summary>
        /// Yes runs validation. Existing files first show a validation dialog: its cancel stops the
        /// close, and its choices set save-as and the validation data. New files skip that dialog
        /// and use default validation data. The status form then validates; success marks the
        /// workbook saved and lets it close, while failure cancels the close. No marks the workbook
        /// saved; Cancel cancels the close.
        /// </summary>
        private static void SaveTransformationFile(_Workbook Wb, ref bool Cancel)
        {
            DialogResult result = MessageBoxControler.Show(Common.Properties.Resources.Transformation_SaveChanges, Common.Properties.Resources.IDMPS_TITLE_QBEX, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

            switch (result)
            {
                case DialogResult.Yes:

                    bool isNew = DataManagerHelper.IsTransformationFileNew(Wb, true);
                    bool isSaveAs = false;
                    ValidationDataInfo validationDataInfo = new ValidationDataInfo();

                    if (!isNew)
                    {
                        using (ValidateTransformationFormBase dialog = ValidateTransformationFormBase.CreateDialog(true))
                        {
                            if (UIHelper.ShowDialog(dialog) == DialogResult.Cancel)
                            {
                                Cancel = true;
                            }
                            else
                            {
                                isSaveAs = dialog.SaveAs;
                                validationDataInfo = dialog.ValidationData;
                            }

                        }

                    }

                    // Cancel may also already be true on entry, which stops here too.
                    if (Cancel)
                        return;

                    TransformationFileValidationStatusForm statusValidDlg = new TransformationFileValidationStatusForm(Wb, true, isSaveAs, true, AddInBpcSecurityManager.HasCapability(BpcTasks.ManageMapping));
                    statusValidDlg.ValidationData = validationDataInfo;
                    statusValidDlg.Show(null);
                    bool isSuccess = statusValidDlg.StartValidation();
                    if (isSuccess)
                    {
                        Wb.Saved = true;
                        Cancel = false;
                    }
                    else
                    {
                        Cancel = true;
                    }

                    break;
                case DialogResult.No:
                    Wb.Saved = true;
                    Cancel = false;
                    break;
                case DialogResult.Cancel:
                    Cancel = true;
                    break;
            }

        }

        #endregion


        #region Cell change handlers

        /// <summary>
        /// Event handler - cell has change
        /// </summary>
        /// <param name="Sh"></param>
        /// <param name="Target">cells that have changed</param>
        public static void xlAppEvents_SheetChange(object Sh, Range Target)
        {
            // Handles a cell change. After the guard checks, a loaded active report gets one of:
            // automatic writing; local or on-the-fly member recognition followed by a report
            // reload and refresh; plain data input; a full reload when a header or dependent cell
            // changed; or a driver-based partial refresh. Without a loaded report, on-the-fly
            // recognition can create and refresh reports. IsOnSheetChange stays true for the whole
            // call, including early returns.
            try
            {
                FPMXlGlobals.IsOnSheetChange = true;

                if (ConnectionManager.GetAllInitializedConnections().Count == 0)
                {
                    return;
                }

                _Worksheet worksheet = null;
                try
                {
                    // If reading Target.Worksheet throws, the sheet argument is used instead.
                    worksheet = Target.Worksheet;
                }
                catch
                {
                    worksheet = Sh as _Worksheet;
                }

                ReportManagement.SheetOptions sheetOptions = null;
                FormulaParams formulaParams = null;

                EPMExcelSheet analyzerSheet;

                // Incompatible sheets, formatting sheets and EVDRE data-cache sheets are ignored,
                // and so is a failure while checking them. These returns happen before any blocker
                // exists.
                try
                {
                    analyzerSheet = new EPMExcelSheet(worksheet);
                    if (!analyzerSheet.IsCompatibleSheet())
                    {
                        return;
                    }

                    if (FormattingSheet.IsAFormattingSheet(worksheet) || EvdreDataCacheManager.IsDataCacheSheet(worksheet))
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                    return;
                }

                BlockEvents blockEvent = new BlockEvents();
                BlockScreenUpdate blockScreen = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());

                try
                {
                    // With this preference on, references to EPM member IDs in the changed cells
                    // are wrapped before any other processing.
                    if (UserPreferenceHelperBase.UseEPMMemberIDInEVFomulas)
                    {
                        EPMFunctionUtils.CapsulateReferenceToEPMMemberID(worksheet, Target);
                    }

                    // Sheets with EVDRE reports bypass the report logic. In SHEET workbook mode
                    // only the changed cells' format is updated; in other modes nothing happens.
                    if (FPMXLClient.EvdreManagement.EvdreManagerRepository.HasEvdreReports(worksheet as Microsoft.Office.Interop.Excel.Worksheet))
                    {
                        var options = EvdreManagement.Options.LegacyWorkbookOptions.RetrieveFromWorkbook(worksheet.Parent as _Workbook);

                        if (options.WorkbookMode == EWORKBOOKMODE.SHEET)
                        {
                            AddIn.doChangeCellFormat(Target);
                        }
                        return;
                    }

                    // An empty active report identifier becomes "000", and that value is used for
                    // the descriptor lookup and report loading below.
                    if (string.IsNullOrEmpty(OfficeApplicationManager.ActiveReportID))
                    {
                        OfficeApplicationManager.ActiveReportID = "000";
                    }

                    EPMExcelSheet sheet = new EPMExcelSheet(worksheet);

                    if (!sheet.IsOnline())
                    {
                        return;
                    }

                    // A null descriptor for the active report ends the handler without changes.
                    ConnectionDescriptor CD = sheet.GetReportConnectionDescriptor(OfficeApplicationManager.ActiveReportID);
                    if (CD == null) // if report isn't loaded
                    {
                        return;
                    }

                    int cellsCount = Target.Count;
                    // A single EPM formula cell that has a cell reference but no previous full
                    // name is rewritten through GetFunctionStringForNewCellRef, and the handler
                    // stops. Cell-reference display is used only when the connection supports cell
                    // references as member paths and the big-volume caption option is on.
                    if (cellsCount == 1 && Target.HasFormulaEpm() is bool && Convert.ToBoolean(Target.HasFormulaEpm()))
                    {
                        formulaParams = FormulaParams.ParseAnalyzerFunction(worksheet, Target.Formula as string, string.Empty);
                        if (formulaParams != null && !string.IsNullOrEmpty(formulaParams.cellReference)
                            && string.IsNullOrEmpty(formulaParams.previousFullName))
                        {
                            bool displayUsingCellRef = Convert.ToBoolean(CD.GetProperty(ConnectionProperty.SupportsCellReferenceAsMemberPath) ?? "false") && FPMXlGlobals.ReturnCaptionWithRefOnBigVolSource;
                            Target.Formula = EPMFunctionUtils.GetFunctionStringForNewCellRef(
                                formulaParams.caption,
                                formulaParams.cellReference,
                                formulaParams.fullName,
                                formulaParams.ReportList,
                                displayUsingCellRef);
                            return;
                        }
                    }

                    blockEvent.Block();
                    // HasFormula yields DBNull only when the range mixes formula and non-formula
                    // cells, so hasFormula is true only in that case. Uniform ranges, including
                    // any single cell, go through the member-recognition block.
                    bool hasFormula = Target.HasFormula is DBNull;
                    var currentSheetReportsManager = (EPMExcelReportManager)EPMExcelReportManagerRepository.GetReportManager(worksheet);

                    bool memberAdded = false;

                    if (null == sheetOptions)
                        sheetOptions = sheet.GetSheetOptions();

                    #region Simple handling when active report has been loaded
                    // This block runs only when the active report exists on the sheet. Otherwise
                    // the else-if further down tries on-the-fly recognition.
                    if (currentSheetReportsManager.HasReport(OfficeApplicationManager.ActiveReportID))
                    {
                        IDynamicReport report = currentSheetReportsManager.LoadReport(OfficeApplicationManager.ActiveReportID);

                        bool needRefreshReport = true;
                        bool driverBasedRefreshParamsRequested = false;

                        // Maybe member was changed, if adjacent cell or inside the report
                        if (!hasFormula)
                        {
                            // Is changed cell on report range
                            if (report.IsOnReportDataCells(Target))
                            {
                                // Inside the data cells, automatic writing is tried first and ends
                                // the handler when it applies. Next, when recognition is enabled,
                                // a single formula cell on a local member is converted into a
                                // local-member formula. Otherwise the change is sent as input, the
                                // report is not refreshed, and a driver-based refresh is queued
                                // when parameters exist for this sheet.
                                Office.AutomaticWritting.AutomaticWritting automaticWrittingManager = new Office.AutomaticWritting.AutomaticWritting();

                                // First, try to see if it is automatic writting case
                                if (automaticWrittingManager.ApplyAutomaticWritting(Target, report, worksheet))
                                    return;

                                // if this is really a new member
                                if (sheetOptions.LocalAndCustomMemberRecognition && cellsCount == 1 && Target.HasFormulaEpm() is bool && Convert.ToBoolean(Target.HasFormula)
                                    && report.IsOnLocalMember(Target))
                                {
                                    bool tempFormulaConverted = FormulaConversionHelper.UpdateLocalMemberFormula(Target, report);
                                    if (tempFormulaConverted)
                                    {
                                        memberAdded = true;
                                    }
                                }
                                else
                                {
                                    // make input
                                    currentSheetReportsManager.InputRange(report, Target);
                                    needRefreshReport = false;
                                    if (SheetReport.EPMDriverBasedRefreshParamsRequestedStatic != null && SheetReport.EPMDriverBasedRefreshParamsRequestedStatic[worksheet].Count > 0)
                                    {
                                        driverBasedRefreshParamsRequested = true;
                                    }
                                }
                            }
                            else
                            {
                                // Skip process is changed range to big
                                if (cellsCount > 500)
                                {
                                    // Ranges of more than 500 cells are narrowed by FilterRange
                                    // first. A null result skips recognition.
                                    Target = RangeUtil.FilterRange(Target, true, true);
                                }

                                // Maybe member was changed outside the report but on adjacent cell
                                if (Target != null && Target.Value2 != null)
                                {
                                    if (sheetOptions.LocalAndCustomMemberRecognition && cellsCount == 1 && Target.HasFormulaEpm() is bool && Convert.ToBoolean(Target.HasFormulaEpm()))
                                    {
                                        // Adjacent-cell recognition requires the cell to be
                                        // outside the down axis columns, below the across axis,
                                        // above the down axis's global bottom plus 3, and left of
                                        // the across axis's global right plus 3. Example with
                                        // down-axis columns 2 to 3, across bottom row 3, global
                                        // bottom 20 and global right 6: E21 (column 5) and H21
                                        // (column 8) qualify, but I21 (column 9) does not.
                                        int r = Target.Row;
                                        int c = Target.Column;
                                        bool isCorner = c >= report.DownAxis.Left && c <= report.DownAxis.Right;

                                        if (!isCorner)
                                        {
                                            if (r > report.AcrossAxis.Bottom && r < report.DownAxis.GlobalBottom + 3 && c < (report.AcrossAxis.GlobalRight + 3))
                                            {
                                                var convertRange = FormulaConversionHelper.ConvertXLFormulaToLocalOrCustomMember(Target, report);
                                                if (convertRange != null)
                                                {
                                                    memberAdded = true;
                                                    Target = convertRange;
                                                }
                                                else
                                                {
                                                    // When conversion returns null, the report is
                                                    // refreshed only if the parsed formula carried a
                                                    // cell reference.
                                                    if (null != formulaParams && !string.IsNullOrEmpty(formulaParams.cellReference))
                                                    {
                                                        needRefreshReport = true;
                                                    }
                                                    else
                                                    {
                                                        needRefreshReport = false;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // On-the-fly recognition is tried only when no local or custom
                                    // member was added and the sheet option allows it.
                                    if (!memberAdded && sheetOptions.OnTheFlyMemberRecognition && FormulaConversionHelper.ConvertRangeIntoFormula(worksheet, Target, OfficeApplicationManager.ActiveReportID))
                                    {
                                        memberAdded = true;
                                    }
                                }
                            }

                            // changed cell is adjacent cell of a row or column header
                            if (memberAdded)
                            {
                                // New-member handling: screen updates stop, and an undo snapshot
                                // is created before the report changes. The report is then cleared
                                // (except for big volume), reset and reloaded, with
                                // IsOnMemberRecognition set only during the load, and finally
                                // checked for update conflicts.
                                blockScreen.Block();
                                var undo = new EPMOfficeUndoManager(sheet);

                                // Check/inform user for new member parameters completion
                                FormulaConversionHelper.CheckForCompletion(Target, OfficeApplicationManager.ActiveReportID);

                                // Clear report data
                                if (report != null && !report.OlapApplication.IsBigVolume)
                                {
                                    IOfficeReportCleaner cleaner = ((OfficeConnectionContainer)(sheet as IOfficeConnectionContainer)).GetReportCleaner();
                                    cleaner.ClearReportData(report);
                                }

                                currentSheetReportsManager.ResetSheetReports();

                                try
                                {
                                    FPMXlGlobals.IsOnMemberRecognition = true;
                                    report = currentSheetReportsManager.LoadReport(OfficeApplicationManager.ActiveReportID);
                                }
                                catch (Exception ex)
                                {
                                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                                }
                                finally
                                {
                                    FPMXlGlobals.IsOnMemberRecognition = false;
                                }

                                // The update check runs only when the reload itself found no scan
                                // error.
                                if (report.GetSheetReport() != null
                                && report.GetSheetReport().ScanException == null)
                                {
                                    CheckIfTheReportCanBeUpdate(currentSheetReportsManager, report);
                                }

                                // On error, restore the values
                                if (report.GetSheetReport() != null
                                    && report.GetSheetReport().ScanException != null)
                                {
                                    // On a scan error, each cell's Value2 is written back onto
                                    // itself, the screen is released, and the cells flash red. No
                                    // refresh or undo save happens in that case.
                                    foreach (Range item in Target)
                                    {
                                        item.Value2 = item.Value2;
                                    }
                                    blockScreen.Unblock();
                                    FunctionUtils.FlashCellRed(Target);
                                }
                                else
                                {
                                    // Non-big-volume reports load their dependencies, refresh with
                                    // the sheet lock lifted, and update their charts. The lock is
                                    // restored in a finally, and a refresh failure is only logged,
                                    // so the charts still update. Big-volume reports are saved
                                    // without a refresh.
                                    if (!report.OlapApplication.IsBigVolume)
                                    {
                                        currentSheetReportsManager.EnsureDependencyLoading(report);
                                    }

                                    if (!report.OlapApplication.IsBigVolume)
                                    {
                                        DynamicCharts.ChartObject charts = new DynamicCharts.ChartObject();
                                        charts.Init(report);

                                        EPMExcelLockHelper lockHelper = new EPMExcelLockHelper();

                                        try
                                        {
                                            lockHelper.Unlock();

                                            currentSheetReportsManager.RefreshReport(report);
                                        }
                                        catch (Exception ex)
                                        {
                                            FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                                        }
                                        finally
                                        {
                                            lockHelper.Lock();
                                        }

                                        charts.Update(report);

                                        needRefreshReport = false;
                                    }
                                    else
                                    {
                                        currentSheetReportsManager.SaveReport(report, false);
                                    }

                                    // The active report change is announced with the third
                                    // argument true, and the undo manager then saves the reports
                                    // state.
                                    EPMExcelReportManagerRepository.ActiveReportChanged(worksheet, OfficeApplicationManager.ActiveReportID, true);

                                    undo.SaveReportsByOfficeDocument();
                                }
                            }
                        }

                        //
                        // normal changed range
                        // If there are invalid members
                        if (needRefreshReport && !memberAdded && null != Target && 1 == Target.Count)
                        {
                            // A single changed cell that is neither a valid EPM member formula nor
                            // an override or copy-range formula, and that lies outside the
                            // report's extended area, leads to a full reload only in one case: the
                            // report needs sheet scanning or the sheet has several reports, and in
                            // addition the sheet is protected or the cell has dependents.
                            bool bInputBeginFormula = Target.HasFormulaEpm() is bool
                                && Convert.ToBoolean(Target.HasFormulaEpm());

                            string formula = string.Empty;
                            bool isEpmDocumentCellVar = false;

                            if (bInputBeginFormula)
                            {
                                formula = Target.Formula as String;
                                isEpmDocumentCellVar = EPMExcelHelper.CellContainsAnOverrideReportFormulaOrCopyRange(formula);
                            }

                            // check validity of members in the target cell, excel function are ignored
                            if (!(
                                bInputBeginFormula
                                &&
                                EPMFunctionUtils.IsAValidEPMMemberFunction(formula, string.Empty)
                                )
                                // id : 37928, inhibit the refresh for an overrided report
                                &&
                                !isEpmDocumentCellVar)
                            {
                                bool requireUpdate = false;
                                if (!report.IsOnReportEx(Target))
                                {
                                    if (report.RequireSheetScanning() || currentSheetReportsManager.GetReportList().Count > 1)
                                    {
                                        if (sheet.Protected)
                                        {
                                            requireUpdate = true;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                // Excel raises an error when a cell has no
                                                // dependents; the empty catch keeps requireUpdate
                                                // false in that case.
                                                requireUpdate = Target.Dependents.Count > 0;
                                            }
                                            catch { }
                                        }
                                    }

                                    needRefreshReport = requireUpdate;
                                }
                            }
                        }

                        if (needRefreshReport)
                        {
                            // The filter, down and across definitions and the two top-left cells
                            // are copied first, so the reloaded report can be compared against
                            // them.
                            blockScreen.Block();

                            List<Header> reportFilterAxisDefinition = new List<Header>();
                            reportFilterAxisDefinition.AddRange(report.FilterAxis);
                            List<AxisTupleInfo> reportDownAxisDefinition = new List<AxisTupleInfo>();
                            reportDownAxisDefinition.AddRange(report.DownAxis.MembersDefinition);
                            Cell reportDownTopLeft = report.DownAxis.TopLeft;
                            List<AxisTupleInfo> reportAcrossAxisDefinition = new List<AxisTupleInfo>();
                            reportAcrossAxisDefinition.AddRange(report.AcrossAxis.MembersDefinition);
                            Cell reportAcrossTopLeft = report.AcrossAxis.TopLeft;

                            currentSheetReportsManager.ResetSheetReports();

                            report = currentSheetReportsManager.LoadReport(OfficeApplicationManager.ActiveReportID);

                            // A scan error after a plain edit undoes the user's last action in
                            // Excel, resets the reports, flashes the cell red and marks it with
                            // the unrecognized style.
                            if (!memberAdded
                                && report.GetSheetReport() != null
                                && report.GetSheetReport().ScanException != null)
                            {
                                try
                                {
                                    Target.Application.Undo();
                                }
                                catch (Exception ex)
                                {
                                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                                }

                                blockScreen.Unblock();
                                currentSheetReportsManager.ResetSheetReports();
                                FunctionUtils.FlashCellRed(Target);
                                EPMExcelHelper.SetUnrecognizedStyle(Target, true);
                            }

                            // The active report change is announced only when the reload moved the
                            // report or changed one of its axis definitions.
                            if (!report.HasSameDefAndPos(reportFilterAxisDefinition, reportDownAxisDefinition, reportDownTopLeft, reportAcrossAxisDefinition, reportAcrossTopLeft))
                            {
                                EPMExcelReportManagerRepository.ActiveReportChanged(worksheet, OfficeApplicationManager.ActiveReportID, true);
                            }
                        }
                        else if (driverBasedRefreshParamsRequested)
                        {
                            // When data input queued a driver-based refresh, that refresh runs
                            // instead of a reload.
                            RefreshDriverBased(Target, worksheet, sheet, currentSheetReportsManager);
                        }
                    }
                    #endregion
                    // When activeReport has not been loaded
                    else if (!hasFormula && (null != sheetOptions) && sheetOptions.OnTheFlyMemberRecognition
                          && FormulaConversionHelper.ConvertRangeIntoFormula(worksheet, Target, OfficeApplicationManager.ActiveReportID)
                          // id : 37928, inhibit the refresh for an overrided report
                          && currentSheetReportsManager.CheckReportCreation(OfficeApplicationManager.ActiveReportID, worksheet))

                    {
                        // Without a loaded active report, a recognition that converts the range
                        // and passes CheckReportCreation refreshes all reports with the lock
                        // lifted, for non-big-volume connections. Big-volume connections instead
                        // replay selection change on the active cell. IsOnRefresh is true only
                        // during this step.
                        blockScreen.Block();

                        try
                        {
                            // launchs Refresh procedures
                            FPMXlGlobals.IsOnRefresh = true;

                            if (!ConnectionManager.GetActiveConnection().IsBigVolume)
                            {
                                EPMExcelLockHelper lockHelper = new EPMExcelLockHelper();

                                try
                                {
                                    lockHelper.Unlock();

                                    currentSheetReportsManager.RefreshAllReports(true, true);
                                }
                                catch (Exception ex)
                                {
                                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                                }
                                finally
                                {
                                    lockHelper.Lock();
                                }
                            }
                            else
                            {
                                xlAppEvents_SheetSelectionChange(worksheet, OfficeApplicationManager.GetExcelApplication().ActiveCell);
                            }
                        }
                        finally
                        {
                            FPMXlGlobals.IsOnRefresh = false;
                        }
                    }

                    //After the update of the report
                    if (FPMXlGlobals.OfficeVersion <= 11)
                        xlAppEvents_AfterCalculate();
                }

                catch (InvalidConnectionException ex)
                {
                    // InvalidConnectionException is only logged. The three following exception
                    // types also show a dedicated dialog, and all other exceptions are logged.
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }
                catch (Common.CantWriteBecauseOfOverwrittingException ex)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);

                    UILayer.ErrorMessageHelper.ShowErrorDialog(FPMXLClient.Common.Properties.Resources.IDS_ERROR_CANT_WRITE_REPORT_OVERWRITING, ex);
                }
                catch (ReportExecutionFailedException ex)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);

                    UILayer.ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, string.Format(Common.Properties.Resources.ErrorExecuteReportFailed, ex.ReportName), ex);
                }
                catch (MissingAxisWithCustomMembersException missingAxisOnReportException)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, missingAxisOnReportException);

                    UILayer.ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.ReportCreation_InvalidAxis, missingAxisOnReportException);
                }
                catch (Exception ex)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }
                finally
                {
                    // Both blockers are released on every path after the guard checks, including
                    // the early returns for EVDRE sheets, offline sheets, missing descriptors,
                    // automatic writing and the formula rewrite.
                    blockEvent.Unblock(true);
                    blockScreen.Unblock(true);
                }
            }
            finally
            {
                FPMXlGlobals.IsOnSheetChange = false;
            }


        }

        /// <summary>
        /// After calculate, produce same event as Workbook_Recalculate event !
        /// </summary>
        /// <param name="Sh"></param>
        public static void xlAppEvents_xlSheetCalculate(object Sh)
        {
            // Sheet-level calculation, wired only for older versions, funnels into the same
            // after-calculation work.
            xlAppEvents_AfterCalculate();
        }

        /// <summary>
        /// After calculate, produce same event as Workbook_Recalculate event !
        /// </summary>
        public static void xlAppEvents_AfterCalculate()
        {
            // Clears the per-calculation caches and writes pending after-calculate values. Then,
            // when cache, EV or EVDRE functions were calculated, it updates the status named range
            // of every selected sheet, or of the current document when at most one sheet is
            // selected. The function flags are not cleared here; sheet activation clears them.
            try
            {
                FPMXlGlobals.SelectedCellsContainsEPMEvaluated = false;
                EPMExcelSheet.MapCellReferenceToMemberID.Clear();

                if (TechnicalCategory.AfterCalculateWrittings != null)
                {
                    TechnicalCategory.AfterCalculateWrittings.Write();
                }

                if (FunctionUtils.mapSheetToDisplayComment != null)
                {
                    FunctionUtils.mapSheetToDisplayComment.Clear();
                }

                if (FPMXlGlobals.EVFunctionCalculated
                    || FPMXlGlobals.EVDREFunctionCalculated
                    || FPMXlGlobals.CacheFunctionCalculated)
                {
                    var selectedSheets = OfficeApplicationManager.GetExcelApplication().ActiveWindow.IfNotNull(w => w.SelectedSheets);
                    if (selectedSheets != null && selectedSheets.Count > 1)
                    {
                        //Multisheet select refreshBox
                        selectedSheets.Cast<_Worksheet>().ForEach(ws => AfterCalculateUpdateCellBasedFunctionsNameRange(ws));
                    }
                    else
                    {
                        var activeSheet = OfficeApplicationManager.GetCurrentDocument() as _Worksheet;
                        AfterCalculateUpdateCellBasedFunctionsNameRange(activeSheet);
                    }
                }
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
        }

        /// <summary>
        /// Changed active report regarding active cell
        /// </summary>
        /// <param name="Sh"></param>
        /// <param name="Target"></param>
        public static void xlAppEvents_SheetSelectionChange(object Sh, Range Target)
        {
            // Excel's selection-change path. It passes fromWorksheetLoop false, and exceptions are
            // logged rather than thrown.
            xlAppEvents_SheetSelectionChange(Sh, Target, false);
        }

        /// <summary>
        /// Changed active report regarding active cell
        /// </summary>
        /// <param name="Sh"></param>
        /// <param name="Target"></param>
        public static void xlAppEvents_SheetSelectionChange(object Sh, Range Target, bool fromWorksheetLoop)
        {
            try
            {
                xlAppEvents_SheetSelectionChangeWithoutCatch(Sh, Target, fromWorksheetLoop);
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
        }

        /// <summary>
        /// Changed active report regarding active cell
        /// </summary>
        /// <param name="Sh"></param>
        /// <param name="Target"></param>
        public static void xlAppEvents_SheetSelectionChangeWithoutCatch(object Sh, Range Target)
        {
            // Variant without a catch, for callers that must see exceptions, as the
            // connection-change handler does.
            xlAppEvents_SheetSelectionChangeWithoutCatch(Sh, Target, false);

        }

        /// <summary>
        /// Changed active report regarding active cell
        /// </summary>
        /// <param name="Sh"></param>
        /// <param name="Target"></param>
        public static void xlAppEvents_SheetSelectionChangeWithoutCatch(object Sh, Range Target, bool fromWorksheetLoop)
        {
            // Works out the active connection, application and report from the selected cell, and
            // notifies listeners only when something changed. IsOnSheetSelectionChange is true for
            // the whole call, and the finally releases both blockers.
            BlockEvents blockEvent = new BlockEvents();
            BlockScreenUpdate blockScreen = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());

            try
            {
                FPMXlGlobals.IsOnSheetSelectionChange = true;

                ConnectionDescriptor analyzerConnectionDescriptor = null;
                string applicationName = null;

                _Worksheet worksheet = Sh as _Worksheet;
                EPMExcelSheet analyzerSheet = new EPMExcelSheet(worksheet);

                bool needRefresh = true;
                bool hasConnection = ConnectionManager.GetAllInitializedConnections().Count > 0;
                bool isFormattingSheet = FormattingSheet.IsAFormattingSheet(Sh as _Worksheet);

                // Formatting and incompatible sheets clear the active connection and hide the
                // panes. Only a formatting sheet reached outside a worksheet loop, and without the
                // skip flag, gets its contextual menu.
                if (isFormattingSheet || !analyzerSheet.IsCompatibleSheet())
                {
                    ConnectionManager.SetActiveConnectionDescriptor(null);

                    //Hide TaskPane
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(false);

                    //If not from worksheet switch but row collapse
                    if (!FPMXlGlobals.SkipContextualMenuUpdateWithoutRightClick)
                    {
                        if (isFormattingSheet && !fromWorksheetLoop)
                            AddIn.UpdateFormattingSheetContextualMenu(Sh as _Worksheet, Target);
                    }

                    return;
                }

                if (hasConnection && analyzerSheet.IsOnline())
                {
                    // Events stay blocked for the whole online path, while screen updating is
                    // blocked only when the active report changes.
                    blockEvent.Block();

                    // The cell locking state is updated for every selection on an online sheet
                    // when connections exist.
                    AddIn.UpdateCellLockingState(Target);

                    string newActiveReportId;

                    newActiveReportId = EPMExcelReportManagerRepository.GetReportManager(worksheet).GetActiveReportIdentifier();

                    EPMExcelReportManager reportManager;

                    // A different report under the cursor becomes ActiveReportID, and its
                    // descriptor and application are read when the manager holds that report. With
                    // an unchanged identifier, the descriptor comes from the manager's active
                    // report, if it has one. Example: moving from report 001 to report 002 blocks
                    // the screen and reads the descriptor of 002.
                    if (newActiveReportId != OfficeApplicationManager.ActiveReportID)
                    {
                        blockScreen.Block();

                        OfficeApplicationManager.ActiveReportID = newActiveReportId;

                        if (EPMExcelReportManagerRepository.GetReportManager(worksheet).HasReport(OfficeApplicationManager.ActiveReportID))
                        {
                            reportManager = (EPMExcelReportManager)EPMExcelReportManagerRepository.GetReportManager(worksheet);

                            analyzerConnectionDescriptor = reportManager.GetActiveReportConnectionDescriptor();

                            applicationName = reportManager.GetReportApplicationName(OfficeApplicationManager.ActiveReportID);
                        }
                    }
                    else
                    {
                        reportManager = (EPMExcelReportManager)EPMExcelReportManagerRepository.GetReportManager(worksheet);

                        if (reportManager.HasAnActiveReport())
                        {
                            analyzerConnectionDescriptor = reportManager.GetActiveReportConnectionDescriptor();
                            applicationName = reportManager.GetReportApplicationName(OfficeApplicationManager.ActiveReportID);
                        }
                    }

                    // A single cell holding an EV function, or a sheet with no reports, replaces
                    // the report's choice with the sheet's default descriptor and its application.
                    // && binds tighter than ||, so the no-reports test applies on its own.
                    if (Target != null && Target.Count == 1 && Target.HasFormulaEpm() is bool  && Convert.ToBoolean(Target.HasFormulaEpm()) && EPMFunctionUtils.IsAnEVFunction(ExcelWorkAround.TryGetIntlFormula(Target))
                        || !analyzerSheet.HasReports())
                    {
                        analyzerConnectionDescriptor = analyzerSheet.GetDefaultConnectionDescriptor();
                        if (analyzerConnectionDescriptor != null)
                        {
                            applicationName = analyzerConnectionDescriptor.GetApplicationName();
                        }
                    }

                    // default active connection 
                    bool activeContextChanged = false;

                    // The descriptor is applied only when its connection is open. Both setters are
                    // called with false, and ForceActiveConnectionChanged fires once afterwards if
                    // either of them reported a change. A failing application switch is logged and
                    // does not stop that notification.
                    if (analyzerConnectionDescriptor != null && ConnectionManager.IsConnectionOpened(analyzerConnectionDescriptor))
                    {
                        activeContextChanged = ConnectionManager.SetActiveConnectionDescriptor(analyzerConnectionDescriptor, false);

                        if (ConnectionManager.HasActiveConnection() && !string.IsNullOrEmpty(applicationName))
                        {
                            try
                            {
                                bool changed = ConnectionManager.SetActiveApplicationName(applicationName, false);

                                if (changed)
                                    activeContextChanged = true;
                            }
                            catch (Exception ex)
                            {
                                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                            }
                        }

                        if (activeContextChanged)
                        {
                            using (PerformanceTrace.StartTrace("ForceActiveConnectionChanged"))
                            {
                                ConnectionManager.ForceActiveConnectionChanged();
                            }
                        }
                    }

                    // Sheets with reports announce the active report. When a report identifier
                    // exists, the selected cell is also passed on, and the command-state refresh
                    // below is skipped.
                    if (analyzerSheet.HasReports())
                    {
                        EPMExcelReportManagerRepository.ActiveReportChanged(worksheet, OfficeApplicationManager.ActiveReportID, activeContextChanged);
                    }

                    if (analyzerSheet.HasReports() && !string.IsNullOrEmpty(newActiveReportId))
                    {
                        needRefresh = false;
                        EPMExcelReportManagerRepository.ActiveReportCellChanged(Target);
                    }
                }
                else
                {
                    // Offline sheets, or the case with no connections, clear the active
                    // connection; the command state is still refreshed below.
                    ConnectionManager.SetActiveConnectionDescriptor(null);
                }

                // Manage Drill down Group Menu
                EvdreManagement.DrillDownManager.ExcelApplication = worksheet.Application;

                if (!fromWorksheetLoop && !FPMXlGlobals.SkipContextualMenuUpdateWithoutRightClick)
                    AddIn.UpdateContextualMenuVisibility(Sh as _Worksheet, Target);

                if (needRefresh)
                {
                    // Sometimes, with embedded mode AddInStateManager_AddInStateChanged is not available
                    if (!AddInConfiguration.RunningEmbedded || ConnectionManager.HasActiveConnection())
                    {
                        AddInCommandManager.AddInStateManager_AddInStateChanged(null, new EventArgs());
                    }
                }
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
            finally
            {
                blockEvent.Unblock();
                blockScreen.Unblock();

                FPMXlGlobals.IsOnSheetSelectionChange = false;
            }
        }

        /// <summary>
        /// BeforeRightClick event.
        /// </summary>
        /// <param name="Sh"></param>
        /// <param name="Target"></param>
        /// <param name="Cancel"></param>
        public static void xlAppEvents_SheetBeforeRightClick(object Sh, Range Target, ref bool Cancel)
        {
            try
            {
                // The EPM contextual menu is created on the first right-click if needed, then
                // shown or hidden for the target. Failures are logged, and Cancel is never set.
                ContextualMenu.CreateEpmContextualMenuIfNotExists(OfficeApplicationManager.OfficeApplication);

                AddIn.UpdateContextualMenuVisibility(Sh as _Worksheet, Target);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
        }

        /// <summary>
        /// Cell action (hierarchy expand contract member choice, ...)
        /// when double-clicking
        /// </summary>
        public static void xlAppEvents_SheetBeforeDoubleClick(object Sh, Range target, ref bool Cancel)
        {
            // A double-click on a single EPM formula cell, with the DoubleClick preference on, a
            // compatible sheet and an active connection, dispatches on the formula's prefix; most
            // branches set Cancel so Excel does not start editing the cell. Other single cells on
            // EVDRE sheets get a drill-down, and formatting sheets get the use-selector dialog.
            // Events are blocked only for formula cells, and the finally always unblocks them.
            BlockEvents blockEvent = new BlockEvents();
            EPMExcelLockHelper lockHelper = new EPMExcelLockHelper();

            try
            {
                if (!UserPreferenceHelperBase.DoubleClick)
                    return;

                _Worksheet worksheet = Sh as _Worksheet;
                EPMExcelSheet analyzerSheet = new EPMExcelSheet(worksheet);

                if (!analyzerSheet.IsCompatibleSheet())
                    return;

                if (target.Count == 1 && Convert.ToBoolean(target.HasFormulaEpm()) && ConnectionManager.HasActiveConnection())
                {
                    blockEvent.Block();

                    IConnection activeConnection = ConnectionManager.GetActiveConnection();
                    OlapApplication activeApplication = activeConnection.GetActiveApplication();

                    string formula = null;
                    string p_string = null;
                    Member prevValue = null;
                    FormulaParams functionsDetails = null;

                    try
                    {
                        // The sheet lock is lifted only while the international formula is read
                        // and parsed and the cell value is read. A failure leaves functionsDetails
                        // null and is only logged.
                        lockHelper.Unlock();
                        formula = ExcelWorkAround.GetIntlFormula(target);
                        functionsDetails = FormulaParams.ParseAnalyzerFunction(worksheet, formula, null);
                        p_string = target.Value2 as String;
                    }
                    catch (Exception ex)
                    {
                        FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                    }
                    finally
                    {
                        lockHelper.Lock();
                    }

                    if (functionsDetails != null)
                    {
                        try
                        {
                            // If the full name does not resolve, a name made of exactly two
                            // bracketed parts is read as a named set. Example: "[ACCOUNT].[MySet]"
                            // splits on "].[" into "[ACCOUNT" and "MySet]", which are trimmed to
                            // dimension ACCOUNT and set MySet. Any other shape is logged, and
                            // prevValue stays null.
                            prevValue = activeApplication.GetMemberInfo(functionsDetails.fullName, analyzerSheet);
                        }
                        catch (Exception ex)
                        {
                            List<string> separator = new List<string> { "].[" };
                            List<string> memberTokens = functionsDetails.fullName.Split(separator.ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                            //Must detect a named set
                            if (memberTokens.Count == 2)
                            {
                                string dimensionName = memberTokens[0].Trim(new[] { '[' });
                                string namedSetName = memberTokens[1].Trim(new[] { ']' });
                                NamedSet namedSet = activeApplication.GetNamedSet(namedSetName, dimensionName);
                                prevValue = new NamedSetMember(namedSet);
                            }
                            else
                            {
                                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                            }
                        }
                    }

                    // Order matters in this dispatch: =EPMSelectMember is a prefix of
                    // =EPMSelectMemberID, so the ID test must come before the EPMSelectMember
                    // test. This first branch handles current-view cells. It clears the context
                    // fields and re-enters the formula so the cell recalculates. The dimension
                    // found by that recalculation, or the dimension of a member matching the
                    // displayed text, then drives a member selector whose choice becomes the
                    // current-view member. Cancel is set even when no connection was found.
                    if (formula.StartsWith("=EVCVW") || formula.StartsWith("=EPMContextMember"))
                    {
                        try
                        {
                            //Reset of back-end variables
                            TechnicalCategory.EVCVMDimension = String.Empty;
                            TechnicalCategory.EVCVMFilter = String.Empty;
                            TechnicalCategory.EVCVMConnection = String.Empty;
                            TechnicalCategory.EVCVWDictionary = new ThreadSafeDictionary<string, string>();

                            lockHelper.Unlock();
                            target.Formula = target.Formula;
                            _Worksheet worksheetCaller = null;
                            OlapApplication applicationFromEVCVW = null;
                            // GetConnection fills the application and the calling worksheet
                            // through ref. Without both, the selector is skipped, but Cancel is
                            // still set.
                            IConnection connectionFromEVCW = FunctionUtils.GetConnection(TechnicalCategory.EVCVMConnection, ref applicationFromEVCVW, ref worksheetCaller, true);

                            if (connectionFromEVCW != null && applicationFromEVCVW != null)
                            {
                                Dimension takedDimension = null;
                                try
                                {
                                    takedDimension = applicationFromEVCVW.GetDimensionInfo(TechnicalCategory.EVCVMDimension);

                                }
                                catch
                                {
                                    //What if it is the caption of the member ?
                                    try
                                    {
                                        Member memberForInfo = applicationFromEVCVW.GetMemberInfo(p_string, analyzerSheet);
                                        if (memberForInfo != null)
                                        {
                                            takedDimension = memberForInfo.Dimension;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }

                                List<FilteringRule> filteringRules = null;
                                string errorMsg = null;
                                if (takedDimension != null)
                                {
                                    try
                                    {
                                        // Defect EPMFE-2360 : use "EvcvWDictionary" instead of TechnicalCategory.EVCVMFilter
                                        string cellReference = target.get_Address(Missing.Value, Missing.Value, XlReferenceStyle.xlA1, Missing.Value, Missing.Value);
                                        // Filters come from EVCVWDictionary, keyed by the cell's
                                        // A1 address with the default absolute flags, such as
                                        // "$B$4". A missing key leaves an empty filter, and a
                                        // parsing failure is logged and leaves no filters.
                                        string newFilter = string.Empty;
                                        TechnicalCategory.EVCVWDictionary.TryGetValue(cellReference, out newFilter);
                                        filteringRules = FilteringRule.FromEPMContextMemberFilter(takedDimension, newFilter, out errorMsg, applicationFromEVCVW);
                                    }
                                    catch (Exception ex)
                                    {
                                        FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                                    }
                                }

                                ReportManagerElement takedElement = new ReportManagerElement(takedDimension, HierarchyUsage.None, applicationFromEVCVW);
                                CurrentViewDimensionPreferences dimensionPreferences = applicationFromEVCVW.GetDimensionPreferences(takedDimension);

                                // Property could be dynamic title or default display property
                                if (dimensionPreferences != null && dimensionPreferences.DisplayProperty != null && dimensionPreferences.DisplayProperty.Name != Property.CaptionPropertyGUID)
                                {
                                    takedElement.DisplayProperty = dimensionPreferences.DisplayProperty;
                                }

                                // WPF path: _displayPropertyForEVCVW is reset and then filled by
                                // the handler while the dialog is open, and the handler is removed
                                // in the finally even if the dialog throws. Only a single chosen
                                // member is applied; big-volume connections first add it to the
                                // application.
                                if (connectionFromEVCW.UseWpfMemberSelector)
                                {
                                    MemberSelectorOptions contextOptions = MemberSelectorOptions.GetContextOptions(connectionFromEVCW);

                                    _displayPropertyForEVCVW = null;
                                    EventHandler<DisplayPropertyChangedEventArgs> displayPropertyChangedHandler = (sender, e) => _displayPropertyForEVCVW = e.Property;
                                    MemberSelectorFactory.DisplayPropertyChanged += displayPropertyChangedHandler;
                                    List<CellInfo> wpfMemberSelectorResult = null;
                                    try
                                    {
                                        wpfMemberSelectorResult = MemberSelectorFactory.ShowDialog(connectionFromEVCW, applicationFromEVCVW, takedElement, contextOptions, null, null, filteringRules, errorMsg);
                                    }
                                    catch (Exception ex)
                                    {
                                        FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                                    }
                                    finally
                                    {
                                        MemberSelectorFactory.DisplayPropertyChanged -= displayPropertyChangedHandler;
                                    }

                                    if (wpfMemberSelectorResult != null && wpfMemberSelectorResult.Count == 1)
                                    {
                                        if (connectionFromEVCW.IsBigVolume)
                                        {
                                            wpfMemberSelectorResult.ForEach(c => applicationFromEVCVW.AddMember(c.GetMember(applicationFromEVCVW)));
                                        }
                                        UpdateMemberForEVCVW(target, wpfMemberSelectorResult[0], applicationFromEVCVW, analyzerSheet, connectionFromEVCW, dimensionPreferences, _displayPropertyForEVCVW);
                                    }
                                }

                                if (!connectionFromEVCW.UseWpfMemberSelector)
                                {
                                    // Legacy path: the dimension's current member at
                                    // workbook-context level is preselected, and the filtering
                                    // rules with their error text are passed in. On OK, the first
                                    // selection is applied with the chosen display property.
                                    using (ReportManagerMemberSelectorDialog memberSelectorDlg = new ReportManagerMemberSelectorDialog(applicationFromEVCVW, HierarchyUsage.Selection, takedElement, false))
                                    {
                                        memberSelectorDlg.MembersSelected.Add(MemberSelectorResultHelper.Build(new CellInfo(takedDimension.GetCurrentViewMember(CurrentViewLevel.WorkbookContext, applicationFromEVCVW), DynamicExpansionType.None), null, takedElement.DisplayProperty, applicationFromEVCVW));
                                        memberSelectorDlg.InitialFilteringRules = filteringRules;
                                        memberSelectorDlg.FilteringRulesErrorMessage = errorMsg;

                                        if (UIHelper.ShowDialog(memberSelectorDlg, null, true) == DialogResult.OK)
                                        {
                                            Property proptographed = memberSelectorDlg.PropertyToDisplay;
                                            CellInfo cI = memberSelectorDlg.MembersSelected.First().CellInfo;
                                            UpdateMemberForEVCVW(target, cI, applicationFromEVCVW, analyzerSheet, connectionFromEVCW, dimensionPreferences, proptographed);
                                        }
                                    }
                                }

                            }

                            Cancel = true;
                        }
                        finally
                        {
                            lockHelper.Lock();
                        }
                    }
                    else if (formula.StartsWith("=EPMSelectMemberID"))
                    {
                        try
                        {
                            lockHelper.Unlock();
                            // Returns true unless it throws. An exception is logged, and Cancel
                            // keeps its value.
                            Cancel = DoubleClickOnEPMSelectMemberIDFormula(formula, target, analyzerSheet);
                        }
                        catch (Exception ex)
                        {
                            FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                        }
                        finally
                        {
                            lockHelper.Lock();
                        }
                    }
                    else if (formula.StartsWith("=EPMSelectMultiMemberID"))
                    {
                        try
                        {
                            lockHelper.Unlock();

                            Cancel = DoubleClickOnEPMSelectMultiMemberIDFormula(formula, target, analyzerSheet);
                        }
                        catch (Exception ex)
                        {
                            FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                        }
                        finally
                        {
                            lockHelper.Lock();
                        }
                    }
                    else if (formula.StartsWith("=EVMBR") || formula.StartsWith("=EPMSelectMember"))
                    {
                        try
                        {
                            // Every EVMBR value and cell reference is cleared, so that neither
                            // parsing nor recalculation can mix in values from an earlier cell.
                            // References are parsed only when the formula contains the list
                            // separator.
                            TechnicalCategory.EVMBRFilter = string.Empty;
                            TechnicalCategory.EVMBRMember = string.Empty;
                            TechnicalCategory.EVMBRConnection = string.Empty;
                            TechnicalCategory.EVMBRDimension = string.Empty;
                            TechnicalCategory.EVMBRIsDisplayUsingDimPreferences = false;
                            TechnicalCategory.EVMBRConnectionCellRef = string.Empty;
                            TechnicalCategory.EVMBRFilterCellRef = string.Empty;
                            TechnicalCategory.EVMBRDimensionCellRef = string.Empty;
                            TechnicalCategory.EVMBRIsDisplayUsingDimPreferencesCellRef = string.Empty;

                            if (formula.Contains(ExcelWorkAround.ListSeparator))
                            {
                                ParseEVMbrParameters(formula);
                            }

                            lockHelper.Unlock();

                            // Re-entering the formula recalculates the cell; after that, the
                            // connection, dimension, member and filter fields are read.
                            target.Formula = target.Formula;
                            bool hasConnectionToEvmbr = true;
                            List<FilteringRule> filteringRules = null;
                            string errorMessage = null;
                            _Worksheet worksheetCaller = null;
                            OlapApplication applicationFromEVMBR = null;
                            IConnection connectionFromEVMBR = FunctionUtils.GetConnection(TechnicalCategory.EVMBRConnection, ref applicationFromEVMBR, ref worksheetCaller, true);
                            if (connectionFromEVMBR != null && applicationFromEVMBR != null)
                            {
                                try
                                {
                                    // For Firefly applications with a dimension name, the members
                                    // of that dimension's default hierarchy are loaded before the
                                    // member lookup.
                                    if (applicationFromEVMBR.IsFireflyApplication && !string.IsNullOrEmpty(TechnicalCategory.EVMBRDimension))
                                    {
                                        Dimension tempDimension = applicationFromEVMBR.GetDimensionInfo(TechnicalCategory.EVMBRDimension);
                                        //Since 2010.1.000, it is possible to use the EPMSelecteMultiMemberID before the selected HB dimension is loaded
                                        (connectionFromEVMBR as IFireFlyConnection).LoadDimensionMembers(applicationFromEVMBR, tempDimension, tempDimension.DefaultHierarchy.Code, null, true);
                                    }
                                    prevValue = applicationFromEVMBR.GetMemberInfo(TechnicalCategory.EVMBRMember, analyzerSheet);
                                }
                                catch (Exception ex)
                                {
                                    // An invalid member with a known dimension falls back to that
                                    // dimension's default member. An invalid dimension sets
                                    // hasConnectionToEvmbr false, which shows an error box instead
                                    // of the selector. Other failures are logged and leave
                                    // prevValue null, so neither the selector nor the box appears.
                                    InvalidMemberException invalidMemberException = ex as InvalidMemberException;

                                    if (invalidMemberException != null && !string.IsNullOrEmpty(TechnicalCategory.EVMBRDimension))
                                    {
                                        try
                                        {
                                            Dimension takedDimension = applicationFromEVMBR.GetDimensionInfo(TechnicalCategory.EVMBRDimension);
                                            prevValue = applicationFromEVMBR.GetDefaultMember(takedDimension);
                                        }
                                        catch (Exception exce)
                                        {
                                            InvalidDimensionException invalidDimException = exce as InvalidDimensionException;
                                            if (invalidDimException != null)
                                            {
                                                hasConnectionToEvmbr = false; //Ignore invalid member if dimension name or member name are empty
                                            }
                                            else
                                            {
                                                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, exce);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                                    }
                                }
                                if (hasConnectionToEvmbr && prevValue != null)
                                {
                                    // Filtering rules come from the EVMBR filter text, applied to
                                    // the previous member's dimension. The display property is the
                                    // stored non-caption preference when there is one, otherwise
                                    // the dimension's default for EPM functions.
                                    filteringRules = FilteringRule.FromEPMContextMemberFilter(prevValue.Dimension, TechnicalCategory.EVMBRFilter, out errorMessage, applicationFromEVMBR);
                                    ReportManagerElement takedElement = new ReportManagerElement(prevValue.Dimension, HierarchyUsage.None, applicationFromEVMBR);
                                    CurrentViewDimensionPreferences dimensionPreferences = applicationFromEVMBR.GetDimensionPreferences(prevValue.Dimension);

                                    // Property could be dynamic title or default display property
                                    if (dimensionPreferences != null && dimensionPreferences.DisplayProperty != null && dimensionPreferences.DisplayProperty.Name != Property.CaptionPropertyGUID)
                                    {
                                        takedElement.DisplayProperty = dimensionPreferences.DisplayProperty;
                                    }
                                    else
                                    {
                                        takedElement.DisplayProperty = prevValue.Dimension.DefaultDisplayPropertyForEpmFunctions;
                                    }

                                    // The WPF path mirrors the current-view one, but with the
                                    // previous member preselected. In both paths, events are
                                    // unblocked just before UpdateMemberForEVMBR rewrites the
                                    // formula.
                                    if (connectionFromEVMBR.UseWpfMemberSelector)
                                    {
                                        takedElement.SelectedMembers.Clear();
                                        takedElement.SelectedMembers.Add(new CellInfo(prevValue, DynamicExpansionType.None));

                                        MemberSelectorOptions contextOptions = MemberSelectorOptions.GetContextOptions(connectionFromEVMBR);

                                        _displayPropertyForEVMBR = null;
                                        EventHandler<DisplayPropertyChangedEventArgs> displayPropertyChangedHandler = (sender, e) => _displayPropertyForEVMBR = e.Property;
                                        MemberSelectorFactory.DisplayPropertyChanged += displayPropertyChangedHandler;
                                        List<CellInfo> wpfMemberSelectorResult = null;
                                        try
                                        {
                                            wpfMemberSelectorResult = MemberSelectorFactory.ShowDialog(connectionFromEVMBR, applicationFromEVMBR, takedElement, contextOptions, null, null, filteringRules, errorMessage);
                                        }
                                        catch (Exception ex)
                                        {
                                            FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                                        }
                                        finally
                                        {
                                            MemberSelectorFactory.DisplayPropertyChanged -= displayPropertyChangedHandler;
                                        }

                                        if (wpfMemberSelectorResult != null && wpfMemberSelectorResult.Count == 1)
                                        {
                                            if (connectionFromEVMBR.IsBigVolume)
                                            {
                                                wpfMemberSelectorResult.ForEach(c => applicationFromEVMBR.AddMember(c.GetMember(applicationFromEVMBR)));
                                            }

                                            blockEvent.Unblock();
                                            UpdateMemberForEVMBR(target, prevValue, wpfMemberSelectorResult[0], applicationFromEVMBR, analyzerSheet, _displayPropertyForEVMBR);
                                        }
                                    }

                                    if (!connectionFromEVMBR.UseWpfMemberSelector)
                                    {
                                        using (ReportManagerMemberSelectorDialog memberSelectorDlg = new ReportManagerMemberSelectorDialog(applicationFromEVMBR, HierarchyUsage.Selection, takedElement, false))
                                        {
                                            memberSelectorDlg.MembersSelected.Add(MemberSelectorResultHelper.Build(new CellInfo(prevValue, DynamicExpansionType.None), null, takedElement.DisplayProperty, applicationFromEVMBR));
                                            memberSelectorDlg.InitialFilteringRules = filteringRules;
                                            memberSelectorDlg.FilteringRulesErrorMessage = errorMessage;

                                            if (UIHelper.ShowDialog(memberSelectorDlg, null, true) == DialogResult.OK)
                                            {
                                                CellInfo cI = memberSelectorDlg.MembersSelected.First().CellInfo;
                                                blockEvent.Unblock();
                                                UpdateMemberForEVMBR(target, prevValue, cI, applicationFromEVMBR, analyzerSheet, memberSelectorDlg.PropertyToDisplay);
                                            }
                                        }
                                    }
                                }
                                else if (!hasConnectionToEvmbr)
                                {
                                    MessageBoxControler.Show(string.Format(FPMXLClient.Common.Properties.Resources.UDFInvalidDimensionName, TechnicalCategory.EVMBRDimension), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }

                            // Cancel is set on every non-throwing path of this branch, including
                            // when no connection was found.
                            Cancel = true;
                        }
                        finally
                        {
                            lockHelper.Lock();
                        }
                    }
                    else if (formula.Contains("EPMOlapMember") || formula.Contains("EPMOlapMultiMember") || formula.Contains("EPMOlapDynamicMembers"))
                    {
                        try
                        {
                            lockHelper.Unlock();

                            // A named set, coming from the fallback parse above, opens the
                            // named-set viewer; any other member is expanded through AddIn.Expand.
                            // The task pane locking is refreshed after the sheet lock is restored.
                            if (prevValue is NamedSetMember)
                            {
                                using (NamedSetViewerForm namedSetViewer = new NamedSetViewerForm())
                                {
                                    if ((prevValue as NamedSetMember).NamedSet != null)
                                    {
                                        namedSetViewer.Init((prevValue as NamedSetMember).NamedSet, null, activeApplication);
                                    }
                                    UIHelper.ShowDialog(namedSetViewer);
                                }
                            }
                            else
                            {
                                AddIn.Expand(true, target, true);
                            }
                            Cancel = true;
                        }
                        finally
                        {
                            lockHelper.Lock();
                            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().SetLocking();
                        }
                    }
                    else if (formula.StartsWith("=EVMNU") || formula.StartsWith("=EPMExecuteAPI"))
                    {
                        // Each remaining formula prefix maps to one command and sets Cancel; link
                        // formulas also run AfterCalculate afterwards.
                        AddIn.ExecuteEVMNU(target);
                        Cancel = true;
                    }
                    else if (formula.StartsWith("=EVDNV(") || formula.StartsWith("=EPMDocumentList("))
                    {
                        AddIn.ExecuteEVDNV(target);
                        Cancel = true;
                    }
                    else if (formula.StartsWith("=EVBNV(") || formula.StartsWith("=EPMBook("))
                    {
                        AddIn.ExecuteEVBNV(target);
                        Cancel = true;
                    }
                    else if (formula.StartsWith("=EVHNV(") || formula.StartsWith("=EPMURL("))
                    {
                        AddIn.ExecuteEVHNV(target);
                        Cancel = true;
                    }
                    else if (formula.StartsWith("=OSCLD(") || formula.StartsWith("=EPMDocument("))
                    {
                        AddIn.ExecuteOSCLD(target);
                        Cancel = true;
                    }
                    else if (formula.StartsWith("=EVHOT(") || formula.StartsWith("=EPMLink(") || formula.StartsWith("=EPMPathLink("))
                    {
                        AddIn.ExecuteEVHOT(target);
                        xlAppEvents_AfterCalculate();
                        Cancel = true;
                    }
                    //Manage Evdre DrillDown
                    else if (EvdreManagerRepository.HasEvdreReports(worksheet as Microsoft.Office.Interop.Excel.Worksheet))
                    {
                        // call  Macro "EVDRE.DrillDown"
                        bool result = AddIn.EvdreDrillDown();
                        // On EVDRE sheets, any other EPM formula goes to drill-down, whose result
                        // becomes Cancel. Because this test comes before the
                        // EPMCellContextDocument test, that document branch is reached only on
                        // sheets without EVDRE reports.
                        Cancel = result;
                    }
                    // Documentation management
                    else if (formula.StartsWith("=EPMCellContextDocument("))
                    {
                        AddIn.ExecuteEVDNV(target);
                        Cancel = true;
                    }
                }
                // manage ViewChange
                else if (target.Count == 1 && EvdreManagerRepository.HasEvdreReports(worksheet as Microsoft.Office.Interop.Excel.Worksheet))
                {
                    // call  Macro "EVDRE.DrillDown"
                    bool result = AddIn.EvdreDrillDown();
                    // A single cell without an EPM formula, or any single cell when no connection
                    // is active, still gets the EVDRE drill-down when the sheet has EVDRE reports.
                    Cancel = result;
                }

                //Range is locked and sheet is not protect; row is collapse but member is seen as not expanded.
                //we cancel the double click but analyzer processus collapse row. (bug : 10867)

                //Hacky, when double click on read only or writeable cell that contains a 'formatting sheet use selector'
                //formula, do do nothing.
                //Remark : double click on read only do nothing at all, but VBA formatting sheet use selector button need
                //change in a formatting sheet.
                if (FormattingSheet.IsAFormattingSheet(worksheet))
                {
                    // On formatting sheets, a cell whose range name contains "Use" opens the
                    // use-selector dialog unless the cell is locked; an unknown locked state
                    // counts as unlocked. The dialog starts from the cell's text, or from the
                    // top-left cell's text for a multi-cell target, and OK writes the chosen
                    // UseLine back. This runs after the formula dispatch, so it can follow a
                    // branch that already set Cancel.
                    string rangeName = RangeUtil.GetRangeNameDesc(worksheet, target);

                    if (rangeName.Contains("Use"))
                    {
                        if (IsRangeLocked(target, false))
                            return;

                        Cancel = true;

                        //Open msg box formatting sheet selector
                        String txtFormula = String.Empty;
                        if (target.Value2 != null)
                        {
                            if (target.Count == 1)
                            {
                                txtFormula = target.Value2.ToString();
                            }
                            else
                            {
                                txtFormula = (target.Cells[1, 1] as Range).Value2 as string;
                            }
                        }

                        using (FormattingSheetUseSelectorDialog dialog = new FormattingSheetUseSelectorDialog(txtFormula))
                        {
                            if (UIHelper.ShowDialog(dialog) == System.Windows.Forms.DialogResult.OK)
                            {
                                target.Value2 = dialog.UseLine.ToString();
                            }
                        }
                    }
                }
            }
            catch (InvalidConnectionException ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
            finally
            {
                blockEvent.Unblock();
            }
        }

        /// <summary>
        /// When activeWorkbook is saved
        /// </summary>
        /// <param name="workbook"></param>
        /// <param name="saveAsUI"></param>
        /// <param name="Cancel"></param>
        public static void xlAppEvents_WorkbookBeforeSave(_Workbook workbook, bool saveAsUI, ref bool Cancel)
        {
            // Before saving, report data is cleared when the file options ask for it, planning
            // functions and variables are persisted, workbook options are cleaned from each sheet,
            // hidden EPM controls are collapsed, and orphan controls are removed. Events stay
            // blocked throughout, and the sheet that was active is reactivated in the finally.
            BlockEvents blockEvent = new BlockEvents();
            int activeSheetIndex = -1;
            try
            {
                blockEvent.Block();
                // The sheet index is kept so the finally can reactivate the same sheet after the
                // sheet-level work. If reading it fails, the index stays -1, and the failed
                // reactivation is only logged.
                activeSheetIndex = (workbook.ActiveSheet as _Worksheet).Index;

                IFileOptions fileOptions = FileOptionsManager.GetOptionsFile(workbook);

                // ClearDataOnSave empties the report data before Excel writes the file.
                if (fileOptions.ClearDataOnSave)
                {
                    IOfficeFile savedOfficeFile = new ExcelOfficeFile(workbook);
                    savedOfficeFile.ClearReportsData();
                }

                // Planning function
                try
                {
                    // Planning-function and variable persistence share one try, so a planning
                    // failure also skips the variables. Either failure is logged, and the save
                    // goes on.
                    EpmPlanningFunctionManagerRepository.Persist(workbook);
                    if (ConnectionManager.HasConnectedConnection())
                    {
                        VariablePersistHelper.PersistContainers(new ExcelOfficeFile(workbook));
                    }

                }
                catch (Exception ex)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }

                List<OLEObject> orphanControlsToRemove = new List<OLEObject>();

                // Each sheet has its own try; a failure is logged, and the loop continues with the
                // next sheet.
                foreach (_Worksheet worksheet in workbook.Worksheets)
                {
                    try
                    {
                        //Clear eventual sheet using workbook options and still remaining
                        ReportManagement.WorkbookOptions.ClearSheetWorkbookOptions(worksheet);

                        OLEObjects oleObjects = worksheet.OLEObjects(Missing.Value) as OLEObjects;

                        if (oleObjects == null)
                            continue;

                        int objectCount = oleObjects.Count;

                        // Hidden EPM controls are moved to the top-left corner and their shape
                        // range is shrunk to zero size, with shape-range errors ignored. When
                        // ClearOrphanTextBoxes is on, controls whose names may belong to orphans
                        // are collected, whether hidden or visible.
                        for (int i = 1; i <= objectCount; i++)
                        {
                            OLEObject anObject = oleObjects.Item(i) as OLEObject;
                            var name = anObject.Name;

                            //On xlSaveAs, Dynamic TextBox or Command Button becomes visible
                            //makes them jump; fix visibility
                            if (!anObject.Visible)
                            {
                                //EPM graphic elements can be set to ScrollDwncvButtonEXCEL, ... 
                                //2010 workaround : TextBoxEx
                                if (SheetPersistHelper.IsEPMControl(name))
                                {
                                    anObject.Left = 0;
                                    anObject.Top = 0;
                                    try
                                    {
                                        //admin/dev tip : it can occur some exceptions, just avoid them.
                                        var shapeRange = anObject.ShapeRange;
                                        if (shapeRange != null)
                                        {
                                            shapeRange.Top = 0;
                                            shapeRange.Left = 0;
                                            shapeRange.Height = 0;
                                            shapeRange.Width = 0;
                                        }
                                    }
                                    catch { }
                                }
                                //Clear orphean epm custom control
                                else if (FPMXlGlobals.ClearOrphanTextBoxes && SheetPersistHelper.CanBeAnOrphanControlName(name))
                                {
                                    orphanControlsToRemove.Add(anObject);
                                }
                            }
                            else if (FPMXlGlobals.ClearOrphanTextBoxes && SheetPersistHelper.CanBeAnOrphanControlName(name))
                            {
                                orphanControlsToRemove.Add(anObject);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                        //Continue behavior on worksheets
                    }
                }

                // Orphans are removed only after all sheets are scanned, not inside the 1-based
                // loops, so a deletion never shifts the indexes still being walked.
                if (orphanControlsToRemove.Count > 0)
                {
                    AddIn.CleanOrphanEPMControls(orphanControlsToRemove);
                }

            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
            finally
            {
                //Activating the active cell again in order to render view in cell properly
                try
                {
                    (workbook.Sheets[activeSheetIndex] as _Worksheet).Activate();
                }
                catch (Exception ex)
                {
                    FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }

                blockEvent.Unblock();
            }
        }

        /// <summary>
        /// When activeWorkbook is deactivated
        /// </summary>
        /// <param name="workbook"></param>
        public static void xlAppEvents_WorkbookDeactivate(_Workbook workbook)
        {
            try
            {

                // Only the Excel application wrapper receives the deactivation call; any other
                // wrapper type skips it.
                ExcelApplication officeApp = OfficeApplicationManager.OfficeApplication as ExcelApplication;

                if (officeApp != null)
                {
                    officeApp.WorkbookDeactivate(workbook);
                }

                // clean office task pane states
                if (OfficeApplicationManager.GetExcelApplication() != null
                    && OfficeApplicationManager.GetExcelApplication().Workbooks.Count == 1)
                {
                    // When exactly one workbook is open, embedded mode cleans the office
                    // application and the other mode hides the panes. Either way, the add-in is
                    // marked as having no opened document, and the command state is refreshed.
                    if (AddInConfiguration.RunningEmbedded)
                    {
                        OfficeApplicationManager.OfficeApplication.Clean();
                    }
                    else
                    {
                        OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(false);
                    }

                    AddInStateManager.HasOpenedDocument(false);

                    AddInCommandManager.AddInStateManager_AddInStateChanged(null, new EventArgs());
                }

                //Update new state
                AddIn.UpdateTaskPaneOnOfficeApplicationEvent(delegate (VerticalTaskPaneUserControl taskPane)
                {
                    // Every task pane's planning-function view is cleaned on each deactivation,
                    // whatever the workbook count.
                    taskPane.PlanningFunctionViewModel.Clean();
                }
                );
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
        }

        #endregion


    }
}
