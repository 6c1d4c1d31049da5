/*
 * Shows which connection each open office container and its reports use, lets the user check or
 * uncheck containers, and lets the user move reports or whole connections to another connection.
 * Moving a connection does not act on the document right away. ChangeConnectionAction rewrites
 * ConnectionUIWrapperList and stages per-container ReportConnectionChange entries in
 * ModifiedReportsConnection and old descriptors in RemovedSheetConnection. ApplyChangesAction then
 * pushes the staged entries through ChangeReportConnections, detaches the old descriptors and sets
 * each container's default connection from its check state. FillTree rebuilds the tree in one of
 * two layouts and restores earlier check states by matching node texts. Check and selection
 * messages arrive through the Messenger, and _listenToItemChecks keeps check changes made by code
 * from counting as user edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Forms.Controls.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer.Classes;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using WPFUILayer.ViewModel.Messaging;
using Classes = FPMXLClient.Forms.Classes;

///<summary>Connection tree-filling passes</summary>
namespace FPMXLClient.ViewModel.TaskPane.Connections
{    
    using Properties = FPMXLClient.Common.Properties.Resources;

    /// <summary>
    /// Holds the staging dictionaries and commands on top of the base view model, which supplies
    /// Items, SelectedItem, Token, ConnectionUIWrapperList, IsDisplayingBySheet, ToggleDisplayMode
    /// and RefreshAction.
    /// </summary>
    public class ConnectionManagerActiveSheetConnectionViewModel : ConnectionManagerActiveSheetConnectionViewModelBase
    {
        /// <summary>
        /// Reads the global flag on every get and never raises PropertyChanged, so a binding sees
        /// whatever the flag holds when it reads it.
        /// </summary>
        public bool IsVirtualizing { get { return FPMXlGlobals.UseVirtualizedTreeViewInWpfMemberSelector; } }

        /// <summary>
        /// Explicit override for the active container; while it is null the getter falls back to
        /// the application.
        /// </summary>
        private IOfficeConnectionContainer _activeContainer;
        /// <summary>
        /// Returns the explicit container when one is set, otherwise asks the current office
        /// application for its active container; returns null when neither exists. Assigning null
        /// brings the fallback back.
        /// </summary>
        public IOfficeConnectionContainer ActiveContainer
        {
            get
            {
                IOfficeConnectionContainer returnValue = _activeContainer;

                if (returnValue == null && OfficeApplicationManager.OfficeApplication != null)
                {
                    returnValue = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                }

                return returnValue;
            }
            set { _activeContainer = value; }
        }

        public string ActiveReportIdent { get; set; }

        private Dictionary<IOfficeConnectionContainer, List<ReportConnectionChange>> m_modifiedReportsConnection;
        /// <summary>
        /// Created on first read, so callers never see null. Keyed by container; each list holds
        /// one change per report, read later through m_reportIdent, m_reportNewConnection and
        /// m_reportPreviousConnection. Emptied after each apply.
        /// </summary>
        private Dictionary<IOfficeConnectionContainer, List<ReportConnectionChange>> ModifiedReportsConnection
        {
            get
            {
                if (m_modifiedReportsConnection == null)
                    m_modifiedReportsConnection = new Dictionary<IOfficeConnectionContainer, List<ReportConnectionChange>>();
                return m_modifiedReportsConnection;
            }
        }
        private Dictionary<IOfficeConnectionContainer, List<ConnectionDescriptor>> m_removedSheetConnection;
        /// <summary>
        /// Created on first read, so it is never null through this getter. For each container it
        /// lists the descriptors the container is leaving; ApplyChangesAction detaches them and
        /// ChangeReportConnections uses them to flag replicated custom members.
        /// </summary>
        public Dictionary<IOfficeConnectionContainer, List<ConnectionDescriptor>> RemovedSheetConnection
        {
            get
            {
                if (m_removedSheetConnection == null)
                    m_removedSheetConnection = new Dictionary<IOfficeConnectionContainer, List<ConnectionDescriptor>>();
                return m_removedSheetConnection;
            }
        }

        /// <summary>
        /// Wraps the base RefreshAction; it has no CanExecute, so it is always enabled.
        /// </summary>
        public ICommand RefreshCommand { get; private set; }

        /// <summary>
        /// Kept as RelayCommand rather than ICommand so RaiseCanExecuteChanged can be called when
        /// HasChanges flips.
        /// </summary>
        private RelayCommand _applyChangesCommand;
        public ICommand ApplyChangesCommand
        {
            get { return _applyChangesCommand; }
        }

        /// <summary>
        /// Kept as RelayCommand so OnSelectedItemChanged can re-evaluate its CanExecute when the
        /// selection moves.
        /// </summary>
        private RelayCommand _changeConnectionCommand;
        public ICommand ChangeConnectionCommand
        {
            get { return _changeConnectionCommand; }
        }

        private bool _hasChanges;
        /// <summary>
        /// Gates ApplyChangesCommand. Set to true by OnItemChecked and back to false by FillTree
        /// and by a completed ApplyChangesAction.
        /// </summary>
        public bool HasChanges
        {
            get { return _hasChanges; }
            set
            {
                // Returning early when the value is unchanged avoids redundant notifications, and
                // it also means setting false while already false never touches
                // _applyChangesCommand, even before the constructor has assigned it.
                if (value.Equals(_hasChanges)) { return; }
                _hasChanges = value;
                RaisePropertyChanged("HasChanges");
                // Makes the bound Apply button re-query its CanExecute, which reads HasChanges.
                _applyChangesCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Re-entrancy guard for OnItemChecked. While false, check messages are dropped. FillTree
        /// turns it off during the rebuild, and OnItemChecked turns it off while it propagates one
        /// user check through the tree.
        /// </summary>
        private bool _listenToItemChecks = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public ConnectionManagerActiveSheetConnectionViewModel()
            : base()
        {
            // The refresh command runs the base RefreshAction unconditionally.
            RefreshCommand = new RelayCommand(() => RefreshAction());
            // Apply is only enabled while HasChanges is true.
            _applyChangesCommand = new RelayCommand(() => ApplyChangesAction(), () => HasChanges);
            // A successful change is committed at once. When ChangeConnectionAction returns true,
            // the staged changes are applied and the tree refreshed without waiting for the Apply
            // button. A false result (cancel, same connection, error) leaves everything staged as
            // it was.
            _changeConnectionCommand = new RelayCommand(() =>
            {
                if (ChangeConnectionAction())
                {
                    ApplyChangesAction();
                    RefreshAction();
                }
            }, () => CanChangeConnection());
        }

        /// <summary>
        /// Subscribes to check and selection messages whose key is built from this instance's
        /// Token. Tree items are created with the same Token in FillTreeDisplayByConnection and
        /// FillTreeDisplayByConnectionContainer, so they reach this view model and not another one.
        /// </summary>
        public override void RegisterEvents()
        {
            base.RegisterEvents();

            Messenger.Default.Register<ConnectionManagerTreeItemViewModel>(this, MessageTypeGen.Generate(MessageType.EventItemChecked, Token.ToString(), null), OnItemChecked);
            Messenger.Default.Register<ConnectionManagerTreeItemViewModel>(this, MessageTypeGen.Generate(MessageType.EventItemSelected, Token.ToString(), null), OnItemSelected);
        }

        /// <summary>
        /// Predicate passed to InsertUserConnectionsForOtherApplications in ChangeConnectionAction.
        /// It is true only for a connection that is connected and is either a Nova connection or
        /// not persisted. For example, a connected, persisted, non-Nova connection gives false, and
        /// an unconnected one always gives false.
        /// </summary>
        public static bool DisplayConnectionsForOtherApplications(IUserConnection userConnection)
        {
            return userConnection.IsConnected && (ConnectionManager.IsNovaUserConnection(userConnection) || !userConnection.IsPersisted);
        }

        #region Static methods

        /// <summary>
        /// Applies staged report moves to the documents. For each container it builds a
        /// report-ident to new-descriptor map and a previous-descriptor to distinct-new-descriptors
        /// map. It hands the first to the container, then replicates custom members for every
        /// old/new pair. Null arguments are tolerated: a null change map does nothing, and a null
        /// removed map flags nothing as removed.
        /// </summary>
        public static void ChangeReportConnections(Dictionary<IOfficeConnectionContainer, List<ReportConnectionChange>> modifiedReportsConnection, Dictionary<IOfficeConnectionContainer, List<ConnectionDescriptor>> removedConnections)
        {
            if (modifiedReportsConnection != null)
            {
                foreach (IOfficeConnectionContainer ofcc in modifiedReportsConnection.Keys)
                {
                    // Groups new descriptors by previous descriptor so custom members are
                    // replicated once per distinct old/new pair rather than once per report.
                    Dictionary<ConnectionDescriptor, List<ConnectionDescriptor>> oldNewDic = new Dictionary<ConnectionDescriptor, List<ConnectionDescriptor>>();
                    if (ofcc.HasReports())
                    {
                        // Dictionary.Add throws on a repeated ident. ChangeConnectionAction
                        // removes a report's earlier entry before adding a new one, which keeps
                        // idents unique within a container's list.
                        Dictionary<string, ConnectionDescriptor> convertReports = new Dictionary<string, ConnectionDescriptor>();
                        foreach (ReportConnectionChange rcc in modifiedReportsConnection[ofcc])
                        {
                            // reportIdent is lowercase by default in FORMReportDesc's constructor
                            convertReports.Add(rcc.m_reportIdent, rcc.m_reportNewConnection);

                            // Example: R1 and R2 moved from X to Y and R3 moved from X to Z give X
                            // -> [Y, Z]; the Contains check keeps Y from being listed twice.
                            if (!oldNewDic.ContainsKey(rcc.m_reportPreviousConnection))
                                oldNewDic.Add(rcc.m_reportPreviousConnection, new List<ConnectionDescriptor>());

                            if (!oldNewDic[rcc.m_reportPreviousConnection].Contains(rcc.m_reportNewConnection))
                                oldNewDic[rcc.m_reportPreviousConnection].Add(rcc.m_reportNewConnection);
                        }
                        // Containers with reports get all report reassignments in one call, keyed
                        // by ident.
                        ofcc.SetReportsNewConnection(convertReports);
                    }
                    else
                    {
                        // in not a report , we ever have only one connection
                        ofcc.SetDefaultConnectionDescriptor(modifiedReportsConnection[ofcc][0].m_reportNewConnection, true);

                        // A container without reports reads only the first staged change; its
                        // single old/new pair is the only entry, so the replication loop below
                        // runs once for it.
                        oldNewDic.Add(modifiedReportsConnection[ofcc][0].m_reportPreviousConnection, new List<ConnectionDescriptor>());
                        oldNewDic[modifiedReportsConnection[ofcc][0].m_reportPreviousConnection].Add(modifiedReportsConnection[ofcc][0].m_reportNewConnection);
                    }
                    // The DocumentConnectionDesc instances created in this loop are not stored;
                    // only whatever their constructors do matters here.
                    foreach (Common.ConnectionDescriptor key in oldNewDic.Keys)
                    {
                        new DocumentConnectionDesc(key, ofcc);
                        foreach (Common.ConnectionDescriptor newConnectionDescriptor in oldNewDic[key])
                        {
                            var isSheetConnectionRemoved = false;
                            // The pair is flagged as removed when the old descriptor also appears
                            // in this container's removed list. The inner loop has no break, but a
                            // later match only sets the same true value again.
                            if ((removedConnections != null) && (removedConnections.ContainsKey(ofcc)))
                            {
                                foreach (var connectionToRemoved in removedConnections[ofcc])
                                {
                                    if (key.Equals(connectionToRemoved))
                                        isSheetConnectionRemoved = true;
                                }
                            }
                            new DocumentConnectionDesc(newConnectionDescriptor, ofcc);
                            // Custom members are copied from the old to the new descriptor for
                            // this container; the flag tells the helper whether the old connection
                            // is being detached from the container.
                            CustomMemberHelper.ReplicateCustomMember(key, newConnectionDescriptor, ofcc, isSheetConnectionRemoved);
                        }
                    }
                }
            }
        }
        #endregion
        #region Internals

        /// <summary>
        /// Whether a connection can be changed depends entirely on SelectedItem, so the command is
        /// re-queried on every selection change.
        /// </summary>
        protected override void OnSelectedItemChanged()
        {
            _changeConnectionCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The method handling both ways of filling the tree
        ///  - Returning to standard prior to by sheet view off
        ///  - New by sheet view
        /// </summary>
        protected override void FillTree()
        {
            // All three passes run under one try, and the finally block restores the check guard
            // even when building fails.
            try
            {
                // A rebuild resets the pending-changes flag, disabling Apply until the user checks
                // something again. The staging dictionaries are not cleared here.
                HasChanges = false;
                // Off while the old tree is read and the new one built, so items created and
                // expanded here do not reach OnItemChecked as user checks.
                _listenToItemChecks = false;

                #region FIRST PASS - handling check state retention, when refreshing (common to both types of tree fillings)

                //Dictionaries capture checked nodes which will be kept checked in next normal-top-level filling.  In this function, the same type of filling is performed, but using dictionaries.
                // where the dictionaries are repopulated with check information form the user's previous checking interaction.
                System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> checkedNodes = new Dictionary<string, List<string>>();
                // Both dictionaries map a connection node text to the container node texts under
                // it, in either layout. This lets a check state captured in one layout be restored
                // in the other.
                System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> uncheckedNodes = new Dictionary<string, List<string>>();
                // Points at checkedNodes or uncheckedNodes for the current item.
                System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> nodes;

                // the filed in nodes have been changed by the User
                if (Items.IsNullOrEmpty() == false && Items[0].Children.Count > 0)
                {
                    // for the first level of the tree
                    if (Items[0].Children[0] is ConnectionTreeItemViewModel)
                    {
                        // Here the checkable nodes are containers; the key comes from the
                        // connection item the container belongs to.
                        foreach (ConnectionContainerTreeItemViewModel item in Items[0].Descendants.OfType<ConnectionContainerTreeItemViewModel>().Where(item => (item.CanCheck)))
                        {
                            // IsChecked is nullable, so an indeterminate (null) node is recorded
                            // in uncheckedNodes.
                            if (item.IsChecked == true)
                                // key for each node checked = report or ofcc name
                                nodes = checkedNodes; // key for each node checked = report or ofcc name
                            else
                                nodes = uncheckedNodes;
                            // Two containers with the same text under one connection add the same
                            // value twice; Contains in the third pass is unaffected.
                            if (nodes.ContainsKey(item.ConnectionItem.Text) == false)
                                nodes.Add(item.ConnectionItem.Text, new List<string>());
                            nodes[item.ConnectionItem.Text].Add(item.Text); //add ConnectionContainer
                        }
                    }
                    else
                        foreach (ConnectionTreeItemViewModel item in Items[0].Descendants.OfType<ConnectionTreeItemViewModel>().Where(item => (item.CanCheck)))
                        {
                            // In this layout the checkable nodes are connection items; the key is
                            // the item's own text and the value the text of its container item.
                            if (item.IsChecked == true)
                                // key for each node checked = report or sheet name
                                nodes = checkedNodes; // key for each node checked = report or sheet name
                            else
                                nodes = uncheckedNodes;
                            if (nodes.ContainsKey(item.Text) == false)
                                nodes.Add(item.Text, new List<string>());

                            ConnectionContainerTreeItemViewModel cont = item.ConnectionContainerItem;
                            nodes[item.Text].Add(cont.Text); //add sheet
                        }
                }

                #endregion

                #region SECOND PASS - filling the tree (switching from top-level to Display-by-Sheet -level).

                // The old tree is discarded here; only the two dictionaries carry its check state
                // forward.
                Items.Clear();

                // Top level filling is by Connection
                if (IsDisplayingBySheet == false)
                    FillTreeDisplayByConnection();
                else // by sheet filling
                    FillTreeDisplayByConnectionContainer();

                #endregion

                // Expand everything
                Items.SelectMany(item => item.SelfAndDescendants).ToList().ForEach(vm => vm.IsExpanded = true);

                // The guard is turned back on before the restore pass, so check changes made while
                // restoring are not shielded by it.
                _listenToItemChecks = true;

                #region THIRD PASS - use the working dictionaries to check the nodes which retained a checked status (common to both types of tree fillings)

                // the filed in nodes have been changed by the User
                if (Items.IsNullOrEmpty() == false && Items[0].Children.Count > 0)
                {
                    // for the first level of the tree
                    if (IsDisplayingBySheet == true)
                        foreach (ConnectionTreeItemViewModel item in Items[0].Descendants.OfType<ConnectionTreeItemViewModel>().Where(item => (item.CanCheck)))
                        {
                            // By-sheet layout: a connection node is restored when its (connection
                            // text, container text) pair was captured. Example: checkedNodes
                            // holding "Conn1" -> ["Sheet1"] checks the Conn1 node under Sheet1. A
                            // pair found in checkedNodes wins over uncheckedNodes, and pairs found
                            // in neither keep the state the build gave them.
                            ConnectionContainerTreeItemViewModel item1 = item.ConnectionContainerItem;
                            if (checkedNodes.ContainsKey(item.Text) == true && checkedNodes[item.Text].Contains(item1.Text) == true)
                            {
                                // Both false and indeterminate are set to true; a node already
                                // true is left alone, so no check change is raised for it.
                                if (item.IsChecked == false || item.IsChecked == null)
                                    item.IsChecked = true;
                            }
                            else if (uncheckedNodes.ContainsKey(item.Text) == true && uncheckedNodes[item.Text].Contains(item1.Text) == true)
                            {
                                // Only a node that is true is cleared; an indeterminate node stays
                                // indeterminate.
                                if (item.IsChecked == true)
                                    item.IsChecked = false;
                            }
                        }
                    else
                        foreach (ConnectionContainerTreeItemViewModel item in Items[0].Descendants.OfType<ConnectionContainerTreeItemViewModel>().Where(item => (item.CanCheck)))
                        {
                            // By-connection layout: the checkable nodes are containers, so the key
                            // is the text of the connection item they belong to and the value
                            // their own text.
                            ConnectionTreeItemViewModel item1 = item.ConnectionItem;
                            if (checkedNodes.ContainsKey(item1.Text) == true && checkedNodes[item1.Text].Contains(item.Text) == true)
                            {
                                if (item.IsChecked == false || item.IsChecked == null)
                                    item.IsChecked = true;
                            }
                            else if (uncheckedNodes.ContainsKey(item1.Text) == true && uncheckedNodes[item1.Text].Contains(item.Text) == true)
                            {
                                if (item.IsChecked == true)
                                    item.IsChecked = false;
                            }
                        }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the tree can be left partially built.
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
            finally
            {
                // Runs on success too, where the flag is already true; it matters when an
                // exception skipped the earlier reset.
                _listenToItemChecks = true;
            }
        }

        #region FillTree internals

        /// <summary>
        /// One root per ConnectionUIWrapper, in list order; InitializeByConnection builds the nodes
        /// beneath each connection.
        /// </summary>
        private void FillTreeDisplayByConnection()
        {
            foreach (Classes.ConnectionUIWrapper entry in ConnectionUIWrapperList)
            {
                ConnectionTreeItemViewModel item = new ConnectionTreeItemViewModel(Token, entry);
                item.InitializeByConnection(); // Req 180454
                Items.Add(item);
            }
        }
        /// <summary>
        /// One root per container, built from the inverted map. Roots come in the dictionary's
        /// enumeration order, so the order of reports within a container is not preserved.
        /// </summary>
        private void FillTreeDisplayByConnectionContainer()
        {
            // Only if we reverse the repository, reports are ordered by Connection.

            Dictionary<IOfficeConnectionContainer, Dictionary<Classes.ConnectionUIWrapper, List<ReportDesc>>> revertedRepository = BuildRevertedTreeRepository();
            foreach (KeyValuePair<IOfficeConnectionContainer, Dictionary<Classes.ConnectionUIWrapper, List<ReportDesc>>> entry in revertedRepository)
            {
                ConnectionContainerTreeItemViewModel item = new ConnectionContainerTreeItemViewModel(Token, entry.Key);
                item.InitializeByConnectionContainer(entry.Value);
                Items.Add(item);
            }
        }

        // Create a dictionary with:
        //      - Key: IOfficeConnectionContainer to Value: Dictionary
        //          - Key: Classes.ConnectionUIWrapper to Value: List of ReportDesc
        // Report ordering is not kept.
        private Dictionary<IOfficeConnectionContainer, Dictionary<Classes.ConnectionUIWrapper, List<ReportDesc>>> BuildRevertedTreeRepository()
        {
            // Inverts the wrapper-to-container map. Example: W1 with Sheet1 -> [R1], and W2 with
            // Sheet1 -> [R2] and Sheet2 -> [R3], give Sheet1 -> {W1: [R1], W2: [R2]} and Sheet2 ->
            // {W2: [R3]}.
            Dictionary<IOfficeConnectionContainer, Dictionary<Classes.ConnectionUIWrapper, List<ReportDesc>>> returnValue =
                new Dictionary<IOfficeConnectionContainer, Dictionary<Classes.ConnectionUIWrapper, List<ReportDesc>>>();

            foreach (Classes.ConnectionUIWrapper connectionUIWrapper in ConnectionUIWrapperList)
            {
                foreach (KeyValuePair<IOfficeConnectionContainer, List<ReportDesc>> pair in connectionUIWrapper.DocumentToReportDesc)
                {
                    if (returnValue.ContainsKey(pair.Key) == false)
                    {
                        // The first wrapper that mentions a container creates its entry; later
                        // wrappers add to it.
                        returnValue.Add(pair.Key, new Dictionary<Classes.ConnectionUIWrapper, List<ReportDesc>>());
                    }
                    if (returnValue[pair.Key].ContainsKey(connectionUIWrapper) == false)
                    {
                        returnValue[pair.Key].Add(connectionUIWrapper, new List<ReportDesc>());
                    }
                    // Reports are copied into new lists with AddRange, so the inverted map does
                    // not share list objects with the wrappers.
                    returnValue[pair.Key][connectionUIWrapper].AddRange(pair.Value);
                }
            }

        return returnValue;
        }
        #endregion

        /// <summary>
        /// Selection messages from tree items replace SelectedItem.
        /// </summary>
        private void OnItemSelected(ConnectionManagerTreeItemViewModel item)
        {
            SelectedItem = item;
        }

        /// <summary>
        /// Handles a check message from a tree item. It is ignored while the guard is off. An
        /// accepted check marks HasChanges and propagates the new state down the subtree and up to
        /// its ancestors.
        /// </summary>
        private void OnItemChecked(ConnectionManagerTreeItemViewModel item)
        {
            if (!_listenToItemChecks) return;

            try
            {
                // Kept off during propagation, so check messages raised for the other nodes that
                // are changed are dropped rather than handled again.
                _listenToItemChecks = false;

                HasChanges = true;

                tvConnectionTree_AfterCheck(item);
            }
            finally
            {
                // Restored even when propagation throws, so later user checks are still heard.
                _listenToItemChecks = true;
            }
        }

        /// <summary>
        /// Commits the staged report moves and the check states to the documents, then recomputes
        /// the active connection. It is reached from the Apply button and right after a successful
        /// ChangeConnectionAction.
        /// </summary>
        private void ApplyChangesAction()
        {
            try
            {
                // Replication of custom members runs before the old descriptors are detached from
                // their containers below.
                ChangeReportConnections(ModifiedReportsConnection, RemovedSheetConnection);

                if (RemovedSheetConnection != null)
                {
                    foreach (KeyValuePair<IOfficeConnectionContainer, List<ConnectionDescriptor>> entry in RemovedSheetConnection)
                    {
                        foreach (ConnectionDescriptor connectionToRemove in entry.Value)
                        {
                            // Each staged old descriptor is detached from the container it was
                            // recorded for.
                            entry.Key.RemoveConnection(connectionToRemove);
                        }
                    }
                }

                // Both maps are emptied before the tree loop, so they are already clear if that
                // loop returns early.
                ModifiedReportsConnection.Clear();
                RemovedSheetConnection.Clear();

                // If the connection manager is already displayed in by sheet mode,
                // set the toggle to false by hand to avoid a crash
                if (IsDisplayingBySheet == true)
                    IsDisplayingBySheet = false;
                // if in regular, toggle.
                else
                    ToggleDisplayMode();
                
                // Post TREE VM Refactoring - the OfficeConnectionContainer refactoring - this works better for all circumstances.
                foreach (ConnectionTreeItemViewModel connectionNode in Items[0].Children)
                {
                    // The loop reads Items[0].Children as connection nodes. removeItem stays true
                    // only if no container under this connection is checked; in that case the
                    // connection is disconnected after the inner loop.
                    bool removeItem = true;

                    // The wrapper of the connection this node shows; its descriptor becomes the
                    // default for each container below.
                    Classes.ConnectionUIWrapper newConnectionUIWrapper = connectionNode.ConnectionUiWrapper;

                    foreach (ConnectionContainerTreeItemViewModel containerNode in connectionNode.Children)
                    {
                        IOfficeConnectionContainer ofcc = containerNode.ConnectionContainer;

                        // Only a strict true counts as checked; indeterminate containers take the
                        // unchecked branch.
                        if (containerNode.IsChecked == true)
                        {
                            removeItem = false;

                            // The ActiveSheet or any other won't have any connection attached till now
                            // It may cause problem if Apply button is clicked
                            if (ConnectionManager.IsConnectionOpened(newConnectionUIWrapper.ConnectionDescriptor))
                            {
                                // An already open connection is fetched; the result is not kept.
                                ConnectionManager.GetConnection(newConnectionUIWrapper.ConnectionDescriptor);
                            }
                            else
                            {
                                // With no open connection, the container is registered against the
                                // descriptor and an interactive logon is run.
                                new DocumentConnectionDesc(newConnectionUIWrapper.ConnectionDescriptor, ofcc);

                                try
                                {
                                    // Create and connect
                                    LogonController lLogonController = new LogonController();
                                    if (lLogonController.InteractiveLogon(UserConnectionManager.Instance.TryGetPersistedUserConnection(newConnectionUIWrapper.ConnectionDescriptor)) == false)
                                    {
                                        // A refused or cancelled logon returns from
                                        // ApplyChangesAction at once. Nodes not yet visited keep
                                        // their defaults, HasChanges stays true and the staged
                                        // maps are already empty.
                                        return;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The message joins the general error title, the not-connected
                                    // text and the exception message, separated by new lines, and
                                    // is logged at Info level; the method then stops as in the
                                    // refused-logon case.
                                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", Properties.IDSE_ERR_TITLE_GENERAL, Environment.NewLine, Properties.IDSE_ERR_CONNECTION_NOT_MADE, ex.Message);
                                    return;
                                }
                            }

                            // Only containers that are EPMExcelSheet instances get the sheet-level
                            // handling; other containers just take the default descriptor.
                            EPMExcelSheet epmSheet = ofcc as EPMExcelSheet;

                            if (epmSheet != null)
                            {
                                // An offline sheet is switched online before it is bound to the
                                // connection.
                                if (epmSheet.IsOnline() == false)
                                    epmSheet.OnlineMode();

                                ReportManagement.SheetOptions options = epmSheet.GetSheetOptions();
                                // persisted options
                                options.IsNotAnEPMSheet = false;
                                // The sheet is recorded as an EPM sheet in its persisted options.
                                options.Save();
                            }

                            // The container takes this connection as its default; the second
                            // argument is true on the checked path and false on the unchecked one.
                            ofcc.SetDefaultConnectionDescriptor(newConnectionUIWrapper.ConnectionDescriptor, true);
                        }
                        else
                        {
                            // The descriptor is still set, with false as the second argument, and
                            // EPM sheets are marked as not EPM sheets in their persisted options.
                            ofcc.SetDefaultConnectionDescriptor(newConnectionUIWrapper.ConnectionDescriptor, false);

                            EPMExcelSheet epmSheet = ofcc as EPMExcelSheet;

                            if (epmSheet != null)
                            {
                                SheetOptions options = epmSheet.GetSheetOptions();
                                // persisted options
                                // Req 59959
                                options.IsNotAnEPMSheet = true;
                                options.Save();
                            }
                        }
                    }

                    // A connection with no checked container is disconnected.
                    // InvalidConnectionException is logged and skipped; any other exception goes
                    // to the outer catch.
                    if (removeItem == true) // Req 153921
                    {
                        try
                        {
                            ConnectionManager.Disconnect(newConnectionUIWrapper.ConnectionDescriptor);
                        }
                        catch (InvalidConnectionException invalidConnection)
                        {
                            LogTraceHelper.Error(LoggingCategory.Connection, invalidConnection);
                        }
                    }
                }

                // The active connection is reset from the active container's default descriptor.
                // Nothing here happens when no container is active.
                if (ActiveContainer != null)
                {
                    // Reset the Active Connection accordingly
                    ConnectionManager.SetActiveConnectionDescriptor(ActiveContainer.GetDefaultConnectionDescriptor());

                    // Trigger events
                    if (OfficeApplicationManager.GetExcelApplication() != null)
                    {
                        // The event "ExcelEvents.xlAppEvents_SheetActivate" triggers loading members on selection, and sets filters...
                        ExcelEvents.xlAppEvents_SheetActivate(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet);
                    }
                    else
                    { // Close tree charts, filter and pagecontrols when not in Excel
                        // This was taken from the ReportConnected() event. ReportConnected(true) doesn't close the charts and filters.
                        ActiveContainer.ReportsConnected();
                    }
                }

                // Only reached when every node was handled without an early return.
                HasChanges = false;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and swallowed; HasChanges keeps its value in that
                // case.
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
        }

        /// <summary>
        /// Lets the user pick a new connection for the selected node and stages the move. Returns
        /// true only when a different connection was chosen and the staging finished; the caller
        /// then applies the changes and refreshes again.
        /// </summary>
        private bool ChangeConnectionAction()
        {
            try
            {
                string reportIdent;
                Classes.ConnectionUIWrapper selectedConnectionUIWrapper;
                IOfficeConnectionContainer selectedOfcc;
                bool bSelectionIsAtConnectionLevel;
                // The same resolution used by the command's CanExecute, here keeping its outputs;
                // false means nothing is selected that can be moved.
                if (!CanChangeConnection(out selectedConnectionUIWrapper, out selectedOfcc, out reportIdent, out bSelectionIsAtConnectionLevel))
                    return false;

                //Create a List of StringCompositions representing the list of report idents and the associated names to use for messages, with selectedItem 
                // report ident and name at the top. Used for making dependency check on the new connection made.
                List<StringComposition> reportsList = new List<StringComposition>();

                // A report selection adds its dependent reports first and the selected report
                // last. Example: R1 with dependents R2 and R3 gives [R2, R3, R1].
                if (reportIdent != null)
                {
                    Office.EPMReportManager repManager = EPMExcelReportManagerRepository.GetReportManager(selectedOfcc);
                    List<string> reportIdentList = repManager.GetDependentReportList(reportIdent);
                    foreach (string s in reportIdentList)
                        reportsList.Add(new StringComposition(s, s));
                    reportsList.Add(new StringComposition(reportIdent, SelectedItem.Text));
                }
                else if (!bSelectionIsAtConnectionLevel || IsDisplayingBySheet)
                {
                    // A container, or a connection in the by-sheet layout, with no children is a
                    // cell-based sheet and gets one entry built from that resource text; otherwise
                    // each child is read as a report node.
                    if (SelectedItem.Children.Count == 0)
                        reportsList.Add(new StringComposition(Properties.IDS_CELLBASED_SHEET, Properties.IDS_CELLBASED_SHEET));
                    else
                        foreach (ReportTreeItemViewModel reportItem in SelectedItem.Children)
                            reportsList.Add(new StringComposition(reportItem.ReportDesc.ReportIdent, reportItem.Text));
                }

                // dcd starts with the current descriptor; after the dialog its descriptor is
                // replaced by the chosen one.
                DocumentConnectionDesc dcd = new DocumentConnectionDesc(selectedConnectionUIWrapper.ConnectionDescriptor, selectedOfcc);

                //Open the connection manager to make a change of connection
                try
                {
                    // The global flag is set for the duration of the dialog and logon and cleared
                    // in the finally block on every exit path, including the early returns.
                    FPMXlGlobals.IschangingConnection = true;

                    // The container is activated before the exclusive connection id is read from
                    // the application.
                    selectedOfcc.Activate();
                    var exclusiveConnectionUniqueId = OfficeApplicationManager.OfficeApplication.GetCurrentExclusiveConnectionUniqueId();

                    using (var lConnForm = new ConnectionManagerLightDialog(exclusiveConnectionUniqueId))
                    {
                        // Candidates are the user connections of the same connection class,
                        // extended with connections from other applications that pass
                        // DisplayConnectionsForOtherApplications; a null load becomes an empty
                        // list.
                        var lConnectionClass = new[] { dcd.ConnectionDescriptor.ConnClass };
                        var connections = UserConnectionManager.Instance.LoadUserConnections(lConnectionClass) ?? new List<IUserConnection>();
                        UserConnectionManager.Instance.InsertUserConnectionsForOtherApplications(connections, DisplayConnectionsForOtherApplications);
                        // Only connections compatible with the exclusive connection id are
                        // offered.
                        lConnForm.UserConnectionsSource = connections.Where(uc => ConnectionManager.ExtensionManager.IsCompatible(uc, exclusiveConnectionUniqueId)).ToList();

                        // Any result other than OK cancels the change with nothing staged.
                        if (UIHelper.ShowDialog(lConnForm, null) != System.Windows.Forms.DialogResult.OK)
                            return false;

                        LogonController lLogonController = new LogonController();
                        IConnectionDescriptor lConnectionDescriptor = null;
                        // A failed logon also returns false with nothing staged.
                        if (!lLogonController.InteractiveLogon(lConnForm.SelectedUserConnection, out lConnectionDescriptor))
                            return false;

                        // The logon may return a descriptor; when it returns none, the chosen user
                        // connection's own descriptor is used.
                        if (lConnectionDescriptor != null)
                        {
                            dcd.ConnectionDescriptor = (ConnectionDescriptor)lConnectionDescriptor;
                        }
                        else
                        {
                            dcd.ConnectionDescriptor = lConnForm.SelectedUserConnection.ConnectionDescriptor;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures in the dialog or logon are logged at Info level and end the change
                    // with false.
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", Properties.IDSE_ERR_TITLE_GENERAL, Environment.NewLine, Properties.IDSE_ERR_CONNECTION_NOT_MADE, ex.Message);

                    return false;
                }
                finally
                {
                    FPMXlGlobals.IschangingConnection = false;
                }

                // compare the new connection with the current connection
                if (selectedConnectionUIWrapper.ConnectionDescriptor.GetPersistName() == dcd.ConnectionDescriptor.GetPersistName())
                {
                    // if this is the same connection than the first one, don't do anything
                    if (!selectedConnectionUIWrapper.ConnectionIsMade) // This is when the connection was not made till now
                        selectedConnectionUIWrapper.ConnectionIsMade = true;

                    // Picking a connection with the same persisted name stages nothing.
                    // ConnectionIsMade is set just before, and false keeps the caller from
                    // applying.
                    return false;
                }

                // cd is the new descriptor used for all staging below.
                Common.ConnectionDescriptor cd = dcd.ConnectionDescriptor;

                // move things in accord with the change of connection - add connection entry
                Classes.ConnectionUIWrapper newConnectionUIWrapper = null;

                // If the level of the selected node is Connection
                if (bSelectionIsAtConnectionLevel && !IsDisplayingBySheet)
                {
                    // Iterate over all its active documents
                    foreach (IOfficeConnectionContainer activeDocument in selectedConnectionUIWrapper.DocumentToReportDesc.Keys)
                    {
                        // First fill up RemovedSheetConnection
                        // it is absolutly usefull when the Ok button is make 
                        // it will be use after by ConnectionManagerActiveSheetConnectionViewModel
                        List<Common.ConnectionDescriptor> entry;
                        // Connection-level selection in the by-connection layout moves every
                        // container of the old connection. For each container, the old descriptor
                        // is staged for removal and one change per report is recorded.
                        if (!RemovedSheetConnection.ContainsKey(activeDocument))
                        {
                            entry = new List<Common.ConnectionDescriptor>();
                            RemovedSheetConnection.Add(activeDocument, entry);
                        }
                        else
                        {
                            entry = RemovedSheetConnection[activeDocument];
                        }

                        entry.Add(selectedConnectionUIWrapper.ConnectionDescriptor);

                        // Fill up the modified connection 
                        // Get the multiple report value
                        List<ReportConnectionChange> connectionChangesList;

                        // Earlier changes for the same reports are removed first, so each ident
                        // appears once in the container's change list when ChangeReportConnections
                        // builds its map.
                        if (ModifiedReportsConnection.ContainsKey(activeDocument))
                        {
                            connectionChangesList = ModifiedReportsConnection[activeDocument];
                            //Remove any unwanted entry
                            foreach (ReportDesc report in selectedConnectionUIWrapper.DocumentToReportDesc[activeDocument])
                            {
                                foreach (ReportConnectionChange rcc in connectionChangesList)
                                {
                                    // String.Compare with no options is a case-sensitive,
                                    // culture-aware comparison; 0 means the idents are equal.
                                    if (String.Compare(report.ReportIdent, rcc.m_reportIdent) == 0)
                                    {
                                        connectionChangesList.Remove(rcc);
                                        // Leaving the inner loop right after Remove avoids
                                        // enumerating a list that has just been modified, which
                                        // would throw; only the first entry with that ident is
                                        // removed.
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            connectionChangesList = new List<ReportConnectionChange>();
                            ModifiedReportsConnection.Add(activeDocument, connectionChangesList);
                        }

                        foreach (ReportDesc report in selectedConnectionUIWrapper.DocumentToReportDesc[activeDocument])
                        {
                            // Example: old wrapper X with Sheet1 -> [R1, R2] moved to Y adds (R1,
                            // Y, X) and (R2, Y, X) to Sheet1's change list, and X to
                            // RemovedSheetConnection[Sheet1].
                            connectionChangesList.Add(new ReportConnectionChange(report.ReportIdent, cd, selectedConnectionUIWrapper.ConnectionDescriptor));
                        }

                        if (!selectedConnectionUIWrapper.ActivatedDocuments.Contains(activeDocument))
                            selectedConnectionUIWrapper.ActivatedDocuments.Add(activeDocument);
                    }

                    // Finally update the Document in the new connection list
                    // Check whether the new connection to be used is not different from the one which already exist
                    foreach (Classes.ConnectionUIWrapper entryConnectionWrapper in ConnectionUIWrapperList)
                    {
                        // This branch matches an existing wrapper by persisted name, while the
                        // report-level branch below uses AreEqualAtApplicationLevel.
                        if (entryConnectionWrapper.ConnectionDescriptor.GetPersistName() == cd.GetPersistName())
                        {
                            newConnectionUIWrapper = entryConnectionWrapper;
                            break;
                        }
                    }

                    if (newConnectionUIWrapper == null) // If there is no existing entry having the report's connection, create one
                    {
                        // With no wrapper for the new descriptor, one is created and appended to
                        // the list that drives the tree.
                        newConnectionUIWrapper = new Classes.ConnectionUIWrapper(cd, true, false);
                        ConnectionUIWrapperList.Add(newConnectionUIWrapper);
                    }
                    else
                    {
                        newConnectionUIWrapper.ConnectionIsMade = true;
                    }

                    // Each document's reports move to the new wrapper. When it already has the
                    // document, the reports are appended; otherwise the old wrapper's list object
                    // itself is stored.
                    foreach (IOfficeConnectionContainer document in selectedConnectionUIWrapper.DocumentToReportDesc.Keys)
                    {
                        if (newConnectionUIWrapper.DocumentToReportDesc.ContainsKey(document))
                            newConnectionUIWrapper.DocumentToReportDesc[document].AddRange(selectedConnectionUIWrapper.DocumentToReportDesc[document]);
                        else
                            newConnectionUIWrapper.DocumentToReportDesc.Add(document, selectedConnectionUIWrapper.DocumentToReportDesc[document]);

                        if (!newConnectionUIWrapper.ActivatedDocuments.Contains(document))
                            newConnectionUIWrapper.ActivatedDocuments.Add(document);
                    }

                    // We should disconnect if not used anymore
                    // Req 153921
                    if (selectedConnectionUIWrapper.ConnectionIsMade)
                    {
                        // The old connection is disconnected when the new descriptor is BPC and on
                        // a different server. Otherwise, when the old connection equals the active
                        // one at application level, the new descriptor becomes active.
                        if (!(ConnectionDescriptor.AreOnSameServer(cd, selectedConnectionUIWrapper.ConnectionDescriptor))
                            && (cd.IsBpc() == true))
                        {
                            // Disconnect this connection
                            ConnectionManager.Disconnect(selectedConnectionUIWrapper.ConnectionDescriptor);
                        }
                        else if (ConnectionDescriptor.AreEqualAtApplicationLevel(ConnectionManager.GetActiveConnection().GetConnectionDescriptor(), selectedConnectionUIWrapper.ConnectionDescriptor))
                        { // if its the current connection but not the active connection, then a byproduct is that we will get a crash when we try to toggle this sheet's display mode.
                            ConnectionManager.SetActiveConnectionDescriptor(cd);
                        }
                    }
                    // The old wrapper leaves the list and the tree is rebuilt from the updated
                    // list.
                    ConnectionUIWrapperList.Remove(selectedConnectionUIWrapper);
                    RefreshAction();
                    return true;
                }
                else
                {
                    // For normal tree view, the level of a document is always a Report

                    // Fixed Bug 182498 : Setting the Reports to normal mode
                    // Changing connection descriptor of the reports 
                    // Required only when the connection type is fixed / non fireFly

                    List<ReportDesc> listOfReportDesc = selectedConnectionUIWrapper.DocumentToReportDesc[selectedOfcc];
                    // listOfReportDesc is the old wrapper's own list for the container. Matching
                    // reports are moved out of it into selectedReportDesc in reportsList order.
                    // Example: list [R1, R2, R3] with reportsList [R2, R1] leaves selected [R2,
                    // R1] and list [R3].
                    List<ReportDesc> selectedReportDesc = new List<ReportDesc>();
                    // Try to find out in selectedReportDesc all report corresponding to idents stored in reportIdentList
                    foreach (StringComposition sc in reportsList)
                    {
                        string compositionReportIdent = sc.key;
                        // Find out in selectedConnectionUIWrapper[selectedOfcc] the report describe by reportIdent
                        foreach (ReportDesc reportDesc in listOfReportDesc)
                        {
                            if (String.Compare(reportDesc.ReportIdent, compositionReportIdent) == 0)
                            {
                                selectedReportDesc.Add(reportDesc);
                                // Remove it from selectedConnectionUIWrapper[selectedOfcc]
                                listOfReportDesc.Remove(reportDesc);
                                // Leaving the loop after Remove avoids enumerating the modified
                                // list and moves at most one report per ident.
                                break;
                            }
                        }
                    }

                    // If the selectedOfcc is not connected to any reports, remove it
                    if (listOfReportDesc.Count == 0)
                    {
                        // Fixed HPQC Bug : PV-945
                        // Removing selectedOfcc from ActivatedDocuments when changing connection to reports within the old connection.
                        if (selectedConnectionUIWrapper.ActivatedDocuments.Contains(selectedOfcc))
                        {
                            selectedConnectionUIWrapper.ActivatedDocuments.Remove(selectedOfcc);
                        }
                        // When the container has no reports left under the old connection, it is
                        // dropped from the old wrapper and the old descriptor is staged for
                        // removal from it.
                        selectedConnectionUIWrapper.DocumentToReportDesc.Remove(selectedOfcc);

                        List<ConnectionDescriptor> entry;
                        if (!RemovedSheetConnection.ContainsKey(selectedOfcc))
                        {
                            entry = new List<ConnectionDescriptor>();
                            RemovedSheetConnection.Add(selectedOfcc, entry);
                        }
                        else
                        {
                            entry = RemovedSheetConnection[selectedOfcc];
                        }

                        entry.Add(selectedConnectionUIWrapper.ConnectionDescriptor);
                    }

                    // If the selectedConnectionUIWrapper is not connected to any document, remove it
                    if (selectedConnectionUIWrapper.DocumentToReportDesc.Count == 0)
                    {
                        // A wrapper with no documents left is disconnected under the same BPC and
                        // different-server rule as above, and is then removed from the list.
                        if (selectedConnectionUIWrapper.ConnectionIsMade)
                        {
                            if (!(ConnectionDescriptor.AreOnSameServer(cd, selectedConnectionUIWrapper.ConnectionDescriptor))
                                && (cd.IsBpc() == true))
                            {
                                // Req 153921 disconnect this connection
                                ConnectionManager.Disconnect(selectedConnectionUIWrapper.ConnectionDescriptor);
                            }
                        }
                        ConnectionUIWrapperList.Remove(selectedConnectionUIWrapper);
                    }

                    // Check whether the new connection to be used is not different from previous one
                    newConnectionUIWrapper = null;
                    // Looks for a wrapper equal to the new descriptor at application level; the
                    // first match is used.
                    foreach (Classes.ConnectionUIWrapper entryConnectionWrapper in ConnectionUIWrapperList) // Find the connection that is equal to the new report connection specified
                    {
                        if (ConnectionDescriptor.AreEqualAtApplicationLevel(entryConnectionWrapper.ConnectionDescriptor, cd))
                        {
                            newConnectionUIWrapper = entryConnectionWrapper;
                            break;
                        }
                    }

                    if (newConnectionUIWrapper == null) // If there is no existing entry having the report's connection, create one
                    {
                        // With no match, a new wrapper is created and appended.
                        newConnectionUIWrapper = new Classes.ConnectionUIWrapper(cd, true, false);
                        ConnectionUIWrapperList.Add(newConnectionUIWrapper);
                    }

                    // Set whether the wrapper was found or just created.
                    newConnectionUIWrapper.ConnectionIsMade = true;

                    if (!newConnectionUIWrapper.ActivatedDocuments.Contains(selectedOfcc))
                        newConnectionUIWrapper.ActivatedDocuments.Add(selectedOfcc);

                    List<ReportDesc> reportDescs;
                    // Gets or creates the new wrapper's report list for the container, then
                    // appends the moved reports to it.
                    if (newConnectionUIWrapper.DocumentToReportDesc.ContainsKey(selectedOfcc))
                    {
                        reportDescs = newConnectionUIWrapper.DocumentToReportDesc[selectedOfcc];
                    }
                    else
                    {
                        reportDescs = new List<ReportDesc>();
                        newConnectionUIWrapper.DocumentToReportDesc.Add(selectedOfcc, reportDescs);
                    }

                    foreach (ReportDesc reportDesc in selectedReportDesc)
                    {
                        reportDescs.Add(reportDesc);
                    }

                    // Update the Document In Modified
                    List<ReportConnectionChange> connectionChangesList;
                    // Earlier changes for the moved reports are removed first, so each ident
                    // appears once when the changes are applied.
                    if (ModifiedReportsConnection.ContainsKey(selectedOfcc))
                    {
                        connectionChangesList = ModifiedReportsConnection[selectedOfcc];
                        // remove any unwanted entry
                        foreach (ReportDesc report in selectedReportDesc)
                        {
                            foreach (ReportConnectionChange rcc in connectionChangesList)
                            {
                                if (String.Compare(report.ReportIdent, rcc.m_reportIdent) == 0)
                                {
                                    // Leaving the loop right after Remove avoids enumerating the
                                    // modified list.
                                    connectionChangesList.Remove(rcc);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        connectionChangesList = new List<ReportConnectionChange>();
                        ModifiedReportsConnection.Add(selectedOfcc, connectionChangesList);
                    }

                    // Now fill modified entry with the new values
                    foreach (ReportDesc report in selectedReportDesc)
                    {
                        // Changes are recorded only for reports that were actually found and
                        // moved; an ident in reportsList with no matching report stages nothing.
                        connectionChangesList.Add(new ReportConnectionChange(report.ReportIdent, cd, selectedConnectionUIWrapper.ConnectionDescriptor));
                    }

                    // The tree is rebuilt here; the command handler refreshes once more after
                    // applying.
                    RefreshAction();

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and give false, so the caller neither applies nor refreshes.
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
                return false;
            }
        }

        /// <summary>
        /// Overload used as the change command's CanExecute; the resolved values are discarded.
        /// </summary>
        private bool CanChangeConnection()
        {
            Classes.ConnectionUIWrapper selectedConnectionUIWrapper;
            IOfficeConnectionContainer selectedOfcc;
            string reportIdent;
            bool bSelectionIsAtReporConnectionLevel;

            return this.CanChangeConnection(out selectedConnectionUIWrapper, out selectedOfcc, out reportIdent, out bSelectionIsAtReporConnectionLevel);
        }

        /// <summary>
        /// Resolves the wrapper, container and report ident for SelectedItem. Report nodes take the
        /// first connection and first container found in AllParents. Connection nodes set the
        /// connection-level flag and use their container item. Container nodes count only in the
        /// by-connection layout. Any other type, or no selection, gives false.
        /// </summary>
        private bool CanChangeConnection(out Classes.ConnectionUIWrapper selectedConnectionUIWrapper, out IOfficeConnectionContainer selectedOfcc, out string reportIdent, out bool bSelectionIsAtConnectionLevel)
        {
            selectedConnectionUIWrapper = null;
            selectedOfcc = null;
            reportIdent = null;
            bSelectionIsAtConnectionLevel = false;

            // If an item of the tree view is selected (If item is neither null nor default)
            if (SelectedItem != null)
            {
                if (SelectedItem.ItemType == ItemType.Report)
                {
                    reportIdent = ((ReportTreeItemViewModel)SelectedItem).ReportDesc.ReportIdent;
                    selectedConnectionUIWrapper = SelectedItem.AllParents.OfType<ConnectionTreeItemViewModel>().First().ConnectionUiWrapper;
                    selectedOfcc = SelectedItem.AllParents.OfType<ConnectionContainerTreeItemViewModel>().First().ConnectionContainer;
                }
                else if (SelectedItem.ItemType == ItemType.Connection)
                {
                    // Only this case sets the flag that sends ChangeConnectionAction down its
                    // whole-connection path.
                    bSelectionIsAtConnectionLevel = true;

                    selectedConnectionUIWrapper = ((ConnectionTreeItemViewModel)SelectedItem).ConnectionUiWrapper;
                    selectedOfcc = ((ConnectionTreeItemViewModel)SelectedItem).ConnectionContainerItem.ConnectionContainer;
                }
                else if (SelectedItem.ItemType == ItemType.ConnectionContainer && !IsDisplayingBySheet)
                {
                    selectedOfcc = ((ConnectionContainerTreeItemViewModel)SelectedItem).ConnectionContainer;
                    selectedConnectionUIWrapper = ((ConnectionContainerTreeItemViewModel)SelectedItem).ConnectionItem.ConnectionUiWrapper;
                }
            }

            // Fix the FireFly Connection can't change connection
            if (selectedConnectionUIWrapper != null && selectedConnectionUIWrapper.ConnectionDescriptor.IsFireFly())
            {
                // A FireFly connection can only be changed once a query has been instantiated.
                if (!FireflyConnection.HasQueryInstanciated())
                    return false;
            }

            // True only when both a wrapper and a container were resolved.
            return (selectedOfcc != null && selectedConnectionUIWrapper != null);
        }

        /// <summary>
        /// Recursively checks or clears all the nodes in the tree below the selected node.
        /// </summary>
        /// <param name="item">The item to propagate check to.  Item will check its descendants.</param>
        /// <param name="isChecked">True if checking the limbs, false if clearing the check (fires whether the parent node is limb or leaf)</param>
        private void PropagateCheckToDescendants(ConnectionManagerTreeItemViewModel item, bool isChecked)
        {
            //Ignore all items whose image key is Missing.  They don't get checked or cleared.
            if (item.ImageKey == ItemState.Missing) // impacts the tvConnectionTree parent node of report
            {
                // A Missing item keeps its own state and image, and forces false for its whole
                // subtree. Example: checking a parent whose child is Missing clears all of that
                // child's descendants.
                isChecked = false;
            }
            else
            {
                // Items that cannot be checked still get their image updated to match the
                // propagated state.
                if (item.CanCheck)
                    item.IsChecked = isChecked;
                item.ImageKey = isChecked ? ItemState.Checked : ItemState.Unchecked;
            }

            // The recursion goes as deep as the tree below the item.
            foreach (ConnectionManagerTreeItemViewModel child in item.Children)
            {
                PropagateCheckToDescendants(child, isChecked);
            }
        }

        private void tvConnectionTree_AfterCheck(ConnectionManagerTreeItemViewModel item)
        {
            //Recursively fire the event down to child nodes
            try
            {
                // The cast fails when IsChecked is null; that exception is caught and logged
                // below, and nothing is propagated.
                PropagateCheckToDescendants(item, (bool)item.IsChecked);

                // Having propagated the change down the tree, update the entire tree to reflect new tristate settings.  So ancestors's states can change.
                foreach (ConnectionManagerTreeItemViewModel parent in item.AllParents)
                {
                    // Ancestors recompute their tri-state only after the whole subtree has been
                    // set, so each ancestor reads its children's final states.
                    parent.UpdateIsCheckedFromChildren();
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed; OnItemChecked has already set HasChanges to true.
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
        }
        #endregion
    }
}
