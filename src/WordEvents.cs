/*
 * Keeps the add-in's task pane, active connection and report state in step with what the user does
 * in Word. RegisterWordEvents must run first: it stores the Word application in _app, subscribes
 * the handlers below to Word's document and window events and to two add-in events, and starts a
 * 500 ms timer that polls the selection. Open, new, save and close handlers create task panes and
 * load or persist document data. UpdateTaskPane is the shared refresh path: it reads the selected
 * field and the active report, switches the active connection and application where they differ,
 * and shows the matching editor. Most handlers catch and log their own exceptions.
 */
using System;
using System.Windows.Forms;
using FPMXLClient.ViewModel.TaskPane.Connections;
using Microsoft.Office.Interop.Word;
using Application = Microsoft.Office.Interop.Word.Application;
using Timer = System.Windows.Forms.Timer;
using System.Collections.Generic;
using FPMXLClient.AddInState;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using Document = Microsoft.Office.Interop.Word.Document;
using Range = Microsoft.Office.Interop.Word.Range;
using FPMXLClient.EvdreCommon;

namespace FPMXLClient
{
	public class WordEvents
	{
		/// <summary>
		/// Looked up through ContextObject on each access. The before-save handler uses it to
		/// persist planning objects for the document.
		/// </summary>
		public static FPMXLClient.Office.IEpmPlanningObjectManagerRepository  EpmPlanningFunctionManagerRepository
		{
			get
			{
				return FPMXLClient.Common.ContextObject.Get<FPMXLClient.Office.IEpmPlanningObjectManagerRepository>();
			}
		}

		private const string CNX_VARIABLES_NAME = "EPMConnection";
		/// <summary>
		/// Set once by RegisterWordEvents before the timer starts. The selection poller reads
		/// Selection from it on every tick.
		/// </summary>
		private static _Application _app;
		/// <summary>
		/// Stands in for a selection-change event. Its Tick handler stops it during each pass and
		/// restarts it in finally, so the 500 ms count starts again after every pass.
		/// </summary>
		private static Timer _eventSimulator;
		/// <summary>
		/// Start of the last selection seen. -1 means none has been recorded yet, so the first tick
		/// updates the pane even if the cursor sits at position 0.
		/// </summary>
		private static int _selStart = -1;

		/// <summary>
		/// This variable is used in window activate event to know if the active document was updated. 
		/// This estimate that a document change on page breaks document change
		/// This allow to update connection and app when a Word Page document is selected
		/// </summary>
		private static Document _lastActivatedDocument;

        /// <summary>
        /// Subscribes the handlers of this class to the events of the Word application and starts the timer
        /// that watches the selection (Word raises no event when the cursor moves inside a document).
        /// </summary>
        public static void RegisterWordEvents(WordApplication wordApplication)
        {
            // If the host object is not a Word _Application, nothing is registered, not even the
            // timer.
            _app = wordApplication.GetApplication() as _Application;
            if (_app == null)
            {
                return;
            }

            // The Word event interface is cast separately. If the cast fails, the add-in events
            // and the timer below are still wired.
            ApplicationEvents4_Event appEvents = _app as ApplicationEvents4_Event;
            if (appEvents != null)
            {
                appEvents.WindowActivate += wdAppEvents_WindowActivate;
                appEvents.NewDocument += wdAppEvents_NewDocument;
                appEvents.DocumentOpen += wdAppEvents_DocumentOpen;
                appEvents.DocumentChange += wdAppEvents_DocumentChange;
                appEvents.DocumentBeforeSave += EventsDocumentBeforeSave;
                appEvents.DocumentBeforeClose += wdAppEvents_DocumentBeforeClose;
                appEvents.WindowBeforeDoubleClick += WindowDoubleClick_Handler;
            }

            wordApplication.ActiveConnectionContainerDefaultConnectionChanged += wdAppEvents_ActiveConnectionContainerDefaultConnectionChanged;
            wordApplication.RequestUpdateTaskPane += wordApplication_RequestUpdateTaskPane;

            // The selection is sampled twice a second, so the pane can lag a cursor move by up to
            // half a second.
            _eventSimulator = new Timer { Interval = 500 };
            _eventSimulator.Tick += wdAppEvents_WindowSelectionChange;
            _eventSimulator.Start();
        }

