/*
 * Propagates changed query variables across the add-in's applications, then refreshes the affected
 * reports, formulas and sheets. ApplyVariablesChanges runs the whole sequence: copy merged values
 * to other applications, snapshot connected reports, reload metadata and the current view, raise
 * the variables-changed notification, then refresh. Screen updating, Office events and display
 * alerts are suspended during the work and restored in finally blocks, so an exception does not
 * leave the host frozen. Smaller helpers report whether variables exist, collect applications from
 * initialized connections, and start planning-data transfer or rollback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

using Microsoft.Office.Interop.Excel;

using FPMXLClient.AddInState;
using FPMXLClient.Branding;
using FPMXLClient.Commands;
using FPMXLClient.Common;
using FPMXLClient.Common.CustomEventArgs;
using FPMXLClient.Connection;
using FPMXLClient.DynamicReportLoading;
using FPMXLClient.DynamicReportLoading.Dialog;
using FPMXLClient.DynamicReportLoading.Exceptions;
using FPMXLClient.Dynamicreportloading.Exceptions;
using FPMXLClient.EvdreManagement;
using FPMXLClient.Forms;
using FPMXLClient.Logging;
using FPMXLClient.Migration;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.UI;

using LoadBox = FPMXLClient.UILayer.UI.LoadBox;

namespace FPMXLClient
{
    internal static partial class AddIn
    {
        #region Public functions

        public static void ApplyVariablesChanges(List<IOlapApplication> allApplications, List<IOlapApplication> applications, bool isNewApplication, bool isOpening)
        {
            // The manager is created before the empty check but only blocked inside the try, so
            // the early return leaves screen updating untouched.
            var screenUpdateManager = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());

            // With no applications there is nothing to propagate or refresh, and the load box is
            // never shown.
            if (applications.IsNullOrEmpty())
            {
                return;
            }

            try
            {
                UILayer.UI.LoadBox.Show(Common.Properties.Resources.ApplyVariablesChanges);
                screenUpdateManager.Block();

                // When opening, propagation, snapshot and reload are skipped. Only the
                // notification and the refresh run, and the refresh gets updateReport false, so
                // connected reports are not updated.
                if (!isOpening)
                {
                    // This can mutate the caller's list: it is cleared for a new application, and
                    // applications whose variables received copied values are appended. The
                    // following steps therefore work on the updated list, which is why propagation
                    // must come first.
                    SetAndPropagateVariables(allApplications, applications, isNewApplication);
                    // Runs before ReloadMetadatasApplications, so serialization info is generated
                    // while the previous metadata is still loaded.
                    SavePakReportsBeforeMetadatasChanges(applications);
                    ReloadMetadatasApplications(applications);
                    ReloadCurrentViewForApplications(applications);
                }

                FireVariablesChangedEvent();

                RefreshApplicationsReportsAndFormulas(applications, !isOpening);
            }
            finally
            {
                // Runs even if a step throws, so screen updating is restored and the load box is
                // hidden in every case.
                screenUpdateManager.Unblock();
                UILayer.UI.LoadBox.Hide();
            }
        }

        /// <summary>
        /// In Excel only the active worksheet's context is reloaded and the applications list is
        /// not used. In other hosts, each application that has a connection loads its current view
        /// into the current document.
        /// </summary>
        private static void ReloadCurrentViewForApplications(List<IOlapApplication> applications)
        {
            if (OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.Excel)
            {
                var worksheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Worksheet;
                var sheet = new EPMExcelSheet(worksheet);
                sheet.LoadWorksheetContext(true);
            }
            else
            {
                var document = OfficeApplicationManager.GetCurrentDocument();
                foreach (var application in applications)
                {
                    IConnection connection = ConnectionManager.GetConnection(application);
                    if (connection != null)
                    {
                        FileOptionsManager.LoadCurrentView(connection.GetConnectionName(application.ApplicationName), application as OlapApplication, document);
                    }
                }
            }
        }

        /// <summary>
        /// Every connection container has all its reports loaded, but only reports belonging to one
        /// of the given applications generate serialization info. A failure is logged per report,
        /// so one bad report does not stop the others.
        /// </summary>
        private static void SavePakReportsBeforeMetadatasChanges(List<IOlapApplication> applications)
        {
            var connectionContainers = OfficeApplicationManager.OfficeApplication.GetConnectionContainerList();
            foreach (var connectionContainer in connectionContainers)
            {
                var reportManager = EPMExcelReportManagerRepository.GetReportManager(connectionContainer);
                reportManager.LoadAllReports(true);

                foreach (var connectedReport in reportManager.ConnectedReports)
                {
                    if (applications.Any(a => a.ApplicationName.Equals(connectedReport.ApplicationName)))
                    {
                        try
                        {
                            connectedReport.GenerateSerializationInfo();
                        }
                        catch (Exception e)
                        {
                            LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works in two passes. The first pass decides which containers need a refresh and, when
        /// updateReport is true, updates their matching connected reports. The second pass unlocks,
        /// unprotects, activates and refreshes each chosen container. Afterwards the user's
        /// original sheet is reactivated and the active report is told to refresh its formulas.
        /// </summary>
        private static void RefreshApplicationsReportsAndFormulas(List<IOlapApplication> applications, bool updateReport)
        {
            // Saved so the finally block restores the user's original alert setting instead of
            // forcing a fixed value.
            object initialDisplayAlerts = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
            var blockEvents = new BlockEvents();
            var screenUpdateManager = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());
            _Worksheet activeSheet = null;

            try
            {
                // Routes the report managers' loading notifications to the LoadBox for this
                // operation. Removing freshly built delegates in the finally block works because
                // delegates compare equal by target and method.
                EPMReportManager.LoadingUIShow += new EventHandler<LoadBoxEventArgs>(LoadBox.Show);
                EPMReportManager.LoadingUIHide += new EventHandler<LoadBoxEventArgs>(LoadBox.Hide);
                EvdreManager.LoadingUIShow += new EventHandler<LoadBoxEventArgs>(LoadBox.Show);
                EvdreManager.LoadingUIHide += new EventHandler<LoadBoxEventArgs>(LoadBox.Hide);
                MessageManager.MessageRequested += MessageRequested;

                LoadBox.Show(Common.Properties.Resources.IDS_PROCESS_PROGRESS);
                ApplicationType applicationType = OfficeApplicationManager.OfficeApplication.GetApplicationType();

                if (applicationType == ApplicationType.Excel)
                {
                    // Captured before the second pass activates other sheets, so the original
                    // sheet can be reactivated at the end.
                    activeSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Worksheet;
                }

                OfficeApplicationManager.OfficeApplication.SetDisplayAlertsOff();

                blockEvents.Block();
                screenUpdateManager.Block();

                var connectionContainers = OfficeApplicationManager.OfficeApplication.GetConnectionContainerList();
                var connectContainersToRefresh = new List<IOfficeConnectionContainer>();
                EPMOfficeUndoManager.ClearUndoStack();
                foreach (var cc in connectionContainers)
                {
                    if (cc != null)
                    {
                        var reportManager = EPMExcelReportManagerRepository.GetReportManager(cc);

                        // Containers whose document is not a Worksheet bypass the EPM-sheet filter
                        // and the cache-function check. They are refreshed only if they hold a
                        // matching connected report.
                        var worksheet = cc.GetOfficeDocument() as Worksheet;
                        bool containsCacheFunction = false;

                        if (worksheet != null)
                        {
                            var sheet = new EPMExcelSheet(worksheet);
                            var sheetOptions = DocumentOptionsRepository.GetSheetOptions(sheet);
                           
                            //do not refresh not EPM sheets
                            if ((sheetOptions != null && sheetOptions.IsNotAnEPMSheet)  || EvdreDataCacheManager.IsDataCacheSheet(worksheet) || FormattingSheet.IsAFormattingSheet(sheet))
                            {
                                // Sheets flagged as non-EPM, data cache sheets and formatting
                                // sheets are skipped entirely: their reports are not updated and
                                // the sheet is not refreshed.
                                continue;
                            }


                            // A sheet that contains cache functions qualifies for refresh even if
                            // it has no matching connected report.
                            containsCacheFunction = sheet.ContainsCacheFunctions();
                        }

                        // Idents here are per container. UpdateReport returns other idents it
                        // refreshed along the way, so those reports are not updated twice. For
                        // example, if updating A also refreshes B and returns ["B"], B is skipped
                        // when the loop reaches it.
                        var refreshedReportIdents = new HashSet<string>();
                        
                        foreach (var connectedReport in reportManager.ConnectedReports)
                        {
                            if (!refreshedReportIdents.Contains(connectedReport.ReportIdent))
                            {
                                // A null list means every connected report is considered.
                                if (applications != null)
                                {
                                    if (!applications.Any(a => a.ApplicationName.Equals(connectedReport.ApplicationName)))
                                    {
                                        continue;
                                    }
                                }

                                // Any matching report marks the container for refresh, even when
                                // updateReport is false or the update below throws.
                                containsCacheFunction = true;

                                if (updateReport)
                                {
                                    try
                                    {
                                        List<string> refreshedReportIdentsNewOnes;
                                        reportManager.UpdateReport(connectedReport, false, out refreshedReportIdentsNewOnes);
                                        if (refreshedReportIdentsNewOnes != null)
                                        {
                                            refreshedReportIdents.AddRange(refreshedReportIdentsNewOnes);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // Errors are only logged, so the remaining reports on this
                                        // container are still processed.
                                        LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                                    }
                                }
                            }
                        }

                        if (containsCacheFunction)
                        {
                            connectContainersToRefresh.Add(cc);
                        }
                    }
                }

                // Set only for the refresh pass and cleared in the outer finally.
                FPMXlGlobals.IsOnRefreshAction = true;

                foreach (var ccRefresh in connectContainersToRefresh)
                {
                    // Declared outside the try so the finally relocks and reprotects only what was
                    // actually unlocked. An exception here still propagates out of the loop,
                    // skipping the remaining containers, but the outer finally restores global
                    // state.
                    EPMExcelLockHelper lockHelper = null;
                    SheetProtectionManager protectionHelper = null;
                    try
                    {
                        var sheet = ccRefresh.GetOfficeDocument() as Worksheet;

                        if (sheet != null)
                        {
                            lockHelper = new EPMExcelLockHelper(sheet);
                            lockHelper.Unlock();
                            protectionHelper = new SheetProtectionManager(sheet);
                            protectionHelper.UnprotectSheet();
                            sheet.Activate();
                            var epmSheet = ccRefresh as EPMExcelSheet;
                            if (epmSheet != null)
                            {
                                epmSheet.LoadWorksheetContext(false);
                            }
                        }

                        // Also runs for containers that are not worksheets, which are refreshed
                        // without any unlock or unprotect step.
                        ccRefresh.RefreshDocument(true);
                    }
                    finally
                    {
                        if (lockHelper != null)
                        {
                            lockHelper.Lock();
                        }

                        if (protectionHelper != null)
                        {
                            protectionHelper.ProtectSheet();
                        }
                    }
                }

                // The refresh pass leaves the last refreshed sheet active, so the sheet captured
                // at the start is reactivated and its context reloaded.
                if (applicationType == ApplicationType.Excel && activeSheet != null)
                {
                    activeSheet.Activate();
                    var s = new EPMExcelSheet(activeSheet);
                    s.LoadWorksheetContext(false);
                }

                var activeContainer = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();

                if (activeContainer != null)
                {
                    EPMExcelReportManagerRepository.ActiveReportChanged(activeContainer.GetOfficeDocument(), OfficeApplicationManager.ActiveReportID, forceRefreshFormulas: true);
                }
            }
            finally
            {
                // Undoes every subscription and restores the global flag, screen updating, events
                // and alerts, whether or not the refresh succeeded.
                LoadBox.Hide();
                EPMReportManager.LoadingUIShow -= new EventHandler<LoadBoxEventArgs>(LoadBox.Show);
                EPMReportManager.LoadingUIHide -= new EventHandler<LoadBoxEventArgs>(LoadBox.Hide);
                EvdreManager.LoadingUIShow -= new EventHandler<LoadBoxEventArgs>(LoadBox.Show);
                EvdreManager.LoadingUIHide -= new EventHandler<LoadBoxEventArgs>(LoadBox.Hide);
                MessageManager.MessageRequested -= MessageRequested;

                FPMXlGlobals.IsOnRefreshAction = false;

                screenUpdateManager.Unblock();
                blockEvents.Unblock();
                OfficeApplicationManager.OfficeApplication.SetDisplayAlert(initialDisplayAlerts);
            }
        }

        /// <summary>
        /// Passes the active container's document, or null when there is no active container,
        /// together with string.Empty.
        /// </summary>
        private static void FireVariablesChangedEvent()
        {
            IOfficeConnectionContainer activeContainer = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
            object document = null;
            if (activeContainer != null)
            {
                document = activeContainer.GetOfficeDocument();
            }

            EPMExcelReportManagerRepository.VariablesChanged(document, string.Empty);
        }

        /// <summary>
        /// Only Firefly connections are reloaded; applications on other connection types, or with
        /// no connection, are skipped.
        /// </summary>
        private static void ReloadMetadatasApplications(List<IOlapApplication> applications)
        {
            foreach (var application in applications)
            {
                var connection = ConnectionManager.GetConnection(application) as FireflyConnection;
                                
                if (connection != null)
                {
                    connection.LoadApplication(application.ApplicationName, true);
                }
            }
        }

        /// <summary>
        /// Copies merged values from the visible applications to all the others. Example:
        /// allApplications [A,B,C] and applications [A] give B and C to update. If A's variable V
        /// is merged with a different displayed value from B's V of the same type, B's values are
        /// copied and B is appended to applications. If A's V is not merged but B's is, only B's
        /// merged flag is cleared and B does not count as changed.
        /// </summary>
        private static void SetAndPropagateVariables(IEnumerable<IOlapApplication> allApplications, List<IOlapApplication> applications, bool isNewApplication)
        {
            // Except relies on the default equality of the application objects.
            var applicationsToUpdate = allApplications.Except(applications).ToList();
            var appsWithChangedVariables = new List<IOlapApplication>();
            if (!applicationsToUpdate.IsNullOrEmpty())
            {
                // Captured before a possible Clear below, so the visible applications' variables
                // are still available as sources.
                var visibleVariables = applications.SelectMany(a => a.VariableContainer.Variables).ToList();

                if (isNewApplication)
                {
                    // For a new application, applications then ends up holding only the
                    // applications that received copied values. This happens only when there are
                    // other applications to update.
                    applications.Clear();
                }

                if (!visibleVariables.IsNullOrEmpty())
                {
                    foreach (var app in applicationsToUpdate)
                    {
                        bool hasChanges = false;
                        foreach (var variable in app.VariableContainer.Variables)
                        {
                            // Matching uses both name and VariableType. If several visible
                            // applications share a variable, the first one found wins.
                            var variableValue = visibleVariables.FirstOrDefault(v => v.Name.Equals(variable.Name) && v.VariableType.Equals(variable.VariableType));
                            if (variableValue != null) //a visible app could not contain all the variables in the other applications
                            {
                                if (variableValue.IsMerged != variable.IsMerged || variableValue.DisplayedValue != variable.DisplayedValue)
                                {
                                    if (variableValue.IsMerged)
                                    {
                                        hasChanges = true;
                                        variable.CopyValues(variableValue);
                                    }
                                    else
                                    {
                                        // Syncing only the merged flag does not count as a change,
                                        // so such an application is neither applied nor appended.
                                        variable.IsMerged = variableValue.IsMerged;
                                    }
                                }
                            }
                        }

                        if (hasChanges)
                        {
                            appsWithChangedVariables.Add(app);
                            // Appended to the caller's list so the later snapshot, reload and
                            // refresh steps include it.
                            applications.Add(app);
                        }
                    }
                }
            }

            // Called even when nothing changed; ApplyApplicationsVariables returns early on an
            // empty list.
            ApplyApplicationsVariables(appsWithChangedVariables);
        }

        private static void ApplyApplicationsVariables(IEnumerable<IOlapApplication> applications)
        {
            // Reuses the list if it already is one, otherwise materializes it once so the sequence
            // is not enumerated twice.
            IList<IOlapApplication> applicationsList = applications as IList<IOlapApplication> ?? applications.ToList();

            if (applicationsList.IsNullOrEmpty()) return;

            foreach (var application in applicationsList)
            {
                FireflyConnection.VariableManager.ApplyVariable(application.VariableContainer, application.ApplicationName);
            }
        }

        /// <summary>
        /// For Firefly, the variables id is derived from the application name, and a matching
        /// container must hold at least one variable. For a local connection, a BAPI ODBO
        /// connection with a non-null container is enough, even if that container has no variables.
        /// Any other descriptor returns false.
        /// </summary>
        public static bool HasDefaultQueryVariables()
        {
            ConnectionDescriptor descriptor = OfficeApplicationManager.OfficeApplication.DefaultActiveContainerConnectionDescriptor;

            if (descriptor.IsFireFly())
            {
                var applicationName = descriptor.GetApplicationName();
                var queryId = FireflyConnectionHelper.GetVariablesIdFromFullyQualifiedQueryName(applicationName);
                var container = VariableContainerList.Instance.GetVariableContainerList().FirstOrDefault(vc => vc.Id.Equals(queryId));

                return container != null && container.Variables.Any();
            }

            if (descriptor.IsLocal())
            {
                var conn = ConnectionManager.TryGetConnection(descriptor) as BAPIODBOConnection;

                return conn != null && conn.VariableContainer != null;
            }

            return false;
        }

        public static bool HasQueriesVariables()
        {
            // && binds tighter than ||: true when a Firefly connection is connected and the list
            // has variables, or when any BAPI ODBO connection has a variable container.
            return ConnectionManager.HasConnectedFireFlyConnection() && VariableContainerList.Instance.HasVariables()
                || GetBapiApplicationsWithVariables().Any();
        }

        /// <summary>
        /// The filter is deferred LINQ, so it is evaluated each time the result is enumerated.
        /// </summary>
        private static IEnumerable<BAPIODBOConnection> GetBapiApplicationsWithVariables()
        {
            var bapiodboConnections = ConnectionManager.GetAllInitializedConnections()
                .Select(kvp => kvp.Value).OfType<BAPIODBOConnection>().Where(c => c.VariableContainer != null);
            return bapiodboConnections;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it. BAPI ODBO applications are added
        /// regardless of onlyWithVariable, because they are already filtered to connections with a
        /// variable container.
        /// </summary>
        public static void GetAllQueryConnectedApplications(List<IOlapApplication> applications, bool onlyWithVariable)
        {
            Dictionary<ConnectionDescriptor, IConnection> connections = ConnectionManager.GetAllInitializedConnections();
            connections.Values.ForEach(iconnection => AddFireFlyApplication(applications, iconnection, onlyWithVariable));

            applications.AddRange(GetBapiApplicationsWithVariables().Select(c => c.GetActiveApplication()));
        }

        private static void AddFireFlyApplication(List<IOlapApplication> applications, IConnection iconnection, bool onlyWithVariable)
        {
            if (iconnection.ConnectionDescriptor.IsFireFly())
            {
                var olapApplications = iconnection.GetApplicationList();

                if (!olapApplications.IsNullOrEmpty())
                {
                    // With onlyWithVariable false every Firefly application is added. With true,
                    // an application needs a non-null container with at least one variable.
                    applications.AddRange(olapApplications.Where(app => !onlyWithVariable
                        || (app.VariableContainer != null && !app.VariableContainer.Variables.IsNullOrEmpty())));
                }
            }
        }

        /// <summary>
        /// A Firefly default connection contributes its named application whether or not it has
        /// variables. A BAPI ODBO connection contributes its active application only when it has a
        /// variable container.
        /// </summary>
        private static void GetDefaultQueryApplication(List<IOlapApplication> applications)
        {
            var activeContainer = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
            if (activeContainer != null)
            {
                ConnectionDescriptor connectionDescriptor = activeContainer.GetDefaultConnectionDescriptor();
                IConnection connection = ConnectionManager.GetConnection(connectionDescriptor);

                var fireflyConnection = connection as FireflyConnection;
                if (fireflyConnection != null)
                {
                    string applicationName = connectionDescriptor.GetApplicationName();
                    applications.Add(fireflyConnection.GetApplication(applicationName));
                    return;
                }
                
                var odboConnection = connection as BAPIODBOConnection;
                if (odboConnection != null && odboConnection.VariableContainer != null)
                {
                    applications.Add(odboConnection.GetActiveApplication());
                }
            }
        }

        #region TransferData
        /// <summary>
        /// Delegates to SubmitSheet with fixed arguments; TransferWorkbookData does the same at
        /// workbook scope through SubmitWorkbook.
        /// </summary>
        public static void TransferWorksheetData()
        {
            SubmitSheet(null, false, true, true);
        }

        public static void TransferWorkbookData()
        {
            SubmitWorkbook(null, false, true, true);
        }
        #endregion TransferData

        /// <summary>
        /// Resets data on every planning-function connection, rescans and refreshes the workbook,
        /// then clears the pending-submit flag. Because the flag is cleared last, any exception
        /// leaves it unchanged; the exception is logged and shown to the user instead of
        /// propagating.
        /// </summary>
        public static void TransferRollback()
        {
            try
            {
                Dictionary<ConnectionDescriptor, IConnection> connections = ConnectionManager.GetAllInitializedConnections();

                foreach (KeyValuePair<ConnectionDescriptor, IConnection> kvp in connections)
                {
                    var planningFunctionConnection = kvp.Value as Connection.Interface.IPlanningFunctionConnection;
                    if (planningFunctionConnection != null)
                    {
                        planningFunctionConnection.ResetData();
                    }
                }

                RefreshBookWithScan();

                AddInStateManager.HasPlanningObjectModificationsToSubmit = false;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Stop, Common.Properties.Resources.IDSE_ERR_TITLE_GENERAL, ex);
            }
        }

        #endregion

        /// <summary>
        /// Does nothing when running embedded or when the task pane content is not a
        /// VerticalTaskPaneUserControl, so the callback only ever receives a non-null panel.
        /// </summary>
        public static void UpdateTaskPaneOnOfficeApplicationEvent(Action<VerticalTaskPaneUserControl> updateTaskPane)
        {
            if (!AddInConfiguration.RunningEmbedded)
            {
                var panel = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneContentControl as VerticalTaskPaneUserControl;
                if (panel != null)
                {
                    updateTaskPane(panel);
                }
            }
        }
    }
}
