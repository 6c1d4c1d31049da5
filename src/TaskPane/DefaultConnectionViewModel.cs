/*
 * Lists the connected user connections for the active Office container, lets the user pick one as
 * the container's default connection and, for Firefly connections, a default query, and writes
 * that choice back to the container. Connection and default-query events are moved onto the UI
 * thread and rebuild the list through UpdateConnections, which reselects the container's current
 * default while SaveOnSelectedDefaultConnection is off, so showing existing state does not write
 * it back. Once saving is on, changing SelectedDefaultConnection or SelectedQuery calls
 * SaveDefaultConnection. For Firefly connections, that method puts the selected query's technical
 * name into a cloned descriptor. Commands open dialogs to choose a new connection or query and
 * unload applications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using FPMXLClient.Common;
using FPMXLClient.Common.CustomEventArgs;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Firefly.Variables;
using FPMXLClient.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.Persistence;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using WPFUILayer.Helpers;
using WPFUILayer.Interfaces;
using WPFUILayer.View.Base;
using WPFUILayer.ViewModel;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;

namespace FPMXLClient.TaskPane
{
    public class DefaultConnectionViewModel : EPMViewModelBase
    {
        #region Static Methods
        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is (connected &amp;&amp; BPC &amp;&amp;
        /// (unpersisted || launched externally)) || Nova. A Nova connection therefore passes
        /// whether or not it is connected. UpdateConnections passes this as the predicate to
        /// InsertUserConnectionsForOtherApplications.
        /// </summary>
        internal static bool DisplayUnpersistedConnectionsForOtherApplications(IUserConnection userConnection)
        {
            return userConnection.IsConnected && ((!userConnection.IsPersisted || AddInConfiguration.LaunchedFromExternalComponent) && ConnectionManager.IsBPC(userConnection)) || ConnectionManager.IsNovaUserConnection(userConnection);
        }
        #endregion

        #region Fields

        /// <summary>
        /// Bound list of selectable connections. UpdateConnections and FilterFIreflyUserConnections
        /// replace it through the property setter instead of editing it in place, so bindings see a
        /// new collection.
        /// </summary>
        private ObservableCollection<IUserConnection> _defaultConnections = new ObservableCollection<IUserConnection>();
        /// <summary>
        /// Unlike DefaultConnections, this collection is cleared and refilled in place by
        /// UpdateQueries, which keeps QueriesView pointing at the same source.
        /// </summary>
        private ObservableCollection<WPFUILayer.Model.TaskPane.QueryName> _queries = new ObservableCollection<WPFUILayer.Model.TaskPane.QueryName>();
        private IUserConnection _selectedDefaultConnection;
        /// <summary>
        /// UpdateQueries sometimes assigns this field directly, bypassing the SelectedQuery setter
        /// and its save.
        /// </summary>
        private WPFUILayer.Model.TaskPane.QueryName _selectedQuery;
        private bool _isQueryVisible;
        private RelayCommand _selectNewConnectionCommand;
        private RelayCommand _selectNewQueryCommand;
        private RelayCommand<IUserConnection> _unloadApplicationCommand;
        private RelayCommand<WPFUILayer.Model.TaskPane.QueryName> _unloadQueryApplicationCommand;
        private bool _isInTheEventThread;
        #endregion
        public ObservableCollection<IUserConnection> DefaultConnections
        {
            get
            {
                return _defaultConnections;
            }

            set
            {
                SetProperty("DefaultConnections", ref _defaultConnections, value);
            }
        }

        /// <summary>
        /// Created only by Initialize when an Office application exists; otherwise it stays null.
        /// </summary>
        public CollectionViewSource QueriesView { get; set; }

        public ObservableCollection<WPFUILayer.Model.TaskPane.QueryName> Queries
        {
            get
            {
                return _queries;
            }

            set
            {
                SetProperty("Queries", ref _queries, value);
            }
        }

        /// <summary>
        /// Gate for the two selection setters: while false, changing a selection only updates state
        /// and never calls SaveDefaultConnection. It starts false, and UpdateConnections sets it to
        /// true after its first successful reselection.
        /// </summary>
        public bool SaveOnSelectedDefaultConnection { get; set; }

        public IUserConnection SelectedDefaultConnection
        {
            get
            {
                return _selectedDefaultConnection;
            }

            set
            {
                // Kept so the selection can be put back if saving is cancelled by the user during
                // application loading.
                IUserConnection prevSelectedDefaultConnection = _selectedDefaultConnection;
                // The returned flag gates both the save and the revert below, so nothing is
                // written when SetProperty reports no change.
                bool result = SetProperty("SelectedDefaultConnection", ref _selectedDefaultConnection, value);

                // A null selection skips CheckConnectionType, so IsQueryVisible and Queries keep
                // whatever they showed for the previous connection.
                if (_selectedDefaultConnection == null)
                {
                    return;
                }

                // Runs before the save because SaveDefaultConnection reads SelectedQuery, which
                // CheckConnectionType rebuilds for Firefly connections.
                CheckConnectionType();

                try
                {
                    if (SaveOnSelectedDefaultConnection)
                    {
                        if (result)
                        {
                            SaveDefaultConnection(_selectedDefaultConnection);
                        }
                    }
                }
                catch (EPMUserCancelApplicationLoadingException)
                {
                    // With no previous selection the cancel is swallowed and the new selection
                    // stays. Otherwise the revert is handed to ThreadHelper.DelayExecute with a
                    // zero delay instead of running inside this catch.
                    if (prevSelectedDefaultConnection != null)
                    {
                        if (result)
                        {
                            ThreadHelper.DelayExecute(
                                () =>
                                {
                                    // Writes the field through SetProperty rather than the
                                    // property, so CheckConnectionType and this try/catch do not
                                    // run again for the restored value. The save is then issued
                                    // explicitly.
                                    SetProperty("SelectedDefaultConnection", ref _selectedDefaultConnection, prevSelectedDefaultConnection);
                                    SaveDefaultConnection(_selectedDefaultConnection);
                                }, TimeSpan.FromSeconds(0));
                        }
                    }
                }
            }
        }

        public WPFUILayer.Model.TaskPane.QueryName SelectedQuery
        {
            get
            {
                return _selectedQuery;
            }

            set
            {
                // Selecting a query saves the whole default connection, because
                // SaveDefaultConnection stores the query as the descriptor's application name.
                bool result = SetProperty("SelectedQuery", ref _selectedQuery, value);

                if (SaveOnSelectedDefaultConnection)
                {
                    if (result)
                    {
                        SaveDefaultConnection(SelectedDefaultConnection);
                    }
                }
            }
        }

        public bool IsQueryVisible
        {
            get
            {
                return _isQueryVisible;
            }

            set
            {
                SetProperty("IsQueryVisible", ref _isQueryVisible, value);
            }
        }

        public ICommand SelectNewConectionCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance.
                if (_selectNewConnectionCommand == null)
                {
                    _selectNewConnectionCommand = new RelayCommand(SelectNewConnection);
                }

                return _selectNewConnectionCommand;
            }
        }

        public ICommand SelectNewQueryCommand
        {
            get
            {
                if (_selectNewQueryCommand == null)
                {
                    _selectNewQueryCommand = new RelayCommand(SelectNewQuery);
                }

                return _selectNewQueryCommand;
            }
        }

        public ICommand UnloadApplicationCommand
        {
            get
            {
                if (_unloadApplicationCommand == null)
                {
                    // Parameterised command: the bound IUserConnection item is handed to
                    // UnloadApplication.
                    _unloadApplicationCommand = new RelayCommand<IUserConnection>(new Action<IUserConnection>(UnloadApplication));
                }

                return _unloadApplicationCommand;
            }
        }

        public ICommand UnloadQueryApplicationCommand
        {
            get
            {
                if (_unloadQueryApplicationCommand == null)
                {
                    // The bound QueryName item becomes the parameter of UnloadQueryApplication.
                    _unloadQueryApplicationCommand = new RelayCommand<WPFUILayer.Model.TaskPane.QueryName>(new Action<WPFUILayer.Model.TaskPane.QueryName>(UnloadQueryApplication));
                }

                return _unloadQueryApplicationCommand;
            }
        }
        public DefaultConnectionViewModel()
            : base()
        {
            Initialize();
        }
        /// <summary>
        /// Subscribes to three events, each handler wrapped in ThreadHelper.ExecuteOnUIThread so
        /// the bound collections are touched from the UI thread. The handlers are anonymous
        /// lambdas, so they cannot be removed, and every call of Initialize adds another set.
        /// </summary>
        public void Initialize()
        {
            if (OfficeApplicationManager.OfficeApplication != null)
            {
                ConnectionManager.ConnectedConnectionsChanged += (s, e) => ThreadHelper.ExecuteOnUIThread(() => ConnectionManager_ConnectedConnectionsChanged(s, e));
                OfficeApplicationManager.OfficeApplication.ActiveConnectionContainerDefaultConnectionChanged += (s, e) => ThreadHelper.ExecuteOnUIThread(() => OnDefaultConnectionChanged(s, e));
                ConnectionManager.DefaultQueryChanged += (s, e) => ThreadHelper.ExecuteOnUIThread(() => ConnectionManager_DefaultQueryChanged(s, e));
                QueriesView = new CollectionViewSource();
                QueriesView.Source = Queries;
            }
        }
        /// <summary>
        /// Thin forwarder so the lambda in Initialize has a named target.
        /// </summary>
        private void OnDefaultConnectionChanged(object s, EventArgs e)
        {
            OfficeApplication_ActiveConnectionContainerDefaultConnectionChanged(s, e);
        }
        private void OfficeApplication_ActiveConnectionContainerDefaultConnectionChanged(object sender, EventArgs e)
        {
            // Refresh is skipped while the Office application is not visible; the list is then
            // brought up to date only by a later event or call.
            if (OfficeApplicationManager.OfficeApplication != null && OfficeApplicationManager.OfficeApplication.IsVisible())
            {
                UpdateConnections(true);
            }
        }

        /// <summary>
        /// Any change to the set of connected connections forces a full re-read.
        /// </summary>
        private void ConnectionManager_ConnectedConnectionsChanged(object sender, EventArgs e)
        {
            if (OfficeApplicationManager.OfficeApplication != null && OfficeApplicationManager.OfficeApplication.IsVisible())
            {
                UpdateConnections(true);
            }
        }
        #region Methods

        /// <summary>
        /// Shows the query selector only for Firefly connections and refills its list.
        /// UpdateQueries is called with null, so it chooses the default query itself.
        /// </summary>
        private void CheckConnectionType()
        {
            FireflyUserConnection fireflyUserConnection = SelectedDefaultConnection as FireflyUserConnection;
            if (fireflyUserConnection != null)
            {
                UpdateQueries(null);
                // Needed because UpdateQueries may set _selectedQuery directly without raising a
                // change notification.
                RaisePropertyChanged(() => SelectedQuery);
                IsQueryVisible = true;
            }
            else
            {
                IsQueryVisible = false;
            }
        }

        /// <summary>
        /// With readAgain false the cached list is reused unless it is empty. The container's
        /// default is then reselected either way.
        /// </summary>
        public void UpdateConnections(bool readAgain)
        {
            try
            {
                if (readAgain || DefaultConnections.Count == 0)
                {
                    // Identifies the exclusive connection context; IsCompatible uses it to drop
                    // connections that do not belong to it.
                    string uniqueId = OfficeApplicationManager.OfficeApplication.GetCurrentExclusiveConnectionUniqueId();

                    var userConnectionsExcludingAFewApplications = UserConnectionManager.Instance.LoadAllUserConnections()
                                                                                         .Where(uc => uc.IsConnected)
                                                                                         .Where(uc => ConnectionManager.ExtensionManager.IsCompatible(uc, uniqueId));
                    
                    // Sorted by name before the fallback and the other applications' entries are
                    // appended, so those extra items are not part of the ordering.
                    var orderedDefaultConnections = userConnectionsExcludingAFewApplications
                        .OrderBy(uc => uc.Name)
                        .ToList();

                    //When starting the add-in from the start button, there might no loaded connections in Ribbon context.
                    //If the component is BPM, this function won't load additional connections.
                    //This might keep, for example, a BPM Solution offline.
                    var defaultDescriptor = ConnectionManager.GetFirstConnectedConnectionDescriptor(uniqueId);

                    // Fallback only when nothing was found, the add-in was started externally and
                    // the first connected descriptor is actually open. The persisted user
                    // connection for it is added if one exists.
                    if (orderedDefaultConnections.Count == 0 && AddInConfiguration.LaunchedFromExternalComponent && defaultDescriptor != null && ConnectionManager.IsConnectionOpened(defaultDescriptor))
                    {
                        IUserConnection userConnection = UserConnectionManager.Instance.TryGetPersistedUserConnection(defaultDescriptor);
                        
                        if (userConnection!=null)
                            orderedDefaultConnections.Add(userConnection);
                    }

                    UserConnectionManager.Instance.InsertUserConnectionsForOtherApplications(orderedDefaultConnections, DisplayUnpersistedConnectionsForOtherApplications);

                    // Assigned through the property so a new collection is published before
                    // filtering may replace it again.
                    DefaultConnections = new ObservableCollection<IUserConnection>(orderedDefaultConnections);

                    FilterFIreflyUserConnections();
                }

                ConnectionDescriptor activeConnectionDescriptor = OfficeApplicationManager.OfficeApplication.GetDefaultConnectionDescriptorForActiveContainer();

                // No container default, or nothing to choose from, clears the selection. Through
                // the setter's null check, this also skips saving.
                if (activeConnectionDescriptor == null || DefaultConnections.Count == 0)
                {
                    SelectedDefaultConnection = null;
                    return;
                }

                // Resolves the container's descriptor to one of the listed user connections.
                IUserConnection selectedConnection = UserConnectionManager.Instance.GetUserConnectionForConnectionDescriptor(activeConnectionDescriptor, DefaultConnections.ToList(), true);

                // Saving is switched off around the reselection so reflecting the container's
                // current default does not write it back to the container.
                SaveOnSelectedDefaultConnection = false;
                // FirstOrDefault with Equals returns the instance held in DefaultConnections, or
                // null when the resolved connection is not in the list.
                SelectedDefaultConnection = DefaultConnections.FirstOrDefault(dc => dc.Equals(selectedConnection));
                SaveOnSelectedDefaultConnection = true;
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, leaving the list and selection as far as they
                // had been updated.
                Logger.Error(LoggingCategory.AnalyzerOne, e);
            }
        }

        /// <summary>
        /// Hides duplicate unpersisted Firefly entries. An unpersisted one is hidden if a persisted
        /// one has the same descriptor, or if an earlier unpersisted one already had it. Example:
        /// persisted P(D1), unpersisted U1(D1), U2(D2), U3(D2) leaves P and U2; U1 and U3 are
        /// hidden.
        /// </summary>
        protected void FilterFIreflyUserConnections()
        {
            IEnumerable<IUserConnection> fireflyUserConnections = DefaultConnections.Where(uc => uc is FireflyUserConnection);
            // With no Firefly connections the query selector is hidden and the list is left as is.
            if (fireflyUserConnections == null || fireflyUserConnections.Count() == 0)
            {
                IsQueryVisible = false;
                return;
            }

            IEnumerable<IUserConnection> notPersistedConnections = fireflyUserConnections.Where(uc => !uc.IsPersisted);
            IEnumerable<IUserConnection> persistedConnections = fireflyUserConnections.Where(uc => uc.IsPersisted);
            bool showNotPersisted = notPersistedConnections != null && notPersistedConnections.Count() > 0;

            // With no unpersisted Firefly connections there is nothing to hide, and the list is
            // not rebuilt.
            if (!showNotPersisted)
            {
                return;
            }
            // Descriptor matching in both sets relies on ConnectionDescriptor's Equals and
            // GetHashCode.
            var persistedConList = new HashSet<ConnectionDescriptor>();
            foreach (IUserConnection us in persistedConnections)
            {
                persistedConList.Add(us.ConnectionDescriptor);
            }
            var keepfirstnotpersist = new HashSet<ConnectionDescriptor>();

            foreach (IUserConnection us in notPersistedConnections)
            {
                // There is no else here: a descriptor hidden for matching a persisted one is still
                // recorded as seen in the next check.
                if (persistedConList.Contains(us.ConnectionDescriptor))
                {
                    (us as FireflyUserConnection).SetVisible(false);
                }
                if (keepfirstnotpersist.Contains(us.ConnectionDescriptor))
                {
                    (us as FireflyUserConnection).SetVisible(false);
                }
                else
                {
                    keepfirstnotpersist.Add(us.ConnectionDescriptor);
                }
            }
           // Rebuilds from every item's IsVisible, non-Firefly connections included, and replaces
           // the collection through the setter.
           DefaultConnections = new ObservableCollection<IUserConnection>( DefaultConnections.Where(uc => uc.IsVisible).ToList());
        }

        /// <summary>
        /// Shows the connection dialog and logs on interactively. Only after both succeed is the
        /// choice applied: non-Firefly connections are saved directly, while for Firefly the query
        /// list is refreshed and the default report executed.
        /// </summary>
        public void SelectNewConnection()
        {
            try
            {
                string uniqueId = OfficeApplicationManager.OfficeApplication.GetCurrentExclusiveConnectionUniqueId();

                using (ConnectionManagerBasicDialog frm
                        = new ConnectionManagerBasicDialog(uniqueId))
                {
                    if (UILayer.Classes.UIHelper.ShowDialog(frm) == System.Windows.Forms.DialogResult.OK)
                    {
                        LogonController logonController = new LogonController();

                        if (logonController.InteractiveLogon(frm.SelectedUserConnection))
                        {
                            // UpdateQueries and the SelectedQuery setter in this branch read
                            // SelectedDefaultConnection, not frm.SelectedUserConnection.
                            if (frm.SelectedUserConnection.ConnectionDescriptor.IsFireFly())
                            {
                                UpdateQueries(null);
                                // Clearing first means the next assignment differs from the
                                // current value, so the setter's change path runs even when the
                                // first query was already selected.
                                SelectedQuery = null;
                                SelectedQuery = Queries.FirstOrDefault();
                                // initializeDefaultLayout is the inverse of the
                                // UseDefaultQueryLayout user preference.
                                AddIn.ExecuteDefaultReport(isLogon: false, initializeDefaultLayout: !UserPreferenceHelperBase.UseDefaultQueryLayout);
                            }
                            else
                            {
                                SaveDefaultConnection(frm.SelectedUserConnection);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Dialog, logon and save errors are logged only; the user sees no message from
                // this method.
                Logger.Error(LoggingCategory.AnalyzerOne, e);
            }
        }

        /// <summary>
        /// Without an active container nothing is saved. For Firefly connections, the application
        /// name comes from SelectedQuery's technical name, or from the connection's active
        /// application when no query name is set. It is applied to a clone of the descriptor, not
        /// to the user connection's own descriptor.
        /// </summary>
        public void SaveDefaultConnection(IUserConnection userConnection)
        {
            IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
            if (null != container)
            {
                ConnectionDescriptor connectionDescriptor = userConnection.ConnectionDescriptor;

                if (userConnection is FireflyUserConnection)
                {
                    IConnection connection = ConnectionManager.GetConnection(connectionDescriptor);
                    string appName = null;

                    if (SelectedQuery != null)
                    {
                        appName = SelectedQuery.TechnicalName;
                    }

                    //When query is not selected then select the active app as default.
                    if (string.IsNullOrEmpty(appName))
                    {
                        appName = connection.GetActiveApplicationName();
                    }

                    connectionDescriptor = userConnection.ConnectionDescriptor.Clone() as ConnectionDescriptor;

                    if (connectionDescriptor != null)
                    {
                        connectionDescriptor.SetApplicationName(appName);
                    }
                }

                // StaticConnectionDescription is only replaced when it already holds a value; a
                // null one stays null.
                if (ConnectionManager.StaticConnectionDescription != null)
                {
                    ConnectionManager.StaticConnectionDescription = connectionDescriptor;
                }

                container.SetDefaultConnectionDescriptor(connectionDescriptor, true);
            }
        }

        /// <summary>
        /// Unloads using the bound connection's own descriptor, with no application name
        /// substituted.
        /// </summary>
        public void UnloadApplication(IUserConnection iUserConnection)
        {
            ConnectionDescriptor connectionDescriptor = iUserConnection.ConnectionDescriptor;
            AddIn.UnloadApplication(connectionDescriptor);
        }

        /// <summary>
        /// The event's string parameter is an application name: it is loaded on the selected
        /// connection, made the default of the rebuilt query list and then saved. The handler does
        /// nothing unless the selected connection maps to a FireflyConnection.
        /// </summary>
        private void ConnectionManager_DefaultQueryChanged(object sender, EventArgs e)
        {
            StringEventArgs stringEventArgs = e as StringEventArgs;
            if (stringEventArgs == null || SelectedDefaultConnection == null)
            {
                return;
            }
            FireflyConnection conn = ConnectionManager.GetConnection(SelectedDefaultConnection.ConnectionDescriptor) as FireflyConnection;
            if (conn == null)
            {
                return;
            }
            ((ConnectionImpl)conn).LoadApplication(stringEventArgs.Param);
            UpdateQueries(stringEventArgs.Param);
            SaveDefaultConnection(SelectedDefaultConnection);
        }

        /// <summary>
        /// Rebuilds Queries for the selected connection, with the given application name, or a
        /// derived default, placed first and preselected. It does nothing without a selection or
        /// during a partial connection.
        /// </summary>
        protected void UpdateQueries(string defaultFullyQualifiedApplicationName)
        {
            if (SelectedDefaultConnection == null || FPMXlGlobals.PartialConnection)
            {
                return;
            }

            IConnection connection = ConnectionManager.GetConnection(SelectedDefaultConnection.ConnectionDescriptor);
            List<string> queries = connection.GetApplicationNameList();

            if (string.IsNullOrEmpty(defaultFullyQualifiedApplicationName))
            {
                // When the container's default is this same Firefly connection, its FmFile
                // property names the default query. If no variables id can be taken from that
                // name, the connection's own FmFile is used instead; otherwise the connection's
                // active application is used.
                FireflyConnectionDescriptor fireflyConnectionDescriptor = OfficeApplicationManager.OfficeApplication.GetDefaultConnectionDescriptorForActiveContainer() as FireflyConnectionDescriptor;

                if (fireflyConnectionDescriptor != null && fireflyConnectionDescriptor.Equals(connection.ConnectionDescriptor))
                {
                    defaultFullyQualifiedApplicationName = fireflyConnectionDescriptor.GetProperty(ConnectionProperty.FmFile);

                    string variablesId = FireflyConnectionHelper.GetVariablesIdFromFullyQualifiedQueryName(defaultFullyQualifiedApplicationName);
                    if (string.IsNullOrEmpty(variablesId))
                    {
                        defaultFullyQualifiedApplicationName = connection.ConnectionDescriptor.GetProperty(ConnectionProperty.FmFile);
                    }
                }
                else
                {
                    defaultFullyQualifiedApplicationName = connection.GetActiveApplicationName();
                }
            }

            if (!string.IsNullOrEmpty(defaultFullyQualifiedApplicationName))
            {
                // A default missing from the connection's list is loaded only when a variables id
                // can be derived from it and a variable container exists for that id. After
                // loading, the list is read again.
                if (queries == null || queries.Count == 0 || !queries.Contains(defaultFullyQualifiedApplicationName))
                {
                    try
                    {
                        string variablesId = FireflyConnectionHelper.GetVariablesIdFromFullyQualifiedQueryName(defaultFullyQualifiedApplicationName);

                        if (!string.IsNullOrEmpty(variablesId) && VariableContainerList.Instance.GetVariableContainer(variablesId) != null)
                        {
                            connection.LoadApplication(defaultFullyQualifiedApplicationName);
                            queries = connection.GetApplicationNameList();
                        }
                    }
                    catch (CancelException)
                    {
                        // CancelException propagates to the caller. Any other load error is shown
                        // in a message box and the list is built from what was already available.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        MessageBoxControler.Show(ex, null, Common.Properties.Resources.IDS_ERROR_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                }
            }

            if (queries != null)
            {
                // Saving is suspended while the list is rebuilt and restored afterwards to its
                // earlier value, not forced on.
                bool prevSaveOnSelectedDefaultConnection = SaveOnSelectedDefaultConnection;
                SaveOnSelectedDefaultConnection = false;

                Queries.Clear();
                // Moves the default to the front: [A, B, C] with default C becomes [C, A, B].
                if (queries.Contains(defaultFullyQualifiedApplicationName))
                {
                    queries.Remove(defaultFullyQualifiedApplicationName);
                    queries.Insert(0, defaultFullyQualifiedApplicationName);
                }
                FireflyConnection fireflyConnection = connection as FireflyConnection;
                foreach (var query in queries)
                {
                    string queryDisplayName = string.Empty;
                    if (fireflyConnection != null) queryDisplayName = fireflyConnection.GetQueryDisplayName(query);
                    // A query is listed only if some variable container has the same display name.
                    // Loaded applications without one are left out.
                    if (VariableContainerList.Instance.GetVariableContainerList().Any(vc => vc.QueryDisplayName.Equals(queryDisplayName)))
                    {
                        var queryName = new WPFUILayer.Model.TaskPane.QueryName()
                            {
                                Name =
                                    FireflyConnectionHelper
                                    .GetQueryNameFromTechnicalName(query,
                                                                   SelectedDefaultConnection
                                                                       .ConnectionDescriptor.ConnClass ==
                                                                   ConnectionClass.Firefly),
                                TechnicalName = query,
                                DisplayName = queryDisplayName
                            };
                        Queries.Add(queryName);
                    }
                }
                // Raised explicitly because the collection object itself did not change.
                RaisePropertyChanged("Queries");
                if (Queries.Any(q => q.TechnicalName == defaultFullyQualifiedApplicationName))
                {
                    // Set on the field, so there is no notification and no save. If the default is
                    // not listed, the previous selection is kept unchanged.
                    _selectedQuery = Queries.First(q => q.TechnicalName == defaultFullyQualifiedApplicationName);
                }
                SaveOnSelectedDefaultConnection = prevSaveOnSelectedDefaultConnection;
            }
        }

        /// <summary>
        /// Resolves the window factory through ContextObject each time a catalog dialog is needed.
        /// </summary>
        private static IView CreateCatalogView(ViewModel.Interface.ICatalogViewModel catalogViewModel)
        {
            return ContextObject.Get<IWindowFactory>().CreateView(WindowType.Catalog, catalogViewModel);
        }
        private static IVariableManager _variableManager;
        /// <summary>
        /// Resolved from ContextObject on first read and cached in a static field shared by all
        /// instances; the setter can replace the cached value.
        /// </summary>
        private static IVariableManager VariableManager
        {
            get
            {
                if (_variableManager == null)
                {
                    _variableManager = ContextObject.Get<IVariableManager>();
                }
                return _variableManager;
            }
            set
            {
                _variableManager = value;
            }
        }
        /// <summary>
        /// Loops on the catalog dialog until a query is applied or the user backs out. A general
        /// failure reopens the same catalog view model with the error in ExecutionResult. A closed
        /// variable prompt reopens the dialog. Cancel, CancelException and the overwrite error end
        /// the loop.
        /// </summary>
        public void SelectNewQuery()
        {
            bool withoutPrompts = false;
            IConnection connection = null;
            ViewModel.CatalogViewModel catalogViewModel = null;
            
            bool exit = false;
            while (!exit)
            {
                var tempQueryTechnicalName = string.Empty;
                try
                {

                    // After a general failure withoutPrompts is true, so the existing view model
                    // and connection are reused and keep the error text for the reopened dialog.
                    if (!withoutPrompts)
                    {
                        // A null SelectedDefaultConnection throws here on the first pass. With
                        // catalogViewModel still null, the general catch then ends the loop.
                        connection = ConnectionManager.GetConnection(SelectedDefaultConnection.ConnectionDescriptor);
                        catalogViewModel = new ViewModel.CatalogViewModel(connection as ICatalogConnection, false);
                    }
                    IView catalogView = CreateCatalogView(catalogViewModel);
                    var result = catalogView.ShowDialog(true);

                    // A dialog that is not confirmed, or has no selected query key, leaves the
                    // loop without changing anything.
                    if (result != System.Windows.Forms.DialogResult.OK ||
                        string.IsNullOrEmpty(catalogViewModel.SelectedQueryKey))
                    {
                        break;
                    }

                    string fileName = catalogViewModel.SelectedQueryKey;
                    // Kept outside the inner logic so the general catch can remove the variable
                    // container registered under this name.
                    tempQueryTechnicalName = catalogViewModel.SelectedQueryName;
                    FireflyConnection fireflyConnection = connection as FireflyConnection;

                    if (fireflyConnection == null)
                    {
                        throw new ArgumentException("The connection is not a Firefly connection");
                    }
                    // The technical name returned here, not the catalog's name, is what the query
                    // list, the save and the variable step use.
                    string queryTechnicalName = fireflyConnection.InitializeOlapApplication(fileName, tempQueryTechnicalName, true);

                    UpdateQueries(queryTechnicalName);
                    SaveDefaultConnection(SelectedDefaultConnection);
                    AddIn.ExecuteDefaultReport(isLogon: false, initializeDefaultLayout: !UserPreferenceHelperBase.UseDefaultQueryLayout);

                    try
                    {
                        // The flag is raised only around applying variable changes and cleared in
                        // finally, even when that call throws.
                        FPMXlGlobals.IsVariablesPrompted = true;
                        AddIn.ApplyVariablesChanges((OlapUtilities.IOlapApplication)((ConnectionImpl)fireflyConnection).GetApplication(queryTechnicalName));
                    }
                    finally
                    {
                        FPMXlGlobals.IsVariablesPrompted = false;
                    }
                 
                    exit = true;

                }
                catch (CancelException cancelException)
                {
                    Logger.Info(LoggingCategory.AnalyzerOne, cancelException.Message);

                    // A CancelException ends the loop silently apart from an info log entry.
                    exit = true;
                }
                catch (Common.Exception.VariablePromptViewCancelException)
                {
                    // do not show messagge when user closed the window
                }
                catch (CantWriteBecauseOfOverwrittingException cantWriteBecauseOfOverwrittingException)
                {
                    exit = true;
                    Logger.Error(LoggingCategory.AnalyzerOne, cantWriteBecauseOfOverwrittingException);
                    if (!FPMXlGlobals.IsOnSilentMode)
                    {
                        UILayer.ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.IDS_ERROR_CANT_WRITE_REPORT_OVERWRITING, cantWriteBecauseOfOverwrittingException);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(LoggingCategory.AnalyzerOne, ex);
                    // Any other failure switches to reuse mode so the dialog reopens with the
                    // error. When there was no view model to reuse, the loop ends instead.
                    withoutPrompts = true;
                    if (catalogViewModel != null)
                    {
                        catalogViewModel.ExecutionResult = ex.Message;
                    }
                    else
                    {
                        exit = true;
                    }
                    // Removes a variable container left behind by the failed attempt, looked up by
                    // the name the user chose in the catalog.
                    IVariableContainer variableContainer = VariableContainerList.Instance.GetVariableContainerByQueryDisplayName(tempQueryTechnicalName);
                    if (null != variableContainer)
                    {
                        VariableContainerList.Instance.Remove(variableContainer);
                    }
                    // In silent mode the error is only logged. Otherwise Firefly execution errors
                    // show a generic invalid-query message and other errors show their own
                    // message.
                    if (!FPMXlGlobals.IsOnSilentMode)
                    {
                        if (ex is Connection.Firefly.Exceptions.FireFlyExecutionException)
                        {
                            System.Windows.Forms.MessageBox.Show(Common.Properties.Resources.INVALID_QUERY_ERROR, Common.Properties.Resources.Error_General, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message, Common.Properties.Resources.Error_General, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unloads one query's application: the selected connection's descriptor is cloned and
        /// given the query's technical name as its application name, then passed to
        /// AddIn.UnloadApplication.
        /// </summary>
        public void UnloadQueryApplication(WPFUILayer.Model.TaskPane.QueryName queryName)
        {
            IUserConnection connection = SelectedDefaultConnection;
            ConnectionDescriptor connectionDescriptor = connection.ConnectionDescriptor.Clone() as ConnectionDescriptor;
            connectionDescriptor.SetApplicationName(queryName.TechnicalName);

            AddIn.UnloadApplication(connectionDescriptor);
        }
        #endregion
    }
}
