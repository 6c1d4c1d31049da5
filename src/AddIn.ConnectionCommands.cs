/*
 * Holds the connection-level commands of the static add-in class: reloading a connection's
 * metadata, clearing the EVPRO cache, opening the member selector, reloading the drill-through
 * definitions, checking for and installing updates, building HTTP tracing headers and showing the
 * legacy workbook options dialog. The metadata reload is the main path. It resolves the default
 * connection of the active container, shows a loading box and clears default tuples and the cache.
 * It then disconnects the report manager repository, has the connection reload, and replays sheet
 * activation and selection events so the UI reads the new metadata. Several commands report
 * failures by log and dialog instead of letting them reach the caller.
 */
using System;
using System.Security.AccessControl;
using FPMXLClient.AddInState;
using FPMXLClient.Common;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.AutoUpdate;
using FPMXLClient.Common.AutoUpdate;
using FPMXLClient.DataManager.Data.Business;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.Common.Properties;
using Microsoft.Office.Interop.PowerPoint;
using FPMXLClient.ExternalServices.Actions;
using FPMXLClient.ExternalServices;
using FPMXLClient.BPCProxy.XLAddInSvr;
using FPMXLClient.FastFormatManagement;
using FPMXLClient.Forms;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Cache;
using FPMXLClient.OlapUtilities.MVVM;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.ReportManagement;
using FPMXLClient.ReportManagement.Mapping;
using FPMXLClient.ReportManagement.Mapping.PowerPoint;
using FPMXLClient.Context;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.XLServices.Command;
using FPMXLClient.XLServices.Common;
using FPMXlClientCli;
using Action = System.Action;
using FPMXLClient.UILayer.UI;
using FPMXLClient.UILayer.UI.Forms;
using FPMXLClient.UILayer.UI.Forms.Active;

namespace FPMXLClient
{
    internal static partial class AddIn
    {

        #region utils
        /// <summary>
        /// Reloads with the task panes hidden during the reload, exactly as the overload called
        /// with true.
        /// </summary>
        public static void RefreshMetadatas()
        {
            RefreshMetadatas(true);
        }

        public static void RefreshMetadatas(bool hidePaneWhenRefresh)
        {
            using (PerformanceTrace toto = PerformanceTrace.StartMethodTrace("RefreshMetadatas"))
            {
                // Without an active connection nothing is reloaded and no loading box appears.
                if (!ConnectionManager.HasActiveConnection())
                {
                    return;
                }

                // The connection to reload is the default one of the active document container;
                // when there is none, the reload is only logged and skipped.
                ConnectionDescriptor currConnectionDescriptor = OfficeApplicationManager.OfficeApplication.GetDefaultConnectionDescriptorForActiveContainer();
                if (currConnectionDescriptor != null)
                {
                    IConnection currConnection = ConnectionManager.GetConnection(currConnectionDescriptor);
                    RefreshMetadatas(hidePaneWhenRefresh, currConnection);
                }
                else
                {
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "Default Connection is not accessible for Refresh Metadatas.");
                }
            }
        }

