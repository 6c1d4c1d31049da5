/*
 * Shows saved server connections in a single-selection grid and lets a host form add, update,
 * remove and mark a default connection; each change is written to the connection store before the
 * grid's list changes. InitializeDataGridView builds the list from one of four sources: an
 * explicit list, BPC mode with single sign-on discovery, one exclusive extension, or all
 * non-exclusive connections. Except for the explicit list, it then keeps only connections
 * compatible with the running Office host, wraps them, and binds them to a SortableSearchableList
 * that carries over the previous sort and filter text. The selection survives rebuilds and sorts:
 * BeforeDatasourceSorted captures the selected item, GridSorted reselects it by reference, and
 * PreSelectUserConnection falls back to the default connection. Host forms react through three
 * events: selection changed, local-connection visibility changed, and connection requested by
 * Enter or double-click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Extensibility;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.Utils;
using FPMXLClient.Utils.Extensions;
using Application = Microsoft.Office.Interop.Excel.Application;
using FPMXLClient.Common;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.UILayer.Classes;

namespace FPMXLClient.Forms.Controls
{
    public class ConnectionManagerListUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Bound list behind the grid, replaced on every rebuild; the old instance is read only to
        /// copy its sort property and direction onto the new one.
        /// </summary>
        private SortableSearchableList<UserConnectionUIWrapper> _dataSource;
        /// <summary>
        /// Read only by the non-exclusive branch of InitializeDataGridView, where false adds
        /// LocalPackage to the excluded classes.
        /// </summary>
        private bool _showLocalConnections;
        /// <summary>
        /// Assigned only by CreateAllConnectionForOneAppset, so StopKeepAlive has nothing to stop
        /// until a BPC-mode rebuild has run.
        /// </summary>
        LogonController _controller;

        private System.ComponentModel.IContainer components = null;
        private ConnectionManagerDataGridView dgvConnections;

        /// <summary>
        /// Handed to PartialConnectWithSSO when BPC mode discovers connections for a partial
        /// descriptor.
        /// </summary>
        BPCCredentials _ssoCredentials;
        public BPCCredentials SsoCredentials { get => _ssoCredentials; set => _ssoCredentials = value; }
        /// <summary>
        /// When non-null, this list is shown as given: the mode, exclusivity, local, BOE and
        /// Office-host filters are all skipped.
        /// </summary>
        public List<IUserConnection> UserConnectionsSource { get; set; }

        /// <summary>
        /// Currently selected connection
        /// </summary>
        public UserConnectionUIWrapper SelectedUserConnectionWrapped
        {
            get
            {
                UserConnectionUIWrapper result = null;
                // The grid has MultiSelect off and full-row selection, so the first selected row
                // is the only one, and -1 means nothing is selected.
                int index = GetSelectedConnectionIndex();
                if (index >= 0)
                {
                    result = dgvConnections.Rows[index].DataBoundItem as UserConnectionUIWrapper;
                }
                return result;
            }
        }
        /// <summary>
        /// Unwraps the selected grid row; null when no row is selected.
        /// </summary>
        public IUserConnection SelectedUserConnection
        {
            get
            {
                IUserConnection result = null;
                var wrapper = SelectedUserConnectionWrapped;
                if (wrapper != null)
                {
                    result = wrapper.UserConnection;
                }
                return result;
            }
        }

        public bool ShowLocalConnections
        {
            get
            {
                return _showLocalConnections;
            }
            set
            {
                // Setting the same value again does nothing, so no rebuild or event happens.
                if (value != _showLocalConnections)
                {
                    _showLocalConnections = value;

                    //preserve selected UserConnection
                    var selUserConnection = SelectedUserConnection is LocalUserConnection
                        ? null
                        : this.SelectedUserConnection;
                    // Rebuilding is needed because the local-package exclusion is decided only
                    // when the list is loaded.
                    this.InitializeDataGridView();
                    // A local selection was replaced by null above, so this call cannot set
                    // ShowLocalConnections back to true and re-enter the setter; with null it
                    // falls back to the default connection.
                    PreSelectUserConnection(selUserConnection);
                    if (ShowLocalConnectionsChanged != null)
                    { ShowLocalConnectionsChanged(this, null); }
                }
            }
        }

        /// <summary>
        /// Is in BPC mode, i.e. Logon is used as a proxy to BPC Logon
        /// </summary>
        public bool IsBPCMode { get; set; }

        /// <summary>
        /// For C-LogonEx mode
        /// </summary>
        public string ExclusiveConnectionUniqueId { get; set; }

        /// <summary>
        /// A partial descriptor for sso only (no password, no login, no appsetname)
        /// The ConnectionClass and the serverurl are important for persistence!
        /// </summary>
        public ConnectionDescriptor PartialConnectionDescriptor { get; set; }

        public ConnectionManagerListUserControl()
        {
            InitializeComponent();
            // Enter in the grid and a double-click on cell content both raise ConnectionRequested,
            // so the host handles one event for both gestures.
            dgvConnections.KeyDown += this.OnKeyDown;
            dgvConnections.SelectionChanged += dgvConnections_SelectionChanged;
            dgvConnections.CellContentDoubleClick += this.dgvConnections_CellContentDoubleClick;
            dgvConnections.Sorted += this.GridSorted;
        }

        void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (ConnectionRequested != null) { ConnectionRequested(this, null); }
            }
        }

        /// <summary>
        /// Set by BeforeDatasourceSorted just before the list sorts and cleared after GridSorted
        /// has used it, so a sort with nothing selected leaves the selection alone.
        /// </summary>
        object _selectedItemBeforeSort = null;
        /// <summary>
        /// column sorted => if the datasource was sorted => the selected item is null => reselect manually the item
        /// </summary>
        void GridSorted(object sender, EventArgs e)
        {
            if (_selectedItemBeforeSort == null) { return; }
            // Matches by reference, because the same wrapper instance stays in the list after
            // sorting and only its row position changes.
            foreach (DataGridViewRow row in this.dgvConnections.Rows)
            {
                if (row.DataBoundItem == _selectedItemBeforeSort)
                {
                    row.Selected = true;
                    // Scrolls the reselected row into view, since after sorting it may be far from
                    // its old position.
                    dgvConnections.FirstDisplayedScrollingRowIndex = row.Index;
                    break;
                }
            }
            _selectedItemBeforeSort = null;
        }

        /// <summary>
        /// Fired if the user changes its current selected connection
        /// </summary>
        public event EventHandler SelectedUserConnectionChanged;

        /// <summary>
        /// Fired if you check "show local files"
        /// </summary>
        public event EventHandler ShowLocalConnectionsChanged;

        /// <summary>
        /// Fired if  the user presses the Enter key
        /// </summary>
        public event EventHandler ConnectionRequested;

        /// <summary>
        /// Fired after the control has been loaded
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // In the designer, no connections are loaded; at run time any load failure is
                // logged instead of escaping the control's load.
                base.OnLoad(e);
                if (!UILayer.Classes.UIHelper.IsInDesignMode)
                {
                    this.InitializeDataGridView();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LoggingCategory.UILayer, ex);
            }
        }

        private void dgvConnections_SelectionChanged(object sender, EventArgs e)
        {
            // Raised for every grid selection change, including the ones made in code by
            // PreSelectUserConnection and GridSorted.
            if (SelectedUserConnectionChanged != null) { SelectedUserConnectionChanged(this, null); }
        }

        private void dgvConnections_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (ConnectionRequested != null) { ConnectionRequested(this, null); }
        }

        /// <summary>
        /// Binds datasource to the grid
        /// Sets the apperarace and behavior of a grid
        /// </summary>
        private void InitializeDataGridView()
        {
            List<IUserConnection> userConnections;
            // An explicit source wins over every mode flag below.
            if (UserConnectionsSource != null)
            {
                userConnections = UserConnectionsSource;
            }
            else
            {
                if (this.IsBPCMode)
                {
                    // A FireFly partial descriptor loads FireFly and XmlaHttp classes; any other
                    // partial descriptor, or none, loads XmlaHttp only.
                    if ((PartialConnectionDescriptor != null) && PartialConnectionDescriptor.IsFireFly())
                    {
                        //include BOE
                        userConnections = UserConnectionManager.Instance.LoadUserConnections(ConnectionClass.FireFly, ConnectionClass.XmlaHttp);
                    }
                    else
                    {
                        userConnections = UserConnectionManager.Instance.LoadUserConnections(ConnectionClass.XmlaHttp);
                    }

                    //only BPC connections would be listed Ex: Application=BPC
                    if (PartialConnectionDescriptor != null)
                    {
                        // Discovery appends unpersisted connections to userConnections in place,
                        // so they go through the same property filter as the stored ones.
                        CreateAllConnectionForOneAppset(this.PartialConnectionDescriptor, userConnections);                        
                        if (PartialConnectionDescriptor.IsFireFly())
                        {
                            // For FireFly, a connection is kept only when server URL, logon server
                            // URL, group, model, broker and data source all compare equal to the
                            // partial descriptor's, and the connection class is the same.
                            userConnections = userConnections.Where(p => p.ConnectionDescriptor.GetProperty(ConnectionProperty.ServerUrl).CompareTo(PartialConnectionDescriptor.GetProperty(ConnectionProperty.ServerUrl), true) == 0 &&
                                p.ConnectionDescriptor.GetProperty(ConnectionProperty.LogonServerUrl).CompareTo(PartialConnectionDescriptor.GetProperty(ConnectionProperty.LogonServerUrl), true) == 0 &&
                                p.ConnectionDescriptor.GetProperty(ConnectionProperty.GroupId).CompareTo(PartialConnectionDescriptor.GetProperty(ConnectionProperty.GroupId), true) == 0 &&
                                p.ConnectionDescriptor.GetProperty(ConnectionProperty.ModelId).CompareTo(PartialConnectionDescriptor.GetProperty(ConnectionProperty.ModelId), true) == 0 &&
                                p.ConnectionDescriptor.GetProperty(ConnectionProperty.Broker).CompareTo(PartialConnectionDescriptor.GetProperty(ConnectionProperty.Broker), true) == 0 &&
                                p.ConnectionDescriptor.GetProperty(ConnectionProperty.DataSource).CompareTo(PartialConnectionDescriptor.GetProperty(ConnectionProperty.DataSource), true) == 0 &&
                                p.ConnectionDescriptor.ConnClass == PartialConnectionDescriptor.ConnClass)
                                .ToList();
                        }
                        else
                        {
                            // For other classes, only server URL, app set name and connection
                            // class must match.
                            userConnections = userConnections.Where(p => p.ConnectionDescriptor.GetProperty(ConnectionProperty.ServerUrl).CompareTo(PartialConnectionDescriptor.GetProperty(ConnectionProperty.ServerUrl), true) == 0 &&
                                p.ConnectionDescriptor.GetProperty(ConnectionProperty.AppSetName).CompareTo(PartialConnectionDescriptor.GetProperty(ConnectionProperty.AppSetName), true) == 0 &&
                                p.ConnectionDescriptor.ConnClass == PartialConnectionDescriptor.ConnClass)
                                .ToList();
                        }
                    }
                }
                else
                {
                    // Any value other than this marker, null included, selects the exclusive path.
                    if (this.ExclusiveConnectionUniqueId != "NonExclusiveConnectionId")
                    {
                        IConnectionExtension extension = ConnectionManager.ExtensionManager.GetByUniqueId(this.ExclusiveConnectionUniqueId);
                        if (extension != null)
                        {
                            // Loads the extension's connection type, then keeps only the
                            // connections that extension reports as compatible; an unknown id
                            // gives an empty list.
                            userConnections = UserConnectionManager.Instance.LoadUserConnections(extension.ConnectionType);
                            userConnections = userConnections.Where(uc => ConnectionManager.ExtensionManager.IsCompatible(uc, this.ExclusiveConnectionUniqueId)).ToList();
                        }
                        else
                        {
                            userConnections = new List<IUserConnection>();
                        }
                    }
                    else
                    {
                        // Starts empty and grows by class. For example, with locals hidden and no
                        // BOE data sources, it becomes LocalPackage and FireFly, and neither class
                        // is loaded.
                        ConnectionClass[] excluded = new ConnectionClass[0];
                        if (!this.ShowLocalConnections)
                        {
                            //exclude local connections
                            excluded = ArrayHelper.AddValue<ConnectionClass>(excluded, ConnectionClass.LocalPackage);
                        }
                        if (!ConnectionManager.HasBOEDataSources)
                        {
                            //exclude any BOE connection
                            excluded = ArrayHelper.AddValue<ConnectionClass>(excluded, ConnectionClass.FireFly);
                        }

                        userConnections = UserConnectionManager.Instance.LoadUserConnectionsExcept(excluded);
                        //and xml connection for GDCs that don't extend the basic connection object or libs or DataSource
                        userConnections = userConnections.Where(uc => ConnectionManager.ExtensionManager.IsExclusive(uc) == false)
                            .ToList();
                        // Runs after the exclusivity filter, so unpersisted FireFly duplicates are
                        // pruned from the final candidate set.
                        FilterFireflyGhostConnection(userConnections);
                    }
                }
                //get all connections that are available
                ApplicationType appType = OfficeApplicationManager.OfficeApplication.GetApplicationType();
                CompatibleOfficeApplicationType compatibleAppType = appType.ToExtensionAppType();
                userConnections = userConnections.Where(uc => ConnectionManager.ExtensionManager.IsCompatible(uc, compatibleAppType)).ToList();
            }
            IList<UserConnectionUIWrapper> userConnectionUIWrappers = new List<UserConnectionUIWrapper>();

            if (userConnections != null)
            {
                userConnectionUIWrappers = userConnections.Select(p => new UserConnectionUIWrapper(p)).ToList();
            }

            var previousDataSource = _dataSource;
            // A new list is created on every rebuild, so the sort handler must be attached again
            // here to keep the selection restored after sorts.
            _dataSource = new SortableSearchableList<UserConnectionUIWrapper>(userConnectionUIWrappers);
            _dataSource.BeforeListSorted += BeforeDatasourceSorted;
            //keeping the current sort
            if (previousDataSource != null)
            {
                // The previous sort is applied before binding, so the grid first shows the rows
                // already ordered.
                _dataSource.Sort(previousDataSource.SortProperty, previousDataSource.SortDirection);
            }
            previousDataSource = null;

            dgvConnections.DataSource = _dataSource;
            // Reapplies the last text passed to Filter, so a rebuild does not drop the user's
            // search.
            _dataSource.Filter(FilteringText);

            // Published before text filtering, so ListUrls holds every wrapper the rebuild
            // produced, not just the visible ones.
            ConnectionUIHelper.ListUrls = userConnectionUIWrappers.ToList();
        }

        /// <summary>
        /// Removes FireFly connections that are not persisted when a persisted FireFly connection
        /// matches them under the application-independent comparer. For example, [P1 persisted, G1
        /// ghost matching P1, G2 ghost with no match] becomes [P1, G2].
        /// </summary>
        internal static void FilterFireflyGhostConnection(List<IUserConnection> userConnections)
        {
            List<IFireflyUserConnection> peristedFF = new List<IFireflyUserConnection>();
            List<IFireflyUserConnection> ghostFF = new List<IFireflyUserConnection>();
            IFireflyUserConnection ffUC;
            foreach (IUserConnection uc in userConnections)
            {
                ffUC = uc as IFireflyUserConnection;
                if (ffUC != null)
                {
                    if (ffUC.IsPersisted)
                    {
                        peristedFF.Add(ffUC);
                    }
                    else
                    {
                        ghostFF.Add(ffUC);
                    }
                }
            }
            // Ghosts are first collected and then removed, so userConnections is not changed while
            // it is being enumerated.
            List<IFireflyUserConnection> remove = new List<IFireflyUserConnection>();
            foreach (IFireflyUserConnection ghost in ghostFF)
            {
                if (peristedFF.Contains(ghost, FireflyUserConnection.GetApplicationIndependantComparer()))
                {
                    remove.Add(ghost);
                }
            }
            //!\\ do not compare .equals because users could edit their persisted connections ! 
            remove.ForEach(x => userConnections.RemoveAll(y => ReferenceEquals(x, y)));
        }

        private void BeforeDatasourceSorted(object sender, EventArgs e)
        {
            // Captures the selection before the list reorders, because after sorting the grid no
            // longer knows which item was selected.
            if (dgvConnections.SelectedRows.Count > 0)
            {
                _selectedItemBeforeSort = dgvConnections.SelectedRows[0].DataBoundItem;
            }
        }

        private int GetSelectedConnectionIndex()
        {
            int result = -1;
            if (dgvConnections.SelectedRows.Count > 0)
            {
                result = dgvConnections.SelectedRows[0].Index;
            }
            return result;
        }

        /// <summary>
        /// Selects the given connection if the list holds it, and otherwise the connection flagged
        /// as default; with neither, the selection is left as it is.
        /// </summary>
        public void PreSelectUserConnection(IUserConnection userConnection)
        {
            bool found = false;
            if (userConnection != null)
            {
                // A local connection is hidden unless locals are shown, so showing them first
                // rebuilds the list and makes the connection findable.
                if (userConnection is LocalUserConnection) { ShowLocalConnections = true; }
                // Matches with the connection's Equals; SingleOrDefault throws if more than one
                // wrapper matches.
                var uiWrapper = _dataSource.SingleOrDefault(p => p.UserConnection.Equals(userConnection));
                if (uiWrapper != null)
                {
                    // The wrapper's position in the data source is used as the grid row index.
                    int selectedIndex = this._dataSource.IndexOf(uiWrapper);
                    dgvConnections.ClearSelection();
                    dgvConnections.Rows[selectedIndex].Selected = true;
                    found = true;
                }
            }
            if (!found)
            {
                var uiWrapper = _dataSource.SingleOrDefault(p => p.IsDefault);
                if (uiWrapper != null)
                {
                    int selectedIndex = this._dataSource.IndexOf(uiWrapper);
                    dgvConnections.ClearSelection();
                    dgvConnections.Rows[selectedIndex].Selected = true;
                }
            }
        }

        /// <summary>
        /// adds a new user connection
        /// </summary>
        public void Add(IUserConnection userConnection)
        {
            // Persists through the store that the manager returns for this connection, then
            // appends the wrapper to the bound list; null is ignored.
            if (userConnection != null)
            {
                UserConnectionManager.Instance[userConnection].Update(userConnection);
                _dataSource.Add(new UserConnectionUIWrapper(userConnection));
            }
        }

        public void RemoveCurrentConnection()
        {
            if (this.SelectedUserConnection != null)
            {
                // Deletes from the store first; the selected wrapper is read before it leaves the
                // list, because once removed it can no longer be found through the grid selection.
                UserConnectionManager.Instance[this.SelectedUserConnection].Delete(this.SelectedUserConnection);
                _dataSource.Remove(this.SelectedUserConnectionWrapped);
            }
        }

        /// <summary>
        /// Does nothing unless a row is selected and a replacement is given; the replacement is
        /// saved and its wrapper takes the selected row's slot in the bound list.
        /// </summary>
        public void UpdateCurrentConnectionBy(IUserConnection userConnection)
        {
            if ((this.SelectedUserConnection != null) && (userConnection != null))
            {
                UserConnectionManager.Instance[userConnection].Update(userConnection);
                //update object from datasource
                _dataSource[this.GetSelectedConnectionIndex()] = new UserConnectionUIWrapper(userConnection);
            }
        }

        public void SetCurrentConnectionAsDefault()
        {
            if (this.SelectedUserConnection != null)
            {
                // Stores only the id of the default connection; Save writes the preference.
                UserPreferenceHelperBase.DefaultConnectionId = this.SelectedUserConnection.Id;
                UserPreferenceHelperBase.Save();
                // Repaints the rows so the default marker moves to the newly chosen connection
                // without rebuilding the list.
                this.dgvConnections.Refresh();
            }
        }

        public void RefreshList()
        {
            // Reloads from the store or explicit source with the current flags, keeping the sort
            // and filter text.
            this.InitializeDataGridView();
        }

        /// <summary>
        /// Filters the DataSource using the given text.
        /// 
        /// </summary>
        public void Filter(string text)
        {
            // Remembered so that InitializeDataGridView can reapply it to each newly created list.
            this.FilteringText = text;
            _dataSource.Filter(text);
        }

        protected string FilteringText { get; set; }

        #region BPC Extra

        public void StopKeepAlive()
        {
            // Acts only on a REST connection held by the controller that discovery created; for
            // any other kind of connection it does nothing.
            if ((_controller != null) && (_controller.CurrentLogon != null) &&
                (_controller.CurrentLogon.Connection != null))
            {
                var c = _controller.CurrentLogon.Connection as RESTConnection;
                if (c == null) return;
                c.StopKeepAlive();
            }
        }
        /// <summary>
        /// For BPC mode a partial connection descriptor is enough
        /// We try to enumerate all available connections descriptors for the partial connection descriptor
        /// </summary>
        private void CreateAllConnectionForOneAppset(ConnectionDescriptor partialConnectionDescriptor, List<IUserConnection> userConnections)
        {
            // Connects once with single sign-on, asks the live connection for every descriptor of
            // the partial descriptor's app set, and appends the ones not yet persisted.
            if (partialConnectionDescriptor == null) { return; }
            if (userConnections == null) { userConnections = new List<IUserConnection>(); }
            // The persisted connection for the partial descriptor, if any, is the base that
            // PartialConnectWithSSO connects with.
            IUserConnection nbuc = UserConnectionManager.Instance.TryGetPersistedUserConnection(partialConnectionDescriptor);
            _controller = new LogonController();
            IConnection tempConnection;
            try
            {
                // A connection failure is logged with server URL and app set name, and the method
                // returns without adding anything.
                tempConnection = _controller.PartialConnectWithSSO(nbuc, SsoCredentials);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, "The connection is impossible with the server {0} and the appset {1}",
                    partialConnectionDescriptor.GetProperty(ConnectionProperty.ServerUrl),
                    partialConnectionDescriptor.GetProperty(ConnectionProperty.AppSetName));
                return;
            }
            if (tempConnection == null)
            { return; }

            IUserConnection uc;                        
            try
            {
                foreach(ConnectionDescriptor cd in tempConnection.EnumAllConnectionDescriptorForOneAppset(partialConnectionDescriptor))
                {
                    // Each discovered descriptor is first looked up in the store, so stored
                    // connections already in the list are not added twice.
                    uc = UserConnectionManager.Instance.TryGetPersistedUserConnection(cd);
                    // Each connection gets its own copy of its descriptor, so later edits do not
                    // change the descriptor returned by the lookup.
                    uc.ConnectionDescriptor = uc.ConnectionDescriptor.Clone() as ConnectionDescriptor;
                    if (!uc.IsPersisted) userConnections.Add(uc);
                }
            }
            finally
            {
                // The temporary connection is used only for enumeration and is closed once the
                // descriptors have been collected.
                if (tempConnection != null) { tempConnection.Disconnect(); }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// MultiSelect off and FullRowSelect set here are what make SelectedRows[0] the single
        /// selected connection everywhere else in the control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionManagerListUserControl));
            this.dgvConnections = new ConnectionManagerDataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConnections)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvConnections
            // 
            this.dgvConnections.AllowUserToAddRows = false;
            this.dgvConnections.AllowUserToDeleteRows = false;
            this.dgvConnections.AllowUserToResizeRows = false;
            this.dgvConnections.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvConnections.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvConnections.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvConnections.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvConnections, "dgvConnections");
            this.dgvConnections.MultiSelect = false;
            this.dgvConnections.Name = "dgvConnections";
            this.dgvConnections.RowHeadersVisible = false;
            this.dgvConnections.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // ConnectionManagerListUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvConnections);
            this.Name = "ConnectionManagerListUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.dgvConnections)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
