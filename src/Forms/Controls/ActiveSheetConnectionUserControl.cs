/*
 * Builds a tree of the connections stored in the host document's containers and reports which
 * container-connection pair the user has picked. On load, InitStructureFromSheets checks each
 * embedded connection against what can still be reached, through GetExistingConnection, and fills
 * the wrapper list. FillTree then draws that list grouped either by container or by connection.
 * SelectActiveConnectionInfo preselects the active connection. Every selection change goes through
 * UpdateSelectedElement, which stores the pair in SelectedElement and raises
 * SelectedElementChanged. The two toolbar buttons act as a radio pair: toggling them rebuilds the
 * tree from the same list without querying the host again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;

using FPMXLClient.BOEIntegration;
using FPMXLClient.BPCProxy;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.DataManager;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Logging;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Controls;

namespace FPMXLClient.Forms.Controls {
    public class ActiveSheetConnectionUserControl : UserControl {

        #region Designer

        /// <summary>
        /// Owns the two image lists so that Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ToolStripButton sheetDisplayModeToolStripButton;
        private ToolStripButton connectionDisplayModeToolStripButton;
        /// <summary>
        /// Image keys set here ("Active", "Unactive", "Sheet", "UnactiveSheet", "Missing") are the
        /// ones FillTree assigns to nodes, so renaming a key here breaks the icons there.
        /// </summary>
        protected ImageList connectionImageList;
        private ImageList StateImageList;
        protected ExtendedTreeView tvConnectionTree;
        protected ToolStrip connectionInfoToolStrip;

        /// <summary>
        /// Disposes designer-created components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActiveSheetConnectionUserControl));
            this.connectionInfoToolStrip = new ToolStrip();
            this.sheetDisplayModeToolStripButton = new ToolStripButton();
            this.connectionDisplayModeToolStripButton = new ToolStripButton();
            this.connectionImageList = new ImageList(this.components);
            this.StateImageList = new ImageList(this.components);
            this.tvConnectionTree = new ExtendedTreeView();
            this.connectionInfoToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // connectionInfoToolStrip
            // 
            resources.ApplyResources(this.connectionInfoToolStrip, "connectionInfoToolStrip");
            this.connectionInfoToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.connectionInfoToolStrip.Items.AddRange(new ToolStripItem[] {
                this.sheetDisplayModeToolStripButton,
                this.connectionDisplayModeToolStripButton});
            this.connectionInfoToolStrip.Name = "connectionInfoToolStrip";
            this.connectionInfoToolStrip.RenderMode = ToolStripRenderMode.System;
            this.connectionInfoToolStrip.TabStop = true;
            // 
            // sheetDisplayModeToolStripButton
            // 
            this.sheetDisplayModeToolStripButton.Checked = true;
            this.sheetDisplayModeToolStripButton.CheckState = CheckState.Checked;
            resources.ApplyResources(this.sheetDisplayModeToolStripButton, "sheetDisplayModeToolStripButton");
            this.sheetDisplayModeToolStripButton.Name = "sheetDisplayModeToolStripButton";
            // 
            // connectionDisplayModeToolStripButton
            // 
            resources.ApplyResources(this.connectionDisplayModeToolStripButton, "connectionDisplayModeToolStripButton");
            this.connectionDisplayModeToolStripButton.Name = "connectionDisplayModeToolStripButton";
            // 
            // connectionImageList
            // 
            this.connectionImageList.ImageStream = (ImageListStreamer)resources.GetObject("connectionImageList.ImageStream");
            this.connectionImageList.TransparentColor = Color.Transparent;
            this.connectionImageList.Images.SetKeyName(0, "Active");
            this.connectionImageList.Images.SetKeyName(1, "Unactive");
            this.connectionImageList.Images.SetKeyName(2, "Sheet");
            this.connectionImageList.Images.SetKeyName(3, "UnactiveSheet");
            this.connectionImageList.Images.SetKeyName(4, "Report");
            this.connectionImageList.Images.SetKeyName(5, "UnactiveReport");
            this.connectionImageList.Images.SetKeyName(6, "Missing");
            this.connectionImageList.Images.SetKeyName(7, "Invalid");
            this.connectionImageList.Images.SetKeyName(8, "Valid");
            this.connectionImageList.Images.SetKeyName(9, "ShowDetails");
            // 
            // StateImageList
            // 
            this.StateImageList.ImageStream = (ImageListStreamer)resources.GetObject("StateImageList.ImageStream");
            this.StateImageList.TransparentColor = Color.Transparent;
            this.StateImageList.Images.SetKeyName(0, "Unchecked");
            this.StateImageList.Images.SetKeyName(1, "Checked");
            this.StateImageList.Images.SetKeyName(2, "PartialCheck");
            // 
            // tvConnectionTree
            // 
            resources.ApplyResources(this.tvConnectionTree, "tvConnectionTree");
            this.tvConnectionTree.HierarchyCheckBoxes = false;
            this.tvConnectionTree.ImageList = this.connectionImageList;
            this.tvConnectionTree.Name = "tvConnectionTree";
            this.tvConnectionTree.StateImageList = this.StateImageList;
            // 
            // ActiveSheetConnectionUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tvConnectionTree);
            this.Controls.Add(this.connectionInfoToolStrip);
            this.Name = "ActiveSheetConnectionUserControl";
            this.connectionInfoToolStrip.ResumeLayout(false);
            this.connectionInfoToolStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Properties

        #region Protected Member

        /// <summary>
        /// Not read or written anywhere else in this class.
        /// </summary>
        protected bool _hasReportsVer75 = false;
        /// <summary>
        /// Rebuilt on every call to GetExistingConnection. It holds only the connection objects
        /// created while verifying BOE descriptors and partial-connect descriptors. Connections
        /// found already opened, or matched by file name, get no entry.
        /// </summary>
        protected Dictionary<ConnectionDescriptor, IConnection> _connectionsByConnectionDescriptor;
        private List<ConnectionUIWrapper> m_connectionDescList;

        /// <summary>
        /// Created on first access, so callers never see null. InitStructureFromSheets clears and
        /// refills it, and FillTree only reads it.
        /// </summary>
        protected List<ConnectionUIWrapper> ConnectionUIWrapperList
        {
            get
            {
                if (m_connectionDescList == null)
                {
                    m_connectionDescList = new List<ConnectionUIWrapper>();
                }
                return m_connectionDescList;
            }
        }

        #endregion

        /// <summary>
        /// The sheet button's checked state is the single source of truth for the grouping. In
        /// sheet mode the top level holds containers and the second level holds connections; in
        /// connection mode the levels are swapped.
        /// </summary>
        protected bool IsDisplayingBySheet
        {
            get
            {
                return sheetDisplayModeToolStripButton.Checked;
            }
        }

        #region Public

        public KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer> SelectedElement { get; protected set; }
        /// <summary>
        /// False after any selection that is not a usable second-level pair, because
        /// UpdateSelectedElement then stores the default pair, whose Key and Value are both null.
        /// </summary>
        public bool IsElementValid => SelectedElement.Key != null && SelectedElement.Value != null;

        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Raised on every selection update, including when the selection is reset to the default
        /// pair. The event args are always null.
        /// </summary>
        public event EventHandler SelectedElementChanged;

        #endregion

        #region Ctor

        /// <summary>
        /// Wires the handlers after InitializeComponent, because the controls do not exist before
        /// it. The tree keeps showing its selection when focus leaves, since the owner reads the
        /// selection from outside.
        /// </summary>
        public ActiveSheetConnectionUserControl() {
            InitializeComponent();

            sheetDisplayModeToolStripButton.Click += new System.EventHandler(this.sheetDisplayModeToolStripButton_Click);
            connectionDisplayModeToolStripButton.Click += new System.EventHandler(this.connectionDisplayModeToolStripButton_Click);
            this.tvConnectionTree.AfterSelect += new TreeViewEventHandler(tvConnectionTree_AfterSelect);
            this.tvConnectionTree.HideSelection = false;

            this.sheetDisplayModeToolStripButton.Checked = true;
            this.connectionDisplayModeToolStripButton.Checked = false;
            IOfficeApplication officeApplication = OfficeApplicationManager.OfficeApplication;
            // With no host application, the generic name is empty, and the "display by" text is
            // formatted with an empty argument instead of failing.
            string documentGenericName = officeApplication != null ? officeApplication.GetDocumentGenericName() : string.Empty;
            this.sheetDisplayModeToolStripButton.Text = string.Format(
                Common.Properties.Resources.DisplayBy,
                documentGenericName);
            this.connectionDisplayModeToolStripButton.Text = Common.Properties.Resources.DisplayByConnection;
        }

        /// <summary>
        /// Fires both for user clicks and for code that sets SelectedNode, such as FillTree
        /// restoring a node and SelectActiveConnectionInfo.
        /// </summary>
        void tvConnectionTree_AfterSelect(object sender, TreeViewEventArgs e) {
            UpdateSelectedElement();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clicking the button that is already checked does nothing, so only a real mode change
        /// rebuilds the tree.
        /// </summary>
        protected void sheetDisplayModeToolStripButton_Click(object sender, EventArgs e) {
            if (IsDisplayingBySheet) return;
            this.ToggleDisplayMode();
        }

        protected void connectionDisplayModeToolStripButton_Click(object sender, EventArgs e) {
            if (!IsDisplayingBySheet) return;
            this.ToggleDisplayMode();
        }

        protected void CallSelectedElementChanged() {
            if (SelectedElementChanged != null) {
                SelectedElementChanged(this, null);
            }                        
        }

        /// <summary>
        /// The host is queried only at run time, not in the designer. The order matters: the
        /// wrapper list must be built before FillTree draws it, and the tree must exist before the
        /// active node can be selected.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            if(!UIHelper.IsInDesignMode) { 
                this.InitStructureFromSheets(); this.FillTree(); this.SelectActiveConnectionInfo();
            }
        }

        /// <summary>
        /// Only second-level nodes count; a top-level node has no parent and resets the selection.
        /// The container and the wrapper are read from opposite levels depending on the mode. For
        /// example, in sheet mode, selecting connection C under sheet S yields (C's descriptor, S);
        /// in connection mode, selecting S under C yields the same pair.
        /// </summary>
        protected virtual void UpdateSelectedElement() {
            IOfficeConnectionContainer sheetName = null;
            ConnectionUIWrapper treeWrapper = null;

            if (tvConnectionTree.SelectedNode != null && tvConnectionTree.SelectedNode.Parent != null) {
                if (sheetDisplayModeToolStripButton.Checked) {
                    // We display by sheet
                    treeWrapper = tvConnectionTree.SelectedNode.Tag as ConnectionUIWrapper;
                    sheetName = tvConnectionTree.SelectedNode.Parent.Tag as IOfficeConnectionContainer;
                } else {
                    // We display by connections
                    treeWrapper = tvConnectionTree.SelectedNode.Parent.Tag as ConnectionUIWrapper;
                    sheetName = tvConnectionTree.SelectedNode.Tag as IOfficeConnectionContainer;
                }
            }
            // Missing connections are never reported as a selection, even when both tags are
            // present.
            if (treeWrapper != null && !treeWrapper.ConnectionIsMissing && treeWrapper.ConnectionDescriptor != null && sheetName != null) {
                SelectedElement = new KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>(
                    treeWrapper.ConnectionDescriptor, sheetName);
            } else {
                SelectedElement = default(KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>);
            }
            CallSelectedElementChanged();
        }

        /// <summary>
        /// Empty extension point, called once for every second-level node in both modes. It always
        /// receives the container, the second-level node to attach children to, and the descriptor,
        /// whichever way the tree is grouped.
        /// </summary>
        protected virtual void AddThirdLevelNodes(IOfficeConnectionContainer sheet, TreeNode parentNode, ConnectionDescriptor connectionDescriptor)
        {
        }

        /// <summary>
        /// Drops pairs with a null descriptor or container, and any container named
        /// "epm.xl.hiddensheet". A connection survives only if at least one of its containers
        /// passes this test.
        /// </summary>
        protected virtual bool IsFiltered(ConnectionDescriptor connDescriptor, IOfficeConnectionContainer ofcc) {
            return connDescriptor == null || ofcc == null || ofcc.GetName() == "epm.xl.hiddensheet";
        }

        /// <summary>
        /// The wait cursor is restored in finally, even on the early return when no host
        /// application is present.
        /// </summary>
        protected virtual void InitStructureFromSheets() {
            var currCursor = Cursor;
            try {
                Cursor = Cursors.WaitCursor;

                if (OfficeApplicationManager.OfficeApplication == null) {
                    return;
                }

                // Embedded connections form the full set, and the active map is the subset
                // currently in use. Both map each descriptor to the containers that hold it.
                var embeddedConnectionContainers = 
                    OfficeApplicationManager.OfficeApplication.GetConnectionAndContainerNames(ConnectionState.EMBEDDED, true, true, true);
                var activeConnectionContainers =
                    OfficeApplicationManager.OfficeApplication.GetConnectionAndContainerNames(ConnectionState.ACTIVE, true, true, true);
                // Runs before Clear. If it throws, for example on an unhandled connection class,
                // the catch below logs the error and the list keeps its previous contents.
                var masterDisplayConnectionDescriptors = GetExistingConnection(embeddedConnectionContainers);

                ConnectionUIWrapperList.Clear();
                foreach (var conn in embeddedConnectionContainers.Keys)
                {
                    bool isActive = false;
                    if (activeConnectionContainers.ContainsKey(conn))
                        isActive = true;

                    // A connection not confirmed by GetExistingConnection is missing. If it was
                    // also active, it is disconnected and cleared as the default on every
                    // container that embeds it. Example: C is active in S1 and embedded in S1 and
                    // S2, and cannot be reached. C is disconnected, the defaults on S1 and S2 are
                    // reset, and C is shown inactive with the "Missing" icon.
                    bool isMissing = false;
                    if (!masterDisplayConnectionDescriptors.Contains(conn))
                    {
                        isMissing = true;
                        if (isActive)
                        {
                            ConnectionManager.Disconnect(conn);
                            foreach (var sheet in embeddedConnectionContainers[conn])
                            {
                                sheet.SetDefaultConnectionDescriptor(conn, false);
                            }
                            isActive = false;
                        }
                    }

                    var currWrapper = new ConnectionUIWrapper(conn, isActive, isMissing);
                    // When ghost connections are hidden, a missing connection shows a generic
                    // undefined label instead of its own text.
                    if (isMissing && UserPreferenceHelperBase.HideGhostConnections)
                    {
                        currWrapper.ConnectionUIWrapperription = Common.Properties.Resources.UndefinedConnection;
                    }

                    bool keepConn = false;
                    foreach (var sheet in embeddedConnectionContainers[conn])
                    {
                        if (!IsFiltered(conn,sheet))
                        {
                            keepConn = true;

                            // A container counts as activated only if the connection is still
                            // active and the active map lists that same container. Because of
                            // this, a missing connection never has activated containers.
                            if (isActive && activeConnectionContainers[conn].Contains(sheet))
                                currWrapper.ActivatedDocuments.Add(sheet);

                            List<ReportDesc> reports = sheet.GetReportsUsingConnection(conn, true);
                            // The guard keeps the first report list if the same container appears
                            // twice for one connection; adding it again would throw on the
                            // duplicate key.
                            if (!currWrapper.DocumentToReportDesc.ContainsKey(sheet))
                                currWrapper.DocumentToReportDesc.Add(sheet, reports);
                        }
                    }

                    if (keepConn)
                    {
                        ConnectionUIWrapperList.Add(currWrapper);
                    }                    
                }
            }
            catch (Exception ex) {
                LogTraceHelper.Error(LoggingCategory.Temp, ex);
            }
            finally {
                Cursor = currCursor;
            }
        }

        /// <summary>
        /// Redraws the whole tree from the wrapper list without calling the host. When called from
        /// ToggleDisplayMode the mode has already flipped, so the current selection is read with
        /// the layout of the previous mode.
        /// </summary>
        protected virtual void FillTree() {
            var currCursor = Cursor;
            try {
                Cursor = Cursors.WaitCursor;
                
                UIHelper.StopLayout(this);
                
                ConnectionUIWrapper prevSelectedItem = null;
                IOfficeConnectionContainer prevSelectedSheet = null;
                if (tvConnectionTree.SelectedNode != null) {
                    // In the new connection mode, the previous sheet-mode selection was a
                    // second-level connection node, so its own Tag is the wrapper. In the new
                    // sheet mode, the previous selection was a sheet node under a connection, so
                    // the wrapper is its parent's Tag.
                    if (!IsDisplayingBySheet) {
                        prevSelectedItem = tvConnectionTree.SelectedNode.Tag as ConnectionUIWrapper;
                        if (tvConnectionTree.SelectedNode.Parent != null) {
                            prevSelectedSheet = tvConnectionTree.SelectedNode.Parent.Tag as IOfficeConnectionContainer;
                        }
                    } else if (tvConnectionTree.SelectedNode.Parent != null) {
                        prevSelectedItem = tvConnectionTree.SelectedNode.Parent.Tag as ConnectionUIWrapper;
                        prevSelectedSheet = tvConnectionTree.SelectedNode.Tag as IOfficeConnectionContainer;
                    }
                }
                
                TreeNode nodeToSelect = null;

                tvConnectionTree.Nodes.Clear();
                // Connection mode: one top-level node per wrapper in list order, with one child
                // per container in its report map.
                if (!IsDisplayingBySheet)
                {
                    foreach (ConnectionUIWrapper wrapper in ConnectionUIWrapperList)
                    {
                        // add the connection node first
                        TreeNode connNode = new TreeNode(wrapper.ConnectionUIWrapperription);
                        tvConnectionTree.Nodes.Add(connNode);
                        connNode.ImageKey = "Unactive";
                        connNode.SelectedImageKey = "Unactive";
                        // "Missing" replaces the default icon. "Active" can only come later from
                        // an activated container, which a missing connection never has.
                        if (wrapper.ConnectionIsMissing)
                        {
                            connNode.ImageKey = "Missing";
                            connNode.SelectedImageKey = "Missing";
                        }
                        connNode.Tag = wrapper;

                        // Add all sheet names under the connection
                        foreach (var ofccReportDescPair in wrapper.DocumentToReportDesc)
                        {
                            var ofcc = ofccReportDescPair.Key;
                            string connName = ofcc.GetDisplayName();
                            TreeNode sheetNode = new TreeNode(connName);
                            connNode.Nodes.Add(sheetNode);
                            sheetNode.ImageKey = "Sheet";
                            sheetNode.SelectedImageKey = "Sheet";
                            sheetNode.Tag = ofccReportDescPair.Key;

                            // Remembers which one needs to be selected after reinit-ing connection view
                            if (wrapper == prevSelectedItem && (prevSelectedSheet == null || ofcc.Equals(prevSelectedSheet)))
                            {
                                nodeToSelect = sheetNode;
                            }

                            // Display active icons
                            if (wrapper.ActivatedDocuments.Contains(ofccReportDescPair.Key))
                            {
                                sheetNode.ImageKey = "Sheet";
                                sheetNode.SelectedImageKey = "Sheet";
                                connNode.ImageKey = "Active";
                                connNode.SelectedImageKey = "Active";
                            }

                            this.AddThirdLevelNodes(ofcc, sheetNode, wrapper.ConnectionDescriptor);
                        }
                    }
                }
                else
                {
                    // Sheet mode inverts the data into container, then wrapper, then reports,
                    // merging the report lists when a container is reached through several
                    // wrappers.
                    Dictionary<IOfficeConnectionContainer, Dictionary<ConnectionUIWrapper, List<ReportDesc>>>
                        sheetReportMap = new Dictionary<IOfficeConnectionContainer, Dictionary<ConnectionUIWrapper, List<ReportDesc>>>();

                    foreach (var wrapper in ConnectionUIWrapperList)
                    {
                        foreach (var ofccReportPair in wrapper.DocumentToReportDesc)
                        {
                            var ofcc = ofccReportPair.Key;
                            var reportDescList = ofccReportPair.Value;
                            if (!sheetReportMap.ContainsKey(ofcc))
                            {
                                sheetReportMap.Add(ofcc, new Dictionary<ConnectionUIWrapper, List<ReportDesc>>());
                            }
                            if (!sheetReportMap[ofcc].ContainsKey(wrapper))
                            {
                                sheetReportMap[ofcc].Add(wrapper, new List<ReportDesc>());
                            }
                            sheetReportMap[ofcc][wrapper].AddRange(reportDescList);
                        }
                    }

                    foreach (var ofccReportMapPair in sheetReportMap)
                    {
                        var ofcc = ofccReportMapPair.Key;
                        var sheetName = ofcc.GetDisplayName();
                        TreeNode sheetNode = new TreeNode(sheetName);
                        // A container starts with the inactive icon and switches to "Sheet" once
                        // any connection under it is active there.
                        sheetNode.ImageKey = "UnactiveSheet";
                        sheetNode.SelectedImageKey = "UnactiveSheet";
                        sheetNode.Tag = ofccReportMapPair.Key;
                        tvConnectionTree.Nodes.Add(sheetNode);

                        // Add all connections under the sheet name
                        foreach (var wrapperReportPair in ofccReportMapPair.Value)
                        {
                            TreeNode connNode = new TreeNode(wrapperReportPair.Key.ConnectionUIWrapperription);
                            sheetNode.Nodes.Add(connNode);
                            connNode.ImageKey = "Unactive";
                            connNode.SelectedImageKey = "Unactive";
                            if (wrapperReportPair.Key.ConnectionIsMissing)
                            {
                                connNode.ImageKey = "Missing";
                                connNode.SelectedImageKey = "Missing";
                            }
                            connNode.Tag = wrapperReportPair.Key;

                            // Remembers which one needs to be selected after reinit-ing connection view
                            if (wrapperReportPair.Key == prevSelectedItem && (prevSelectedSheet == null || ofcc.Equals(prevSelectedSheet)))
                            {
                                nodeToSelect = connNode;
                            }

                            // Display active icons
                            if (wrapperReportPair.Key.ActivatedDocuments.Contains(ofccReportMapPair.Key))
                            {
                                sheetNode.ImageKey = "Sheet";
                                sheetNode.SelectedImageKey = "Sheet";
                                connNode.ImageKey = "Active";
                                connNode.SelectedImageKey = "Active";
                            }

                            this.AddThirdLevelNodes(ofcc, connNode, wrapperReportPair.Key.ConnectionDescriptor);
                        }
                    }
                }
                // The tree is expanded before the previous node is restored. Assigning
                // SelectedNode raises AfterSelect, so the owner is notified of the restored pair.
                tvConnectionTree.ExpandAll();
                if (nodeToSelect != null)
                {
                    tvConnectionTree.SelectedNode = nodeToSelect;
                } 
                
                UIHelper.ResumeLayout(this);
                PerformLayout();
            }
            catch (Exception ex) {
                LogTraceHelper.Error(LoggingCategory.Temp, ex);
                UIHelper.ResumeLayout(this);
            }
            finally {
                Cursor = currCursor;
            }
        }
        #endregion

        /// <summary>
        /// Only top-level container nodes are searched, which exist only in sheet mode, the mode in
        /// use at load. The host's active container must match a node's Tag through Equals, and the
        /// active descriptor must match a child's wrapper.
        /// </summary>
        private void SelectActiveConnectionInfo()
        {
            // select active connection in the list
            if (ConnectionManager.HasActiveConnection())
            {
                var activeConnDesc = ConnectionManager.GetActiveConnection().GetConnectionDescriptor();
                var activeSheet = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                foreach (TreeNode node in tvConnectionTree.Nodes)
                {
                    var connContainer = node.Tag as IOfficeConnectionContainer;
                    if (connContainer != null && connContainer.Equals(activeSheet))
                    {
                        foreach (TreeNode inode in node.Nodes)
                        {
                            var wrapper = inode.Tag as ConnectionUIWrapper;
                            if (wrapper != null && wrapper.ConnectionDescriptor.Equals(activeConnDesc))
                            {
                                // Setting SelectedNode raises AfterSelect, which updates the
                                // selection; that is why this path returns without calling
                                // UpdateSelectedElement.
                                tvConnectionTree.SelectedNode = inode;
                                node.EnsureVisible();
                                inode.EnsureVisible();
                                return;
                            }
                        }
                    }
                }
            }
            // Reached when there is no active connection or no matching node. It still syncs
            // SelectedElement and notifies the owner once.
            this.UpdateSelectedElement();
        }
        /// <summary>
        /// Flips both buttons together so that exactly one stays checked, and IsDisplayingBySheet
        /// is already updated when FillTree reads it.
        /// </summary>
        private void ToggleDisplayMode()
        {
            try
            {
                sheetDisplayModeToolStripButton.Checked = !sheetDisplayModeToolStripButton.Checked;
                connectionDisplayModeToolStripButton.Checked = !connectionDisplayModeToolStripButton.Checked;
                Cursor.Current = Cursors.WaitCursor;
                this.FillTree();
            }
            catch (Exception ex)
            {
                ErrorMessageHelper.ShowErrorDialog(ex);
            }
            finally 
            { 
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns the descriptors that can still be reached. A descriptor counts if it is already
        /// opened, or if a check for its connection class succeeds. The checks may open connections
        /// as a side effect, and those are stored in _connectionsByConnectionDescriptor.
        /// </summary>
        private List<ConnectionDescriptor> GetExistingConnection(Dictionary<ConnectionDescriptor,List<IOfficeConnectionContainer>> connectionMap)
        {
            _connectionsByConnectionDescriptor = new Dictionary<ConnectionDescriptor, IConnection>();
            // The connection-file list is read lazily and at most once per call, shared by every
            // SF and SFFILE descriptor.
            List<string> connFiles = null;
            List<ConnectionDescriptor> existingConnDesv = new List<ConnectionDescriptor>();
            foreach (var conn in connectionMap.Keys)
            {
                // First check if the connection is already opened
                if (ConnectionManager.IsConnectionOpened(conn))
                {
                    existingConnDesv.Add(conn);
                    continue;
                }

                // Check if the connection is already in the result list
                if (existingConnDesv.Contains(conn)) continue;

                switch (conn.ConnClass)
                {
                    case ConnectionClass.SF:
                    case ConnectionClass.SFFILE:
                        if (connFiles == null)
                        {
                            connFiles = ConnectionFileUtils.GetConnectionFiles(QUERY_FILE_TYPE.SMARTVIEW);
                        }
                        // The match compares the file name without its extension to the
                        // descriptor's CONNNAME property. The descriptor is added once for each
                        // file that matches.
                        foreach (var file in connFiles)
                        {
                            var cName = Path.GetFileNameWithoutExtension(file);
                            if (cName == conn.GetProperty(ConnectionProperty.CONNNAME))
                            {
                                existingConnDesv.Add(conn);
                            }
                        }
                        break;
                    case ConnectionClass.BOE:

                        // BOE descriptors need a CMS string resolved from their BOE system. If
                        // none is found, a warning is logged and the descriptor is left out, which
                        // makes it missing.
                        string boeSource = conn.GetProperty(ConnectionProperty.BOESYSTEM);
                        string cms = ConnectionManager.GetBOEConnectionString(boeSource);
                        if (string.IsNullOrEmpty(cms))
                        {
                            Logger.Warn(LoggingCategory.Connection, BOEIntegration.Properties.Resources.UnknownDataSource);
                            break;
                        }

                        // Stores the resolved CMS on the descriptor itself before creating the
                        // connection, so the descriptor is changed even if the logon below fails.
                        conn.SetProperty(ConnectionProperty.CMSNAME, cms);
                        ODBOConnection odboConnection = (ODBOConnection)ConnectionManager.CreateConnection(conn);

                        Credentials cred = new Credentials();
                        LogonController logonController = new LogonController();
                        // The descriptor is counted as existing only when both the non-interactive
                        // logon and the connect succeed. No dialog is shown.
                        if (logonController.NonInteractiveLogon(conn, cred))
                        {
                            if (odboConnection.Connect(conn, cred))
                            {
                                existingConnDesv.Add(conn);
                                _connectionsByConnectionDescriptor.Add(conn, odboConnection);
                            }
                        }

                        break;
                    case ConnectionClass.IMPORT:
                    case ConnectionClass.IMPORT2:
                    case ConnectionClass.PACKAGE:
                    case ConnectionClass.BW:
                    case ConnectionClass.SFREPORT:
                    case ConnectionClass.WEBSERVICE:
                        try
                        {
                            // hide ghost connections
                            LogonController partialLogonController = new LogonController();
                            var userConnection = UserConnectionManager.Instance.TryGetPersistedUserConnection(conn);
                            // When ghost connections are hidden, only persisted user connections
                            // are tried; otherwise every one is tried. The partial connect runs
                            // with no owner form.
                            if (userConnection.IsPersisted || !UserPreferenceHelperBase.HideGhostConnections)
                            {
                                var conObj = partialLogonController.PartialConnect(userConnection, owner: null);
                                if (conObj != null)
                                {
                                    existingConnDesv.Add(conn);
                                    _connectionsByConnectionDescriptor.Add(conn, conObj);
                                }
                            }
                        }
                        catch (Exception partialConnEx)
                        {
                            LogTraceHelper.Error(LoggingCategory.Connection, partialConnEx);
                        }
                        break;
                    default:
                        // Any other class throws out of the loop. InitStructureFromSheets catches
                        // the exception and logs it.
                        throw new NotImplementedException(Enum.GetName(typeof(ConnectionClass), conn.ConnClass));
                }
            }
            return existingConnDesv;
        }
    }
}
