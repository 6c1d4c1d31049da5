/*
 * Backs a task-pane tab that lists the planning functions and planning sequences of the active
 * office file as a tree of connection nodes, each holding its planning-object nodes. RefreshAction
 * rebuilds that tree from the file's planning-object manager, then adds empty nodes for
 * initialized connections that offer planning capabilities and share no server with a listed
 * connection. Selecting a node runs OnItemSelected, which may first walk the user through
 * reconnecting or moving objects, then readies the object and builds the details view model.
 * Tree-item commands add, execute or remove objects through the manager and the connection, and
 * share the _manager, _officeFile and DetailsViewModel state. Initialize must be called before any
 * refresh, because it supplies the office application and subscribes the connection events that
 * trigger later rebuilds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FPMXLClient.AddInState;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Interface;
using FPMXLClient.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Forms.Controls.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.Office.PlanningFunctions;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.ReportManagement.Overload.MembersSelecParser;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.UI;
using FPMXLClient.Utils;
using FPMXLClient.ViewModel.TaskPane.Connections;
using FPMXLClient.Views.TaskPane;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using WPFUILayer;
using WPFUILayer.Helpers;
using WPFUILayer.Interfaces.PlanningFunction;
using WPFUILayer.Properties;
using WPFUILayer.View.Base;
using WPFUILayer.View.SearchObject;
using WPFUILayer.ViewModel.Messaging;
using WPFUILayer.ViewModel.PlanningFunction;
using WPFUILayer.ViewModel.PromptVariables;
using WPFUILayer.ViewModel.SearchObject;
using MessageBox=System.Windows.Forms.MessageBox;
using System.Windows.Forms;


namespace FPMXLClient.ViewModel.TaskPane.PlanningFunctions
{   
    public class PlanningFunctionPaneViewModel : PaneTabItemViewModelBase
    {
        #region Fields

        /// <summary>
        /// Set only by Initialize; RefreshAction dereferences it, so a refresh before Initialize
        /// fails inside its catch and leaves the pane empty.
        /// </summary>
        private IOfficeApplication _officeApplication;
        /// <summary>
        /// Re-read from the application on every refresh; it selects the manager and is handed to
        /// the factory that builds newly added planning objects.
        /// </summary>
        private IOfficeFile _officeFile;
        /// <summary>
        /// Details of the planning object being shown; null when no object node is selected or
        /// after CleanDetails has disposed it.
        /// </summary>
        private IPlanningFunctionDetailsViewModel _detailsViewModel;

        /// <summary>
        /// The three handler fields keep the exact delegate instances subscribed, because a fresh
        /// lambda could not be unsubscribed later.
        /// </summary>
        private EventHandler _connectionManagerOnConnectedConnectionsChangedHandler;
        private EventHandler<ConnectionDisconnectedEventArgs> _connectionManagerOnConnectionDisconnectedHandler;
        private EventHandler _managerPlanningFunctionsUnloadedHandler;

        /// <summary>
        /// Manager for _officeFile; holds the planning objects per connection and is set back to
        /// null by Clean, so every refresh looks it up again.
        /// </summary>
        private IEpmPlanningObjectManager _manager;
        /// <summary>
        /// Set when a refresh finds nothing to show; OnIsSelectedChanged uses it to retry once when
        /// the tab becomes selected.
        /// </summary>
        private bool _shouldRefresh;

        /// <summary>
        /// Created once in the constructor and shared by every tree item built by BuildItems or
        /// CreatePlanningFunctionTreeItemViewModel.
        /// </summary>
        private ICommand _addPlanningFunctionCommand;
        private ICommand _executePlanningFunctionCommand;
        private ICommand _executePlanningFunctionAndReloadMetaDataCommand;
        private ICommand _executePlanningSequenceCommand; 
        private ICommand _executePlanningSequenceAndReloadMetaDataCommand; 
        private ICommand _removePlanningObjectCommand; 

        /// <summary>
        /// Unique per instance; passed to every tree item and used to scope the messenger
        /// registration, so close-dialog messages meant for another pane do not change this
        /// selection.
        /// </summary>
        private readonly string _token = Guid.NewGuid().ToString();
	    private ConnectionManagerTreeItemViewModel _selectedItem;
        /// <summary>
        /// While true, OnItemSelected ignores selection changes; it is raised around reconnect
        /// dialogs and cleared, together with re-selecting _selectionBackup, by a queued dispatcher
        /// action.
        /// </summary>
        private bool _isSelectionDisabled;
        private ConnectionManagerTreeItemViewModel _selectionBackup;
        #endregion

        #region Title
        public override string Title { get { return Resources.PlanningFunctionsTabTitle; } }
        #endregion

        #region Properties
        /// <summary>
        /// Root entries are connection nodes sorted by Text; their children are planning-object
        /// nodes.
        /// </summary>
        public ObservableCollection<ConnectionManagerTreeItemViewModel> Items { get; private set; }
        public ConnectionManagerTreeItemViewModel SelectedItem
        {
            get
            {
	            return _selectedItem;
            }
            set
            {
                // OnItemSelected runs only when SetProperty returns true, so the details are
                // reloaded only through that path.
                if (SetProperty(() => SelectedItem, ref _selectedItem, value))
                {
                    OnItemSelected(value);
                }
            }
        }

        /// <summary>
        /// Read from the global setting on each get, so it reflects the value at the time of
        /// binding.
        /// </summary>
        public bool IsVirtualizing { get { return FPMXlGlobals.UseVirtualizedTreeViewInWpfMemberSelector; } }

        public IPlanningFunctionDetailsViewModel DetailsViewModel
        {
            get { return _detailsViewModel; }
            // Private setter: only this class replaces the details, and SetProperty notifies bound
            // views.
            private set { SetProperty(() => DetailsViewModel, ref _detailsViewModel, value); }
        }
        #endregion

        #region Commands

        public ICommand RefreshCommand { get; private set; }

        #endregion

        #region Ctors

        public PlanningFunctionPaneViewModel()
        {
            Items = new ObservableCollection<ConnectionManagerTreeItemViewModel>();

            // Each constructed command maps a tree-item action onto a private method; the
            // can-execute lambdas decide when the tree's buttons or menu items are enabled.
            RefreshCommand = new RelayCommand(() => RefreshAction());
            // Enabled only when the node's connection was made and the application's active file
            // is not locked; the lock is read from OfficeApplicationManager, not from _officeFile.
            _addPlanningFunctionCommand = new RelayCommand<PlanningObjectsTreeItemViewModel>(item => AddPlanningAction(item),
                                                                                               item => item.ConnectionUiWrapper.ConnectionIsMade && !OfficeApplicationManager.OfficeApplication.ActiveOfficeFile.IsLocked());
            // All four execute commands require an initialized planning object; the plain and
            // reload-metadata variants differ only in the flag passed on.
            _executePlanningFunctionCommand = new RelayCommand<PlanningFunctionTreeItemViewModel>(item => ExecutePlanningFunctionCommandAction(item, false),
                                                                                                   item => item.PlanningObject.IsInitialized);
            _executePlanningFunctionAndReloadMetaDataCommand = new RelayCommand<PlanningFunctionTreeItemViewModel>(item => ExecutePlanningFunctionCommandAction(item, true),
                                                                                                   item => item.PlanningObject.IsInitialized);
            _executePlanningSequenceCommand = new RelayCommand<PlanningFunctionTreeItemViewModel>(item => ExecutePlanningSequenceCommandAction(item, false),
                                                                                                   item => item.PlanningObject.IsInitialized);
            _executePlanningSequenceAndReloadMetaDataCommand = new RelayCommand<PlanningFunctionTreeItemViewModel>(item => ExecutePlanningSequenceCommandAction(item, true),
                                                                                                   item => item.PlanningObject.IsInitialized);
            // Removal depends only on the lock state of the active file, not on the connection.
            _removePlanningObjectCommand = new RelayCommand<PlanningFunctionTreeItemViewModel>(item => RemovePlanningObjectAction(item),
                                                                                               item => !OfficeApplicationManager.OfficeApplication.ActiveOfficeFile.IsLocked());

            // Hidden until a refresh finds at least one connection entry.
            IsVisible = false;

            // The can-execute lambdas depend on the sheet lock, which WPF does not watch, so lock
            // changes must trigger a requery.
            SheetOptions.LockOptionChanged += SheetOptionsOnLockOptionChanged;
        }

        private void SheetOptionsOnLockOptionChanged(object sender, EventArgs eventArgs)
        {
            // Makes WPF re-evaluate CanExecute of every command, picking up the new lock state.
            CommandManager.InvalidateRequerySuggested();
        }
	    #endregion

        #region Methods
        
        /// <summary>
        /// Rejects null, then stores the application before subscribing and refreshing, since
        /// RefreshAction reads _officeApplication.
        /// </summary>
        public void Initialize(IOfficeApplication officeApplication)
        {
            if (officeApplication == null)
            {
                throw new ArgumentNullException("officeApplication");
            }

            _officeApplication = officeApplication;
            RegisterEvents();
            RefreshAction();
        }

        /// <summary>
        /// Clearing SelectedItem runs OnItemSelected with null, which returns at once because null
        /// matches neither node type; the manager is then detached and the details disposed.
        /// </summary>
        public void Clean()
        {
            Items.Clear();
            SelectedItem = null;
            CleanCurrentPlanningFunctionManager();
            CleanDetails();
        }

        /// <summary>
        /// Full rebuild of the tree; any exception is logged and swallowed, so event handlers that
        /// call it never see a failure and the pane may stay partly empty.
        /// </summary>
        public void RefreshAction()
        {
            try
            {
                Clean();
                
                // Clean does not touch IsVisible, so with no active file the pane stays empty
                // while IsVisible keeps its previous value.
                _officeFile = _officeApplication.ActiveOfficeFile;
                if (_officeFile == null)
                {
                    return;
                }

                UpdatePlanningFunctionManager();

                IDictionary<ConnectionDescriptor, IList<IPlanningObject>> planninObjectAndConnections = GetPlanningObjectsAndConnections();

                // Visible as soon as there is one connection entry, even with no objects: one
                // capable connection and zero objects shows a single empty connection node.
                IsVisible = !planninObjectAndConnections.IsNullOrEmpty();
                if (!IsVisible)
                {
                    // Nothing to show now; the next time the tab is selected the refresh is
                    // retried.
                    _shouldRefresh = true;
                    return;
                }

                BuildItems(planninObjectAndConnections);
            }
            catch (Exception exception)
            {
                Logger.Error(LoggingCategory.AnalyzerOne, exception);
            }
        }

        /// <summary>
        /// Adds a messenger registration keyed by CloseDialogRequest and _token that sets
        /// SelectedItem to the sent item, and subscribes the two connection events.
        /// </summary>
        public override void RegisterEvents()
        {
            base.RegisterEvents();

            Messenger.Default.Register<ConnectionManagerTreeItemViewModel>(
                this,
                MessageTypeGen.Generate(MessageType.CloseDialogRequest, _token),
                 item =>
                 {
                     SelectedItem = item;
                 });

            // Connection events are routed through ExecuteOnUIThread so that RefreshAction, which
            // changes Items, runs on the UI thread.
            _connectionManagerOnConnectedConnectionsChangedHandler += (s, e) => ThreadHelper.ExecuteOnUIThread(() => ConnectionManager_ConnectedConnectionsChanged(s, e));
            ConnectionManager.ConnectedConnectionsChanged += _connectionManagerOnConnectedConnectionsChangedHandler;

            _connectionManagerOnConnectionDisconnectedHandler = (s, e) => ThreadHelper.ExecuteOnUIThread(() => ConnectionManager_ConnectionDisconnected(s, e));
            ConnectionManager.ConnectionDisconnected += _connectionManagerOnConnectionDisconnectedHandler;
        }

        /// <summary>
        /// Removes the stored connection delegates and the lock-option handler that the constructor
        /// subscribed.
        /// </summary>
        public override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ConnectionManager.ConnectedConnectionsChanged -= _connectionManagerOnConnectedConnectionsChangedHandler;
            ConnectionManager.ConnectionDisconnected -= _connectionManagerOnConnectionDisconnectedHandler;

            SheetOptions.LockOptionChanged -= SheetOptionsOnLockOptionChanged;
        }

        /// <summary>
        /// Unsubscribes and detaches the manager; Items and DetailsViewModel are left as they are.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            UnregisterEvents();
            CleanCurrentPlanningFunctionManager();
        }

        #region Private Methods
        /// <summary>
        /// Starts from the manager's planning objects per connection, then adds an empty list for
        /// each initialized connection that HasCapability accepts with the function and sequence
        /// flags combined and that is not on the same server as any key already in the result.
        /// Example: objects on server A, initialized connections A2 on A's server and B elsewhere,
        /// gives A with its objects plus B with an empty list.
        /// </summary>
        private IDictionary<ConnectionDescriptor, IList<IPlanningObject>> GetPlanningObjectsAndConnections()
        {
	        var res = _manager.GetPlanningObjectByConnectionsCopy();

            //get all FireFly Connections
            IEnumerable<KeyValuePair<ConnectionDescriptor, IConnection>> initializedFireFlyConnections = ConnectionManager.GetAllInitializedConnections().Where(el => el.Value.HasCapability(Common.ProviderCapability.PlanningFunctions| Common.ProviderCapability.PlanningSequences) && !res.Any(cn => cn.Key.IsOnSameServer(el.Key)));

            foreach (var cn in initializedFireFlyConnections)
            {
                // A key already present is logged and then replaced with an empty list through the
                // indexer, which, unlike Add, does not throw.
                if(res.ContainsKey(cn.Key))
                {
                    string message = "Duplicate key inserted in dictionary : " + cn.Key;
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, message);
                }
                res[cn.Key] = new List<IPlanningObject>();
            }

	        return res;
        }
        

        /// <summary>
        /// Resolved from ContextObject on every access rather than cached.
        /// </summary>
        private IEpmPlanningObjectManagerRepository EpmPlanningFunctionManagerRepository
        {
            get { return ContextObject.Get<IEpmPlanningObjectManagerRepository>(); }
        }

        /// <summary>
        /// Keeps the current manager and its Unloaded subscription when the repository returns the
        /// same instance; otherwise subscribes the new one. In RefreshAction, Clean has just set
        /// _manager to null, so a non-null manager is subscribed each time.
        /// </summary>
        private void UpdatePlanningFunctionManager()
        {
            IEpmPlanningObjectManager newManager = EpmPlanningFunctionManagerRepository.GetPlanningObjectManager(_officeFile);
            if (_manager == newManager)
            {
                return;
            }

            _manager = newManager;
            _manager = EpmPlanningFunctionManagerRepository.GetPlanningObjectManager(_officeFile);
            // A new handler is stored each time so CleanCurrentPlanningFunctionManager can detach
            // exactly this delegate.
            _managerPlanningFunctionsUnloadedHandler = (s, e) => ThreadHelper.ExecuteOnUIThread(() => ManagerPlanningFunctionsUnloaded(s, e)); 
            _manager.Unloaded += _managerPlanningFunctionsUnloadedHandler;
        }

        /// <summary>
        /// Detaches before dropping the reference, so an Unloaded raised by the old manager no
        /// longer clears this pane.
        /// </summary>
        private void CleanCurrentPlanningFunctionManager()
        {
            if (_manager != null)
            {
                _manager.Unloaded -= _managerPlanningFunctionsUnloadedHandler;
            }
            _manager = null;
        }

        /// <summary>
        /// Builds one connection node per dictionary entry, with a child for each planning object
        /// in the manager's order; only the root nodes are sorted, by Text, before being added in
        /// one AddRange.
        /// </summary>
        private void BuildItems(IDictionary<ConnectionDescriptor, IList<IPlanningObject>> planninObjectAndConnections)
        {
            List<ConnectionTreeItemViewModel> viewModels = new List<ConnectionTreeItemViewModel>();

            foreach (var planningObjectAndConnections in planninObjectAndConnections)
            {
                PlanningObjectsTreeItemViewModel item = BuildConnectionTreeViewItem(planningObjectAndConnections.Key);
                foreach (IPlanningObject planningObject in planningObjectAndConnections.Value)
                {
                    PlanningFunctionTreeItemViewModel childViewModel = null;
                    // Functions get the function commands and sequences the sequence commands, so
                    // the execute buttons call the matching connection method; the remove command
                    // is shared.
                    if (planningObject is IOfficePlanningFunction)
                    {
                        childViewModel = new PlanningFunctionTreeItemViewModel(_token, planningObject, 
                                                       _executePlanningFunctionCommand, _executePlanningFunctionAndReloadMetaDataCommand, _removePlanningObjectCommand);
                        
                    }
                    else if (planningObject is IOfficePlanningSequence)
                    {
                        childViewModel = new PlanningFunctionTreeItemViewModel(_token, planningObject,
                                                       _executePlanningSequenceCommand, _executePlanningSequenceAndReloadMetaDataCommand, _removePlanningObjectCommand);
                        
                    }

                    item.Children.Add(childViewModel);
                }

                viewModels.Add(item);
            }

            Items.AddRange(viewModels.OrderBy(item => item.Text));
        }

        private PlanningObjectsTreeItemViewModel BuildConnectionTreeViewItem(ConnectionDescriptor connectionDescriptor)
        {
            // A connection with no persisted user connection is treated as a ghost;
            // connectionIsMade reflects whether ConnectionManager has it open now.
            bool ghost = UserConnectionManager.Instance.TryGetPersistedUserConnection(connectionDescriptor) == null;
            bool connectionIsMade = ConnectionManager.IsConnectionOpened(connectionDescriptor);
            var connectionWrapper = new ConnectionUIWrapper(connectionDescriptor, connectionIsMade, ghost);

            // When ghosts are hidden by preference, the node stays in the tree but shows the
            // undefined-connection text.
            if (ghost && UserPreferenceHelperBase.HideGhostConnections)
            {
                connectionWrapper.ConnectionUIWrapperription = Common.Properties.Resources.UndefinedConnection;
            }

            // Connection nodes cannot be checked and start expanded, so their objects are visible
            // at once.
            PlanningObjectsTreeItemViewModel res = new PlanningObjectsTreeItemViewModel(_token, connectionWrapper, _addPlanningFunctionCommand)
                                                       {
                                                           CanCheck = false,
                                                           IsExpanded = true
                                                       };
            return res;
        }

        /// <summary>
        /// Resolves the connection from the parent connection node's descriptor; this cast and
        /// lookup run before the try, so failures there are not caught by this method's handler.
        /// </summary>
        private void ExecutePlanningFunctionCommandAction(PlanningFunctionTreeItemViewModel item, bool reloadMetaData)
        {
            var connection = (IPlanningFunctionConnection)ConnectionManager.GetConnection(((PlanningObjectsTreeItemViewModel)item.Parent).ConnectionUiWrapper.ConnectionDescriptor);

            // With details shown on a connection whose IsForHana is false, nothing runs unless the
            // variable prompt accepts its values; for IsForHana connections the check is skipped.
            if (DetailsViewModel != null && !connection.IsForHana && !DetailsViewModel.VariablesPromptViewModel.IsOkActionValid())
            {
                return;
            }

            // Without details, selecting the item runs OnItemSelected, which may build
            // DetailsViewModel before the variables are read below.
            if (DetailsViewModel == null)
            {
                SelectedItem = item;
            }

            try
            {
                // The load box is hidden in the finally block on every path, including exceptions.
                LoadBox.Show(Resources.ExecutePlanningFunctionAction, true);
                UpdateVariables(item.PlanningObject as IOfficePlanningFunction);
                var messageCollection =  ((IPlanningFunctionConnection) connection)
                                                .ExecutePlanningFunction(item.PlanningObject as IPlanningFunction, false,reloadMetaData);

                // Set whenever the call returns without throwing, even if the returned messages
                // contain errors.
                AddInStateManager.HasPlanningObjectModificationsToSubmit = true;

                // Variable history is updated only for error-free runs, so values from a failed
                // run are not kept as history.
                if (!messageCollection.HasErrors)
                {
                    UpdateVariablesHistory();
                }

                // Every run ends with the modal log dialog showing the messages, errors or not.
                FireFlyLogViewModel viewModel = new FireFlyLogViewModel(messageCollection);
                FireFlyLogView view = new FireFlyLogView(viewModel);

                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, messageCollection.Summary);

                view.ShowDialog(true);
            }
            catch (Exception exception)
            {
                // Failures are logged and shown in a message box, not rethrown to the command.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
                Common.MessageBoxControler.Show(exception, null, Common.Properties.Resources.IDS_ERROR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                LoadBox.Hide();
            }
        }

        /// <summary>
        /// Same flow as the function variant, except that a missing VariablesPromptViewModel also
        /// cancels the run and no variable dependencies are updated first.
        /// </summary>
        private void ExecutePlanningSequenceCommandAction(PlanningFunctionTreeItemViewModel item, bool reloadMetaData)
        {
            var connection = (IPlanningSequenceConnection)ConnectionManager.GetConnection(((PlanningObjectsTreeItemViewModel)item.Parent).ConnectionUiWrapper.ConnectionDescriptor);

            if (DetailsViewModel != null && !connection.IsForHana)
            {
                if (DetailsViewModel.VariablesPromptViewModel == null || !DetailsViewModel.VariablesPromptViewModel.IsOkActionValid())
                {
                    return;
                }
            }

            if (DetailsViewModel == null)
            {
                SelectedItem = item;
            }

            try
            {
                LoadBox.Show(Resources.ExecutePlanningSequenceAction, true);
                var messageCollection = ((IPlanningSequenceConnection)connection)
                                                .ExecutePlanningSequence(item.PlanningObject as IPlanningSequence, false, reloadMetaData);
                
                AddInStateManager.HasPlanningObjectModificationsToSubmit = true;

                if (!messageCollection.HasErrors)
                {
                    UpdateVariablesHistory();
                }

                FireFlyLogViewModel viewModel = new FireFlyLogViewModel(messageCollection);
                FireFlyLogView view = new FireFlyLogView(viewModel);

                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, messageCollection.Summary);

                view.ShowDialog(true);
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
                Common.MessageBoxControler.Show(exception, null, Common.Properties.Resources.IDS_ERROR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                LoadBox.Hide();
            }
        }

        /// <summary>
        /// VariableViewModels maps keys to groups of variable view models; SelectMany flattens the
        /// groups so every variable stores its current value in its history.
        /// </summary>
        private void UpdateVariablesHistory()
        {
            foreach (var item in DetailsViewModel.VariablesPromptViewModel.VariableViewModels.Values.SelectMany(variableViewModels => variableViewModels))
            {
                item.UpdateVariableViewModelsHistoryValue(true);
            }
        }

        /// <summary>
        /// Gives each variable the full variable list so it can recompute its dependencies; the
        /// Cast throws InvalidCastException if any entry is not a VariableViewModel.
        /// </summary>
        private void UpdateVariables(IOfficePlanningFunction planningFunction)
        {
            foreach (IPlanningFunctionVariableViewModel variable in DetailsViewModel.Variables)
            {
                variable.UpdateDependances(((IEnumerable)DetailsViewModel.Variables).Cast<VariableViewModel>().ToList());
            }
        }

        /// <summary>
        /// Shows the search dialog with a function tab and a sequence tab, opened on the tab last
        /// used. Cancelling ends the loop. An exception before the dialog was shown is reported
        /// once, with no retry; one thrown while adding the chosen object is reported and the
        /// dialog opens again. Example: picking an object that fails to load gives an error, then a
        /// new search.
        /// </summary>
        private void AddPlanningAction(PlanningObjectsTreeItemViewModel item)
        {
            bool retry;
            do
            {
                bool dialogShown = false;
                try
                {
                    // The same connection is cast to both interfaces, one for each search tab.
                    var planningFunctionConnection = (IPlanningFunctionConnection)ConnectionManager.GetConnection(item.ConnectionUiWrapper.ConnectionDescriptor);
                    var planningSequenceConnection = (IPlanningSequenceConnection)ConnectionManager.GetConnection(item.ConnectionUiWrapper.ConnectionDescriptor);

                    SearchObjectView view = new SearchObjectView();

                    var tabViewModels = new ObservableCollection<SearchObjectTabViewModel>
                                                                               {
                                                                                   new SearchPlanningFunctionViewModel(planningFunctionConnection),
                                                                                   new SearchPlanningSequenceViewModel(planningSequenceConnection)
                                                                               };

                    SearchObjectViewModel viewModel = new SearchObjectViewModel(tabViewModels, UserPreferenceHelperBase.SelectedTabIndexForPlanningObjectSearch);

                    view.Initialize(viewModel);
                    view.ShowDialog(true);
                    dialogShown = true;
                    // The chosen tab is saved whatever the dialog result, so the next search opens
                    // on it even after a cancel.
                    UserPreferenceHelperBase.SelectedTabIndexForPlanningObjectSearch = viewModel.IndexOfSelectedTab;
                    UserPreferenceHelperBase.Save();
                    if (viewModel.DialogResult != DialogResult.OK)
                    {
                        break;
                    }

                    AddPlanningObjectToViewModel(item, viewModel.SelectedTabViewModel);
                    retry = false;
                }
                catch (Exception exception)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
                    Common.MessageBoxControler.Show(exception, null, Common.Properties.Resources.IDS_ERROR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    retry = dialogShown;
                }
            } while (retry);
        }

        /// <summary>
        /// Does nothing when no node could be created; otherwise links the node to its connection
        /// node, expands that node and marks the new node selected.
        /// </summary>
        private void AddPlanningObjectToViewModel(PlanningObjectsTreeItemViewModel item, SearchObjectTabViewModel selectedViewModel)
        {
            PlanningFunctionTreeItemViewModel treeItemViewModel = CreatePlanningFunctionTreeItemViewModel(item, selectedViewModel);

            if (treeItemViewModel == null)
            {
                return;
            }

            treeItemViewModel.Parent = item;
            item.Children.Add(treeItemViewModel);
            item.IsExpanded = true;
            treeItemViewModel.IsSelected = true;
        }

        /// <summary>
        /// The factory gets the current file, a new SelectionParser and the alias typed in the
        /// search tab. The object is registered with the manager before its node is created; a tab
        /// type other than the two search kinds returns null and adds nothing.
        /// </summary>
        private PlanningFunctionTreeItemViewModel CreatePlanningFunctionTreeItemViewModel(PlanningObjectsTreeItemViewModel item, SearchObjectTabViewModel selectedViewModel)
        {
            var factory = new PlanningObjectsFactory(_officeFile, new SelectionParser(), selectedViewModel.Alias);

            if (selectedViewModel is SearchPlanningFunctionViewModel) 
            {
                var connection = (IPlanningFunctionConnection)ConnectionManager.GetConnection(item.ConnectionUiWrapper.ConnectionDescriptor);
                
                // For functions, a missing technical name falls back to SelectedItemName and a
                // missing description to an empty string.
                IOfficePlanningFunction planningFunction = (IOfficePlanningFunction)connection.GetPlanningFunction(Tuple.Create(selectedViewModel.SelectedItem.TechnicalName ?? selectedViewModel.SelectedItemName, (selectedViewModel.SelectedItem.Description ?? string.Empty)), factory);
                _manager.AddPlanningObject(item.ConnectionUiWrapper.ConnectionDescriptor, planningFunction);
                return new PlanningFunctionTreeItemViewModel(item.Token, planningFunction, 
                                                             _executePlanningFunctionCommand, _executePlanningFunctionAndReloadMetaDataCommand, _removePlanningObjectCommand);
            }

            if(selectedViewModel is SearchPlanningSequenceViewModel)
            {
                var connection = (IPlanningSequenceConnection)ConnectionManager.GetConnection(item.ConnectionUiWrapper.ConnectionDescriptor);

                IOfficePlanningSequence planningSequence = (IOfficePlanningSequence)connection.GetPlanningSequence(Tuple.Create(selectedViewModel.SelectedItem.TechnicalName, (selectedViewModel.SelectedItem.Description)), factory);
                _manager.AddPlanningObject(item.ConnectionUiWrapper.ConnectionDescriptor, planningSequence);
                return new PlanningFunctionTreeItemViewModel(item.Token, planningSequence,
                                                             _executePlanningSequenceCommand, _executePlanningSequenceAndReloadMetaDataCommand, _removePlanningObjectCommand);
            }

            return null;
        }

        /// <summary>
        /// Removes from the manager first, so if that throws the tree is left unchanged; then
        /// clears the selection, removes the node and disposes the details.
        /// </summary>
        private void RemovePlanningObjectAction(PlanningFunctionTreeItemViewModel item)
        {
            try
            {
                var parentItemViewModel = ((PlanningObjectsTreeItemViewModel)item.Parent);

                _manager.RemovePlanningObject(parentItemViewModel.ConnectionUiWrapper.ConnectionDescriptor, item.PlanningObject);

                SelectedItem = null;
                item.IsSelected = false;
                parentItemViewModel.Children.Remove(item);
                
                CleanDetails();
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
                Common.MessageBoxControler.Show(exception, null, Common.Properties.Resources.IDS_ERROR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Reacts only to connection nodes and planning-object nodes, both resolved to their
        /// connection node. Details are disposed first. With no live connection, a connection node
        /// asks to reconnect or move its objects and an object node goes through interactive
        /// reconnection; a refused or failed attempt stops here. Only object nodes on a made
        /// connection get a details view model.
        /// </summary>
        private void OnItemSelected(ConnectionManagerTreeItemViewModel item)
        {
            try
            {
                // Set while a reconnect dialog is open, so selection changes raised by the dialog
                // or by restoring the selection do not start another reconnect.
                if (_isSelectionDisabled)
                {
                    return;
                }

                bool isPlanningObject = item is PlanningObjectsTreeItemViewModel;
                bool isPlanningFunction = item is PlanningFunctionTreeItemViewModel;

                if (!isPlanningObject && !isPlanningFunction)
                {
                    return;
                }

                PlanningObjectsTreeItemViewModel planningObjectsTreeItemViewModel = null;
                PlanningFunctionTreeItemViewModel itemViewModel = null;

                if (isPlanningObject)
                {
                    planningObjectsTreeItemViewModel = item as PlanningObjectsTreeItemViewModel;
                }
                else
                {
                    itemViewModel = item as PlanningFunctionTreeItemViewModel;
                    planningObjectsTreeItemViewModel = (PlanningObjectsTreeItemViewModel)itemViewModel.Parent;
                }

                IConnection connection = ConnectionManager.TryGetConnection(planningObjectsTreeItemViewModel.ConnectionUiWrapper.ConnectionDescriptor);

                CleanDetails();
                if (connection == null)
                {
                    if (isPlanningObject)
                    {
                        bool success = TryReconnectConnection(item, planningObjectsTreeItemViewModel);
                        if (!success)
                        {
                            return;
                        }
                    }
                }

                if (connection == null)
                {
                    if (isPlanningFunction)
                    {
                        bool success = TryReconnectPlanningObject(item, planningObjectsTreeItemViewModel.ConnectionUiWrapper.ConnectionDescriptor, itemViewModel);
                        if (!success)
                        {
                            return;
                        }
                    }
                }

                if(!planningObjectsTreeItemViewModel.ConnectionUiWrapper.ConnectionIsMade)
                {
                    return;
                }

                if (isPlanningFunction)
                {
                    // An uninitialized object is readied by the manager according to its kind; if
                    // it is still not initialized afterwards no details are shown, which also
                    // keeps the execute commands disabled.
                    if (!itemViewModel.PlanningObject.IsInitialized)
                    {
                        if(itemViewModel.PlanningObject is IOfficePlanningFunction)
                            _manager.EnsurePlanningFunctionIsReady(itemViewModel.PlanningObject as IOfficePlanningFunction);
                        else if (itemViewModel.PlanningObject is IOfficePlanningSequence)
                            _manager.EnsurePlanningSequenceIsReady(itemViewModel.PlanningObject as IOfficePlanningSequence);
                    }

                    if (!itemViewModel.PlanningObject.IsInitialized)
                    {
                        return;
                    }

                    var viewModel = new PlanningFunctionDetailsViewModel();
                    // Alias changes made in the details raise PropertyChanged, which updates the
                    // tree node through OnAliasChanged.
                    viewModel.PropertyChanged += itemViewModel.OnAliasChanged;
                    viewModel.Initialize(planningObjectsTreeItemViewModel.ConnectionUiWrapper.ConnectionDescriptor, connection, itemViewModel.PlanningObject);
                    DetailsViewModel = viewModel;
                }
            }
            catch(Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, exception);
                Common.MessageBoxControler.Show(exception, null, Common.Properties.Resources.IDS_ERROR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Blocks selection handling while the helper reconnects the object, passing RefreshAction
        /// to it. The finally queues, on the dispatcher, re-selection of the original item and then
        /// clears the flag, so a selection change raised at once by that re-selection is still
        /// ignored.
        /// </summary>
        private bool TryReconnectPlanningObject(ConnectionManagerTreeItemViewModel item, ConnectionDescriptor originalConnectionDescriptor, PlanningFunctionTreeItemViewModel itemViewModel)
        {
            _selectionBackup = item;
            _isSelectionDisabled = true;
            try
            {
                return PlanningObjectsHelper.InteractiveReconnectPlanningObject(originalConnectionDescriptor, itemViewModel.PlanningObject, RefreshAction);
            }
            finally
            {
                ThreadHelper.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _selectionBackup.IsSelected = true;
                    _isSelectionDisabled = false;
                }));
            }
        }

        /// <summary>
        /// Yes starts an interactive logon, No offers to move the node's objects to another
        /// connection, and Cancel returns false. The selection restore is queued right after the
        /// question box, before any logon or move dialog runs.
        /// </summary>
        private bool TryReconnectConnection(ConnectionManagerTreeItemViewModel item, PlanningObjectsTreeItemViewModel planningObjectsTreeItemViewModel)
        {
            _selectionBackup = item;
            _isSelectionDisabled = true;

            string text = string.Format(Common.Properties.Resources.PlanningObjectReconnectQuestion, Environment.NewLine);
            DialogResult dialogResult = MessageBox.Show(text, Common.Properties.Resources.PlanningObjectReconnectHeader, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            ThreadHelper.Dispatcher.BeginInvoke(new Action(() =>
            {
                _selectionBackup.IsSelected = true;
                _isSelectionDisabled = false;
            }));

            if (dialogResult == DialogResult.Yes)
            {
                LogonController logonController = new LogonController();
                bool res = logonController.InteractiveLogon(planningObjectsTreeItemViewModel.ConnectionUiWrapper.ConnectionDescriptor);
                return res;
            }

            if (dialogResult == DialogResult.No)
            {
                bool res = AskUserToMovePlanningFunctionsOnAnotherConnection(planningObjectsTreeItemViewModel);
                return res;
            }

            return false;
        }

        /// <summary>
        /// Offers only connected user connections whose descriptor passes IsFireFly; a cancel or an
        /// empty choice returns false. Each object node is moved on its own, and failures are
        /// collected and shown together. Returns true after refreshing even if some moves failed:
        /// three objects with one unavailable gives one warning and true.
        /// </summary>
        private bool AskUserToMovePlanningFunctionsOnAnotherConnection(PlanningObjectsTreeItemViewModel planningObjectsTreeItemViewModel)
        {
            ConnectionManagerLightDialog connectionManagerDialog = new ConnectionManagerLightDialog("NonExclusiveConnectionId");
            connectionManagerDialog.UserConnectionsSource = UserConnectionManager.Instance.ConnectedUserConnections.Where(el => el.ConnectionDescriptor.IsFireFly()).ToList();
            
            UIHelper.ShowDialog(connectionManagerDialog);

            if (connectionManagerDialog.DialogResult != DialogResult.OK 
                || connectionManagerDialog.SelectedUserConnection == null)
            {
                return false;
            }

            var planningFunctions = planningObjectsTreeItemViewModel.Children.Where(el => el is PlanningFunctionTreeItemViewModel).Cast<PlanningFunctionTreeItemViewModel>().ToList();
            ConnectionDescriptor newConnectionDescriptor = connectionManagerDialog.SelectedUserConnection.ConnectionDescriptor;

            List<string> warnings = new List<string>();
            foreach (PlanningFunctionTreeItemViewModel planningFunction in planningFunctions)
            {
                bool success = PlanningObjectsHelper.TryChangePlanningFunctionConnection(planningObjectsTreeItemViewModel.ConnectionUiWrapper.ConnectionDescriptor,
                                                                                         planningFunction.PlanningObject, newConnectionDescriptor);

                if (!success)
                {
                    string message = string.Format(Common.Properties.Resources.PlanningObjectIsNotAvailableOnConnection,
                                                    planningFunction.PlanningObject.Name, newConnectionDescriptor.GetDisplayName());
                    warnings.Add(message);
                }
            }

            if (warnings.Count > 0)
            {
                FireFlyLogView.ShowWarnings(Common.Properties.Resources.PlanningObjectsCouldNotBeMoved, warnings);
            }

            RefreshAction();
            return true;
        }

        /// <summary>
        /// Does nothing when no details are shown; otherwise Cleanup runs before the reference is
        /// dropped, so the disposed view model is never left bound.
        /// </summary>
        private void CleanDetails()
        {
            if (DetailsViewModel == null)
            {
                return;
            }

            DetailsViewModel.Cleanup();
            DetailsViewModel = null;
        }

        protected override void OnIsSelectedChanged()
        {
            // The flag is cleared after the refresh, which may have set it again, so an empty
            // result is retried only once per failed refresh.
            if (IsSelected && _shouldRefresh)
            {
                RefreshAction();
                _shouldRefresh = false;
            }
        }

        #region Connection Manager
        /// <summary>
        /// Both connection events rebuild the whole tree, which also drops the current selection
        /// and details.
        /// </summary>
        private void ConnectionManager_ConnectionDisconnected(object sender, ConnectionDisconnectedEventArgs e)
        {
            RefreshAction();
        }

        private void ConnectionManager_ConnectedConnectionsChanged(object sender, EventArgs e)
        {
            RefreshAction();
        }
        #endregion

        /// <summary>
        /// Only Items and the manager are reset; DetailsViewModel and IsVisible keep their values
        /// until the next refresh.
        /// </summary>
        private void ManagerPlanningFunctionsUnloaded(object sender, EventArgs e)
        {
            Items.Clear();
            CleanCurrentPlanningFunctionManager();
        }
        #endregion 
        #endregion 
    }
}
