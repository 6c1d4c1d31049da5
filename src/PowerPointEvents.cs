/*
 * Connects PowerPoint application events to the add-in's connection, report and task-pane state.
 * RegisterPowerPointEvents stores the PowerPoint application in a static property and subscribes
 * the handlers below. The open, new, save and close handlers create task panes, load or persist
 * variables and planning objects, and update add-in state. The window and selection handlers
 * funnel into UpdateTaskPane. UpdateTaskPane reads the selected shape to choose the data, context
 * or comment editor, aligns the global active connection and application with the active report or
 * the presentation's default connection, and records the active report ID. Most handlers catch and
 * log their own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Ppt = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.PowerPoint;

using Microsoft.Office.Core;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.AddInState;
using FPMXLClient.Office;

namespace FPMXLClient
{
    public class PowerPointEvents
    {
        /// <summary>
        /// Set by RegisterPowerPointEvents. It becomes null when the wrapper's application object
        /// is not a PowerPoint _Application.
        /// </summary>
        public static Microsoft.Office.Interop.PowerPoint._Application Application { get; private set; }
        /// <summary>
        /// Resolved from ContextObject on every read rather than cached.
        /// </summary>
        public static IEpmPlanningObjectManagerRepository EpmPlanningFunctionManagerRepository
        {
            get{ return ContextObject.Get<IEpmPlanningObjectManagerRepository>();}            
        }

        /// <summary>
        /// Subscribes the handlers of this class to the events of the PowerPoint application.
        /// </summary>
        public static void RegisterPowerPointEvents(PowerPointApplication powerPointApplication)
        {
            // When the cast fails, the method returns before subscribing anything, including the
            // two wrapper events at the end.
            Application = powerPointApplication.GetApplication() as Ppt._Application;
            if (Application == null)
            {
                return;
            }

            // PowerPoint events are reached through the EApplication_Event interface of the COM
            // object. The handlers are static methods, so they do not depend on any instance of
            // this class.
            EApplication_Event appEvents = Application as EApplication_Event;
            if (appEvents != null)
            {
                appEvents.WindowActivate += pptAppEvents_WindowActivate;
                appEvents.NewPresentation += pptAppEvents_NewPresentation;
                appEvents.PresentationOpen += pptAppEvents_PresentationOpen;
                appEvents.WindowSelectionChange += pptAppEvents_WindowSelectionChange;
                appEvents.WindowBeforeDoubleClick += pptAppEvents_WindowBeforeDoubleClick;
                appEvents.PresentationBeforeSave += pptAppEvents_PresentationBeforeSave;
                appEvents.PresentationClose += pptAppEvents_PresentationClose;
            }

            // These two events are raised by the add-in's own PowerPointApplication wrapper, not
            // by PowerPoint.
            powerPointApplication.ActiveConnectionContainerDefaultConnectionChanged += pwpAppEvents_ActiveConnectionContainerDefaultConnectionChanged;
            powerPointApplication.RequestUpdateTaskPane += powerPointApplication_RequestUpdateTaskPane;
        }

        public static void pptAppEvents_WindowActivate(Presentation presentation, DocumentWindow documentWindow)
        {
            try
            {
                // While BlockEvents.Blocked is set, activation does nothing at all.
                if (BlockEvents.Blocked)
                {
                    return;
                }

                // In single-pane mode a task pane is created first. A CancelException is logged as
                // info, any other error is logged as an error, and both end the handler before any
                // connection update.
                if (FPMXlGlobals.IsSinglePaneInstanciation)
                {
                    try
                    {
                        OfficeFileBase f = new PowerPointOfficeFile(presentation);
                        f.CreateTaskPaneIfRequired();
                    }
                    catch (CancelException cex)
                    {
                        LogTraceHelper.Info(LoggingCategory.AnalyzerOneExcelEvents, cex.Message);
                        return;
                    }
                    catch (Exception ex)
                    {
                        LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                        return;
                    }
                }

                Ppt._Application pptApp = (Ppt._Application)OfficeApplicationManager.OfficeApplication.GetApplication();
                // The handler returns early when no presentation is open or no active container is
                // found, so the calls that follow always have a container.
                if (pptApp.Presentations.Count == 0)
                {
                    return;
                }

                IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                if (container == null)
                {
                    return;
                }
                OfficeApplicationManager.OfficeApplication.OnActiveConnectionContainerDefaultConnectionChanged(false);
                // Passing true forces UpdateTaskPane to treat the page as needing refresh even
                // when the active report ID has not changed.
                UpdateTaskPane(true);
 
                // update visibility of current view
                OlapApplication.UpdateVisibilityOfCurrentViewByInstance();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.OfficeWrappersWord, ex);
            }
        }

        public static void pptAppEvents_NewPresentation(Presentation presentation)
        {
            try
            {
                // A task pane is created unless single-pane mode and one-pane-per-document are
                // both on. For example, single-pane mode with OneTaskPanePerDocument false still
                // creates one here.
                if (!FPMXlGlobals.IsSinglePaneInstanciation || !OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().OneTaskPanePerDocument)
                {
                    OfficeFileBase f = new PowerPointOfficeFile(presentation);
                    f.CreateTaskPaneIfRequired();
                }

                // reconnect
                AddIn.UpdateTaskPaneOnOfficeApplicationEvent(
                    delegate(VerticalTaskPaneUserControl taskPane)
                    {
                        // Marks the active-sheet connection view as dirty so the task pane
                        // recomputes it for the new document.
                        taskPane.ConnectionsViewModel.ConnectionManagerActiveSheetConnectionViewModel.IsDirty = true;
                    });

                bool refreshTaskPane = false;

                // If the add-in is not yet in the IsInView state, it is switched to having an
                // opened document. After the current view is initialized, the command state-change
                // handler runs. The same sequence appears in PresentationOpen and at the end of
                // UpdateTaskPane.
                if (!((AddInStateManager.CurrentState & AddInState.AddInState.IsInView) == AddInState.AddInState.IsInView))
                {
                    refreshTaskPane = true;
                    AddInStateManager.HasOpenedDocument(true);
                }

                CurrentViewContainer.InitializeStaticCurrentView();

                if (refreshTaskPane)
                {
                    AddInCommandManager.AddInStateManager_AddInStateChanged(null, new EventArgs());
                }

                // Both task panes are shown only when some connection is active. Otherwise their
                // visibility is left as it was.
                if (ConnectionManager.HasActiveConnection())
                {
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(true);
                }

            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.OfficeWrappersPowerPoint, ex);
            }
        }

        /// <summary>
        /// Steps run in this order: an optional task pane, persisted variables, custom members for
        /// each initialized connection, connecting all sheets, an optional refresh, and then the
        /// same task-pane and state updates as NewPresentation.
        /// </summary>
        public static void pptAppEvents_PresentationOpen(Presentation presentation)
        {
            try
            {
                if (!FPMXlGlobals.IsSinglePaneInstanciation || !OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().OneTaskPanePerDocument)
                {
                    // Here a task pane is created only when OpenedFromBPF is also set. A cancel or
                    // error while creating it returns from the whole handler, so variables, custom
                    // members and sheet connection are all skipped.
                    if (FPMXlGlobals.OpenedFromBPF)
                    {
                        try
                        {
                            OfficeFileBase f = new PowerPointOfficeFile(presentation);
                            f.CreateTaskPaneIfRequired();
                        }
                        catch (CancelException cex)
                        {
                            LogTraceHelper.Info(LoggingCategory.AnalyzerOneExcelEvents, cex.Message);
                            return;
                        }
                        catch (Exception ex)
                        {
                            LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                            return;
                        }
                    }
                }

                //load all the persisted options and functions
                if (FireflyConnection.InstanceCreated)
                {
                    // Persisted variable containers are loaded only once a FireflyConnection
                    // instance exists.
                    VariablePersistHelper.LoadOfficeVariableContainers(new PowerPointOfficeFile(presentation));
                }

                Presentation activePresentation = presentation;
                // One EPMPptPres wrapper is used both for loading custom members and for the
                // refresh-on-open below.
                EPMPptPres activeWorkbook = new EPMPptPres(activePresentation);

                //load all the custom member definitions
                foreach (IConnection connection in ConnectionManager.GetAllInitializedConnections().Values)
                {
                    // Custom members are loaded only for connections whose provider has the
                    // CustomDimension capability. They are loaded for every application on such a
                    // connection into this presentation.
                    if (ProviderSupport.HasCapability(connection.ConnectionDescriptor, ProviderCapability.CustomDimension))
                    {
                        foreach (OlapApplication application in connection.GetApplicationList())
                        {
                            CustomMemberHelper.LoadCustomMembers(connection, application, activeWorkbook);
                        }                      
                    }

                }


                //connect all the FPMExcel Sheets
                (OfficeApplicationManager.OfficeApplication as PowerPointApplication).
                    PowerPointEvents_ConnectAllSheetsRequested(null, null);


                //if there is a persisted refresh on open as true, then call refresh document
                IFileOptions opt2 = FileOptionsManager.GetOptionsFile(activePresentation);

                // RefreshOnOpen comes from the presentation's persisted file options. The refresh
                // runs after all sheets have been connected.
                if (opt2.RefreshOnOpen)
                {
                    activeWorkbook.RefreshDocument(false, false);
                }              

                // reconnect
                AddIn.UpdateTaskPaneOnOfficeApplicationEvent(
                    delegate(VerticalTaskPaneUserControl taskPane)
                    {
                        taskPane.ConnectionsViewModel.ConnectionManagerActiveSheetConnectionViewModel.IsDirty = true;
                    });

                bool refreshTaskPane = false;

                if (!((AddInStateManager.CurrentState & AddInState.AddInState.IsInView) == AddInState.AddInState.IsInView))
                {
                    refreshTaskPane = true;
                    AddInStateManager.HasOpenedDocument(true);
                }

                CurrentViewContainer.InitializeStaticCurrentView();

                if (refreshTaskPane)
                {
                    AddInCommandManager.AddInStateManager_AddInStateChanged(null, new EventArgs());
                }

                if (ConnectionManager.HasActiveConnection())
                {
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(true);
                }

            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.OfficeWrappersPowerPoint, ex);
            }
        }

        /// <summary>
        /// Selection changes only refresh the task pane, without forcing, and are ignored while
        /// events are blocked.
        /// </summary>
        public static void pptAppEvents_WindowSelectionChange(Selection selection)
        {
            if (!BlockEvents.Blocked)
            {
                UpdateTaskPane(false);
            }
        }

        /// <summary>
        /// A double-click is handled like a selection change. The cancel flag is never touched, so
        /// PowerPoint's own double-click behaviour proceeds.
        /// </summary>
        public static void pptAppEvents_WindowBeforeDoubleClick(Selection selection, ref bool cancel)
        {
            if (!BlockEvents.Blocked)
            {
                UpdateTaskPane(false);
            }
        }

        public static void pptAppEvents_PresentationBeforeSave(Presentation presentation, ref bool cancel)
        {
            try
            {
                // When the file options ask for data to be cleared on save, report data is removed
                // from the presentation before it is written.
                IFileOptions opt = FileOptionsManager.GetOptionsFile(presentation);
                if(opt.ClearDataOnSave)
                {
                    IOfficeFile file = new PowerPointOfficeFile(presentation);
                    file.ClearReportsData();
                }
                // Planning objects and variable containers are persisted into the presentation. A
                // failure here is caught by the inner handler and logged. Neither path sets
                // cancel, so the save always goes ahead.
                try
                {
                    EpmPlanningFunctionManagerRepository.Persist(presentation);
                    VariablePersistHelper.PersistContainers(new PowerPointOfficeFile(presentation));
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
            }
        }

        public static void pptAppEvents_PresentationClose(Presentation presentation)
        {
            try
            {
                // Variable containers are persisted first, before any task-pane or state cleanup.
                VariablePersistHelper.PersistContainers(new PowerPointOfficeFile(presentation));

                AddIn.UpdateTaskPaneOnOfficeApplicationEvent(
                    delegate(VerticalTaskPaneUserControl taskPane)
                    {
                        taskPane.ConnectionsViewModel.ConnectionManagerActiveSheetConnectionViewModel.IsDirty = true;
                    });

                try
                {
                    // The count still includes the presentation being closed, so 1 means it is the
                    // last one. An embedded add-in cleans the whole Office wrapper, while a
                    // standalone one only hides the task panes. In both cases the add-in leaves
                    // the opened-document state and re-evaluates its commands.
                    if (OfficeApplicationManager.GetPowerPointApplication().Presentations.Count == 1)
                    {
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


                    AddIn.UpdateTaskPaneOnOfficeApplicationEvent(
                        delegate(VerticalTaskPaneUserControl taskPane)
                        {
                            // The planning function view is cleaned on every close, not only when
                            // the last presentation closes.
                            taskPane.PlanningFunctionViewModel.Clean();
                        });
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }

            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.OfficeWrappersPowerPoint, ex);
            }

        }
#region PPT Eventing

        /// <summary>
        /// Copies the active container's default connection into the global ConnectionManager. If
        /// the descriptor names a different application than the active connection's current one,
        /// that application is switched as well.
        /// </summary>
        public static void pwpAppEvents_ActiveConnectionContainerDefaultConnectionChanged(object sender, EventArgs e)
        {
            Microsoft.Office.Interop.PowerPoint._Application powerPointApplication = OfficeApplicationManager.GetPowerPointApplication();
            if (powerPointApplication == null)
            {
                return;
            }

            Microsoft.Office.Interop.PowerPoint._Presentation activePresentation = null;
            // ActivePresentation throws when no presentation window is active, so the error is
            // swallowed and treated as no presentation.
            try
            {
                activePresentation = powerPointApplication.ActivePresentation;
            }
            catch (Exception)
            { }

            if (activePresentation == null)
            {
                return;
            }

            ConnectionDescriptor descriptor = OfficeApplicationManager.OfficeApplication.DefaultActiveContainerConnectionDescriptor;
            // A null descriptor is passed on unchanged. The application comparison below runs only
            // for a non-null descriptor.
            ConnectionManager.SetActiveConnectionDescriptor(descriptor);

            if (descriptor != null && ConnectionManager.GetActiveConnection().GetActiveApplicationName()
                != descriptor.GetApplicationName())
            {
                ConnectionManager.SetActiveApplicationName(descriptor.GetApplicationName());
            }
        }

        public static void powerPointApplication_RequestUpdateTaskPane(object sender, EventArgs e)
        {
            // Raised by the wrapper when it wants the panes redrawn, and always done without
            // forcing a page refresh.
            UpdateTaskPane(false);
        }

#endregion

        //will be used for Report can be activated by Move To Data and other operations
        //that need to update the Connection Manager and Report Manager panels
        internal static void UpdateTaskPane(bool forceRefresh)
        {
            // Returns silently unless a connection is active, the current Office wrapper is a
            // PowerPointApplication, and its active container is an EPMPptPres.
            try
            {
                //if no connections have been made, don't do anything
                if (!ConnectionManager.HasActiveConnection())
                {
                    return;
                }

                PowerPointApplication currentApp = OfficeApplicationManager.OfficeApplication as PowerPointApplication;

                if (currentApp == null)
                {
                    return;
                }

                EPMPptPres activeWorkbook = currentApp.TryGetActiveContainer() as EPMPptPres;

                if (activeWorkbook == null)
                {
                    return;       
                }

                // The selected shape decides which editor flag is set. Data, context and comment
                // shapes are tested in that order, so a shape matching more than one test gets the
                // first matching case.
                Shape selectedShape = activeWorkbook.SelectedShape();

                if (null != selectedShape)
                {

                    if (activeWorkbook.IsDataShape(selectedShape))
                    {
                        string selcetedDataFormula;
                        OlapApplication app;
                        // The same SelectedMembersForTextBox call serves data and comment shapes.
                        // A non-empty out string is raised instead of the member list, with the
                        // out application wrapped in the event args.
                        List<Member> members = activeWorkbook.SelectedMembersForTextBox(out selcetedDataFormula,out app);
                        
                        //making sure other buttons are disabled
                        currentApp.ShowDataEditorUC = true;

                        if(string.IsNullOrEmpty(selcetedDataFormula))
                        {
                            PowerPointApplication.OnDataSelected(members, new OlapApplicationEventArgs(app));    
                        }
                        else
                        {
                            PowerPointApplication.OnDataSelected(selcetedDataFormula, new OlapApplicationEventArgs(app));
                        }

                    }
                    else if (activeWorkbook.IsContextShape(selectedShape))
                    {
                        string[] selectedContext = activeWorkbook.SelectedContextForTextBox();
                        
                        //making sure other buttons are disabled
                        currentApp.ShowContextEditorUC = true;

                        // The context selection is raised with null event args, unlike the data
                        // and comment cases.
                        PowerPointApplication.OnContextSelected(selectedContext, null);                        

                    }
                    else if (activeWorkbook.IsCommentShape(selectedShape))
                    {
                        string selectedComment;
                        OlapApplication app;
                        List<Member> members = activeWorkbook.SelectedMembersForTextBox(out selectedComment,out app);

                        //making sure other buttons are disabled
                        currentApp.ShowCommentEditorUC = true;

                        if(string.IsNullOrEmpty(selectedComment))
                        {
                            PowerPointApplication.OnCommentSelected(members, new OlapApplicationEventArgs(app));
                        }
                        else
                        {
                            PowerPointApplication.OnCommentSelected(selectedComment, new OlapApplicationEventArgs(app));    
                        }

                    }
                }
                else
                {
                    // With no shape selected, all three editor flags are cleared, except when
                    // FPMXlGlobals.Office2003 is set, where they keep their earlier values.
                    if (!FPMXlGlobals.Office2003)
                    {
                        currentApp.ShowDataEditorUC = false;
                        currentApp.ShowContextEditorUC = false;
                        currentApp.ShowCommentEditorUC = false;
                    }
                }

                EPMReportManager activeReportManager = EPMExcelReportManagerRepository.GetReportManager(activeWorkbook);

                string id = activeReportManager.GetActiveReportIdentifier();
                // An active IDynamicReport decides the target through its own connection
                // descriptor and application name. Without one, the presentation's default
                // connection and that connection's active application are used.
                IDynamicReport rep = activeReportManager.GetActiveReport() as IDynamicReport;

                OlapApplication app2 = null;
                IConnection con = null;
                if (rep != null)
                {
                    con = ConnectionManager.GetConnection(rep.ConnectionDescriptor);
                    app2 = con == null ? null : con.GetApplication(rep.ApplicationName);
                }
                else
                {
                    con = ConnectionManager.GetConnection(activeWorkbook.GetDefaultConnectionDescriptor());
                    app2 = con == null ? null : con.GetActiveApplication();
                }

                // For example, if the last stored ActiveReportID is "R1" and the active report is
                // now "R2", refreshPage is true. If the ID is still "R1" and forceRefresh is
                // false, it is false.
                bool refreshPage = (id != OfficeApplicationManager.ActiveReportID) || forceRefresh;
                
                
                // A missing connection counts as changed. Otherwise the descriptors are compared
                // with object.Equals, so the result depends on ConnectionDescriptor's equality.
                bool connectionChanged = con == null ? true : !
                    object.Equals(con.ConnectionDescriptor, ConnectionManager.GetActiveConnection().ConnectionDescriptor);

                // An application change is checked only when a connection was found, by comparing
                // app2's name with the global active application name.
                bool applicationChanged = con == null ? false : app2.ApplicationName != ConnectionManager.GetActiveConnection().GetActiveApplicationName();

                if (con != null)
                {
                    if (connectionChanged)
                    {
                        // The flag passed is !applicationChanged && !refreshPage. It is false
                        // after a report switch and true when the report ID and application name
                        // are both unchanged.
                        ConnectionManager.SetActiveConnectionDescriptor(con.ConnectionDescriptor, !applicationChanged && !refreshPage);
                    }

                    if (applicationChanged)
                    {
                        // The flag passed is !refreshPage, so it is false whenever the report ID
                        // changed or a refresh was forced.
                        ConnectionManager.SetActiveApplicationName(app2.ApplicationName, !refreshPage);
                    }

                    // Current-view options are loaded only if a connection is still active after
                    // the switch. The file and sheet stores receive app2, while the presentation
                    // store receives the connection's active application.
                    if (ConnectionManager.HasActiveConnection())
                    {
                        FileOptionsManager.LoadCurrentView(con.GetConnectionNameForActiveApplication(), app2, activeWorkbook.GetOfficeDocument() as Ppt._Presentation);
                        SheetOptions.LoadCurrentView(con.GetConnectionNameForActiveApplication(), app2);
                        PresentationOptions.LoadCurrentView(con.GetConnectionNameForActiveApplication(), con.GetActiveApplication(), activeWorkbook.GetOfficeDocument() as Ppt._Presentation);
                    }
                }
                else
                {
                    // When no connection could be resolved, the global active descriptor is set to
                    // null.
                    ConnectionManager.SetActiveConnectionDescriptor(null);
                }
                
                bool refreshTaskPane = false;

                if (!((AddInStateManager.CurrentState & AddInState.AddInState.IsInView) == AddInState.AddInState.IsInView))
                {
                    refreshTaskPane = true;
                    AddInStateManager.HasOpenedDocument(true);
                }

                CurrentViewContainer.InitializeStaticCurrentView();

                if (refreshTaskPane)
                {
                    AddInCommandManager.AddInStateManager_AddInStateChanged(null, new EventArgs());
                }

                if (ConnectionManager.HasActiveConnection())
                {
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(true);
                }

                // The report ID is stored only after all the updates. The next call compares
                // against it to decide refreshPage, so if an earlier step throws, the next call
                // still sees a changed ID.
                OfficeApplicationManager.ActiveReportID = id;

                // The report manager repository is notified last, with the presentation object and
                // the new active report ID.
                EPMExcelReportManagerRepository.ActiveReportChanged(activeWorkbook.GetOfficeDocument(), id);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.OfficeWrappersWord, ex);
            }

        }
    }
}