        /// <summary>
        /// Execute the refresh Metadatas process
        ///  - Unexpanded the application tree
        ///  - Clean the cache
        ///  - Reload the metadatas
        ///  - Reannalyze every sheets
        ///  - Refresh the current view
        /// </summary>
        public static void RefreshMetadatas(bool hidePaneWhenRefresh, IConnection currConnection)
        {
            try
            {
                // The descriptor is cast to the concrete type, so any exception here happens
                // before the loading box is shown, though the finally block still runs.
                ConnectionDescriptor currConnectionDescriptor = (ConnectionDescriptor)currConnection.ConnectionDescriptor;
                // The name falls back from the application property to the server property when no
                // application is set; this front-end name is also the key used to clear the cache
                // below.
                string frontEndName = currConnectionDescriptor.GetProperty(ConnectionProperty.Application)
                                   ?? currConnectionDescriptor.GetProperty(ConnectionProperty.Server);

                string current_connection_name = frontEndName;
                // For this connection kind the loading message shows the application's query alias
                // instead, while the cache is still cleared under the front-end name.
                if (currConnectionDescriptor.IsFireFly())
                {
                    current_connection_name = VariableContainerList.Instance.GetQueryAlias(currConnectionDescriptor.GetApplicationName());
                }

                LoadBox.Show(string.Format(Resources.RefreshMetaDatasTextBox, current_connection_name));

                // Default tuples are cleared before the reload so none built on the old metadata
                // are reused.
                DefaultTupleList.Clear();

                ClearEVPROCache(currConnectionDescriptor, frontEndName);

                // The report manager repository drops this descriptor before the connection
                // reloads its metadata.
                EPMExcelReportManagerRepository.Disconnect(currConnectionDescriptor);

                if (hidePaneWhenRefresh)
                {
                    // no taskpane management impact 
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(false);
                }

                // Any exception from the reload goes to the caller, after the finally block has
                // hidden the loading box.
                currConnection.RefreshMetaDatas();

                // If no connection is initialized after the reload, the panes stay hidden and no
                // activation or view update is replayed.
                if (ConnectionManager.GetAllInitializedConnections().Count > 0) // check added because of conflict with browse process in Preferences form
                {
                    if (hidePaneWhenRefresh)
                    {
                        OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(true);
                    }

                    // check if the Excel application is null before activating the active sheet
                    if (OfficeApplicationManager.GetExcelApplication() != null)
                        ExcelEvents.xlAppEvents_SheetActivate(OfficeApplicationManager.GetExcelApplication().ActiveSheet);

                    // makes the Open Excel Dimension Filter button refresh properly after a switch of DB
                    CheckAndUpdateCurrentView();
                }
            }
            finally
            {
                // Runs on success and on failure: the loading box is hidden and a selection change
                // on the active cell is replayed so that selection-driven UI picks up the new
                // state.
                LoadBox.Hide();
                if (OfficeApplicationManager.GetExcelApplication() != null)
                    ExcelEvents.xlAppEvents_SheetSelectionChange(OfficeApplicationManager.GetCurrentDocument(),
                                                                        OfficeApplicationManager.GetExcelApplication().ActiveCell);
            }
        }

        /// <summary>
        /// Clears the EVPRO cache under the given connection name and, when the descriptor maps to
        /// a persisted user connection, under that connection's name as well; without a managed
        /// facade it does nothing.
        /// </summary>
        private static void ClearEVPROCache(ConnectionDescriptor currConnectionDescriptor, string connectionName)
        {
            // Clean EVPRO Cache relative to all excel worksheets
            var currConnection = UserConnectionManager.Instance.TryGetPersistedUserConnection(currConnectionDescriptor);
            using (PerformanceTrace traceGUWRD = PerformanceTrace.StartMethodTrace(LevelLog.DebugPlus, "ClearEVPROXllCache"))
            {
                IManagedFacade managedFacade = ManagedFacadeAccescor.ManagedFacade;
                if (managedFacade != null)
                {
                    managedFacade.ClearEVPROCacheForSpecificConnection(connectionName);
                    if (currConnection != null)
                        managedFacade.ClearEVPROCacheForSpecificConnection(currConnection.Name);
                }
            }
        }

        /// <summary>
        /// Clears the whole EVPRO cache, for every connection, when the managed facade is
        /// available.
        /// </summary>
        private static void ClearEVPROCache()
        {
            // Clean EVPRO Cache relative to all excel worksheets
            using (PerformanceTrace traceGUWRD = PerformanceTrace.StartMethodTrace(LevelLog.DebugPlus, "ClearEVPROXllCache"))
            {
                IManagedFacade managedFacade = ManagedFacadeAccescor.ManagedFacade;
                if (managedFacade != null)
                {
                    managedFacade.ClearEVPROCache();
                }
            }
        }

