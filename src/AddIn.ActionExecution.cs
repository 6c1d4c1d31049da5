/*
 * Provides the add-in's entry points for hot-link cells, publishing, the flash movie dialog,
 * report definition XML, and running report-opening and action-link requests that arrive with SSO
 * information. Ribbon-style entry points catch every exception, log it under AnalyzerOne and show
 * an error dialog instead of letting it reach the caller. ExecuteOpenReportAction and
 * ExecuteActions follow one sequence: save and disable Excel display alerts, build a connection
 * descriptor from the SSO XML, clone it and retarget it to an appset and application, block screen
 * updates while the main work runs through Invoke on a UI element, make sure a document exists,
 * then show the task panes. Both return an empty string on success and an XML-serialized wrapped
 * exception on failure, and they restore display alerts in every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FPMXLClient.Actions.Data;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.Actions.Data.Proxy;
using FPMXLClient.BOEIntegration;
using FPMXLClient.BPCProxy;
using FPMXLClient.BPCProxy.Common;
using FPMXLClient.BPCProxy.Report;
using FPMXLClient.BPCProxy.Session;
using FPMXLClient.CLI.Command;
using FPMXLClient.Common;
using FPMXLClient.Common.Interfaces;
using FPMXLClient.Connection;
using FPMXLClient.Context;
using FPMXLClient.DataManager;
using FPMXLClient.Defaults;
using FPMXLClient.EvdreCommon.DataLoading.Old;
using FPMXLClient.EvdreManagement;
using FPMXLClient.EvdreManagement.Common;
using FPMXLClient.EvdreManagement.Common.Events;
using FPMXLClient.EvdreManagement.Common.LibraryEntityProviders;
using FPMXLClient.EvdreManagement.StrategicDevelopment;
using FPMXLClient.FileExplorer.Models;
using FPMXLClient.Forms;
using FPMXLClient.Forms.Adapters;
using FPMXLClient.Forms.BPF;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Forms.HelpController;
using FPMXLClient.Logging;
using FPMXLClient.Migration.Services;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Members;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.ReportManagement.Helpers;
using FPMXLClient.ReportManagement.Properties;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.BOEIntegration.Properties;
using FPMXLClient.Common.Properties;
using FPMXLClient.ReportManagement.Common;
using Workbook = Microsoft.Office.Interop.Excel.Workbook;
using XLServices = FPMXLClient.XLServices;
using FPMXLClient.RibbonUtilies;
using EPMXlClient.Cli;
using System.Web;
using CurrentViewUtilities = FPMXLClient.OlapUtilities.CurrentViewUtilities;


namespace FPMXLClient
{
    internal static partial class AddIn
    {
        #region Hot Link actions

        /// <summary>
        /// Refresh hot link in task pane.
        /// </summary>
        public static void RefreshHotlinkInTaskPane()
        {
            // get the current active worksheet.       
            Microsoft.Office.Interop.Excel.Worksheet worksheet = OfficeApplicationManager.GetExcelApplication().ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;

            // invoke the interaction point with the active cell.
            EPMExcelReportManagerRepository.ActiveReportCellChanged(worksheet.Application.ActiveCell);
        }

        /// <summary>
        /// Deletes the existing link anchored to data cell. 
        /// If the anchored cell had a link then it is deleted.
        /// </summary>
        public static void DelDataCellLink()
        {
            // A new ShapesManager removes only the Data hot shape, and then the task pane is
            // refreshed from the active cell. If the active sheet is not a Worksheet, the cast in
            // RefreshHotlinkInTaskPane gives null and the refresh throws; this catch handles that
            // case like any other failure.
            try
            {
                ShapesManager shapeManager = new ShapesManager();
                // The three delete methods are identical except for the HotShapeType value passed
                // here, so a change to one usually belongs in all three.
                shapeManager.RemoveHotShape(HotShapeType.Data);
                // The refresh comes after the removal so that the pane re-reads the active cell
                // when its link is already gone.
                RefreshHotlinkInTaskPane();
            }
            catch (Exception exception)
            {
                // The error is logged before the modal dialog is shown, so the trace has the
                // exception even if the user never closes the dialog.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.IDS_ADDIN_EVHOT_ERROR, exception);
            }
        }

        /// <summary>
        /// Deletes the existing link anchored to member cell. 
        /// If the anchored cell had a member link then it is deleted.
        /// </summary>
        public static void DelMemberCellLink()
        {
            // Same sequence as DelDataCellLink, but it removes only the Member hot shape.
            try
            {
                ShapesManager shapeManager = new ShapesManager();
                shapeManager.RemoveHotShape(HotShapeType.Member);
                RefreshHotlinkInTaskPane();
            }
            catch (Exception exception)
            {
                // Failures use the same resource string as the other hot-link actions, so the
                // message does not say which kind of link failed.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.IDS_ADDIN_EVHOT_ERROR, exception);
            }
        }

        /// <summary>
        /// Deletes the existing link anchored to report cell. 
        /// If the anchored cell had a report link then it is deleted.
        /// </summary>
        public static void DelReportCellLink()
        {
            // Same sequence again, limited to the Report hot shape.
            try
            {
                ShapesManager shapeManager = new ShapesManager();
                shapeManager.RemoveHotShape(HotShapeType.Report);
                RefreshHotlinkInTaskPane();
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.IDS_ADDIN_EVHOT_ERROR, exception);
            }
        }

        /// <summary>
        /// Follows the hot link at the current selection through ShapesManager's static ribbon
        /// entry point, and reports failures with the same hot-link error string as the delete
        /// actions.
        /// </summary>
        public static void FollowLink()
        {
            try
            {
                // follow the link execution.
                ShapesManager.HotLinkActionFromRibbon();
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.IDS_ADDIN_EVHOT_ERROR, exception);
            }
        }

        /// <summary>
        /// Display all HotLink symbols on the active sheet.
        /// Display all HotLink symbols from the DB and replace EXISTING hotLinks symbols (with local one).
        /// </summary>
        /// <param name="IsPressed">defines if we display or hide HotLink symbols on active sheet.</param>
        public static void DisplayLinkSymbol(bool IsPressed)
        {
            // Nothing is redrawn here; the method only stores the preference, so any change on the
            // sheet depends on code that reads HideLinks.
            try
            {
                // The pressed state goes straight into HideLinks: true hides the link symbols and
                // false shows them.
                UserPreferenceHelperBase.HideLinks = IsPressed;
            }
            catch (Exception exception)
            {

                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.IDS_ADDIN_EVHOT_ERROR, exception);
            }
        }

        /// <summary>
        /// Define the source from where the hotLink are collected and are rendered on the active sheet.
        /// </summary>
        public static void ChangeEvHotSource(bool IsLocal)
        {
            // As in DisplayLinkSymbol, only the user preference changes here; true selects the
            // local source for hot links.
            try
            {
                UserPreferenceHelperBase.LinkIsLocal = IsLocal;


            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.IDS_ADDIN_EVHOT_ERROR, exception);
            }
        }

        #endregion

        #region Publish

        /// <summary>
        /// Runs three checks in order: the reference is valid, the user has the publish right, and
        /// an office file is active. The first check that fails shows its own warning and nothing
        /// is published; the publish dialog opens only when all three pass.
        /// </summary>
        public static void PublishOfficeDocument()
        {
            try
            {
                // The wait cursor is set before the checks, and the finally block resets it on
                // every path, including warnings and exceptions.
                Cursor.Current = Cursors.WaitCursor;

                // Check reference validity                                 
                bool isvalid = BOEData.ReferenceIsValid;

                // Display connection missing message if needed.
                if (isvalid)
                {
                    if (BOEData.HasPublisReportRight)
                    {
                        // A document has to be opened !!
                        if (OfficeApplicationManager.OfficeApplication.ActiveOfficeFile != null)
                        {
                            // The dialog is disposed when it closes because of the using block;
                            // publishing itself happens inside BOEPublishDialog.
                            using (BOEPublishDialog form = new BOEPublishDialog())
                            {
                                UIHelper.ShowDialog(form);
                            }
                        }
                        else
                        {
                            MessageBoxControler.Show(BOEIntegration.Properties.Resources.NoActiveDocumentToPublish, Common.Properties.Resources.IDSE_ERR_TITLE_WARNING,
                             MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        MessageBoxControler.Show(BOEIntegration.Properties.Resources.PublicationDenied, Common.Properties.Resources.IDSE_ERR_TITLE_WARNING,
                             MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    MessageBoxControler.Show(BOEIntegration.Properties.Resources.InvalidBOEReference, Common.Properties.Resources.IDSE_ERR_TITLE_WARNING,
                         MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, BOEIntegration.Properties.Resources.PublicationFailed, e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Publish in SmartView Content Library
        /// </summary>
        public static void PublishInContentLibrary()
        {
            try
            {
                // Two separate checks are needed: a connected BPC10 connection can exist while the
                // active connection is of another type, and that case gets its own warning.
                if (ConnectionManager.HasConnectedBPC10Connection())
                {
                    // get the active "connected" bpc10 connection 
                    IConnection connection = ConnectionManager.GetActiveConnection();
                    if (connection is BPC10Connection)
                    {
                        BPC10Connection bpc10connection = connection as BPC10Connection;

                        // Builds a single POST_DOCUMENT action link for the connection's appset,
                        // wraps it in a one-element set, and passes it to DoBPFAction together
                        // with the connection's descriptor.
                        ActionLink actionLink = ActionLinkFactory.BuildActionLink("POST_DOCUMENT", true, null, bpc10connection.GetAppSetName(), null);
                        ActionLinkSet actionSet = ActionLinkSetFactory.BuildActionLinkSet(new ActionLink[] { actionLink });

                        bpc10connection.DoBPFAction(actionSet, bpc10connection.GetConnectionDescriptor());
                    }
                    else
                    {
                        // Shown when the active connection is not a BPC10Connection, even though a
                        // connected one exists elsewhere.
                        MessageBoxControler.Show(Common.Properties.Resources.ActiveConnectionNotBpc, Common.Properties.Resources.IDSE_ERR_TITLE_WARNING,
                             MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    MessageBoxControler.Show(Common.Properties.Resources.NotConnectedToBPC, Common.Properties.Resources.IDSE_ERR_TITLE_WARNING,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.IDSE_ERR_TITLE_GENERAL, exception);
            }
        }

        #endregion

        #region ManageFlashMovies

        /// <summary>
        /// Opens the flash movie manager for the active connection container; both the dialog and
        /// the error handling stay inside the wait-cursor scope.
        /// </summary>
        public static void ManageFlashMovies()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                FPMXLClient.Office.IOfficeApplication di_Application = FPMXLClient.Office.OfficeApplicationManager.OfficeApplication;
                FPMXLClient.Office.IOfficeConnectionContainer itf_curContainer = di_Application.TryGetActiveContainer();
                // With no active container the method returns without a message; the finally block
                // still restores the cursor.
                if (itf_curContainer == null)
                {
                    return;
                }

                // The dialog receives the container it manages and is disposed after its modal
                // run.
                using (FPMXLClient.UILayer.Forms.FlashMovieManagerDialog frmManager = new FPMXLClient.UILayer.Forms.FlashMovieManagerDialog(itf_curContainer))
                {
                    FPMXLClient.UILayer.Classes.UIHelper.ShowDialog(frmManager);
                }
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(FPMXLClient.Logging.LoggingCategory.AnalyzerOne, ex);
                FPMXLClient.UILayer.ErrorMessageHelper.ShowErrorDialog(FPMXLClient.Common.SeverityIcon.Error, FPMXLClient.Common.Properties.Resources.IDSE_ERR_TITLE_GENERAL, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion

        #region report definition

        /// <summary>
        /// Create and returns the report definition xml for a report without intialized members or specified members.
        /// </summary>
        /// <param name="reportName"></param>
        /// <returns></returns>
        public static string CreateReportDefinition(string reportName)
        {
            // Loads the named report from the active container's report manager, then gets the
            // worksheet from Excel's Caller. This only works when Caller is a Range, as when
            // called from a cell formula; otherwise the cast gives null, reading Worksheet throws,
            // and the method returns an empty string.
            try
            {
                ReportManagement.IDynamicReport report = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.OfficeApplication.GetActiveContainer()).LoadReportFromName(reportName);
                // fetch the active OfficeApplication 
                object callerInfo = OfficeApplicationManager.GetExcelApplication().get_Caller(System.Type.Missing);

                // at this point we can assume it will be a Range
                Microsoft.Office.Interop.Excel.Range callerRange = callerInfo as Microsoft.Office.Interop.Excel.Range;

                // find the worksheet and initialize the next run based on
                // the serialized worksheet xml data and the datareader
                Microsoft.Office.Interop.Excel._Worksheet activeWorksheet = callerRange.Worksheet;

                List<CustomMember> members = null;
                // The connection is found from the report's own descriptor, not the active one,
                // and the MDX dimension selection it builds becomes the last argument of the
                // definition.
                string dimensionsSelection = ConnectionManager.GetConnection(report.ConnectionDescriptor).CreateMDXQuery(report, null, out members);
                // Appset and cube names come from the report's connection descriptor, so the XML
                // describes the report's source even when another connection is active.
                return report.GetXMLDefinition(activeWorksheet, report.ConnectionDescriptor.GetProperty(ConnectionProperty.AppSetName), report.ConnectionDescriptor.GetProperty(ConnectionProperty.CubeName), dimensionsSelection);
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
            }
            // Any failure gives an empty string with only a log entry and no dialog, so callers
            // must treat an empty result as failure.
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// Gives related action elements that have no context the Context and Appset of their
        /// parent link, and changes the set in place before returning it. For example, a parent
        /// with context C1 and appset A and two related elements, one with null context and one
        /// with C2: the first gets C1 and A, and the second keeps C2 and its own appset.
        /// </summary>
        public static ActionLinkSet updateRelActionContext(ActionLinkSet actionLinkSet)
        {
            try
            {
                foreach (ActionLink actionLink in actionLinkSet.ActionLink)
                {
                    // Links with no related links are skipped, so only the nested elements are
                    // ever changed.
                    if (actionLink.RelatedActionLinksCount > 0)
                    {
                        foreach (ActionableElement relatedActionLink in actionLink.RelActionLink)
                        {
                            // An element that already has a context keeps both its context and its
                            // appset, because Appset is copied only together with a missing
                            // context.
                            if (relatedActionLink.Context == null)
                            {
                                relatedActionLink.Context = actionLink.Context;
                                relatedActionLink.AppSet = actionLink.Appset;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return actionLinkSet;
        }

        /// <summary>
        /// ExecuteOpenReportAction
        /// </summary>
        /// <param name="interfaceName"></param>
        /// <param name="locale"></param>
        /// <param name="reportName"></param>
        /// <param name="teamId"></param>
        /// <param name="subFolder"></param>
        /// <param name="module"></param>
        /// <param name="subModule"></param>
        /// <param name="members"></param>
        /// <param name="ssoInfoXml"></param>
        /// <param name="appset"></param>
        /// <param name="application"></param>
        /// <returns></returns>
        public static string ExecuteOpenReportAction(string interfaceName, string locale, string reportName, string teamId, string subFolder, string module, string subModule, string members, string ssoInfoXml, string appset, string application)
        {
            // Alerts are read before anything else so the finally block can restore the user's
            // setting after alerts are turned off below.
            object originalDisplayAlert = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();

            using (PerformanceTrace mPerf = PerformanceTrace.StartMethodTrace("ExecuteOpenReportAction"))
            {
                try
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
                    // The descriptor and credentials come from the SSO XML; a null descriptor
                    // makes the Clone call below throw, and the general catch reports it.
                    ConnectionDescriptor selectedConnectionDescriptor;
                    BPCCredentials bpcCredentials;

                    // Build connection descriptor and credentials
                    selectedConnectionDescriptor = SessionServiceHelper.TryBuildConnectionDescriptorFromSSO(ssoInfoXml, out bpcCredentials);

                    // Check if appset and application are passed in the request XML
                    if (!string.IsNullOrEmpty(appset) && !string.IsNullOrEmpty(application))
                    {
                        // Appset and application are set on the clone, and the clone is used to
                        // look up the user connection. Missing appset or application skips
                        // everything and returns null, which differs from the empty string
                        // returned on success.
                        ConnectionDescriptor editConnectionDescriptor = selectedConnectionDescriptor.Clone() as ConnectionDescriptor;

                        editConnectionDescriptor.SetProperty(ConnectionProperty.AppSetName, appset);
                        editConnectionDescriptor.SetApplicationName(application);

                        bool isPersistedUserConnection;

                        // Finds the user connection that matches the retargeted descriptor; the
                        // logon below uses it.
                        IUserConnection uc = UserConnectionManager.Instance.TryGetPersistedUserConnection(editConnectionDescriptor, out isPersistedUserConnection);

                        // Screen updating stays blocked only while the action runs; the finally
                        // block unblocks it even if logon or opening throws.
                        BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());
                        blockScreenUpdate.Block();
                        try
                        {
                            // Logon, setting the context and opening the document all happen
                            // inside this delegate, so they run through the Invoke chosen below.
                            System.Action action = new System.Action(delegate()
                            {
                                LogonController logonController = new LogonController();

                                // If the SSO logon fails, the delegate returns before setting
                                // context or opening the report, but the outer method still fills
                                // the office files and shows the task panes.
                                if (logonController.BPCInteractiveLogonWithSSO(uc, bpcCredentials))
                                {
                                    ConnectionManager.SetActiveConnectionDescriptor(uc.ConnectionDescriptor);
                                    ConnectionManager.SetActiveApplicationName(application);
                                    // For a BPC descriptor that is not Nova, the data manager and
                                    // file management descriptors follow the newly active
                                    // connection.
                                    if (ConnectionManager.ActiveConnectionDescriptor != null && ConnectionManager.ActiveConnectionDescriptor.IsBpc() && !ConnectionManager.ActiveConnectionDescriptor.IsNova())
                                    {
                                        ConnectionManager.DataManagerConnectionDescriptor = ConnectionManager.ActiveConnectionDescriptor;
                                        ConnectionManager.FilesManagementConnectedServerDescriptor = ConnectionManager.ActiveConnectionDescriptor;
                                    }
                                    // The books descriptor follows for a non-Nova BPC descriptor
                                    // or for any non-REST descriptor; for example, a non-BPC,
                                    // non-REST descriptor updates books but not the data manager
                                    // or file management descriptors.
                                    if (ConnectionManager.ActiveConnectionDescriptor != null &&
                                        ((ConnectionManager.ActiveConnectionDescriptor.IsBpc() && !ConnectionManager.ActiveConnectionDescriptor.IsNova())
                                        || !ConnectionManager.ActiveConnectionDescriptor.IsRest()))
                                    {
                                        ConnectionManager.BooksConnectionDescriptor = ConnectionManager.ActiveConnectionDescriptor;
                                    }
                                }
                                else
                                {
                                    return;
                                }

                                //Set the member context
                                IConnection iConnection = ConnectionManager.GetConnection(uc.ConnectionDescriptor);
                                // The application object comes from the connection that was just
                                // logged on, so the member context is applied to the requested
                                // application.
                                OlapApplication olapApplication = iConnection.GetApplication(application);

                                // Members are applied before the document opens, so the report
                                // opens with that current view.
                                SetContext(members, olapApplication);

                                //Open the document
                                var exist = false;
                                // Opens the report by name, team, subfolder and submodule; exist
                                // is passed by reference for OpenSpecificDocument to set.
                                OpenSpecificDocument(reportName, teamId, subFolder, subModule, ref exist);
                            });

                            // Under Office2003 the action is invoked through the BPF action panel
                            // dialog instance; otherwise through the static current view.
                            if (FPMXlGlobals.Office2003)
                            {
                                BPFActionPanelDialog.Instance.Invoke(action);
                            }
                            else
                            {
                                CurrentViewContainer.StaticCurrentView.Invoke(action);
                            }
                        }
                        finally
                        {
                            blockScreenUpdate.Unblock();
                        }

                        // The office file list is rebuilt after the action so the check below sees
                        // what the open actually produced.
                        OfficeApplicationManager.OfficeApplication.FillOfficeFiles();

                        var officeFiles = OfficeApplicationManager.OfficeApplication.OfficeFiles;

                        if (officeFiles == null || officeFiles.Count == 0)
                        {
                            // When no office file is open, a new document is created and the
                            // active connection change is forced.
                            OfficeApplicationManager.OfficeApplication.CreateOfficeDocument();
                            ConnectionManager.ForceActiveConnectionChanged();
                        }

                        //force document action pane to be displayed
                        OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ByForceUserOption = true;
                        // ByForceUserOption is true only around this call and reset right after,
                        // so the forced display of both panes does not remain as the user option.
                        OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(true);
                        OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ByForceUserOption = false;
                    }
                    else
                    {
                        return null;
                    }
                }
                catch (System.Runtime.InteropServices.COMException comEx)
                {
                    // One specific COM error code is not shown to the user; every COM error is
                    // still logged and returned to the caller as serialized XML.
                    if (comEx.ErrorCode != (-2146777998))
                    {
                        ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.Error, comEx);
                    }
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, comEx);
                    return SerializeHelper.GetXmlFromObject(CustomApplicationMessages.WrapException(comEx));
                }
                catch (Exception ex)
                {
                    // Non-COM errors are always both shown and returned as wrapped-exception XML.
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.Error, ex);
                    return SerializeHelper.GetXmlFromObject(CustomApplicationMessages.WrapException(ex));
                }
                finally
                {
                    // Runs on every exit, including the early null return and error returns, so
                    // the user's alert setting is never left off.
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(originalDisplayAlert);
                }
            }
            // Reached only after the appset branch completes, so an empty string means success.
            return string.Empty;
        }

        /// <summary>
        /// Parses members as Dimension=Code pairs joined by ampersands and sets each matching
        /// member as the leaf-level current view member of its dimension. For
        /// Entity=00PC000003&amp;Version=Actual, two pairs are processed, one for Entity and one
        /// for Version. Null or empty input does nothing.
        /// </summary>
        private static void SetContext(string members, OlapApplication olapplication)
        {
            Member member = null;
            Dimension dimension = null;
            if (string.IsNullOrEmpty(members))
                return;

            // Example Members: Entity=00PC000003&Version=Actual
            string[] members2 = members.Split('&');
            foreach (string member2 in members2)
            {
                string[] defaultMember = member2.Split('=');

                // Pairs that do not split into exactly two parts, such as Entity or a=b=c, leave
                // member null and are skipped.
                if (defaultMember != null && defaultMember.Length == 2)
                {
                    dimension = olapplication.GetDimensionFromName(defaultMember[0]);
                    member = dimension.GetMemberFromCode(defaultMember[1], olapplication);
                }
                // A code not found in the dimension also leaves member null, so that pair changes
                // nothing.
                if (member != null)
                {
                    dimension.SetCurrentViewMemberId(CurrentViewUtilities.CurrentViewLevel.Leaf, member.ID, olapplication);
                    // Both variables are reset after each applied pair so that a later pair that
                    // fails to parse cannot reuse the previous dimension and member.
                    member = null;
                    dimension = null;
                }
            }
        }

        /// <summary>
        /// ExecuteActions
        /// </summary>
        /// <param name="actionLinkSetXml"></param>
        /// <param name="locale"></param>
        /// <param name="ssoInfoXml"></param>
        /// <returns></returns>
        public static string ExecuteActions(string actionLinkSetXml, string locale, string ssoInfoXml)
        {
            // Same structure as ExecuteOpenReportAction, but the work comes from an XML action
            // link set rather than from report parameters.
            Object originalDisplayAlert = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();

            using (PerformanceTrace mPerf = PerformanceTrace.StartMethodTrace("ExecutionActions"))
            {
                try
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
                    // The raw request XML is traced at verbose level under the BPF category before
                    // parsing, so a request that fails to parse is still recorded.
                    Tracer.Verbose(LoggingCategory.BPF, actionLinkSetXml);

                    ActionLinkSet actionLinkSet = ActionLinkSet.FromXml(actionLinkSetXml);

                    BPCCredentials bpcCredentials;
                    ConnectionDescriptor selectedConnectionDescriptor = SessionServiceHelper.TryBuildConnectionDescriptorFromSSO(ssoInfoXml, out bpcCredentials);

                    // If the XML gives no set or the SSO gives no descriptor, nothing runs and the
                    // method returns an empty string after restoring alerts.
                    if (actionLinkSet != null && selectedConnectionDescriptor != null)
                    {
                        // Related links receive their parent's context before they become model
                        // links, so their executors see a context.
                        actionLinkSet = updateRelActionContext(actionLinkSet);

                        // The manager keeps the descriptor, credentials and original XML; the
                        // executor factory created next is bound to it.
                        ActionsManager actionsManager = new ActionsManager(selectedConnectionDescriptor, bpcCredentials, actionLinkSetXml);

                        IActionLink[] actions = actionLinkSet.ToModelActionLinks(new OfficeActionLinkExecutorFactory(actionsManager));

                        var delegatedActionsLinks = actions.Where(a => a.ActionLinkType == Actions.Data.Model.ActionLinkType.DELEGATED_ACTION);

                        // The manager receives every delegated link, the first launched link and
                        // the first TARGET link; the last two are null when no link matches.
                        actionsManager.Initialize(delegatedActionsLinks.ToArray(),
                            actions.FirstOrDefault(t => t.IsLaunched),
                            actions.FirstOrDefault(a => a.ActionLinkType == Actions.Data.Model.ActionLinkType.TARGET));


                        // The list of BPF user connections is replaced on every call, so
                        // connections from an earlier request do not carry over.
                        UserConnectionManager.Instance.BpfUserConnection = new List<IUserConnection>(1);
                        IEqualityComparer<IUserConnection> equalityComparerofTypeIUserConnection = UserConnection.GetUserConnectionEqualityComparer();

                        foreach (IActionLink targetActionLink in actionsManager.TargetActionLinks)
                        {
                            if (targetActionLink == null) continue;

                            string appset = targetActionLink.Appset;
                            string app = targetActionLink.ActionContext != null ? targetActionLink.ActionContext.Cube : string.Empty;

                            // Target links without an appset or a cube name are skipped and add no
                            // user connection.
                            if (string.IsNullOrEmpty(appset) || string.IsNullOrEmpty(app))
                            {
                                continue;
                            }

                            ConnectionDescriptor editConnectionDescriptor = selectedConnectionDescriptor.Clone() as ConnectionDescriptor;

                            // A FireFly descriptor takes the appset as ApiServerId and the cube as
                            // FireflyAppName; other descriptors take them as AppSetName and the
                            // application name. For appset A and cube C, FireFly gets
                            // ApiServerId=A and FireflyAppName=C.
                            if (editConnectionDescriptor.IsFireFly())
                            {
                                editConnectionDescriptor.SetProperty(ConnectionProperty.ApiServerId, appset);
                                editConnectionDescriptor.SetProperty(ConnectionProperty.FireflyAppName, app);
                            }
                            else
                            {
                                editConnectionDescriptor.SetProperty(ConnectionProperty.AppSetName, appset);
                                editConnectionDescriptor.SetApplicationName(app);
                            }

                            bool isPersistedUserConnection;

                            IUserConnection uc = UserConnectionManager.Instance.TryGetPersistedUserConnection(editConnectionDescriptor, true, out isPersistedUserConnection);

                            // Only persisted user connections are collected, and the comparer
                            // keeps targets that resolve to an equal connection from being added
                            // twice.
                            if (isPersistedUserConnection)
                            {
                                if (!UserConnectionManager.Instance.BpfUserConnection.Contains(uc, equalityComparerofTypeIUserConnection))
                                {
                                    UserConnectionManager.Instance.BpfUserConnection.Add(uc);
                                }
                            }
                        }

                        BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());
                        blockScreenUpdate.Block();
                        try
                        {
                            System.Action action = new System.Action(delegate()
                            {
                                // Without a referral link, the active target link's executor runs
                                // directly and no panel is created.
                                if (actionsManager.ReferralActionLink == null)
                                {
                                    actionsManager.ActiveTargetActionLink.ActionLinkExecutor.Execute();
                                }
                                else
                                {
                                    UIActionManager actionPanel = new UIActionManager(actionsManager);
                                    // The panel is registered as the active instance before it
                                    // runs; overrideAction below finds it again through
                                    // GetActiveInstance.
                                    UIActionManager.SetActiveInstance(actionPanel);

                                    //Show the BPF Add-In pane .
                                    using (PerformanceTrace.StartTrace("Show BPF Pane"))
                                    {
                                        // The side panel is shown and placed in ContextObject only
                                        // when the set asks for it, but the first action runs
                                        // either way.
                                        if (actionLinkSet.ShowBPFSidePanel)
                                        {
                                            actionPanel.Show();
                                            ContextObject.Replace((IUIActionManager)actionPanel);
                                        }
                                    }
                                    using (PerformanceTrace.StartTrace("BPF ExecuteFirstAction"))
                                    {
                                        //Execute the first action
                                        actionPanel.ExecuteFirstAction();
                                    }

                                }

                            });
                            if (FPMXlGlobals.Office2003)
                            {
                                BPFActionPanelDialog.Instance.Invoke(action);
                            }
                            else
                            {
                                CurrentViewContainer.StaticCurrentView.Invoke(action);
                            }
                        }
                        finally
                        {
                            blockScreenUpdate.Unblock();
                        }

                        // The same document check as in ExecuteOpenReportAction: if the actions
                        // left no office file open, a document is created and the connection
                        // change is forced.
                        OfficeApplicationManager.OfficeApplication.FillOfficeFiles();

                        var officeFiles = OfficeApplicationManager.OfficeApplication.OfficeFiles;

                        if (officeFiles == null || officeFiles.Count == 0)
                        {
                            OfficeApplicationManager.OfficeApplication.CreateOfficeDocument();
                            ConnectionManager.ForceActiveConnectionChanged();
                        }

                        // Unlike the report-opening path, panes are forced only when an active
                        // connection descriptor exists.
                        if (ConnectionManager.ActiveConnectionDescriptor != null)
                        {
                            //force document action pane to be displayed
                            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ByForceUserOption = true;
                            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(true);
                            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ByForceUserOption = false;
                        }

                        // Runs after the document and panes are set up, and overrides the context
                        // view of the active panel if there is one; the direct-execution path may
                        // have registered no panel.
                        System.Action overrideAction = new System.Action(delegate()
                        {
                            UIActionManager actionPanel = UIActionManager.GetActiveInstance();

                            if (actionPanel != null)
                            {
                                actionPanel.OverrideContextView();
                            }
                        });


                        if (FPMXlGlobals.Office2003)
                        {
                            BPFActionPanelDialog.Instance.Invoke(overrideAction);
                        }
                        else
                        {
                            CurrentViewContainer.StaticCurrentView.Invoke(overrideAction);
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException comEx)
                {
                    // The same COM filter as in ExecuteOpenReportAction: one code skips the
                    // dialog, but logging and the XML return always happen.
                    if (comEx.ErrorCode != (-2146777998))
                    {
                        ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.Error, comEx);
                    }
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, comEx);
                    return SerializeHelper.GetXmlFromObject(CustomApplicationMessages.WrapException(comEx));
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.Error, ex);
                    return SerializeHelper.GetXmlFromObject(CustomApplicationMessages.WrapException(ex));
                }
                finally
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(originalDisplayAlert);
                }
            }
            // Returned after success and also when parsing gave nothing to run, so an empty string
            // does not prove that an action ran.
            return string.Empty;
        }

        /// <summary>
        /// Adds a new empty workbook for office 2013 under the following condition: the opened or active foldefr is empty.
        /// </summary>
        private static void Xl2013AppendEmptyWorkbbok()
        {
            // Only for Office versions greater than 14, and only when Excel exists but has no
            // active sheet, is a blank workbook added.
            if (FPMXlGlobals.OfficeVersion > 14)
            {
                Microsoft.Office.Interop.Excel._Application application = OfficeApplicationManager.GetExcelApplication();
                if (null != application && null == application.ActiveSheet)
                {
                    application.Workbooks.Add(System.Type.Missing);
                }
            }
        }

        /// <summary>
        /// Finds the BPC10Module whose enum name equals bpcString exactly, with case-sensitive
        /// ordinal comparison. An unknown, differently cased or null string returns Other; for
        /// example, a lowercase form of a member name does not match.
        /// </summary>
        public static BPC10Module getBPC10Module(string bpcString)
        {
            foreach (var moduleName in Enum.GetValues(typeof(BPC10Module)))
            {
                var name = Enum.GetName(typeof(BPC10Module), moduleName);
                if (name != null && name.Equals(bpcString))
                {
                    return (BPC10Module)moduleName;
                }
            }
            return BPC10Module.Other;
        }


    }
}