        public static void wdAppEvents_WindowActivate(Document document, Window window)
        {
            try
            {
                // In single-pane mode, a document that has no task pane gets one on activation. A
                // cancel or failure here returns before the view update below.
                if (FPMXlGlobals.IsSinglePaneInstanciation && !OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().HasTaskPane(document))
                {
                    try
                    {
                        var doc = new WordOfficeFile(document);
                        doc.CreateTaskPaneIfRequired();
                    }
                    catch (CancelException ex1)
                    {
                        LogTraceHelper.Info(LoggingCategory.AnalyzerOneExcelEvents, ex1.Message);
                        return;
                    }
                    catch (Exception ex)
                    {
                        LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                        return;
                    }
                }
                // Activating the same document again, for example by switching between two windows
                // of one document, skips the visibility update. Only a change of document, or the
                // first activation, reaches it.
                if (document == null || _lastActivatedDocument == document)
                {
                    return;
                }
                _lastActivatedDocument = document;
                OlapApplication.UpdateVisibilityOfCurrentViewByInstance();
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.OfficeWrappersWord, exception);
            }
        }

        public static void wdAppEvents_NewDocument(Document document)
        {
            try
            {
                // A pane is created for every new document unless the add-in is in single-pane
                // mode with one pane per document.
                if (!FPMXlGlobals.IsSinglePaneInstanciation || !OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().OneTaskPanePerDocument)
                {
                    var doc = new WordOfficeFile(document);
                    doc.CreateTaskPaneIfRequired();
                }

                AddIn.UpdateTaskPaneOnOfficeApplicationEvent(delegate(VerticalTaskPaneUserControl taskPane)
                {
                    taskPane.ConnectionsViewModel.ConnectionManagerActiveSheetConnectionViewModel.IsDirty = true;
                    }
                    );

                // Both panes are shown only when a connection is already active. Otherwise the
                // current pane state is kept.
                if (FPMXLClient.Connection.ConnectionManager.HasActiveConnection())
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(true);
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.OfficeWrappersWord, exception);
            }
        }

        public static void wdAppEvents_DocumentOpen(Document document)
        {
            try
            {
                // On open, a pane is created only outside single-pane-per-document mode and only
                // when OpenedFromBPF is set. A cancel or failure returns before anything is
                // loaded.
                if (!FPMXlGlobals.IsSinglePaneInstanciation || !OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().OneTaskPanePerDocument)
                {
                    if (FPMXlGlobals.OpenedFromBPF)
                    {
                        try
                        {
                            WordOfficeFile doc = new WordOfficeFile(document);
                            doc.CreateTaskPaneIfRequired();
                        }
                        catch (CancelException ex1)
                        {
                            LogTraceHelper.Info(LoggingCategory.AnalyzerOneExcelEvents, ex1.Message);
                            return;
                        }
                        catch (Exception ex)
                        {
                            LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                            return;
                        }
                    }
                }
                
                if (FireflyConnection.InstanceCreated)
                {
                    // J'ai remonté cet appel afi d'initializer les connection avant de recherche le store des variables pour récupérer les connections systèmes PE,IFPM
                    VariablePersistHelper.LoadOfficeVariableContainers(new WordOfficeFile(document));
                }

                // Tables get bookmarks when the document opens. On save, UpdateSignetInTable adds
                // one for any qualifying table still without it.
                WordApplication.IdentifyEachTableWithBookmark(document);

                // Custom members are loaded only for connections whose provider has the
                // DisableRelations capability. They are loaded for each of that connection's
                // applications into this one document wrapper.
                EPMWordDoc epmWordDoc = new EPMWordDoc(document);
                foreach (IConnection connection in ConnectionManager.GetAllInitializedConnections().Values)
                {
                    if (ProviderSupport.HasCapability(connection.ConnectionDescriptor, ProviderCapability.DisableRelations))
                    {
                        foreach (OlapApplication app in connection.GetApplicationList())
                        {
                            CustomMemberHelper.LoadCustomMembers(connection, app, epmWordDoc);
                        }
                    }
                }

                ((WordApplication)OfficeApplicationManager.OfficeApplication).WordEvents_ConnectAllSheetsRequested(null, null);
               
                // Reports are loaded before the refresh-on-open check below, so RefreshDocument
                // runs with them already in place.
                EPMReportManager activeEpmReportManager =
                    EPMExcelReportManagerRepository.GetReportManager(document);

                if (activeEpmReportManager != null)
                {
                    activeEpmReportManager.LoadAllReports(false);
                }
                IFileOptions fileOptions = FileOptionsManager.GetOptionsFile(document);
                if (fileOptions.RefreshOnOpen)
                {
                    epmWordDoc.RefreshDocument(false, false);
                }

                AddIn.UpdateTaskPaneOnOfficeApplicationEvent(delegate(VerticalTaskPaneUserControl taskPane)
                    {
                        taskPane.ConnectionsViewModel.ConnectionManagerActiveSheetConnectionViewModel.IsDirty = true;
                    });


                // This is checked after connections and reports are loaded, so a connection
                // restored from the document can make the panes appear.
                if (FPMXLClient.Connection.ConnectionManager.HasActiveConnection())
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(true);
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.OfficeWrappersWord, exception);
            }
        }

        public static void wdAppEvents_DocumentChange()
        {
            try
            {
                // Changes made while BlockEvents is set are ignored entirely. The pane is not
                // refreshed until a later event or timer tick.
                if (BlockEvents.Blocked)
                    return;

                var wa = (_Application)OfficeApplicationManager.OfficeApplication.GetApplication();

                // Not really sure when this event should/could not be fired, but this situation occurs
                if (wa.Documents.Count == 0)
                    return;

                IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();

                // Not really sure when this event should/could not be fired, but this situation occurs
                if (container == null)
                    return;

            
                bool isopen = false;
                // The flag test is true whenever CurrentState lacks NoOpenedDocument. For example,
                // a state that includes it ANDs to exactly that flag, so nothing is recorded and
                // the command state event is not raised.
                if ((AddInStateManager.CurrentState & FPMXLClient.AddInState.AddInState.NoOpenedDocument) != FPMXLClient.AddInState.AddInState.NoOpenedDocument)
                {
                    isopen = true;
                    AddInStateManager.HasOpenedDocument(true);
                }
	
                // The connection-change notification runs before the static current view is
                // reinitialised and the pane is updated, so both follow the newly active document.
                OfficeApplicationManager.OfficeApplication.OnActiveConnectionContainerDefaultConnectionChanged(false);
                CurrentViewContainer.InitializeStaticCurrentView();
                if (isopen)
                    AddInCommandManager.AddInStateManager_AddInStateChanged(null, new System.EventArgs());

                // true makes UpdateTaskPane treat the report as changed even when its identifier
                // is the same as last time.
                UpdateTaskPane(true);
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.OfficeWrappersWord, exception);
            }
        }

        /// <summary>
        /// Called when a windowSwitch occurs.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event's data.</param>
        [System.Diagnostics.DebuggerStepThrough]
        public static void wdAppEvents_WindowSelectionChange(object sender, EventArgs e)
        {
            try
            {
                // Stopped for the pass and restarted in finally, so polling continues after any
                // exception. Exceptions are swallowed here without logging.
                _eventSimulator.Stop();
                Selection selection = _app.Selection;

                // Updates only on the first sample or when the start moves. For example, with
                // _selStart 120 and a new start of 135 the pane updates, but extending the
                // selection from 120 keeps Start at 120 and does not.
                if (_selStart == -1 || (selection != null && _selStart != selection.Start))
                {
                    if (selection != null)
                    {
                        _selStart = selection.Start;
                        // The new position is recorded even while events are blocked, so a move
                        // made during blocking is not replayed afterwards.
                        if (!BlockEvents.Blocked)
                        {
                            UpdateTaskPane(false);
                        }
                    }
                    
                }


            }
            catch (Exception)
            {
            }
            finally
            {
                _eventSimulator.Start();
            }
        }

        /// <summary>
        /// Neither saveAsUi nor cancel is changed, so the save proceeds as Word planned.
        /// </summary>
        public static void EventsDocumentBeforeSave(Document doc, ref bool saveAsUi, ref bool cancel)
        {
            try
            {
                IFileOptions fileOptions = FileOptionsManager.GetOptionsFile(doc);
                // Report data is cleared before anything is persisted, so the persisted state
                // follows the cleared document.
                if (fileOptions.ClearDataOnSave)
                {
                    IOfficeFile currentOfficeFile = new WordOfficeFile(doc);
                    currentOfficeFile.ClearReportsData();
                }

                // Persistence has its own try, so a failure here is logged separately from option
                // and clearing errors. If Persist throws, the variable containers are not saved.
                try
                {
                    EpmPlanningFunctionManagerRepository.Persist(doc);
                    VariablePersistHelper.PersistContainers(new WordOfficeFile(doc));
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
            // Runs after both try blocks whatever happened there. Exceptions from it are not
            // caught in this handler.
            UpdateSignetInTable(doc);
        }

        /// <summary>
        /// This method is used to Clean the Add-in When the last document is closed
        /// </summary>
        /// <param name="document"></param>
        /// <param name="cancel"></param>
        public static void wdAppEvents_DocumentBeforeClose(Document document, ref bool cancel)
        {
            try
            {
                // Variable containers are persisted on every close, before any cleanup. Nothing in
                // this handler sets cancel.
                VariablePersistHelper.PersistContainers(new WordOfficeFile(document));

                AddIn.UpdateTaskPaneOnOfficeApplicationEvent(delegate(VerticalTaskPaneUserControl taskPane)
                    {
                        taskPane.ConnectionsViewModel.ConnectionManagerActiveSheetConnectionViewModel.IsDirty = true;
                    });

                try
                {
                    // A count of 1 means the closing document is the last one, since Word still
                    // counts it during BeforeClose. Only then is the add-in cleaned (embedded) or
                    // are both panes hidden, and the no-document state is recorded.
                    if (OfficeApplicationManager.GetWordApplication().Documents.Count == 1)
                    {
                        if (AddInConfiguration.RunningEmbedded)
                            OfficeApplicationManager.OfficeApplication.Clean();
                        else
                            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(false);

                        AddInStateManager.HasOpenedDocument(false);
                        AddInCommandManager.AddInStateManager_AddInStateChanged(null, new System.EventArgs());
                    }

                    // Planning function view models are cleaned on every close, not only the last
                    // one.
                    AddIn.UpdateTaskPaneOnOfficeApplicationEvent(delegate(VerticalTaskPaneUserControl taskPane)
                    {
                        taskPane.PlanningFunctionViewModel.Clean();
                    });

                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, ex);
                }
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.OfficeWrappersWord, exception);
            }
        }

        public static void wdAppEvents_ActiveConnectionContainerDefaultConnectionChanged(object sender, EventArgs e)
        {
            // Syncs ConnectionManager with the default connection of the active container. There
            // is no outer handler, so exceptions other than the one from ActiveDocument reach the
            // caller.
            _Application wa = OfficeApplicationManager.GetWordApplication();

            if (wa == null)
                return;

            Document document = null;
            try
            {
                // Word's ActiveDocument throws when no document is open. That case is treated like
                // null and the handler returns.
                document = wa.ActiveDocument;
            }
            catch (Exception)
            {
            }

            if (document == null)
                return;

            ConnectionDescriptor dco = OfficeApplicationManager.OfficeApplication.DefaultActiveContainerConnectionDescriptor;

            // The descriptor is passed on even when null. The application name and reports are
            // handled only when it is set.
            ConnectionManager.SetActiveConnectionDescriptor(dco);

            if (dco != null)
            {
                // The active application is switched only when its name differs from the
                // descriptor's.
                if (ConnectionManager.GetActiveConnection().GetActiveApplicationName() != dco.GetApplicationName())
                    ConnectionManager.SetActiveApplicationName(dco.GetApplicationName());

                EPMReportManager activeEpmReportManager =
                        EPMExcelReportManagerRepository.GetReportManager(wa.ActiveDocument);
                if (activeEpmReportManager != null)
                    activeEpmReportManager.LoadAllReports(false);
            }
        }

        public static void wordApplication_RequestUpdateTaskPane(object sender, EventArgs e)
        {
            // Updates without forcing, so the connection is switched only where the report,
            // connection or application actually differs.
            UpdateTaskPane(false);
        }

        public static void WindowDoubleClick_Handler(Selection selection, ref bool cancel)
        {
            // Double-clicks refresh the pane at once instead of waiting for the next timer tick.
            // cancel is left as is, so Word still handles the double-click.
            if (BlockEvents.Blocked)
                return;

            UpdateTaskPane(false);
        }

        /// <summary>
        /// Returns quietly when there is no active connection or the active container is not an
        /// EPMWordDoc. The selected field picks the editor and raises the matching selection event.
        /// The active report, or failing that the document's default connection, decides which
        /// connection and application become active. Exceptions are logged.
        /// </summary>
        internal static void UpdateTaskPane(bool forceRefresh)
        {
            try
            {
                if (!ConnectionManager.HasActiveConnection())
                    return;

                var App = OfficeApplicationManager.OfficeApplication as WordApplication;

                if (App == null)
                    return;

                EPMWordDoc doc = App.TryGetActiveContainer() as EPMWordDoc;

                if (doc == null)
                    return;

                // A field that is neither a data, context nor comment field leaves the editor
                // flags exactly as they were.
                if (doc.SelectedField() != null)
                {
                    Field field = doc.SelectedField();

                    if (doc.IsDataField(field))
                    {
                        List<Member> members = new List<Member>();
                        string codedMember;
                        OlapApplication app;

                        members = doc.SelectedMembersForField(out codedMember, out app);

                        App.ShowDataEditorUC = true;

                        // A non-empty coded member takes precedence: when SelectedMembersForField
                        // returns one, the member list is not sent.
                        if (String.IsNullOrEmpty(codedMember))
                        {
                            WordApplication.OnDataSelected(members, new OlapApplicationEventArgs(app));
                        }
                        else
                        {
                            WordApplication.OnDataSelected(codedMember, new OlapApplicationEventArgs(app));
                        }
                    }
                    else if (doc.IsContextField(field))
                    {
                        var membersByDimension = doc.SelectedContextForField();
                        App.ShowContextEditorUC = true;
                        // The context branch passes null event arguments, unlike the data and
                        // comment branches.
                        WordApplication.OnContextSelected(membersByDimension, null);
                    }
                    else if (doc.IsCommentField(field))
                    {
                        List<Member> members = new List<Member>();
                        string codedMember;
                        OlapApplication app;

                        members = doc.SelectedMembersForField(out codedMember, out app);
                        App.ShowCommentEditorUC = true;
                        if (String.IsNullOrEmpty(codedMember))
                        {
                            WordApplication.OnCommentSelected(members, new OlapApplicationEventArgs(app));
                        }
                        else
                        {
                            WordApplication.OnCommentSelected(codedMember, new OlapApplicationEventArgs(app));
                        }
                    }
                }
                else
                {
                    // With no field selected, all three editors are hidden, except under
                    // Office2003, where the flags are left untouched.
                    if (!FPMXlGlobals.Office2003)
                    {
                        App.ShowDataEditorUC = false;
                        App.ShowContextEditorUC = false;
                        App.ShowCommentEditorUC = false;
                    }
                }


                // A report's own connection and application name take precedence over the
                // document's default connection descriptor.
                EPMReportManager activeEpmReportManager = EPMExcelReportManagerRepository.GetReportManager(doc);
                string activeReportIdentifier = activeEpmReportManager.GetActiveReportIdentifier();
                IDynamicReport aReport = activeEpmReportManager.GetActiveReport();

                OlapApplication olapApplication = null;
                IConnection connection = null;
                if (aReport != null)
                {
                    connection = ConnectionManager.GetConnection(aReport.ConnectionDescriptor);
                    olapApplication = connection != null ? connection.GetApplication(aReport.ApplicationName) : null;
                }
                else
                {
                    connection = ConnectionManager.GetConnection(doc.GetDefaultConnectionDescriptor());
                    olapApplication = connection != null ? connection.GetActiveApplication() : null;
                }
                // True when the identifier differs from the one stored on the previous pass, or
                // when forced. For example, moving the cursor from one report into another counts,
                // and so does every call from DocumentChange.
                bool reportChanged = activeReportIdentifier != OfficeApplicationManager.ActiveReportID || forceRefresh;
                // A null connection counts as changed and leads to the active descriptor being set
                // to null in the else branch below.
                bool connectionChanged = connection == null || !Equals(connection.ConnectionDescriptor, ConnectionManager.GetActiveConnection().ConnectionDescriptor);
                bool applicationChanged = connection != null && olapApplication.ApplicationName != ConnectionManager.GetActiveConnection().GetActiveApplicationName();

                if (connection != null)
                {
                    // The second argument is true only when neither the application nor the report
                    // changed. For example, if the connection and application both changed, it is
                    // false, and SetActiveApplicationName then receives !reportChanged.
                    if (connectionChanged)
                        ConnectionManager.SetActiveConnectionDescriptor(connection.ConnectionDescriptor, !applicationChanged && !reportChanged);
                    if (applicationChanged)
                        ConnectionManager.SetActiveApplicationName(olapApplication.ApplicationName, !reportChanged);

               if (ConnectionManager.HasActiveConnection())
                {
	            // Current view options are loaded for the report's application into the document
	            // and the sheet options. They are then loaded again for the connection's active
	            // application.
	            DocumentOptions.LoadCurrentView(connection.GetConnectionName(olapApplication.ApplicationName),
                                                            olapApplication, doc.GetOfficeDocument() as _Document);                                                    
                SheetOptions.LoadCurrentView(connection.GetConnectionName(olapApplication.ApplicationName),
                    olapApplication);
                DocumentOptions.LoadCurrentView(connection.GetConnectionNameForActiveApplication(),
                                                connection.GetActiveApplication(),
                                                doc.GetOfficeDocument() as _Document);
                }

                }
                else
                    ConnectionManager.SetActiveConnectionDescriptor(null);

                bool opendoc = false;
		        // This uses the same NoOpenedDocument test as DocumentChange, so the command state
		        // event is raised only when that flag is absent.
		        if ((AddInStateManager.CurrentState & FPMXLClient.AddInState.AddInState.NoOpenedDocument) != FPMXLClient.AddInState.AddInState.NoOpenedDocument)
		        {
		            opendoc = true;
		            AddInStateManager.HasOpenedDocument(true);
		        }

                CurrentViewContainer.InitializeStaticCurrentView();
		        if (opendoc)
		            AddInCommandManager.AddInStateManager_AddInStateChanged(null, new System.EventArgs());

                // Both panes are shown whenever a connection is still active after the switches
                // above.
                if (FPMXLClient.Connection.ConnectionManager.HasActiveConnection())
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(true);

                // Stored last, so the next call compares against this pass's report. If anything
                // above throws, the old value stays, and the next call may see the report as
                // changed.
                OfficeApplicationManager.ActiveReportID = activeReportIdentifier;
                EPMExcelReportManagerRepository.ActiveReportChanged(doc.GetOfficeDocument(), activeReportIdentifier);
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.OfficeWrappersWord, exception);
            }
        }

        /// <summary>
        /// The table must have a signet. This signet is created and register here
        /// </summary>
        /// <param name="document"></param>
        private static void UpdateSignetInTable(_Document document)
        {
            // Runs only for add-in documents that have at least one table.
            if (!EPMWordHelper.IsAnEPMClientDocument(document))
            {
                return;
            }

            if (document.Tables == null || document.Tables.Count < 1)
            {
                return;
            }

            // Each table with a non-empty ID that passes CheckTableId and has no bookmark of that
            // name gets one. Already bookmarked tables are skipped, so saving twice adds nothing
            // new.
            foreach (Table table in document.Tables)
            {
                if (!String.IsNullOrEmpty(table.ID) && EPMWordHelper.CheckTableId(table.ID) && !document.Bookmarks.Exists(table.ID))
                {
                    // The first cell's range is boxed as an object because Bookmarks.Add takes it
                    // by ref. The new bookmark is named after the table ID.
                    object range = table.Cell(1,1).Range;
                    document.Bookmarks.Add(table.ID, ref range);
                }
            }
        }

    }
}