        /// <summary>
        /// Forwards to the vertical task pane's member selector and returns false when that pane is
        /// not of the expected control type or when anything throws.
        /// </summary>
        public static bool ShowMemberSelector(bool rowAxis, int dimensionIndex)
        {
            try
            {
                VerticalTaskPaneUserControl verticalTaskPaneUserControl = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneContentControl as VerticalTaskPaneUserControl;
                return verticalTaskPaneUserControl != null && verticalTaskPaneUserControl.ShowMemberSelector(rowAxis, dimensionIndex);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Execute the reload drillthroughs xml file action
        /// </summary>
        public static void DrillThroughReloadFile()
        {
            DrillThroughFileManager.ReadDrillThroughFileFromXsd();
        }

        /// <summary>
        /// Uses the data manager connection when fromDataManager is true and the active connection
        /// otherwise; returns at once when no connection is active.
        /// </summary>
        public static void CheckForUpdate(bool fromDataManager)
        {
            if (!ConnectionManager.HasActiveConnection())
                return;

            IConnection connection;
            if (fromDataManager)
                connection = ConnectionManager.DataManagerConnection;
            else
                connection = ConnectionManager.GetActiveConnection();

            IAutoUpdateController controller = null;
            try
            {
                // The factory picks a controller by connection class; a null controller means the
                // class has no update support, and the method returns without a message.
                controller = AutoUpdateControllerFactory.CreateAutoUpdateController(connection.GetConnectionDescriptor().ConnClass);
                if (controller == null)
                    return;

                controller.CheckNewUpdate(connection, true);
            }
            catch (Exception ex)
            {
                // A failed check is logged and shown, and the method ends without trying an
                // install.
                LogTraceHelper.Error(LoggingCategory.AutoUpdate, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.AutoUpdate_WarningTitle, ex);

                return;
            }

            // An install is attempted only when the state left by the check is anything other than
            // NoUpdateAvailable; install errors are logged and shown as well.
            if (controller.State != AutoUpdateState.NoUpdateAvailable)
            {
                try
                {
                    controller.InstallUpdate();
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AutoUpdate, ex);
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.AutoUpdate_WarningTitle, ex);
                }
            }
        }

        /// <summary>
        /// Get the URL Headers
        /// </summary>
        /// <returns>Http headers in text with the string format : 'Header: Value\r\n'</returns>
        private static string GetURLHeaders()
        {
            string correlationId;
            string passport;

            SAPPassportHelper sapPassportHelper = new SAPPassportHelper();
            sapPassportHelper.GetPassport(out correlationId, out passport);

            string headers = null;
            // Headers are built only when both the correlation id and the passport are non-empty;
            // otherwise null is returned, which callers appending with += treat as empty text.
            if (!(string.IsNullOrEmpty(correlationId) || string.IsNullOrEmpty(passport)))
            {
                // Each header ends with CRLF, giving 'correlation: id\r\npassport: value\r\n', so
                // the result can be appended after other header lines.
                headers = SAPPassportHelper.CORRELATION_HEADER + ": " + correlationId + "\r\n";
                headers += SAPPassportHelper.PASSPORT_HEADER + ": " + passport + "\r\n";
            }

            return headers;
        }

        // R12
        public static void ShowLegacyWorkbookOptions()
        {
            try
            {
                Microsoft.Office.Interop.Excel._Workbook activeWorkBook = OfficeApplicationManager.GetExcelActiveWorkbook();
                // The dialog is told whether the user holds the convert-model-mode capability.
                bool hasServerCapability = AddInBpcSecurityManager.HasCapability(BpcTasks.ConvertModelMode);

                using (LegacyWorkbookOptionForm form = new LegacyWorkbookOptionForm(activeWorkBook, hasServerCapability))
                {
                    if (UIHelper.ShowDialog(form) == DialogResult.OK)
                    {
                        // Only when the dialog closes with OK is the workbook's inputable state
                        // recomputed.
                        AddInStateManager.UpdateInputable(activeWorkBook);
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                // Any failure while opening the dialog is logged and shown instead of being passed
                // on.
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Error, ex);
            }
        }
        #endregion
    }
}
