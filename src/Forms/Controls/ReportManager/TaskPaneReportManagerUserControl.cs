/*
 * Hosts the report-building side panel: it binds a report engine to a dimension tree and three
 * axis grids (filter, row, column), and turns the user's changes into report builds or refreshes
 * in the active Office document. Initialize is the central step: it detaches every handler,
 * disposes the old engine, rebuilds the report list and connection label, creates a new engine for
 * the current connection, then re-attaches everything. Hierarchy and member changes from the
 * engine call UpdateReport right away, or only enable the Update button while updates are
 * deferred. UpdateReport saves an undo point first and restores it if the update is cancelled.
 * Document events (active cell, deleted reports, connection changes, sheet locking) update the
 * panel and keep the enabled and visible state of its buttons and panels in step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.Common;
using FPMXLClient.EvdreManagement;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using FPMXLClient.Office.HotShapes;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.UI;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Controls;
using FPMXLClient.Logging;
using FPMXLClient.Persistence;

namespace FPMXLClient.Forms.Controls.ReportManager
{
    /// <summary>
    /// Most members expect Initialize to have run with a connection and an open document; until
    /// then _engine is null, and ShowMemberSelector, IsLeftToRight and UpdateReport would
    /// dereference it.
    /// </summary>
    public class TaskPaneReportManagerUserControl : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Rebuilt on every Initialize and set to null when the active connection disappears;
        /// IsInitialized reports whether one exists.
        /// </summary>
        private ReportManagerEngine _engine;
        /// <summary>
        /// Hot shape found for the single active Excel cell; the hot-link label click acts on it
        /// and ignores the click while it is null.
        /// </summary>
        private HotShape _currentHotShape;
        /// <summary>
        /// Null means the panel is composing a new report; UpdateReport then builds one and stores
        /// it here.
        /// </summary>
        private DynamicReport _report;
        /// <summary>
        /// Stays true until the first Initialize finishes, so grid auto-sizing during that first
        /// pass does not raise ResizeRequested; Initialize raises it once itself.
        /// </summary>
        private Boolean _initializing = true;
        /// <summary>
        /// Holds the user's defer setting while the engine forces deferral, so
        /// RestoreDeferLayoutUpdateRequested can put it back.
        /// </summary>
        private bool _storedDeferLayout = false;
        /// <summary>
        /// Created lazily the first time the connection label has to be truncated, and carries the
        /// full connection text.
        /// </summary>
        private System.Windows.Forms.ToolTip m_toolTip = null;
        /// <summary>
        /// Full "connected on" text; ResizeLabelConnectionName truncates from this, not from the
        /// label, so widening the panel can restore the whole text.
        /// </summary>
        private string _connectionName = string.Empty;
        /// <summary>
        /// These three handlers are built once in OnLoad and kept, so Initialize and the other
        /// methods can remove exactly the delegate instances they added.
        /// </summary>
        private EventHandler _activeReportCellEventHandler;
        private EventHandler _reportDeletedEventHandler;
        private EventHandler _activeConnectionChangeEventHandler;
        /// <summary>
        /// Application whose CurrentViewPreferencesChanged event the dimension tree is attached to.
        /// </summary>
        private IOlapApplication _viewPreferencesApplication;

        /// <summary>
        /// Raised with the new report as sender and null arguments, only after the report has been
        /// built and refreshed.
        /// </summary>
        public event EventHandler ReportCreated;
        public event EventHandler ReportUpdated;
        /// <summary>
        /// Raised after Initialize, after every UpdateReport and when a grid changes height outside
        /// the first initialization, so the host can resize the pane.
        /// </summary>
        public event EventHandler<EventArgs> ResizeRequested;

        #endregion

        #region Public Classes

        /// <summary>
        /// Mirrors DeferUpdateCheckBox, except while the engine has forced deferral via
        /// ForceDeferLayoutUpdateRequested.
        /// </summary>
        public bool DeferLayoutUpdate { get; private set; }

        public IOlapApplication EngineApplication
        {
            get
            {
                if (_engine == null)
                {
                    return null;
                }

                return _engine.Application;
            }
        }

        public bool IsLeftToRight
        {
            get
            {
                // True only when the engine's RowHeaderShift is positive.
                return _engine.RowHeaderShift > 0;
            }
        }

        /// <summary>
        /// Setting this always runs a full Initialize; use SetReport(false, …) to change the report
        /// without rebuilding the engine.
        /// </summary>
        public DynamicReport Report
        {
            get
            {
                return _report;
            }
            set
            {
                _report = value;
                Initialize();
            }
        }

        public void SetReport(bool withInitialize, DynamicReport report)
        {
            _report = report;
            if (withInitialize)
            {
                Initialize();
            }
        }

        /// <summary>
        /// With a report, this is that report's connection; without one, the globally active
        /// connection, or null if none exists.
        /// </summary>
        public IConnection CurrentConnection
        {
            get
            {
                IConnection connection = null;

                if (Report != null)
                {
                    try
                    {
                        connection = ConnectionManager.GetConnection(Report.ConnectionDescriptor);

                        // Outside a BPF action, the report's application name is made active on
                        // the connection, so every read of this property can switch the
                        // connection's active application.
                        if (!FPMXlGlobals.RunBPFAction)
                        {
                            if (!string.IsNullOrEmpty(Report.ApplicationName))
                            {
                                connection.SetActiveApplicationName(Report.ApplicationName);
                            }
                        }
                    }
                    catch
                    {
                        connection = null;
                    }
                }
                else if (ConnectionManager.HasActiveConnection())
                {
                    connection = ConnectionManager.GetActiveConnection();
                }

                return connection;
            }
        }

        /// <summary>
        /// Prefers the report's own OlapApplication; falls back to the connection's active
        /// application only when a document container is active and the report supplied none.
        /// </summary>
        public IOlapApplication CurrentApplication
        {
            get
            {
                IConnection connection = null;
                IOlapApplication officeApplication = null;

                if (Report != null)
                {
                    try
                    {
                        connection = ConnectionManager.GetConnection(Report.ConnectionDescriptor);
                        officeApplication = Report.OlapApplication;

                    }
                    catch
                    {
                        connection = null;
                        officeApplication = null;
                    }
                }
                else if (ConnectionManager.HasActiveConnection())
                {
                    connection = ConnectionManager.GetActiveConnection();
                }

                if (connection != null && OfficeApplicationManager.OfficeApplication.TryGetActiveContainer() != null && officeApplication == null)
                {
                    officeApplication = connection.GetActiveApplication();
                }

                return officeApplication;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Setting Checked from the saved preference raises CheckedChanged when it is true, which
        /// saves the same value again and leaves UpdateButton disabled because no engine exists
        /// yet.
        /// </summary>
        public TaskPaneReportManagerUserControl()
        {
            this.InitializeComponent();
            if (!this.DesignMode)
            {
                this.DeferLayoutUpdate = UserPreferenceHelperBase.DeferLayoutUpdate;
                this.DeferUpdateCheckBox.Checked = this.DeferLayoutUpdate;
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Handlers are attached here rather than in the constructor, and Initialize relies on the
        /// wrapped handler fields created at the end of this method.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!this.DesignMode)
            {
                // Aply image for swap axes button
                UIHelper.SetButtonImage(this.btnSwitchAxes, Common.Properties.InvariantResources.SwapAxes);

                // Set image for highlight button
                UIHelper.SetButtonImage(this.buttonHighLight, Common.Properties.InvariantResources.highlightReport);

                // Set image for versioning display button
                UIHelper.SetButtonImage(this.buttonSwitchVersioningDisplay, Common.Properties.InvariantResources.SwitchVersioningDisplayVH);

                // Only with excel show the report highlight button
                var currentApplicationType = OfficeApplicationManager.OfficeApplication.GetApplicationType();
                // The highlighter works on worksheets, so the click handler is attached only in
                // Excel and the button is hidden elsewhere.
                if (currentApplicationType == ApplicationType.Excel)
                {
                    this.buttonHighLight.Click += new EventHandler(buttonHighLight_Click);
                }
                else
                {
                    this.buttonHighLight.Visible = false;
                }

                this.btnSwitchAxes.Click += new EventHandler(this.btnSwitchAxes_Click);
                this._activeReportCellEventHandler = new SynchronizedUiHandler(this, this.EPMExcelReportManagerRepository_ActiveReportCellChangedEvent).Handler;
                this._reportDeletedEventHandler = new SynchronizedUiHandler(this, this.EPMExcelReportManagerRepository_ReportDeletedEvent).Handler;
                this._activeConnectionChangeEventHandler = new SynchronizedUiHandler(this, this.ConnectionManager_ActiveConnecionChangedEvent).Handler;
            }
        }
        #endregion

        #region Public methods

        public bool ShowMemberSelector(bool rowAxis, int dimensionIndex)
        {
            return this._engine.ShowMemberSelector(rowAxis, dimensionIndex);
        }

        /// <summary>
        /// Can run many times (when Report is set, after a new report is built, from SetReport);
        /// removing every subscription first and adding it again at the end keeps each handler
        /// attached once per pass.
        /// </summary>
        public void Initialize()
        {
            if (this.DesignMode) return;
            try
            {
                // Unfortunatly this gets lost, because unsubscribing always breaks early, when already
                // unsubscribed (_engine == null, see below). Therefore, we should resubscribe it here.
                OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().LockingRequested -= this.OnLockingRequested;

                EPMExcelReportManagerRepository.ActiveReportCellChangedEvent -= this._activeReportCellEventHandler;
                EPMExcelReportManagerRepository.ReportDeletedEvent -= this._reportDeletedEventHandler;
                ConnectionManager.ActiveConnectionChanged -= this._activeConnectionChangeEventHandler;
                if (this._viewPreferencesApplication != null)
                {
                    this._viewPreferencesApplication.CurrentViewPreferencesChanged -= this.dimensionTree.OnCurrentViewPreferencesChanged;
                    this._viewPreferencesApplication = null;
                }
                this.dimensionTree.AfterCollapse -= this.dimensionTree_AfterExpandCollapse;
                this.dimensionTree.AfterExpand -= this.dimensionTree_AfterExpandCollapse;
                this.reportFilterGridView.RowsAdded -= this.dataGridView_RowsAdded;
                this.rowHeaderGridView.RowsAdded -= this.dataGridView_RowsAdded;
                this.columnHeaderGridView.RowsAdded -= this.dataGridView_RowsAdded;
                this.reportFilterGridView.RowsRemoved -= this.dataGridView_RowsRemoved;
                this.rowHeaderGridView.RowsRemoved -= this.dataGridView_RowsRemoved;
                this.columnHeaderGridView.RowsRemoved -= this.dataGridView_RowsRemoved;
                UIHelper.StopLayout(this);

                // The old engine is detached before it is reset and cleaned, so ResetContent
                // cannot call back into this control's update logic.
                if (this._engine != null)
                {
                    this._engine.HierarchyUsageChanged -= this.Engine_HierarchyUsageChanged;
                    this._engine.SelectedMembersChanged -= this._engine_SelectedMembersChanged;
                    this._engine.PageHeaderOwnerChanged -= this._engine_PageHeaderOwnerChanged;
                    this._engine.RowHeaderOwnerChanged -= this._engine_RowHeaderOwnerChanged;
                    this._engine.ColumnHeaderOwnerChanged -= this._engine_ColumnHeaderOwnerChanged;
                    this._engine.ForceDeferLayoutUpdateRequested -= this._engine_ForceDeferLayoutUpdateRequested;
                    this._engine.RestoreDeferLayoutUpdateRequested -= this._engine_RestoreDeferLayoutUpdateRequested;
                    this._engine.ResetContent();
                    this._engine.Clean();
                }

                // The report list is rebuilt before the engine, so EnableSwitchAxes and
                // EnableHighLight inside it see the current _report.
                InitializeReportComboBox();

                var connection = CurrentConnection;
                // The application is looked up only when there is a connection, because
                // CurrentApplication can otherwise return an application of its own.
                var application = connection != null ? CurrentApplication : null;

                // We must take here Container because the current document is not defined by default
                var officeApplication = OfficeApplicationManager.OfficeApplication;
                IOfficeConnectionContainer myDocument = null;

                if (connection != null)
                {
                    myDocument = officeApplication.TryGetActiveContainer();

                    // Persisted user connections are cached per descriptor using an
                    // application-level comparer, so the lookup in UserConnectionManager happens
                    // once per connection and application.
                    if (!_mapPersistedUserConnection.ContainsKey(CurrentConnection.GetConnectionDescriptor()))
                    {
                        var persistedUserConnection = UserConnectionManager.Instance.TryGetPersistedUserConnection(CurrentConnection.GetConnectionDescriptor());
                        _mapPersistedUserConnection.Add(CurrentConnection.GetConnectionDescriptor(), persistedUserConnection);

                    }
                    var connectionDescription = _mapPersistedUserConnection[CurrentConnection.GetConnectionDescriptor()];

                    var cancelDataManager = FPMXLClient.Office.UserConnectionManager.Instance;
                    var connectedOnString = connectionDescription.GetTaskPaneName(cancelDataManager);
                    this.lblConnectionName.Text = String.Format(Common.Properties.Resources.ReportConnectedOn, connectedOnString);
                    this._connectionName = String.Format(Common.Properties.Resources.ReportConnectedOn, connectedOnString);

                }
                else
                {
                    this.lblConnectionName.Text = string.Empty;
                    this._connectionName = string.Empty;
                }

                // Without a connection or an active document, the tree is emptied and no engine is
                // created; _engine may then still be the cleaned-up previous instance.
                if (connection == null || myDocument == null)
                {
                    this.dimensionTree.Clear();
                }
                else
                {
                    if (application == null)
                    {
                        application = connection.GetActiveApplication();
                    }

                    this.dimensionTree.Initialize(application);
                    application.CurrentViewPreferencesChanged += this.dimensionTree.OnCurrentViewPreferencesChanged;
                    this._viewPreferencesApplication = application;
                    this.dimensionTree.AfterCollapse += this.dimensionTree_AfterExpandCollapse;
                    this.dimensionTree.AfterExpand += this.dimensionTree_AfterExpandCollapse;

                    // The engine is always anchored at cell (1,1).
                    Cell reportStartCell = new Cell(1, 1);

                    this.buttonSwitchVersioningDisplay.Visible = connection.HasHierarchiesWithVersions;
                    this._engine = new ReportManagerEngine(reportStartCell, application);
                    this._engine.Name = "TaskPaneEngine";

                    // The engine shares the tree's element collections and the three grids, so its
                    // changes show up directly in these controls.
                    this._engine.ReportManagerElements = this.dimensionTree.ReportManagerElements;
                    this._engine.ReportManagerElementsNodes = this.dimensionTree.ReportManagerElementsNodes;
                    this._engine.DimensionsTreeView = this.dimensionTree;
                    this._engine.PageHeaderGridView = this.reportFilterGridView;
                    this._engine.RowHeaderGridView = this.rowHeaderGridView;
                    this._engine.ColumnHeaderGridView = this.columnHeaderGridView;
                    this._engine.PageHeaderOwnerChanged += this._engine_PageHeaderOwnerChanged;
                    this._engine.RowHeaderOwnerChanged += this._engine_RowHeaderOwnerChanged;
                    this._engine.ColumnHeaderOwnerChanged += this._engine_ColumnHeaderOwnerChanged;
                    this._engine.ForceDeferLayoutUpdateRequested += this._engine_ForceDeferLayoutUpdateRequested;
                    this._engine.RestoreDeferLayoutUpdateRequested += this._engine_RestoreDeferLayoutUpdateRequested;

                    // Loading an existing report fills the grids from it; without one, the engine
                    // starts empty for a new report.
                    if (this._report != null)
                    {
                        this._engine.InitFromReport(this._report);
                    }
                    else
                    {
                        this._engine.ResetContent();
                    }

                    // HierarchyUsageChanged and SelectedMembersChanged are attached only after the
                    // engine is loaded, so filling it from the report does not start an
                    // UpdateReport.
                    this._engine.HierarchyUsageChanged += this.Engine_HierarchyUsageChanged;
                    this._engine.SelectedMembersChanged += this._engine_SelectedMembersChanged;

                    this.reportFilterGridView.ColumnHeadersVisible = false;
                    this.rowHeaderGridView.ColumnHeadersVisible = false;
                    this.columnHeaderGridView.ColumnHeadersVisible = false;

                    // Each grid is sized from the engine's hierarchy counts before the RowsAdded
                    // and RowsRemoved handlers are attached again below.
                    this.AutoSizeDataGridView(this.reportFilterGridView);
                    this.AutoSizeDataGridView(this.rowHeaderGridView);
                    this.AutoSizeDataGridView(this.columnHeaderGridView);
                }

                this.reportFilterGridView.RowsAdded += this.dataGridView_RowsAdded;
                this.rowHeaderGridView.RowsAdded += this.dataGridView_RowsAdded;
                this.columnHeaderGridView.RowsAdded += this.dataGridView_RowsAdded;
                this.reportFilterGridView.RowsRemoved += this.dataGridView_RowsRemoved;
                this.rowHeaderGridView.RowsRemoved += this.dataGridView_RowsRemoved;
                this.columnHeaderGridView.RowsRemoved += this.dataGridView_RowsRemoved;

                EPMExcelReportManagerRepository.ActiveReportCellChangedEvent += this._activeReportCellEventHandler;
                EPMExcelReportManagerRepository.ReportDeletedEvent += this._reportDeletedEventHandler;
                ConnectionManager.ActiveConnectionChanged += this._activeConnectionChangeEventHandler;
                // Register event handler to lock TaskPane (TaskPaneReportManagerUserControl)
                OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().LockingRequested += this.OnLockingRequested;

                // notify that the task pane was resized and needs resizing
                if (this.ResizeRequested != null)
                {
                    this.ResizeRequested(this, new EventArgs());
                }

                // Run after the engine exists, since EnableSwitchAxes reads _engine.
                this.EnableSwitchAxes();
                this.EnableHighLight();
                this.ResizeLabelConnectionName();
                // Checking if we need to lock TaskPane (TaskPaneReportManagerUserControl)
                CheckSheetLocking();
            }
            finally
            {
                UIHelper.ResumeLayout(this);
                // Runs even if initialization throws, so layout is always resumed and later grid
                // resizes always raise ResizeRequested.
                this._initializing = false;
            }
        }

        /// <summary>
        /// Passes every expand or collapse to the tree so it can record the node state.
        /// </summary>
        private void dimensionTree_AfterExpandCollapse(object sender, TreeViewEventArgs e)
        {
            var tree = sender as DimensionTreeView;
            tree.ChangeTreeNodeState(e.Node);
        }

        /// <summary>
        /// Does nothing while FPMXlGlobals.IsTemporaryUnlocked is set. On a protected sheet every
        /// editing control is disabled; on an unprotected sheet only the tree, defer checkbox,
        /// report list and Update button are enabled here, and the grids and axis buttons keep
        /// whatever state the owner and enable methods gave them.
        /// </summary>
        public void CheckSheetLocking()
        {
            if (FPMXlGlobals.IsTemporaryUnlocked)
            {
                return;
            }

            bool enabled = !EPMExcelLockHelper.CurrSheetProtected();
            if (!enabled)
            {
                this.btnSwitchAxes.Enabled = enabled;
                this.columnHeaderGridView.Enabled = enabled;
                this.reportFilterGridView.Enabled = enabled;
                this.rowHeaderGridView.Enabled = enabled;
                this.buttonHighLight.Enabled = enabled;
            }

            this.dimensionTree.Enabled = enabled;
            this.DeferUpdateCheckBox.Enabled = enabled;
            this.comboBoxReports.Enabled = enabled;
            this.UpdateButton.Enabled = enabled;
        }

        private void OnLockingRequested(object sender, EventArgs e)
        {
            this.CheckSheetLocking();
        }

        /// <summary>
        /// Undoes ForceDeferLayoutUpdateRequested, then runs the hierarchy-change logic once, so
        /// changes held back while deferral was forced are applied now (or only enable Update if
        /// the user still defers).
        /// </summary>
        private void _engine_RestoreDeferLayoutUpdateRequested(object sender, EventArgs e)
        {
            this.DeferLayoutUpdate = _storedDeferLayout;
            this.Engine_HierarchyUsageChanged(null, null);
        }

        /// <summary>
        /// Remembers the user's setting before forcing deferral; Restore must follow this, or it
        /// restores whatever was stored last (initially false).
        /// </summary>
        private void _engine_ForceDeferLayoutUpdateRequested(object sender, EventArgs e)
        {
            this._storedDeferLayout = this.DeferLayoutUpdate;
            this.DeferLayoutUpdate = true;
        }

        /// <summary>
        /// An axis taken over by an owner report cannot be edited, so its grid is disabled while
        /// the owner is set.
        /// </summary>
        private void _engine_ColumnHeaderOwnerChanged(object sender, EventArgs e)
        {
            this.columnHeaderGridView.Enabled = (this._engine.ColumnHeaderOwner == null);
            this.EnableSwitchAxes();
            this.EnableHighLight();
        }

        private void _engine_PageHeaderOwnerChanged(object sender, EventArgs e)
        {
            this.reportFilterGridView.Enabled = (this._engine.PageHeaderOwner == null);
        }

        private void _engine_RowHeaderOwnerChanged(object sender, EventArgs e)
        {
            this.rowHeaderGridView.Enabled = (this._engine.RowHeaderOwner == null);
            this.EnableSwitchAxes();
            this.EnableHighLight();
        }

        /// <summary>
        /// Member selection changes refresh immediately unless deferred; unlike hierarchy changes,
        /// they neither update the Update button nor check the versioning-switch flag.
        /// </summary>
        private void _engine_SelectedMembersChanged(object sender, EventArgs e)
        {
            if (!this.DeferLayoutUpdate)
            {
                this.UpdateReport();
            }
        }

        /// <summary>
        /// Sizes a grid to show one row per hierarchy plus one spare, limited to 3 rows (2 for the
        /// filter grid), and grows or shrinks the whole control by the same amount. Example: 4 row
        /// hierarchies gives rows 5, capped to 3; with a 22-pixel row template the grid becomes
        /// 22*3+4 = 70 pixels, and the control height changes by 70 minus the old grid height.
        /// </summary>
        private void AutoSizeDataGridView(DataGridView senderGridView)
        {
            if (senderGridView == null)
            {
                return;
            }

            // A grid that is none of the three keeps rows at 0 and is sized to a single row.
            int rows = 0;
            int maxVisibleRows = 3;
            if (senderGridView == this.reportFilterGridView)
            {
                rows = this._engine.PageHeaderHierarchies.Count + 1;
                maxVisibleRows = 2;
            }

            if (senderGridView == this.rowHeaderGridView)
            {
                rows = this._engine.RowHeaderHierarchies.Count + 1;
            }

            if (senderGridView == this.columnHeaderGridView)
            {
                rows = this._engine.ColumnHeaderHierarchies.Count + 1;
            }

            int newFilterRows = 1;
            if (rows > 0 && rows < maxVisibleRows)
            {
                newFilterRows = rows;
            }
            else if (rows >= maxVisibleRows)
            {
                newFilterRows = maxVisibleRows;
            }

            try
            {
                //can't use suspendlayout because we need to capture the layout event and ensure the tableLayoutPanelMain will be
                // changed as well
                UIHelper.StopLayout(this);

                // The control's height is adjusted by the grid's change in height, so the rest of
                // the layout keeps its size.
                int height, width;

                height = this.Size.Height;
                width = this.Size.Width;
                height -= senderGridView.Height;

                senderGridView.Height = senderGridView.RowTemplate.Height * newFilterRows + 4;

                height += senderGridView.Height;
                this.Size = new System.Drawing.Size(width, height);

                // Suppressed during the first Initialize, which raises the event once at its end.
                if (this.ResizeRequested != null && !this._initializing)
                {
                    this.ResizeRequested(this, new EventArgs());
                }

                //Show the last added element
                if (senderGridView.RowCount > 0)
                {
                    // Scrolls to the last row so the most recently added hierarchy is visible.
                    senderGridView.FirstDisplayedScrollingRowIndex = senderGridView.RowCount - 1;
                }
            }
            finally
            {
                UIHelper.ResumeLayout(this);
            }
        }

        /// <summary>
        /// Moves the document selection to the chosen report: its data top-left cell in Excel, or
        /// the first cell of the report's table in Word and PowerPoint. InitializeReportComboBox
        /// detaches this handler while it rebinds the list, so only user choices move the
        /// selection.
        /// </summary>
        private void comboBoxReports_SelectedIndexChanged(object sender, EventArgs e)
        {
            DynamicReport selectReport = this.comboBoxReports.SelectedItem as DynamicReport;
            if (selectReport == null)
            {
                return;
            }

            switch (OfficeApplicationManager.OfficeApplication.GetApplicationType())
            {
                case ApplicationType.Excel:
                    if (selectReport.GetSheetReport() != null && selectReport.GetSheetReport().Worksheet != null)
                    {
                        var reportStart = EPMExcelHelper.GetDataTopLeft(selectReport);
                        if (reportStart != null)
                        {
                            EPMExcelHelper.SelectRangeFromSingleCell(reportStart, selectReport.GetSheetReport().Worksheet);
                        }
                    }

                    break;
                case ApplicationType.Word:
                    {
                        // The Word and PowerPoint branches find the table by the report's
                        // ReportIdent and do nothing if it is missing.
                        var wordDocument = (Microsoft.Office.Interop.Word._Document)OfficeApplicationManager.OfficeApplication.GetActiveContainer().GetOfficeDocument();

                        if (EPMWordHelper.CheckIfTableExistsByReportIdent(selectReport.ReportIdent, wordDocument))
                        {
                            var table = EPMWordHelper.GetTableByReportIdent(selectReport.ReportIdent, wordDocument);
                            if (table == null)
                            {
                                return;
                            }

                            table.Cell(1, 1).Select();
                        }

                        break;
                    }
                case ApplicationType.PowerPoint:
                    {
                        var powerPoint = (Microsoft.Office.Interop.PowerPoint._Presentation)OfficeApplicationManager.OfficeApplication.GetActiveContainer().GetOfficeDocument();
                        if (EPMPowerPointHelper.CheckIfTableExistsByReportIdent(selectReport.ReportIdent, powerPoint))
                        {
                            var table = EPMPowerPointHelper.GetTableByReportIdent(selectReport.ReportIdent, powerPoint);
                            if (table == null)
                            {
                                return;
                            }

                            table.Cell(1, 1).Select();
                        }

                        break;
                    }
            }
        }

        private void dataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            var gridView = sender as DataGridView;

            this.AutoSizeDataGridView(gridView);
        }

        private void dataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            var gridView = sender as DataGridView;

            this.AutoSizeDataGridView(gridView);
        }

        /// <summary>
        /// The Update button is usable only in deferred mode with a creatable report; the new
        /// setting is saved to user preferences at once.
        /// </summary>
        private void DeferUpdateCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateButton.Enabled = (this._engine != null && this._engine.IsReportCreatable && this.DeferUpdateCheckBox.Checked);
            this.DeferLayoutUpdate = this.DeferUpdateCheckBox.Checked;
            UserPreferenceHelperBase.DeferLayoutUpdate = this.DeferLayoutUpdate;
            UserPreferenceHelperBase.Save();
        }

        /// <summary>
        /// Set while the tree is rebuilt for the versioning display, so hierarchy-usage events
        /// raised by that rebuild do not start an UpdateReport.
        /// </summary>
        private Boolean _isSwitchingDisplayingOfTheHierarchies;

        /// <summary>
        /// In deferred mode, or while the versioning display is switching, this only enables Update
        /// when the engine says a report can be created; otherwise the report is built or refreshed
        /// at once.
        /// </summary>
        private void Engine_HierarchyUsageChanged(object sender, EventArgs e)
        {
            // The UpdateReport method should not be called if the DeffereLayoutUpdate is true or DisplayingHierarchies is running
            if (this.DeferLayoutUpdate || this._isSwitchingDisplayingOfTheHierarchies)
            {
                this.UpdateButton.Enabled = this._engine.IsReportCreatable;
            }
            else
            {
                this.UpdateReport();
            }

            this.EnableSwitchAxes();
            this.EnableHighLight();
        }

        /// <summary>
        /// EPM Excel Repository Active cell Event handler
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void EPMExcelReportManagerRepository_ActiveReportCellChangedEvent(object sender, EventArgs e)
        {
            // The sender is expected to be an Excel Range; hot links are offered only for a single
            // selected cell of the current report, and the panel is hidden in every other case.
            var range = sender as Microsoft.Office.Interop.Excel.Range;
            if (this.Report == null || range == null || range.Count != 1)
            {
                this.panelHotLinks.Visible = false;
                return;
            }

            // update task pane according to the current status of the sheet.
            var hotShapesWriter = new ExcelReportHotShapesWriter(this.Report);
            this._currentHotShape = hotShapesWriter.GetHotShapeToExecute(range);
            this.panelHotLinks.Visible = (this._currentHotShape != null);

            if (this._currentHotShape == null)
            {
                return;
            }

            this.linkLabelHotLink.Text = hotShapesWriter.GetHotShapeTypeName(this._currentHotShape);

            // The tooltip shows the hot shape's file path, while the label shows its type name.
            this.toolTipTaskPane.SetToolTip(this.linkLabelHotLink, this._currentHotShape.FilePath);
        }

        private void EPMExcelReportManagerRepository_ReportDeletedEvent(object sender, EventArgs e)
        {
            // The current report is dropped only if the document's report manager no longer has
            // its ident; other deletions only rebuild the list.
            if (this._report != null && OfficeApplicationManager.GetCurrentDocument() != null)
            {
                var reportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.GetCurrentDocument());
                if (!reportManager.HasReport(this._report.ReportIdent))
                {
                    this._report = null;
                }
            }

            this.InitializeReportComboBox();
        }

        /// <summary>
        /// Only the loss of a connection is handled: the report is dropped and the engine is
        /// detached and cleaned. A connection that changes to another one leaves the panel as it
        /// is.
        /// </summary>
        private void ConnectionManager_ActiveConnecionChangedEvent(object sender, EventArgs e)
        {
            // Currently we don't reinitialize the report anymore when changing the connection.

            var conn = this.CurrentConnection;
            if (conn == null)
            {
                this._report = null;
                // If no ActiveConnection is available then no ReportManager exist
                if (this._engine != null)
                {
                    this._engine.HierarchyUsageChanged -= this.Engine_HierarchyUsageChanged;
                    this._engine.SelectedMembersChanged -= this._engine_SelectedMembersChanged;
                    this._engine.PageHeaderOwnerChanged -= this._engine_PageHeaderOwnerChanged;
                    this._engine.RowHeaderOwnerChanged -= this._engine_RowHeaderOwnerChanged;
                    this._engine.ColumnHeaderOwnerChanged -= this._engine_ColumnHeaderOwnerChanged;
                    this._engine.ForceDeferLayoutUpdateRequested -= this._engine_ForceDeferLayoutUpdateRequested;
                    this._engine.RestoreDeferLayoutUpdateRequested -= this._engine_RestoreDeferLayoutUpdateRequested;
                    this._engine.Clean();
                    this._engine = null;
                }

                OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().LockingRequested -= this.OnLockingRequested;
                // With no connection, the panel stays visible only while the workbook has no EVDRE
                // reports.
                this.Visible = !EvdreManagerRepository.HasEvdreReports();
                this.comboBoxReports.DataSource = null;
            }
        }

        /// <summary>
        /// Handlers are removed first, so setting DataSource and SelectedItem does not move the
        /// document selection, and the deleted-report handler is attached exactly once per call.
        /// </summary>
        private void InitializeReportComboBox()
        {
            EPMExcelReportManagerRepository.ReportDeletedEvent -= this.EPMExcelReportManagerRepository_ReportDeletedEvent;
            this.comboBoxReports.SelectedIndexChanged -= this.comboBoxReports_SelectedIndexChanged;

            if (this.CurrentConnection != null && OfficeApplicationManager.GetCurrentDocument() != null)
            {
                var reportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.GetCurrentDocument());

                var list = reportManager.GetReportList();
                // The capacity comes from the report list, but the items are all connected
                // reports; SelectedItem is the current report and stays unselected when it is not
                // in the list.
                List<IDynamicReport> reportList = new List<IDynamicReport>(list.Count);
                reportList.AddRange(reportManager.GetAllConnectedReports());
                this.comboBoxReports.DataSource = reportList;
                this.comboBoxReports.DisplayMember = "Name";
                this.comboBoxReports.SelectedItem = this.Report;
            }
            else
            {
                this.comboBoxReports.DataSource = null;
            }

            this.comboBoxReports.Refresh();

            if (OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.Excel)
            {
                // Reading the report's hot shapes can throw, in which case the hot-link panel is
                // hidden.
                try
                {
                    this.panelHotLinks.Visible = (this.Report != null) && (this.Report.HotShapeList.Count > 0);
                }
                catch (Exception)
                {
                    this.panelHotLinks.Visible = false;
                }

                if (this.panelHotLinks.Visible)
                {
                    // Evaluates the current Excel active cell right away, so the link text is
                    // correct without waiting for the cell to change.
                    this.EPMExcelReportManagerRepository_ActiveReportCellChangedEvent(OfficeApplicationManager.GetExcelApplication().ActiveCell, null);
                }
            }
            else
            {
                this.panelHotLinks.Visible = false;
            }

            this.EnableSwitchAxes();
            this.EnableHighLight();
            this.comboBoxReports.SelectedIndexChanged += this.comboBoxReports_SelectedIndexChanged;
            EPMExcelReportManagerRepository.ReportDeletedEvent += this.EPMExcelReportManagerRepository_ReportDeletedEvent;
        }

        /// <summary>
        /// Swapping axes is allowed only for a report with an engine that has no slave reports and
        /// no down- or across-axis owner, because either would tie its axes to another report.
        /// </summary>
        private void EnableSwitchAxes()
        {
            bool hasOwnedHierarchy = false;
            bool hasOwners = false;
            if (this._report != null && OfficeApplicationManager.GetCurrentDocument() != null)
            {
                var reportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.GetCurrentDocument());
                hasOwnedHierarchy = reportManager.HasSlaveReports(this._report, true);
                hasOwners = !string.IsNullOrEmpty(this._report.DownAxisOwner) || !string.IsNullOrEmpty(this._report.AcrossAxisOwner);
            }

            bool enableSwitchAxes = !(this._engine == null || this._report == null || hasOwnedHierarchy || hasOwners);
            if (enableSwitchAxes)
            {
                this.btnSwitchAxes.Enabled = true;
            }
            else
            {
                this.btnSwitchAxes.Enabled = false;
            }
        }

        private void EnableHighLight()
        {
            if (this._report != null)
            {
                this.buttonHighLight.Enabled = true;
            }
            else
            {
                this.buttonHighLight.Enabled = false;
            }
        }

        private void linkLabelHotLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this._currentHotShape == null)
            {
                return;
            }

            try
            {
                // Members are read at the current active cell and passed to the hot-link action;
                // any failure is logged and shown in an error dialog instead of being thrown.
                var members = ExcelReportHotShapesWriter.GetMembers(
                  this.Report,
                  this._currentHotShape,
                  OfficeApplicationManager.GetExcelApplication().ActiveCell);

                ShapesManager.HotLinkActionFromTaskPane(
                  this.Report,
                  this._currentHotShape,
                  members);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
                ErrorMessageHelper.ShowErrorDialog(Common.SeverityIcon.Error, Common.Properties.Resources.IDS_ADDIN_EVHOT_ERROR, ex.Message);
            }
        }

        private void buttonHighLight_Click(object sender, EventArgs e)
        {
            // Needs a sheet-bound report; otherwise the click does nothing.
            if (this._report != null && this._report.GetSheetReport() != null)
            {
                var highlighter = new EPMExcelReportHighlighter();
                highlighter.HighlightAxes(this._report, this._report.GetSheetReport().Worksheet);
            }
        }

        private void UpdateButton_Click(object sender, EventArgs e)
        {
            this.UpdateReport();
        }

        /// <summary>
        /// Wires loading and message UI only for the duration of the call, and saves an undo point
        /// before anything changes so a cancelled update can be rolled back in finally. Returning
        /// early (report not creatable, nothing refreshed) still runs finally.
        /// </summary>
        private void UpdateReport()
        {
            try
            {
                EPMReportManager.LoadingUIShow += LoadBox.Show;
                EPMReportManager.LoadingUIHide += LoadBox.Hide;
                MessageManager.MessageRequested += AddIn.MessageRequested;

                LoadBox.Show(Common.Properties.Resources.IDS_PROCESS_PROGRESS, true);

                // create undo save point
                var myDoc = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                var undoManager = new EPMOfficeUndoManager(myDoc);
                undoManager.SaveReportsByOfficeDocument();

                // The undo point is saved even when nothing can be built.
                if (!this._engine.IsReportCreatable)
                {
                    return;
                }

                if (this._report == null)
                {
                    // A new report is kept only if the report manager actually refreshed it;
                    // otherwise it is discarded and the panel stays in compose mode.
                    this._report = this._engine.BuildReport();
                    if (this._report != null)
                    {
                        if (!EPMReportManager.HasRefreshRepport(this._report))
                        {
                            this._report = null;
                            return;
                        }

                        var reportCreated = this.ReportCreated;
                        if (reportCreated != null)
                        {
                            reportCreated(this._report, null);
                        }

                        // Rebuilds the engine, report list and grids around the newly created
                        // report.
                        this.Initialize(); // connect report to report repository
                    }
                }
                else
                {
                    // An existing report is updated in place without Initialize, for the reason
                    // given in the comment below.
                    this._engine.UpdateReport(this._report);
                    if (!EPMReportManager.HasRefreshRepport(this._report))
                    {
                        return;
                    }

                    var reportUpdated = this.ReportUpdated;
                    if (reportUpdated != null)
                    {
                        reportUpdated(this._report, null);
                    }
                    this.EnableSwitchAxes();
                    this.EnableHighLight();
                    // do not reinitialize to ensure that the current status of the report is not lost.
                    // Example: if a slave report is created, owned dimensions are not
                    // added to the task pane user control. Therefore, if the slave report is refreshed,
                    // the task pane manager report engines are defined considering only the selected dimensions
                    // (the ones which are not owned for a slave report).
                }
            }

            finally
            {
                LoadBox.Hide();
                EPMReportManager.LoadingUIShow -= LoadBox.Show;
                EPMReportManager.LoadingUIHide -= LoadBox.Hide;
                MessageManager.MessageRequested -= AddIn.MessageRequested;
                // If a report-update cancel is pending, every report changed since the undo point
                // goes back to its saved version, the cancel is marked handled and the active
                // report is announced again so listeners refresh.
                if (CancelRequestManager.Pending(CancelActionType.ReportUpdate))
                {
                    IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                    EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(container);
                    EPMOfficeUndoManager undoManager = new EPMOfficeUndoManager(container);
                    List<IDynamicReport> changedReports = undoManager.RetreiveLastVersionOfReports();
                    foreach (var r in changedReports)
                    {
                        reportManager.UpdateConnectedReport(r);
                    }
                    CancelRequestManager.Handle(CancelActionType.ReportUpdate);
                    EPMExcelReportManagerRepository.ActiveReportChanged(container.GetOfficeDocument(), OfficeApplicationManager.ActiveReportID, true);
                }
                // notify that the task pane was resized and needs resizing
                if (this.ResizeRequested != null)
                {
                    this.ResizeRequested(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// HierarchyUsageChanged is detached during SwitchAxes, so moving hierarchies between axes
        /// causes one update afterwards instead of one per hierarchy.
        /// </summary>
        private void btnSwitchAxes_Click(object sender, EventArgs e)
        {
            UIHelper.StopLayout(this);
            if (this._engine != null)
            {
                this._engine.HierarchyUsageChanged -= this.Engine_HierarchyUsageChanged;
                this._engine.SwitchAxes();
                this._engine.HierarchyUsageChanged += this.Engine_HierarchyUsageChanged;
            }

            UIHelper.ResumeLayout(this);
            // Runs the normal change logic once, which refreshes the report or, when deferred,
            // enables Update.
            this.Engine_HierarchyUsageChanged(null, null);
        }

        /// <summary>
        /// The label may use the panel width minus the versioning button (when visible) and twice
        /// the highlight button width. When it does not fit, characters are removed from the end
        /// until the text fits or one character is left, then "..." is added and the full-text
        /// tooltip is turned on. Example: a 40-character name that fits at 30 characters shows 30
        /// characters plus "...".
        /// </summary>
        private void ResizeLabelConnectionName()
        {
            var widthHighLight = buttonHighLight.Size.Width;
            var widthSwitchVersioninfDisplay = this.buttonSwitchVersioningDisplay.Visible ? this.buttonSwitchVersioningDisplay.Size.Width : 0;
            if (this.lblConnectionName.Size.Width >= panelConnection.Size.Width - widthSwitchVersioninfDisplay - (widthHighLight * 2))
            {
                if (m_toolTip == null)
                {
                    m_toolTip = new ToolTip();
                    m_toolTip.SetToolTip(this.lblConnectionName, _connectionName);
                }

                string initialString = _connectionName;


                System.Drawing.Size texSize = System.Windows.Forms.TextRenderer.MeasureText(initialString, this.lblConnectionName.Font);
                int index = initialString.Length - 1;

                while (texSize.Width > panelConnection.Size.Width - widthSwitchVersioninfDisplay - (widthHighLight * 2) && index > 0)
                {
                    initialString = initialString.Substring(0, index);
                    texSize = System.Windows.Forms.TextRenderer.MeasureText(initialString, this.lblConnectionName.Font);
                    index--;
                }

                this.lblConnectionName.Text = initialString + "...";
                this.m_toolTip.Active = true;
            }
            else
            {
                this.lblConnectionName.Text = _connectionName;
                if (m_toolTip != null)
                {
                    m_toolTip.Active = false;
                }
            }
        }

        private void panelConnection_ClientSizeChanged(object sender, EventArgs e)
        {
            this.ResizeLabelConnectionName();
        }

        /// <summary>
        /// True once an engine exists; stays true after Initialize if the engine from a previous
        /// pass was not replaced.
        /// </summary>
        internal bool IsInitialized()
        {
            return (this._engine != null);
        }
        #endregion

        #region Private fields display its switch properties -> swithc hierarchies - versions
        private Dictionary<string, string> _reportIdNameMap = new Dictionary<string, string>();
        /// <summary>
        /// Uses an application-level equality comparer, so descriptors that compare equal at
        /// application level share one cached persisted connection.
        /// </summary>
        private Dictionary<ConnectionDescriptor, IUserConnection> _mapPersistedUserConnection = new Dictionary<ConnectionDescriptor, IUserConnection>(ConnectionDescriptor.GetApplicationLevelEqualityComparer());

        /// <summary>
        /// The button's Tag holds the current grouping, with null read as true to match the
        /// designer default (grouped by versions, VH image). Each click flips it, updates the tree
        /// grouping, image and tooltip, then rebuilds the tree and points the engine at the new
        /// element collections.
        /// </summary>
        private void buttonSwitchVersioningDisplay_Click(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button == null || this._engine == null)
            {
                return;
            }

            if (button.Tag == null)
            {
                button.Tag = true;
            }

            if ((bool)button.Tag)
            {
                button.Tag = false;
                this.dimensionTree.GroupHierarchiesByVersions = false;

                FPMXLClient.UILayer.Classes.UIHelper.SetButtonImage(buttonSwitchVersioningDisplay, Common.Properties.InvariantResources.SwitchVersioningDisplayHV);
                this.toolTipTaskPane.SetToolTip(button, Common.Properties.Resources.DisplayHierarchyFirstTooltip);
            }
            else
            {
                button.Tag = true;
                this.dimensionTree.GroupHierarchiesByVersions = true;

                FPMXLClient.UILayer.Classes.UIHelper.SetButtonImage(buttonSwitchVersioningDisplay, Common.Properties.InvariantResources.SwitchVersioningDisplayVH);
                this.toolTipTaskPane.SetToolTip(button, Common.Properties.Resources.DisplayVersionFirstTooltip);
            }

            try
            {
                // The flag is cleared in finally, so a failed rebuild cannot block later automatic
                // updates.
                this._isSwitchingDisplayingOfTheHierarchies = true;
                this.dimensionTree.InitializeTreeView(this.CurrentApplication, (List<Dimension>)null, true);
                this._engine.ReportManagerElements = this.dimensionTree.ReportManagerElements;
                this._engine.ReportManagerElementsNodes = this.dimensionTree.ReportManagerElementsNodes;
                // The engine's headers and tree view are refreshed from the new elements so grid
                // entries match the rebuilt tree.
                this._engine.RefreshHeaders();
                this._engine.RefreshTreeView();
                this.dimensionTree.EnsureVisible();
            }
            finally
            {
                this._isSwitchingDisplayingOfTheHierarchies = false;
            }
        }


        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The three grids are the filter, row and column axes that the engine fills; their
        /// RowsAdded and RowsRemoved events drive AutoSizeDataGridView.
        /// </summary>
        private ReportManagerHeaderDataGridView columnHeaderGridView;
        private System.Windows.Forms.Label columnHeaderLabel;
        private ReportManagerHeaderDataGridView rowHeaderGridView;
        private System.Windows.Forms.Label rowHeaderLabel;
        private ReportManagerHeaderDataGridView reportFilterGridView;
        private System.Windows.Forms.Label reportFilterLabel;
        private DimensionTreeView dimensionTree;
        private System.Windows.Forms.CheckBox DeferUpdateCheckBox;
        private System.Windows.Forms.Button UpdateButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.Panel panelButton;
        private System.Windows.Forms.ComboBox comboBoxReports;
        private System.Windows.Forms.Button buttonHighLight;
        private System.Windows.Forms.Panel panelHotLinks;
        private System.Windows.Forms.LinkLabel linkLabelHotLink;
        private System.Windows.Forms.ToolTip toolTipTaskPane;
        private System.Windows.Forms.Button btnSwitchAxes;
        private System.Windows.Forms.Panel panelColumnAxis;
        private System.Windows.Forms.Panel panelConnection;
        private System.Windows.Forms.Label lblConnectionName;
        private System.Windows.Forms.Label labelCurrentReport;
        private System.Windows.Forms.Button buttonSwitchVersioningDisplay;

        /// <summary>
        /// Detaches the static event handlers and disposes the designer components container,
        /// which holds toolTipTaskPane.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !this.DesignMode)
            {
                EPMExcelReportManagerRepository.ActiveReportCellChangedEvent -= this._activeReportCellEventHandler;
                EPMExcelReportManagerRepository.ReportDeletedEvent -= this._reportDeletedEventHandler;
                EPMExcelReportManagerRepository.ReportDeletedEvent -= this.EPMExcelReportManagerRepository_ReportDeletedEvent;
                ConnectionManager.ActiveConnectionChanged -= this._activeConnectionChangeEventHandler;
                OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().LockingRequested -= this.OnLockingRequested;
                if (this._viewPreferencesApplication != null)
                {
                    this._viewPreferencesApplication.CurrentViewPreferencesChanged -= this.dimensionTree.OnCurrentViewPreferencesChanged;
                    this._viewPreferencesApplication = null;
                }
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, places them in the main table layout, and wires the
        /// checkbox, Update button, hot link, connection panel and versioning button events; the
        /// other handlers are attached in OnLoad and Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskPaneReportManagerUserControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.columnHeaderLabel = new System.Windows.Forms.Label();
            this.rowHeaderLabel = new System.Windows.Forms.Label();
            this.reportFilterLabel = new System.Windows.Forms.Label();
            this.DeferUpdateCheckBox = new System.Windows.Forms.CheckBox();
            this.UpdateButton = new System.Windows.Forms.Button();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelColumnAxis = new System.Windows.Forms.Panel();
            this.btnSwitchAxes = new System.Windows.Forms.Button();
            this.panelButton = new System.Windows.Forms.Panel();
            this.comboBoxReports = new System.Windows.Forms.ComboBox();
            this.panelHotLinks = new System.Windows.Forms.Panel();
            this.linkLabelHotLink = new System.Windows.Forms.LinkLabel();
            this.labelCurrentReport = new System.Windows.Forms.Label();
            this.panelConnection = new System.Windows.Forms.Panel();
            this.buttonSwitchVersioningDisplay = new System.Windows.Forms.Button();
            this.lblConnectionName = new System.Windows.Forms.Label();
            this.buttonHighLight = new System.Windows.Forms.Button();
            this.toolTipTaskPane = new System.Windows.Forms.ToolTip(this.components);
            this.dimensionTree = new DimensionTreeView();
            this.reportFilterGridView = new ReportManagerHeaderDataGridView();
            this.columnHeaderGridView = new ReportManagerHeaderDataGridView();
            this.rowHeaderGridView = new ReportManagerHeaderDataGridView();
            this.tableLayoutPanelMain.SuspendLayout();
            this.panelColumnAxis.SuspendLayout();
            this.panelButton.SuspendLayout();
            this.panelHotLinks.SuspendLayout();
            this.panelConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reportFilterGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnHeaderGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rowHeaderGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // columnHeaderLabel
            // 
            resources.ApplyResources(this.columnHeaderLabel, "columnHeaderLabel");
            this.columnHeaderLabel.Name = "columnHeaderLabel";
            // 
            // rowHeaderLabel
            // 
            resources.ApplyResources(this.rowHeaderLabel, "rowHeaderLabel");
            this.rowHeaderLabel.Name = "rowHeaderLabel";
            // 
            // reportFilterLabel
            // 
            resources.ApplyResources(this.reportFilterLabel, "reportFilterLabel");
            this.reportFilterLabel.Name = "reportFilterLabel";
            // 
            // DeferUpdateCheckBox
            // 
            resources.ApplyResources(this.DeferUpdateCheckBox, "DeferUpdateCheckBox");
            this.DeferUpdateCheckBox.Name = "DeferUpdateCheckBox";
            this.DeferUpdateCheckBox.UseVisualStyleBackColor = true;
            this.DeferUpdateCheckBox.CheckedChanged += new System.EventHandler(this.DeferUpdateCheckBox_CheckedChanged);
            // 
            // UpdateButton
            // 
            resources.ApplyResources(this.UpdateButton, "UpdateButton");
            this.UpdateButton.Name = "UpdateButton";
            this.UpdateButton.UseVisualStyleBackColor = true;
            this.UpdateButton.Click += new System.EventHandler(this.UpdateButton_Click);
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.panelColumnAxis, 0, 9);
            this.tableLayoutPanelMain.Controls.Add(this.panelButton, 0, 11);
            this.tableLayoutPanelMain.Controls.Add(this.dimensionTree, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.reportFilterLabel, 0, 5);
            this.tableLayoutPanelMain.Controls.Add(this.reportFilterGridView, 0, 6);
            this.tableLayoutPanelMain.Controls.Add(this.columnHeaderGridView, 0, 10);
            this.tableLayoutPanelMain.Controls.Add(this.rowHeaderLabel, 0, 7);
            this.tableLayoutPanelMain.Controls.Add(this.rowHeaderGridView, 0, 8);
            this.tableLayoutPanelMain.Controls.Add(this.comboBoxReports, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.panelHotLinks, 0, 12);
            this.tableLayoutPanelMain.Controls.Add(this.labelCurrentReport, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelConnection, 0, 1);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // panelColumnAxis
            // 
            resources.ApplyResources(this.panelColumnAxis, "panelColumnAxis");
            this.panelColumnAxis.Controls.Add(this.columnHeaderLabel);
            this.panelColumnAxis.Controls.Add(this.btnSwitchAxes);
            this.panelColumnAxis.Name = "panelColumnAxis";
            // 
            // btnSwitchAxes
            // 
            resources.ApplyResources(this.btnSwitchAxes, "btnSwitchAxes");
            this.btnSwitchAxes.Name = "btnSwitchAxes";
            this.toolTipTaskPane.SetToolTip(this.btnSwitchAxes, resources.GetString("btnSwitchAxes.ToolTip"));
            this.btnSwitchAxes.UseVisualStyleBackColor = true;
            // 
            // panelButton
            // 
            this.panelButton.Controls.Add(this.DeferUpdateCheckBox);
            this.panelButton.Controls.Add(this.UpdateButton);
            resources.ApplyResources(this.panelButton, "panelButton");
            this.panelButton.Name = "panelButton";
            // 
            // comboBoxReports
            // 
            resources.ApplyResources(this.comboBoxReports, "comboBoxReports");
            this.comboBoxReports.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReports.FormattingEnabled = true;
            this.comboBoxReports.Name = "comboBoxReports";
            // 
            // panelHotLinks
            // 
            resources.ApplyResources(this.panelHotLinks, "panelHotLinks");
            this.panelHotLinks.Controls.Add(this.linkLabelHotLink);
            this.panelHotLinks.Name = "panelHotLinks";
            // 
            // linkLabelHotLink
            // 
            resources.ApplyResources(this.linkLabelHotLink, "linkLabelHotLink");
            this.linkLabelHotLink.Name = "linkLabelHotLink";
            this.linkLabelHotLink.TabStop = true;
            this.linkLabelHotLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelHotLink_LinkClicked);
            // 
            // labelCurrentReport
            // 
            resources.ApplyResources(this.labelCurrentReport, "labelCurrentReport");
            this.labelCurrentReport.ForeColor = System.Drawing.Color.FromArgb(21, 74, 147);
            this.labelCurrentReport.Name = "labelCurrentReport";
            // 
            // panelConnection
            // 
            resources.ApplyResources(this.panelConnection, "panelConnection");
            this.panelConnection.Controls.Add(this.buttonSwitchVersioningDisplay);
            this.panelConnection.Controls.Add(this.lblConnectionName);
            this.panelConnection.Controls.Add(this.buttonHighLight);
            this.panelConnection.Name = "panelConnection";
            this.panelConnection.ClientSizeChanged += new System.EventHandler(this.panelConnection_ClientSizeChanged);
            // 
            // buttonSwitchVersioningDisplay
            // 
            resources.ApplyResources(this.buttonSwitchVersioningDisplay, "buttonSwitchVersioningDisplay");
            this.buttonSwitchVersioningDisplay.Name = "buttonSwitchVersioningDisplay";
            this.toolTipTaskPane.SetToolTip(this.buttonSwitchVersioningDisplay, resources.GetString("buttonSwitchVersioningDisplay.ToolTip"));
            this.buttonSwitchVersioningDisplay.UseVisualStyleBackColor = true;
            this.buttonSwitchVersioningDisplay.Click += new System.EventHandler(this.buttonSwitchVersioningDisplay_Click);
            // 
            // lblConnectionName
            // 
            resources.ApplyResources(this.lblConnectionName, "lblConnectionName");
            this.lblConnectionName.Name = "lblConnectionName";
            // 
            // buttonHighLight
            // 
            resources.ApplyResources(this.buttonHighLight, "buttonHighLight");
            this.buttonHighLight.Name = "buttonHighLight";
            this.toolTipTaskPane.SetToolTip(this.buttonHighLight, resources.GetString("buttonHighLight.ToolTip"));
            // 
            // dimensionTree
            // 
            resources.ApplyResources(this.dimensionTree, "dimensionTree");
            this.dimensionTree.ForcedDynamicExpansionType = null;
            this.dimensionTree.ForceHideHierarchy = false;
            this.dimensionTree.GroupHierarchiesByVersions = true;
            this.dimensionTree.Name = "dimensionTree";
            // 
            // reportFilterGridView
            // 
            this.reportFilterGridView.AllowDrop = true;
            this.reportFilterGridView.AllowUserToAddRows = false;
            this.reportFilterGridView.AllowUserToDeleteRows = false;
            this.reportFilterGridView.AllowUserToResizeRows = false;
            this.reportFilterGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.reportFilterGridView.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.reportFilterGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.reportFilterGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.reportFilterGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlDarkDark;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.reportFilterGridView.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.reportFilterGridView, "reportFilterGridView");
            this.reportFilterGridView.EmptyText = "";
            this.reportFilterGridView.GridColor = System.Drawing.SystemColors.Window;
            this.reportFilterGridView.IsContextMenuStripActive = false;
            this.reportFilterGridView.MultiSelect = false;
            this.reportFilterGridView.Name = "reportFilterGridView";
            this.reportFilterGridView.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.reportFilterGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.reportFilterGridView.RowHeadersVisible = false;
            this.reportFilterGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            // 
            // columnHeaderGridView
            // 
            this.columnHeaderGridView.AllowDrop = true;
            this.columnHeaderGridView.AllowUserToAddRows = false;
            this.columnHeaderGridView.AllowUserToDeleteRows = false;
            this.columnHeaderGridView.AllowUserToResizeRows = false;
            this.columnHeaderGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.columnHeaderGridView.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.columnHeaderGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.columnHeaderGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.columnHeaderGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.ControlDarkDark;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.columnHeaderGridView.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.columnHeaderGridView, "columnHeaderGridView");
            this.columnHeaderGridView.EmptyText = "";
            this.columnHeaderGridView.GridColor = System.Drawing.SystemColors.Window;
            this.columnHeaderGridView.IsContextMenuStripActive = false;
            this.columnHeaderGridView.MultiSelect = false;
            this.columnHeaderGridView.Name = "columnHeaderGridView";
            this.columnHeaderGridView.ReadOnly = true;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.columnHeaderGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.columnHeaderGridView.RowHeadersVisible = false;
            this.columnHeaderGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            // 
            // rowHeaderGridView
            // 
            this.rowHeaderGridView.AllowDrop = true;
            this.rowHeaderGridView.AllowUserToAddRows = false;
            this.rowHeaderGridView.AllowUserToDeleteRows = false;
            this.rowHeaderGridView.AllowUserToResizeRows = false;
            this.rowHeaderGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.rowHeaderGridView.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.rowHeaderGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.rowHeaderGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.rowHeaderGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.ControlDarkDark;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.rowHeaderGridView.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.rowHeaderGridView, "rowHeaderGridView");
            this.rowHeaderGridView.EmptyText = "";
            this.rowHeaderGridView.GridColor = System.Drawing.SystemColors.Window;
            this.rowHeaderGridView.IsContextMenuStripActive = false;
            this.rowHeaderGridView.MultiSelect = false;
            this.rowHeaderGridView.Name = "rowHeaderGridView";
            this.rowHeaderGridView.ReadOnly = true;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.rowHeaderGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.rowHeaderGridView.RowHeadersVisible = false;
            this.rowHeaderGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            // 
            // TaskPaneReportManagerUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "TaskPaneReportManagerUserControl";
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.panelColumnAxis.ResumeLayout(false);
            this.panelColumnAxis.PerformLayout();
            this.panelButton.ResumeLayout(false);
            this.panelButton.PerformLayout();
            this.panelHotLinks.ResumeLayout(false);
            this.panelHotLinks.PerformLayout();
            this.panelConnection.ResumeLayout(false);
            this.panelConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reportFilterGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnHeaderGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rowHeaderGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
