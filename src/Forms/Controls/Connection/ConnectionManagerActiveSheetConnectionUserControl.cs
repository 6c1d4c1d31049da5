/*
 * Drives a connection-manager pane whose tree shows server connections against workbook containers
 * and their reports, either connection first or sheet first depending on IsDisplayingBySheet.
 * FillTree rebuilds the tree from ConnectionUIWrapperList and carries the user's check marks
 * across rebuilds. Mouse and space-key handlers toggle check marks through OnCustomCheck, which
 * runs the before/after check logic that cascades states between tree levels. ChangeConnection
 * moves the selected reports, sheet or connection to a connection picked in a dialog and records
 * the move in two pending dictionaries. Validate later applies those pending changes, connects
 * checked containers, sets their EPM flags, and disconnects connections that no container keeps
 * checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using BusinessObjects.DSWS.Session;

using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Counters;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer.Classes;
using System.Security;

namespace FPMXLClient.Forms.Controls.Connection
{
    /// <summary>
    /// User control used to display connection manager pane in Excel app pane area
    /// </summary>
    public class ConnectionManagerActiveSheetConnectionUserControl : ActiveSheetConnectionUserControl
    {
        #region Fields

        /// <summary>
        /// Backing field for ActiveContainer. While it is null, the getter asks the office
        /// application for its active container on every read, so leaving it null means following
        /// whatever container is currently active.
        /// </summary>
        private IOfficeConnectionContainer _activeContainer;

        /// <summary>
        /// Validate reads this to choose the connection made active after changes are applied. With
        /// nothing assigned and no office application, the getter yields null and Validate skips
        /// that activation step.
        /// </summary>
        public IOfficeConnectionContainer ActiveContainer
        {
            get
            {
                var ofcc = _activeContainer;

                if (ofcc == null && OfficeApplicationManager.OfficeApplication != null)
                {
                    ofcc = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                }

                return ofcc;
            }

            set
            {
                _activeContainer = value;
            }
        }

        public string ActiveReportIdent { get; set; }


        /// <summary>
        /// Pending report-to-connection changes per container. ChangeConnection fills it and
        /// Validate consumes it through ChangeReportConnections. When a report is switched a second
        /// time, its older entry is replaced rather than stacked.
        /// </summary>
        private Dictionary<IOfficeConnectionContainer, List<ReportConnectionChange>> m_modifiedReportsConnection;
        /// <summary>
        /// Connection descriptors to detach from each container when Validate runs.
        /// ChangeConnection appends to these lists without a duplicate check, so one descriptor can
        /// appear more than once, and Validate calls RemoveConnection once for each entry.
        /// </summary>
        private Dictionary<IOfficeConnectionContainer, List<ConnectionDescriptor>> m_removedSheetConnection;

        private IContainer components = null;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Created on first access, so callers never see null. ChangeConnection writes through this
        /// property and Validate passes it to ChangeReportConnections.
        /// </summary>
        private Dictionary<IOfficeConnectionContainer, List<ReportConnectionChange>> ModifiedReportsConnection
        {
            get
            {
                if (m_modifiedReportsConnection == null)
                {
                    this.m_modifiedReportsConnection = new Dictionary<IOfficeConnectionContainer, List<ReportConnectionChange>>();
                }

                return m_modifiedReportsConnection;
            }
        }

        /// <summary>
        /// Created lazily in the same way as ModifiedReportsConnection, so a read through this
        /// property never returns null.
        /// </summary>
        public Dictionary<IOfficeConnectionContainer, List<ConnectionDescriptor>> RemovedSheetConnection
        {
            get
            {
                if (m_removedSheetConnection == null)
                {
                    this.m_removedSheetConnection = new Dictionary<IOfficeConnectionContainer, List<ConnectionDescriptor>>();
                }

                return m_removedSheetConnection;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionManagerActiveSheetConnectionUserControl" /> class.
        /// </summary>
        public ConnectionManagerActiveSheetConnectionUserControl()
        {
            // Check marks are shown through StateImageKey. Clicks on a state image and the space
            // key call OnCustomCheck, which invokes the private before/after check handlers
            // directly. These three are the only tree events this class wires.
            this.tvConnectionTree.BeforeCollapse += new TreeViewCancelEventHandler(tvConnectionTree_BeforeCollapse);
            this.tvConnectionTree.MouseDown += new MouseEventHandler(tvConnectionTree_MouseDown);
            this.tvConnectionTree.KeyDown += new KeyEventHandler(tvConnectionTree_KeyDown);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Checks every non-missing node at the first two tree levels, switches their font and
        /// image to the active form, and turns report grandchildren to "Report". Exceptions are
        /// logged and the loop stops at the failing node.
        /// </summary>
        public void SelectAll()
        {
            try
            {
                foreach (TreeNode connectionNode in this.tvConnectionTree.Nodes)
                {
                    // Roots with the "Missing" image are skipped entirely. In by-sheet view the
                    // roots are sheet nodes, and FillTree never gives those the "Missing" image.
                    if (connectionNode.ImageKey != "Missing")
                    {
                        foreach (TreeNode treeNode in connectionNode.Nodes)
                        {
                            if (treeNode.ImageKey != "Missing")
                            {
                                treeNode.Checked = true;
                                treeNode.StateImageKey = "Checked";
                                treeNode.NodeFont = new System.Drawing.Font(this.tvConnectionTree.Font, System.Drawing.FontStyle.Bold);
                                treeNode.Text = treeNode.Text;
                                // Second-level nodes are sheets in by-connection view and
                                // connections in by-sheet view, which is why the image key depends
                                // on the view. Roots take the opposite pair below.
                                treeNode.ImageKey = this.IsDisplayingBySheet ? "Active" : "Sheet";
                                treeNode.SelectedImageKey = treeNode.ImageKey;

                                foreach (TreeNode node in treeNode.Nodes)
                                {
                                    node.ImageKey = "Report";
                                    node.SelectedImageKey = node.ImageKey;
                                }
                            }
                        }

                        // The root's state is set directly here, not recomputed through
                        // UpdateParentCheck from its children.
                        connectionNode.Checked = true;
                        connectionNode.StateImageKey = "Checked";
                        connectionNode.ImageKey = this.IsDisplayingBySheet ? "Sheet" : "Active";
                        connectionNode.SelectedImageKey = connectionNode.ImageKey;
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
        }

        /// <summary>
        /// Mirror of SelectAll. Clears every non-missing node at both levels, sets the regular font
        /// and inactive images, and switches report grandchildren to "UnactiveReport".
        /// </summary>
        public void UnSelectAll()
        {
            try
            {
                foreach (TreeNode connectionNode in this.tvConnectionTree.Nodes)
                {
                    if (connectionNode.ImageKey != "Missing")
                    {
                        foreach (TreeNode treeNode in connectionNode.Nodes)
                        {
                            if (treeNode.ImageKey != "Missing")
                            {
                                treeNode.Checked = false;
                                treeNode.StateImageKey = "Unchecked";
                                treeNode.NodeFont = new System.Drawing.Font(this.tvConnectionTree.Font, System.Drawing.FontStyle.Regular);
                                // Uses the same view-dependent pairing as SelectAll, with the
                                // inactive image keys.
                                treeNode.ImageKey = this.IsDisplayingBySheet ? "Unactive" : "UnactiveSheet";
                                treeNode.SelectedImageKey = treeNode.ImageKey;

                                foreach (TreeNode node in treeNode.Nodes)
                                {
                                    node.ImageKey = "UnactiveReport";
                                    node.SelectedImageKey = node.ImageKey;
                                }
                            }
                        }

                        connectionNode.Checked = false;
                        connectionNode.StateImageKey = "Unchecked";
                        connectionNode.ImageKey = this.IsDisplayingBySheet ? "UnactiveSheet" : "Unactive";
                        connectionNode.SelectedImageKey = connectionNode.ImageKey;
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
        }

        /// <summary>
        /// Parameterless form for UI command state. It discards the out values that the private
        /// overload resolves from the current selection.
        /// </summary>
        public bool CanChangeConnection()
        {
            ConnectionUIWrapper connectionWrapper;
            IOfficeConnectionContainer ofcc;
            string reportIdent;
            bool bSelectionIsAtConnectionLevel;

            return CanChangeConnection(out connectionWrapper, out ofcc, out reportIdent, out bSelectionIsAtConnectionLevel);
        }

        /// <summary>
        /// Filter lambda to filter out connections from other applications
        /// </summary>
        /// <param name="userConnection"></param>
        /// <returns></returns>
        public static bool DisplayConnectionsForOtherApplications(IUserConnection userConnection)
        {
            // A connection passes only when it is connected and is either a Nova connection or not
            // persisted. Example: a connected, persisted non-Nova connection is rejected, while a
            // connected connection that is not persisted is accepted.
            return userConnection.IsConnected && (ConnectionManager.IsNovaUserConnection(userConnection) || !userConnection.IsPersisted);
        }

        /// <summary>
        /// Switches the selected report, sheet or connection to a connection picked in a light
        /// dialog. After logon it moves the matching ReportDesc entries from the source wrapper to
        /// the target connection's wrapper, creating that wrapper if needed. Each move is recorded
        /// in ModifiedReportsConnection, and each emptied container in RemovedSheetConnection, then
        /// the tree is rebuilt. The workbook containers themselves are only changed later, by
        /// Validate.
        /// </summary>
        public void ChangeConnection()
        {
            try
            {
                string reportIdent;
                ConnectionUIWrapper selectedConnectionUIWrapper;
                IOfficeConnectionContainer selectedOfcc;
                bool bSelectionIsAtConnectionLevel;

                // Resolves the wrapper, container and optional report ident from the tree
                // selection. It returns with no change when the selection cannot be mapped, or
                // when an IsFireFly connection has no query instantiated yet.
                if (!this.CanChangeConnection(out selectedConnectionUIWrapper, out selectedOfcc, out reportIdent, out bSelectionIsAtConnectionLevel))
                    return;

                var selectedNode = this.tvConnectionTree.SelectedNode;

                // Holds (key, display text) pairs of the reports to move. Only the keys are
                // matched against ReportDesc.ReportIdent further down.
                List<StringComposition> lstReportIdent = new List<StringComposition>();

                // A report node is selected. Its dependent reports move with it, each using its
                // ident as display text, and the selected report is added last with its tree text.
                if (reportIdent != null)
                {
                    // The dependent report list comes from the report manager of the selected
                    // container.
                    var reportManager = EPMExcelReportManagerRepository.GetReportManager(selectedOfcc);
                    var lstDependentReports = reportManager.GetDependentReportList(reportIdent);

                    foreach (string dependentReportIdent in lstDependentReports)
                    {
                        lstReportIdent.Add(new StringComposition(dependentReportIdent, dependentReportIdent));
                    }

                    lstReportIdent.Add(new StringComposition(reportIdent, selectedNode.Text));
                }
                else
                {
                    // Covers a sheet node in by-connection view and any non-report selection in
                    // by-sheet view; every report listed under the node moves. A connection node
                    // in by-connection view adds nothing here, because that case moves whole
                    // containers further down.
                    if (!bSelectionIsAtConnectionLevel || this.IsDisplayingBySheet)
                    {
                        // With no child nodes, a single entry keyed by the cell-based resource
                        // string stands in for the sheet.
                        if (selectedNode.Nodes.Count == 0)
                        {
                            // Ofcc has no report associated
                            lstReportIdent.Add(new StringComposition(Resources.IDS_CELLBASED_SHEET, Resources.IDS_CELLBASED_SHEET));
                        }
                        else
                        {
                            foreach (TreeNode node in selectedNode.Nodes)
                            {
                                lstReportIdent.Add(new StringComposition((string)node.Tag, node.Text));
                            }
                        }
                    }
                }

                // Starts from the source descriptor. Its ConnectionDescriptor is replaced by the
                // one chosen in the dialog and then compared with the source to detect that
                // nothing changed.
                var docToConnDesc = new DocumentConnectionDesc(selectedConnectionUIWrapper.ConnectionDescriptor, selectedOfcc);
                {
                    try
                    {
                        // The global flag stays raised for the whole dialog and logon sequence.
                        // The finally block lowers it again on success, cancel or exception.
                        FPMXlGlobals.IschangingConnection = true;
                        // The container is activated first so that the exclusive connection id
                        // read next belongs to it.
                        selectedOfcc.Activate();
                        // This id both seeds the dialog and filters the loaded user connections
                        // for compatibility.
                        var currentConnectionId = OfficeApplicationManager.OfficeApplication.GetCurrentExclusiveConnectionUniqueId();
                        // The using block disposes the dialog on every return path inside it,
                        // including cancel and a refused logon.
                        using (ConnectionManagerLightDialog connectionManagerLightDialog = new ConnectionManagerLightDialog(currentConnectionId))
                        {
                            // reading only 1 connection type at a time, assuming that hypercube connection type does not require a full read (thus no reading of metadata)
                            ConnectionClass[] connectionClasses = new[] { docToConnDesc.ConnectionDescriptor.ConnClass };

                            List<IUserConnection> userConnections = UserConnectionManager.Instance.LoadUserConnections(connectionClasses);

                            // A null load result becomes an empty list, so the insertion and
                            // filtering below always work on a list.
                            userConnections = userConnections ?? new List<IUserConnection>();

                            // Add persisted Nova connections
                            UserConnectionManager.Instance.InsertUserConnectionsForOtherApplications(userConnections, DisplayConnectionsForOtherApplications);

                            // Restrain connection to the one compatible with current Add-ins only
                            // ToList() to force evaluation
                            userConnections = userConnections.Where(uc => ConnectionManager.ExtensionManager.IsCompatible(uc, currentConnectionId)).ToList();
                            
                            connectionManagerLightDialog.UserConnectionsSource = userConnections;

                            // The dialog is modal over this control. Any result other than OK ends
                            // the method before any state is changed.
                            var dialogResult = UIHelper.ShowDialog(connectionManagerLightDialog, this);

                            // Cancel logon if no connection is selected
                            if (dialogResult != DialogResult.OK) return;

                            LogonController logonController = new LogonController();

                            IConnectionDescriptor connectionDescriptor = null;

                            // A refused or failed interactive logon also ends the method. When
                            // logon yields a descriptor, it takes precedence over the dialog
                            // selection's own descriptor.
                            if (!logonController.InteractiveLogon(connectionManagerLightDialog.SelectedUserConnection, out connectionDescriptor))
                                return;

                            if (connectionDescriptor != null)
                                docToConnDesc.ConnectionDescriptor = (ConnectionDescriptor)connectionDescriptor;
                            else
                                docToConnDesc.ConnectionDescriptor = connectionManagerLightDialog.SelectedUserConnection.ConnectionDescriptor;

                            // Remove Excel named range cached values to prevent logical error when opening the same document
                            // on 2 different environment (same ExcelNamedRanges in memory but on a different Connections)
                            if (FunctionUtils.cacheConnectionNameToApplication.Any(cca => cca.Key.Contains("!")))
                            {
                                // ToList takes a snapshot of the matching entries, so Remove can
                                // run without altering the collection being enumerated.
                                var connAndMemberForRemove = FunctionUtils.cacheConnectionNameToApplication.Where(cca => cca.Key.Contains("!")).ToList();
                                foreach (var cacheConnAndMem in connAndMemberForRemove)
                                {
                                    FunctionUtils.cacheConnectionNameToApplication.Remove(cacheConnAndMem.Key);
                                }
                            }

                            // Remove Excel named range cached values to prevent logical error when opening the same document
                            // on 2 different environment (same ExcelNamedRanges in memory but on a different Connections)
                            if (FunctionUtils.cacheConnectionNameToConnection.Any(cca => cca.Key.Contains("!")))
                            {
                                // A snapshot is taken for the same reason as with the application
                                // cache above.
                                var connAndMemberForRemove = FunctionUtils.cacheConnectionNameToConnection.Where(cca => cca.Key.Contains("!")).ToList();
                                foreach (var cacheConnAndMem in connAndMemberForRemove)
                                {
                                    FunctionUtils.cacheConnectionNameToConnection.Remove(cacheConnAndMem.Key);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the dialog, logon or cache cleanup is logged at
                        // information level and aborts the change. The finally block still resets
                        // the flag.
                        LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", Resources.IDSE_ERR_TITLE_GENERAL, Environment.NewLine, Resources.IDSE_ERR_CONNECTION_NOT_MADE, ex.Message);
                        return;
                    }
                    finally
                    {
                        FPMXlGlobals.IschangingConnection = false;
                    }

                    // Not connection change, it's only selection of the active connection
                    if (selectedConnectionUIWrapper.ConnectionDescriptor.GetPersistName() == docToConnDesc.ConnectionDescriptor.GetPersistName())
                    {
                        // Re-picking the same connection (same persist name) only flags the
                        // wrapper as made. The pending dictionaries and the tree stay untouched.
                        if (!selectedConnectionUIWrapper.ConnectionIsMade) selectedConnectionUIWrapper.ConnectionIsMade = true;

                        return;
                    }

                    // From here on, previousConnectionDescriptor holds the descriptor chosen in
                    // the dialog, which is the target of the move.
                    // selectedConnectionUIWrapper.ConnectionDescriptor is the connection being
                    // left.
                    var previousConnectionDescriptor = docToConnDesc.ConnectionDescriptor;

                    ConnectionUIWrapper sameConnectionUIWrapper = null;

                    // If we need to change connection on all Ocfc in the selected Connection
                    if (bSelectionIsAtConnectionLevel && !this.IsDisplayingBySheet)
                    {
                        // Disconnect request
                        foreach (var ofcc in selectedConnectionUIWrapper.DocumentToReportDesc.Keys)
                        {
                            // Check if the Ofcc was not processed
                            List<ConnectionDescriptor> tmp;
                            // Connection node in by-connection view: every container of the
                            // selected wrapper moves in one go. Each container records the
                            // connection being left so that Validate will detach it.
                            if (!RemovedSheetConnection.ContainsKey(ofcc))
                            {
                                tmp = new List<ConnectionDescriptor>();
                                RemovedSheetConnection.Add(ofcc, tmp);
                            }
                            else
                            {
                                tmp = RemovedSheetConnection[ofcc];
                            }
                            
                            tmp.Add(selectedConnectionUIWrapper.ConnectionDescriptor);

                            // Assign modified reports collection
                            List<ReportConnectionChange> ofccReportsConnectionContainer;
                            // A container that already has pending changes first loses its older
                            // entries for the reports about to move, so each report keeps exactly
                            // one pending entry.
                            if (ModifiedReportsConnection.ContainsKey(ofcc))
                            {
                                ofccReportsConnectionContainer = ModifiedReportsConnection[ofcc];

                                // Remove historized connection change if we change connection again (replace CD2 with CD3 => remove CD1=CD2)
                                foreach (var reportDesc in selectedConnectionUIWrapper.DocumentToReportDesc[ofcc])
                                {
                                    foreach (var reportConnectionChange in ofccReportsConnectionContainer)
                                    {
                                        if (String.Compare(reportDesc.ReportIdent, reportConnectionChange.m_reportIdent) == 0)
                                        {
                                            ofccReportsConnectionContainer.Remove(reportConnectionChange);
                                            // Breaking right after Remove stops the enumerator
                                            // from advancing over the modified list. At most one
                                            // entry per report is expected, since entries are
                                            // always replaced rather than stacked.
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                ofccReportsConnectionContainer = new List<ReportConnectionChange>();
                                ModifiedReportsConnection.Add(ofcc, ofccReportsConnectionContainer);
                            }
                            
                            // Historize connection change for each report displayed by current user connection in the workbook
                            foreach (var reportDesc in selectedConnectionUIWrapper.DocumentToReportDesc[ofcc])
                            {
                                // One pending change per report of this container. It carries the
                                // target descriptor first and the source descriptor second, as the
                                // constructor receives them.
                                ofccReportsConnectionContainer.Add(new ReportConnectionChange(reportDesc.ReportIdent, previousConnectionDescriptor, selectedConnectionUIWrapper.ConnectionDescriptor));
                            }

                            // The container counts as activated on the source wrapper before that
                            // wrapper is dropped further down.
                            if (!selectedConnectionUIWrapper.ActivatedDocuments.Contains(ofcc))
                                selectedConnectionUIWrapper.ActivatedDocuments.Add(ofcc);
                        }

                        // Looks for an existing wrapper of the target connection by persist name,
                        // so the moved containers merge into it instead of producing a second node
                        // for the same connection.
                        foreach (var connectionUIWrapper in this.ConnectionUIWrapperList)
                        {
                            if (connectionUIWrapper.ConnectionDescriptor.GetPersistName() == previousConnectionDescriptor.GetPersistName())
                            {
                                sameConnectionUIWrapper = connectionUIWrapper;
                                break;
                            }
                        }

                        // If not create it
                        if (sameConnectionUIWrapper == null)
                        {
                            sameConnectionUIWrapper = new ConnectionUIWrapper(previousConnectionDescriptor, true, false);

                            // The new wrapper joins ConnectionUIWrapperList so that FillTree shows
                            // it.
                            this.ConnectionUIWrapperList.Add(sameConnectionUIWrapper);
                        }
                        else
                        {
                            // An existing target wrapper is flagged as made, because logon just
                            // succeeded for its connection.
                            sameConnectionUIWrapper.ConnectionIsMade = true;
                        }

                        // Each container's ReportDesc list is appended to the target's list for
                        // that container. When the target has no list yet, the source list
                        // instance itself is stored, so both wrappers reference the same list.
                        foreach (var ofcc in selectedConnectionUIWrapper.DocumentToReportDesc.Keys)
                        {
                            if (sameConnectionUIWrapper.DocumentToReportDesc.ContainsKey(ofcc))
                                sameConnectionUIWrapper.DocumentToReportDesc[ofcc].AddRange(selectedConnectionUIWrapper.DocumentToReportDesc[ofcc]);
                            else
                                sameConnectionUIWrapper.DocumentToReportDesc.Add(ofcc, selectedConnectionUIWrapper.DocumentToReportDesc[ofcc]);

                            // Moved containers become activated on the target, so FillTree shows
                            // them checked under it.
                            if (!sameConnectionUIWrapper.ActivatedDocuments.Contains(ofcc))
                                sameConnectionUIWrapper.ActivatedDocuments.Add(ofcc);
                        }

                        // If we disconnect an active connection
                        if (selectedConnectionUIWrapper.ConnectionIsMade)
                        {
                            // If db is different => disconnect
                            if (!ConnectionDescriptor.AreOnSameServer(previousConnectionDescriptor, selectedConnectionUIWrapper.ConnectionDescriptor) &&
                                previousConnectionDescriptor.IsBpc())
                            {
                                // The source connection is closed when the two descriptors are not
                                // on the same server and the target IsBpc. This only happens for a
                                // source wrapper whose connection was made.
                                ConnectionManager.Disconnect(selectedConnectionUIWrapper.ConnectionDescriptor);
                            }
                            // If we change server but keep DB disconnect only the DB
                            else if (ConnectionDescriptor.AreEqualAtApplicationLevel(ConnectionManager.GetActiveConnection().GetConnectionDescriptor(), selectedConnectionUIWrapper.ConnectionDescriptor))
                            {
                                // Otherwise, if the current active connection equals the source at
                                // application level, the active descriptor is redirected to the
                                // target instead of disconnecting.
                                ConnectionManager.SetActiveConnectionDescriptor(previousConnectionDescriptor);
                            }
                        }

                        // Remove the Ofcc/ConnecionDescriptor pairs active
                        this.ConnectionUIWrapperList.Remove(selectedConnectionUIWrapper);

                        // The source wrapper was removed just above, so the rebuilt tree no longer
                        // shows it. The return then skips the per-report path below.
                        this.FillTree();

                        return;
                    }

                    // Per-sheet or per-report path: only the source wrapper's list for the
                    // selected container is edited. Removals act directly on the wrapper's own
                    // list.
                    var reportDescCollection = selectedConnectionUIWrapper.DocumentToReportDesc[selectedOfcc];

                    List<ReportDesc> toBeRemoved = new List<ReportDesc>();

                    // Each requested ident removes at most one matching ReportDesc and keeps it in
                    // toBeRemoved. Example: with the list R1, R2, R3 and requested idents R3, R1,
                    // toBeRemoved becomes R3, R1 and R2 stays with the source wrapper.
                    foreach (var reportIdentItem in lstReportIdent)
                    {
                        string currentReportIdent = reportIdentItem.key;

                        foreach (ReportDesc reportDesc in reportDescCollection)
                        {
                            if (String.Compare(reportDesc.ReportIdent, currentReportIdent) == 0)
                            {
                                toBeRemoved.Add(reportDesc);
                                reportDescCollection.Remove(reportDesc);
                                // Breaking immediately after Remove stops the foreach from
                                // continuing over the changed list.
                                break;
                            }
                        }
                    }

                    // All reports of this container have left the source connection. The container
                    // is therefore detached from the source wrapper, and the source descriptor is
                    // queued for removal from the container at Validate.
                    if (reportDescCollection.Count == 0)
                    {
                        if (selectedConnectionUIWrapper.ActivatedDocuments.Contains(selectedOfcc))
                            selectedConnectionUIWrapper.ActivatedDocuments.Remove(selectedOfcc);

                        // After this, the source wrapper no longer lists the container, so
                        // FillTree drops the node under it.
                        selectedConnectionUIWrapper.DocumentToReportDesc.Remove(selectedOfcc);

                        List<ConnectionDescriptor> tmp;
                        if (!RemovedSheetConnection.ContainsKey(selectedOfcc))
                        {
                            tmp = new List<ConnectionDescriptor>();
                            RemovedSheetConnection.Add(selectedOfcc, tmp);
                        }
                        else
                        {
                            tmp = RemovedSheetConnection[selectedOfcc];
                        }

                        tmp.Add(selectedConnectionUIWrapper.ConnectionDescriptor);
                    }

                    // A source wrapper left with no containers is closed under the same server and
                    // IsBpc test as the connection-level branch, then dropped from the list.
                    if (selectedConnectionUIWrapper.DocumentToReportDesc.Count == 0)
                    {
                        if (selectedConnectionUIWrapper.ConnectionIsMade && !ConnectionDescriptor.AreOnSameServer(previousConnectionDescriptor, selectedConnectionUIWrapper.ConnectionDescriptor) && previousConnectionDescriptor.IsBpc())
                        {
                            ConnectionManager.Disconnect(selectedConnectionUIWrapper.ConnectionDescriptor);
                        }

                        this.ConnectionUIWrapperList.Remove(selectedConnectionUIWrapper);
                    }

                    sameConnectionUIWrapper = null;

                    // This path finds the target wrapper by application-level equality, whereas
                    // the connection-level branch matches by persist name.
                    foreach (var connectionUIWrapper in this.ConnectionUIWrapperList)
                    {
                        if (ConnectionDescriptor.AreEqualAtApplicationLevel(connectionUIWrapper.ConnectionDescriptor, previousConnectionDescriptor))
                        {
                            sameConnectionUIWrapper = connectionUIWrapper;
                            break;
                        }
                    }

                    if (sameConnectionUIWrapper == null)
                    {
                        sameConnectionUIWrapper = new ConnectionUIWrapper(previousConnectionDescriptor, true, false);
                        this.ConnectionUIWrapperList.Add(sameConnectionUIWrapper);
                    }

                    // The target wrapper is marked as made whether it was found or newly created,
                    // and the container counts as activated on it.
                    sameConnectionUIWrapper.ConnectionIsMade = true;

                    if (!sameConnectionUIWrapper.ActivatedDocuments.Contains(selectedOfcc))
                        sameConnectionUIWrapper.ActivatedDocuments.Add(selectedOfcc);

                    // The moved ReportDesc entries join the target's list for the selected
                    // container, which is created on demand.
                    List<ReportDesc> sameConOfccReports;
                    if (sameConnectionUIWrapper.DocumentToReportDesc.ContainsKey(selectedOfcc))
                        sameConOfccReports = sameConnectionUIWrapper.DocumentToReportDesc[selectedOfcc];
                    else
                    {
                        sameConOfccReports = new List<ReportDesc>();
                        sameConnectionUIWrapper.DocumentToReportDesc.Add(selectedOfcc, sameConOfccReports);
                    }

                    foreach (var reportDesc in toBeRemoved)
                    {
                        sameConOfccReports.Add(reportDesc);
                    }

                    List<ReportConnectionChange> modifiedReportsConnectionContainer;
                    // As in the connection-level branch, earlier pending entries for the moved
                    // reports are dropped so each report keeps a single pending change.
                    if (ModifiedReportsConnection.ContainsKey(selectedOfcc))
                    {
                        modifiedReportsConnectionContainer = ModifiedReportsConnection[selectedOfcc];

                        foreach (var reportDesc in toBeRemoved)
                        {
                            foreach (var reportConnectionChange in modifiedReportsConnectionContainer)
                            {
                                if (String.Compare(reportDesc.ReportIdent, reportConnectionChange.m_reportIdent) == 0)
                                {
                                    modifiedReportsConnectionContainer.Remove(reportConnectionChange);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        modifiedReportsConnectionContainer = new List<ReportConnectionChange>();
                        ModifiedReportsConnection.Add(selectedOfcc, modifiedReportsConnectionContainer);
                    }

                    // Adds one pending change per moved report. If nothing matched, toBeRemoved is
                    // empty and no entry is added, but the container still counts as activated on
                    // the target.
                    foreach (var reportDesc in toBeRemoved)
                    {
                        modifiedReportsConnectionContainer.Add(new ReportConnectionChange(reportDesc.ReportIdent, previousConnectionDescriptor, selectedConnectionUIWrapper.ConnectionDescriptor));
                    }

                    // Redraws both wrappers from their updated lists; FillTree keeps the user's
                    // check marks by name.
                    this.FillTree();
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
        }

        /// <summary>
        /// Applies pending changes to the containers and copies custom members from each previous
        /// connection to each new one. For each container, changes collapse into an
        /// ident-to-new-connection map for SetReportsNewConnection, and into a map from each
        /// previous connection to its distinct new connections. That second map drives
        /// ReplicateCustomMember. A null first argument does nothing, and removedConnections may be
        /// null.
        /// </summary>
        public static void ChangeReportConnections(Dictionary<IOfficeConnectionContainer, List<ReportConnectionChange>> modifiedReportsConnection, Dictionary<IOfficeConnectionContainer, List<ConnectionDescriptor>> removedConnections)
        {
            if (modifiedReportsConnection != null)
            {
                foreach (var ofcc in modifiedReportsConnection.Keys)
                {
                    var newMappedReportPerOldConn = new Dictionary<ConnectionDescriptor, List<ConnectionDescriptor>>();

                    // Change connection
                    if (ofcc.HasReports())
                    {
                        // Dictionary.Add throws on a repeated ident, so a container must hold at
                        // most one pending change per report. ChangeConnection keeps that rule by
                        // dropping older entries.
                        var mappedReports = new Dictionary<string, ConnectionDescriptor>();

                        foreach (var reportChange in modifiedReportsConnection[ofcc])
                        {
                            mappedReports.Add(reportChange.m_reportIdent, reportChange.m_reportNewConnection);
                            // Example: changes R1 (previous A, new B), R2 (A, B) and R3 (C, B)
                            // give mappedReports {R1: B, R2: B, R3: B} and {A: [B], C: [B]}.
                            // Custom members are then replicated twice, once for each previous
                            // connection.
                            if (!newMappedReportPerOldConn.ContainsKey(reportChange.m_reportPreviousConnection))
                                newMappedReportPerOldConn.Add(reportChange.m_reportPreviousConnection, new List<ConnectionDescriptor>());
                            if (!newMappedReportPerOldConn[reportChange.m_reportPreviousConnection].Contains(reportChange.m_reportNewConnection))
                                newMappedReportPerOldConn[reportChange.m_reportPreviousConnection].Add(reportChange.m_reportNewConnection);
                        }

                        // All report changes for the container are applied in one call after the
                        // map is complete.
                        ofcc.SetReportsNewConnection(mappedReports);
                    }
                    else
                    {
                        // Initialize the Ofcc with connection even if has no reports
                        ofcc.SetDefaultConnectionDescriptor(modifiedReportsConnection[ofcc][0].m_reportNewConnection, true);

                        // A container without reports uses only its first pending change. Its new
                        // connection became the default just above, and a single previous-to-new
                        // pair is queued for replication.
                        newMappedReportPerOldConn.Add(modifiedReportsConnection[ofcc][0].m_reportPreviousConnection, new List<ConnectionDescriptor>());
                        newMappedReportPerOldConn[modifiedReportsConnection[ofcc][0].m_reportPreviousConnection].Add(modifiedReportsConnection[ofcc][0].m_reportNewConnection);
                    }

                    // Replicate custom members
                    foreach (var prevConnDesc in newMappedReportPerOldConn.Keys)
                    {
                        var docToConnDesc = new DocumentConnectionDesc(prevConnDesc, ofcc);

                        foreach (var newConnDesc in newMappedReportPerOldConn[prevConnDesc])
                        {
                            // ReplicateCustomMember is told whether the previous connection is
                            // being detached from this container, meaning it appears in
                            // removedConnections for that container; Equals decides the match.
                            bool removedConnection = false;
                            if (removedConnections != null && removedConnections.ContainsKey(ofcc))
                            {
                                foreach (var removedConnDesc in removedConnections[ofcc])
                                {
                                    if (prevConnDesc.Equals(removedConnDesc))
                                        removedConnection = true;
                                }
                            }

                            var docToConnDescNew = new DocumentConnectionDesc(newConnDesc, ofcc);
                            // Called once per distinct previous and new pair, after the report
                            // connections of the container have been switched.
                            CustomMemberHelper.ReplicateCustomMember(prevConnDesc, newConnDesc, ofcc, removedConnection);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Commits the pane's edits. It applies pending report changes and detaches removed
        /// connections. It then walks the tree connection by connection to connect checked
        /// containers, set their default connection and EPM flag, and disconnect connections whose
        /// containers are all unchecked. Finally it replays sheet activation so that reports pick
        /// up the active connection. Any exception is logged and skips the remaining steps.
        /// </summary>
        public void Validate()
        {
            try
            {
                // Custom members are replicated before RemoveConnection is called on the
                // containers below.
                ChangeReportConnections(this.ModifiedReportsConnection, this.RemovedSheetConnection);

                if (this.RemovedSheetConnection != null)
                {
                    foreach (var removedSheetConn in this.RemovedSheetConnection)
                    {
                        foreach (var removedConnDesc in removedSheetConn.Value)
                        {
                            // Each queued descriptor is removed from its container, including
                            // repeated entries.
                            removedSheetConn.Key.RemoveConnection(removedConnDesc);
                        }
                    }
                }

                // The loop below reads each root Tag as a ConnectionUIWrapper and each child Tag
                // as a container, which is the by-connection layout.
                connectionDisplayModeToolStripButton_Click(null, null);

                foreach (TreeNode selectionNode in this.tvConnectionTree.Nodes)
                {
                    // Stays true only when no container under this connection is checked. In that
                    // case the connection is disconnected after the inner loop.
                    bool bExtraConnection = true;
                    var connectionWrapper = selectionNode.Tag as ConnectionUIWrapper;

                    foreach (TreeNode documentNode in selectionNode.Nodes)
                    {
                        var ofcc = (IOfficeConnectionContainer)documentNode.Tag;

                        // Check checkboxes expected connection
                        if (documentNode.Checked)
                        {
                            bExtraConnection = false;

                            #region Connect document in the select connection if the connection is not opened

                            // An already open connection is only fetched. Otherwise an interactive
                            // logon with the persisted user connection is attempted, and a refused
                            // logon returns from Validate, leaving later nodes and the activation
                            // step unprocessed.
                            if (ConnectionManager.IsConnectionOpened(connectionWrapper.ConnectionDescriptor))
                            {
                                ConnectionManager.GetConnection(connectionWrapper.ConnectionDescriptor);
                            }
                            else
                            {
                                var docToConnDesc = new DocumentConnectionDesc(connectionWrapper.ConnectionDescriptor, ofcc);
                                try
                                {
                                    // Create Logon controller
                                    var logonController = new LogonController();

                                    if (!logonController.InteractiveLogon(UserConnectionManager.Instance.TryGetPersistedUserConnection(connectionWrapper.ConnectionDescriptor)))
                                        return;
                                }
                                catch (Exception ex)
                                {
                                    // A logon exception is logged, and the sheet settings below
                                    // are not applied.
                                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", Resources.IDSE_ERR_TITLE_GENERAL, Environment.NewLine, Resources.IDSE_ERR_CONNECTION_NOT_MADE, ex.Message);
                                    return;
                                }
                            }

                            #endregion Connect document in the select connection if the connection is not opened

                            // A checked EPMExcelSheet is switched online if needed, and its
                            // IsNotAnEPMSheet option is cleared and saved.
                            EPMExcelSheet excelSheet = ofcc as EPMExcelSheet;
                            if (excelSheet != null)
                            {
                                if (!excelSheet.IsOnline())
                                {
                                    excelSheet.OnlineMode();
                                }

                                // Mark the sheet as an EPM sheet
                                var sheetOptions = excelSheet.GetSheetOptions();
                                sheetOptions.IsNotAnEPMSheet = false;
                                sheetOptions.Save();
                            }

                            // Checked containers get the connection as default with true.
                            // Unchecked ones below get the same descriptor with false, and sheets
                            // among them are flagged IsNotAnEPMSheet.
                            ofcc.SetDefaultConnectionDescriptor(connectionWrapper.ConnectionDescriptor, true);
                        }
                        // Check unchecked document that has previously extra connection
                        else
                        {
                            ofcc.SetDefaultConnectionDescriptor(connectionWrapper.ConnectionDescriptor, false);
                            EPMExcelSheet excelSheet = ofcc as EPMExcelSheet;
                            if (excelSheet != null)
                            {
                                // Remember the sheet is not an EPM sheet
                                var sheetOptions = excelSheet.GetSheetOptions();
                                sheetOptions.IsNotAnEPMSheet = true;
                                sheetOptions.Save();
                            }
                        }
                    }

                    // Only InvalidConnectionException is caught here. Any other exception reaches
                    // the outer catch and ends Validate.
                    if (bExtraConnection)
                    {
                        try
                        {
                            ConnectionManager.Disconnect(connectionWrapper.ConnectionDescriptor);
                        }
                        catch (InvalidConnectionException ex)
                        {
                            // at this point, the DSWS session might have been destroyed
                            // => if the session for the wrapper connection descriptor does not exist, ignore the exception
                            LogTraceHelper.Error(LoggingCategory.Connection, ex);
                        }
                    }
                }

                // The active container's default descriptor becomes the active connection.
                if (this.ActiveContainer != null)
                {
                    ConnectionManager.SetActiveConnectionDescriptor(this.ActiveContainer.GetDefaultConnectionDescriptor());

                    // Excel sheet activation management when validating the connection manager
                    if (OfficeApplicationManager.GetExcelApplication() != null)
                    {
                        // With Excel present, the sheet-activate handler is replayed for the
                        // active sheet of the active workbook. Otherwise the container is told
                        // directly that its reports are connected.
                        ExcelEvents.xlAppEvents_SheetActivate(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet);
                    }
                    else
                    {
                        this.ActiveContainer.ReportsConnected();
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
        }

        /// <summary>
        /// For each connection
        /// </summary>
        protected override void FillTree()
        {
            // Rebuilds the whole tree from ConnectionUIWrapperList in the current display mode
            // while keeping the user's check marks. Before clearing, each sheet and connection
            // pair is remembered as checked or unchecked, keyed by connection name first in both
            // views. After rebuilding, each node whose state differs from what was remembered is
            // toggled through OnCustomCheck, so cascades and images follow.
            Cursor cursor = this.Cursor;
            try
            {
                // The wait cursor and suspended layout cover the rebuild. The finally block
                // restores the original cursor even when an exception is logged.
                this.Cursor = Cursors.WaitCursor;
                this.SuspendLayout();

                // Keep track of checked or unchecked documents that where checked or unchecked
                var tmpChecked = new Dictionary<string, List<string>>();
                var tmpUnchecked = new Dictionary<string, List<string>>();
                if (this.tvConnectionTree.Nodes.Count > 0)
                {
                    Dictionary<string, List<string>> refDic;

                    foreach (TreeNode wrapperNode in this.tvConnectionTree.Nodes)
                    {
                        foreach (TreeNode ofccNode in wrapperNode.Nodes)
                        {
                            // Example: in by-connection view, root "Prod" with checked child
                            // "Sheet1" gives tmpChecked["Prod"] = ["Sheet1"]. In by-sheet view,
                            // root "Sheet1" with checked child "Prod" lands in the same entry,
                            // because the else branch swaps the texts.
                            refDic = ofccNode.Checked ? tmpChecked : tmpUnchecked;

                            // Exact type test: a root tagged with a ConnectionUIWrapper means
                            // by-connection view, and any other tag is treated as a sheet root.
                            if (wrapperNode.Tag.GetType() == typeof(ConnectionUIWrapper))
                            {
                                if (!refDic.ContainsKey(wrapperNode.Text))
                                    refDic.Add(wrapperNode.Text, new List<string>());

                                // Nodes are matched by display text only, so two connections or
                                // two sheets with the same text share one entry.
                                refDic[wrapperNode.Text].Add(ofccNode.Text);
                            }
                            else
                            {
                                if (!refDic.ContainsKey(ofccNode.Text))
                                    refDic.Add(ofccNode.Text, new List<string>());

                                refDic[ofccNode.Text].Add(wrapperNode.Text);
                            }
                        }
                    }
                }

                // Clearing discards all nodes. Nothing besides the text-keyed dictionaries above
                // survives the rebuild.
                this.tvConnectionTree.Nodes.Clear();

                TreeNode verySelectedNode = null;

                // By-connection view: one root per wrapper, one child per container, and report
                // nodes beneath the containers.
                if (!this.IsDisplayingBySheet)
                {
                    foreach (var conWrapper in this.ConnectionUIWrapperList)
                    {
                        string connectionName = UserConnectionManager.Instance.TryGetPersistedUserConnectionName(conWrapper.ConnectionDescriptor, conWrapper.ConnectionUIWrapperription);

                        TreeNode connectionNode = new TreeNode(connectionName);

                        this.tvConnectionTree.Nodes.Add(connectionNode);

                        connectionNode.ImageKey = "Unactive";
                        connectionNode.SelectedImageKey = "Unactive";
                        connectionNode.StateImageKey = "Unchecked";

                        if (conWrapper.ConnectionIsMissing)
                        {
                            connectionNode.ImageKey = "Missing";
                            connectionNode.SelectedImageKey = "Missing";
                        }

                        bool bUnchecked = false;

                        connectionNode.Tag = conWrapper;

                        foreach (var documentReportList in conWrapper.DocumentToReportDesc)
                        {
                            var document = documentReportList.Key;
                            string docName = document.GetDisplayName();

                            TreeNode documentNode = new TreeNode(docName);

                            connectionNode.Nodes.Add(documentNode);

                            documentNode.ImageKey = "UnactiveSheet";
                            documentNode.SelectedImageKey = "UnactiveSheet";
                            documentNode.StateImageKey = "Unchecked";
                            documentNode.Tag = documentReportList.Key;

                            // A container is checked only when the wrapper lists it as activated.
                            // For an EPMExcelSheet, its IsAnEPMSheet option must also be true,
                            // while other container types follow activation alone.
                            if (conWrapper.ActivatedDocuments.Contains(documentReportList.Key))
                            {
                                EPMExcelSheet excelSheet = document as EPMExcelSheet;
                                if (excelSheet != null)
                                {
                                    documentNode.Checked = excelSheet.GetSheetOptions().IsAnEPMSheet;
                                }
                                else
                                {
                                    documentNode.Checked = true;
                                }
                            }

                            // Any checked child makes the root active and partially checked.
                            // Example: children checked and unchecked give PartialCheck, all
                            // checked gives Checked after the loop, and none checked leaves
                            // Unchecked with the "Unactive" image.
                            if (documentNode.Checked)
                            {
                                documentNode.NodeFont = new System.Drawing.Font(this.tvConnectionTree.Font, System.Drawing.FontStyle.Bold);
                                documentNode.ImageKey = "Sheet";
                                documentNode.SelectedImageKey = "Sheet";
                                documentNode.StateImageKey = "Checked";

                                connectionNode.ImageKey = "Active";
                                connectionNode.SelectedImageKey = "Active";
                                connectionNode.StateImageKey = "PartialCheck";
                            }

                            // Report nodes carry their ident string as Tag. Other methods
                            // recognise a report node by its Tag having the same type as its Text.
                            if (document.HasReports())
                            {
                                var doc2ReportDescList = documentReportList;

                                foreach (var reportDesc in doc2ReportDescList.Value)
                                {
                                    TreeNode reportNode = new TreeNode(reportDesc.ReportName);
                                    reportNode.Tag = reportDesc.ReportIdent;

                                    documentNode.Nodes.Add(reportNode);

                                    reportNode.ImageKey = documentNode.Checked ? "Report" : "UnactiveReport";
                                    reportNode.SelectedImageKey = reportNode.ImageKey;
                                }
                            }

                            if (!bUnchecked && (!documentNode.Checked)) bUnchecked = true;
                        }

                        // Also true for a wrapper with no containers, which therefore ends up
                        // Checked.
                        if (!bUnchecked)
                        {
                            connectionNode.Checked = true;
                            connectionNode.StateImageKey = "Checked";
                        }
                    }
                }
                else
                {
                    // By-sheet view: the wrappers' container maps are inverted into container to
                    // wrapper to reports, so each container appears once as a root with its
                    // connections as children.
                    Dictionary<IOfficeConnectionContainer, Dictionary<ConnectionUIWrapper, List<ReportDesc>>> documentAppToConWrapperToReportDesc = new Dictionary<IOfficeConnectionContainer, Dictionary<ConnectionUIWrapper, List<ReportDesc>>>();

                    foreach (var conWrapper in this.ConnectionUIWrapperList)
                    {
                        foreach (var documentReportList in conWrapper.DocumentToReportDesc)
                        {
                            if (!documentAppToConWrapperToReportDesc.ContainsKey(documentReportList.Key))
                                documentAppToConWrapperToReportDesc.Add(documentReportList.Key, new Dictionary<ConnectionUIWrapper, List<ReportDesc>>());

                            if (!documentAppToConWrapperToReportDesc[documentReportList.Key].ContainsKey(conWrapper))
                                documentAppToConWrapperToReportDesc[documentReportList.Key].Add(conWrapper, new List<ReportDesc>());

                            documentAppToConWrapperToReportDesc[documentReportList.Key][conWrapper].AddRange(documentReportList.Value);
                        }
                    }

                    foreach (var document2Connections in documentAppToConWrapperToReportDesc)
                    {
                        #region Create Document Node

                        var document = document2Connections.Key;
                        string docName = document.GetDisplayName();
                        // We want the bUnchecked to work also if it is not a sheet.
                        bool bUnchecked = true;
                        // bUnchecked starts true and, for an EPMExcelSheet, takes its IsAnEPMSheet
                        // option. It is false only for a sheet flagged as not EPM, and all
                        // connections under such a sheet stay unchecked.
                        if (document is EPMExcelSheet)
                        {
                            var excelSheet = document as EPMExcelSheet;

                            if (excelSheet != null)
                            {
                                bUnchecked = excelSheet.GetSheetOptions().IsAnEPMSheet;
                            }
                        }

                        TreeNode documentNode = new TreeNode(docName);

                        documentNode.ImageKey = "UnactiveSheet";
                        documentNode.SelectedImageKey = "UnactiveSheet";
                        documentNode.StateImageKey = "Unchecked";
                        documentNode.Tag = document2Connections.Key;

                        this.tvConnectionTree.Nodes.Add(documentNode);

                        #endregion Create Document Node

                        bool bUncheckedConnection = false;

                        #region Create Each Connection below the Document

                        foreach (var conWrap2ReportDescList in document2Connections.Value)
                        {
                            string connectionName = UserConnectionManager.Instance.TryGetPersistedUserConnectionName(conWrap2ReportDescList.Key.ConnectionDescriptor, conWrap2ReportDescList.Key.ConnectionUIWrapperription);

                            TreeNode connectionNode = new TreeNode(connectionName);

                            documentNode.Nodes.Add(connectionNode);

                            connectionNode.ImageKey = "Unactive";
                            connectionNode.SelectedImageKey = "Unactive";
                            connectionNode.StateImageKey = "Unchecked";

                            if (conWrap2ReportDescList.Key.ConnectionIsMissing)
                            {
                                connectionNode.ImageKey = "Missing";
                                connectionNode.SelectedImageKey = "Missing";
                            }

                            connectionNode.Tag = conWrap2ReportDescList.Key;

                            #region Mark Active Connection which is at the same time active in the sheet 

                            // Activated connections under such a sheet get the bold font and the
                            // "Active" image, and they make the sheet partially checked.
                            if (bUnchecked)
                            {
                                if (conWrap2ReportDescList.Key.ActivatedDocuments.Contains(document2Connections.Key))
                                {
                                    connectionNode.Checked = true;
                                    documentNode.StateImageKey = "PartialCheck";
                                    documentNode.ImageKey = "Sheet";
                                    documentNode.SelectedImageKey = "Sheet";
                                    connectionNode.ImageKey = "Active";
                                    connectionNode.SelectedImageKey = "Active";
                                    connectionNode.NodeFont = new System.Drawing.Font(this.tvConnectionTree.Font, System.Drawing.FontStyle.Bold);
                                }
                            }

                            #endregion Mark Active Connection which is at the same time active in the sheet 

                            // The check state of a non-missing connection is then set from
                            // bUnchecked alone. Under an EPM sheet it is checked whether activated
                            // or not, while the bold font and "Active" image still reflect
                            // activation; missing connections keep the earlier state.
                            if (!conWrap2ReportDescList.Key.ConnectionIsMissing)
                            {
                                connectionNode.Checked = bUnchecked;
                            }

                            if (!bUncheckedConnection && (!connectionNode.Checked))
                                bUncheckedConnection = true;

                            if (document.HasReports())
                            {
                                var doc2ReportDescList = conWrap2ReportDescList;

                                foreach (var reportDesc in doc2ReportDescList.Value)
                                {
                                    TreeNode reportNode = new TreeNode(reportDesc.ReportName);
                                    reportNode.Tag = reportDesc.ReportIdent;

                                    connectionNode.Nodes.Add(reportNode);

                                    reportNode.ImageKey = connectionNode.Checked ? "Report" : "UnactiveReport";
                                    reportNode.SelectedImageKey = reportNode.ImageKey;
                                }
                            }
                        }

                        // Mark the document node as checked if all connection nodes are checked too
                        if (!bUncheckedConnection)
                        {
                            // A sheet flagged as not EPM never reaches this point with bUnchecked
                            // true, so it stays unchecked.
                            if (bUnchecked)
                            {
                                documentNode.Checked = true;
                                documentNode.StateImageKey = "Checked";
                            }
                        }

                        #endregion Create Each Connection below the Document
                    }
                }

                // Everything is expanded so every report node is visible after each rebuild.
                this.tvConnectionTree.ExpandAll();

                if (verySelectedNode != null)
                {
                    this.tvConnectionTree.SelectedNode = verySelectedNode;
                }

                // Restores remembered states by pairing each node with its parent. Because
                // OnCustomCheck toggles, it is only called when the current state differs, and
                // BeforeCheck can still cancel it for a missing connection.
                foreach (TreeNode rootNode in this.tvConnectionTree.Nodes)
                {
                    foreach (TreeNode childNode in rootNode.Nodes)
                    {
                        // Normalises the pair to connection text first and sheet text second,
                        // matching how the dictionaries were keyed.
                        string topLevel = this.IsDisplayingBySheet ? childNode.Text : rootNode.Text;
                        string secondLevel = this.IsDisplayingBySheet ? rootNode.Text : childNode.Text;

                        // Restore Docs which were Connections before
                        if (tmpChecked.ContainsKey(topLevel) && tmpChecked[topLevel].Contains(secondLevel))
                        {
                            // If the doc is unchecked then we have to check it again
                            if (!childNode.Checked)
                                this.OnCustomCheck(childNode, TreeViewAction.ByMouse);
                        }
                        // Restore Docs which were not Connections before
                        else if (tmpUnchecked.ContainsKey(topLevel) && tmpUnchecked[topLevel].Contains(secondLevel))
                        {
                            // If the doc is checked then we have to uncheck it again
                            if (childNode.Checked)
                                this.OnCustomCheck(childNode, TreeViewAction.ByMouse);
                        }
                    }
                }

                // Layout is resumed only after all restore toggles, so their font and image
                // changes are laid out once.
                this.ResumeLayout(false);
                this.PerformLayout();

                // Force a dummy event to have the currentSelectedControl identified
                this.CallSelectedElementChanged();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
                this.ResumeLayout(false);
            }
            finally
            {
                this.Cursor = cursor;
            }
        }

        /// <summary>
        /// Maps the selected node to its wrapper, container and optional report ident according to
        /// the view. By connection the levels are wrapper, container, report; by sheet they are
        /// container, wrapper, report. Example: in by-sheet view, selecting report R under "Prod"
        /// under "Sheet1" yields reportIdent R, the "Prod" wrapper and the "Sheet1" container.
        /// </summary>
        private bool CanChangeConnection(out ConnectionUIWrapper selectedConnectionUIWrapper, out IOfficeConnectionContainer selectedOfcc, out string reportIdent, out bool bSelectionIsAtConnectionLevel)
        {
            var selectionNode = this.tvConnectionTree.SelectedNode;

            selectedConnectionUIWrapper = null;
            selectedOfcc = null;
            reportIdent = null;
            bSelectionIsAtConnectionLevel = false;

            // can change connection (isActiveConnection)
            if (selectionNode != null)
            {
                // A string Tag marks a report node, since only report nodes are tagged with their
                // ident string.
                if (selectionNode.Tag.GetType() == selectionNode.Text.GetType())
                {
                    reportIdent = (string)selectionNode.Tag;

                    if (this.IsDisplayingBySheet)
                    {
                        selectedConnectionUIWrapper = (ConnectionUIWrapper)selectionNode.Parent.Tag;
                        selectedOfcc = (IOfficeConnectionContainer)selectionNode.Parent.Parent.Tag;
                    }
                    else
                    {
                        selectedConnectionUIWrapper = (ConnectionUIWrapper)selectionNode.Parent.Parent.Tag;
                        selectedOfcc = (IOfficeConnectionContainer)selectionNode.Parent.Tag;
                    }
                }
                else if (selectionNode.Tag.GetType() == typeof(ConnectionUIWrapper))
                {
                    bSelectionIsAtConnectionLevel = true;
                    selectedConnectionUIWrapper = (ConnectionUIWrapper)selectionNode.Tag;

                    if (this.IsDisplayingBySheet)
                    {
                        selectedOfcc = (IOfficeConnectionContainer)selectionNode.Parent.Tag;
                    }
                    else
                    {
                        // In by-connection view a connection node stands for its first container
                        // only. ChangeConnection's connection-level branch then walks all of the
                        // wrapper's containers itself.
                        selectedOfcc = (IOfficeConnectionContainer)selectionNode.Nodes[0].Tag;
                    }
                }
                else if (!this.IsDisplayingBySheet)
                {
                    // Container node in by-connection view. A sheet root in by-sheet view falls
                    // through every branch, leaves both outputs null and yields false.
                    selectedOfcc = (IOfficeConnectionContainer)selectionNode.Tag;
                    selectedConnectionUIWrapper = (ConnectionUIWrapper)selectionNode.Parent.Tag;
                }
            }

            // An IsFireFly connection cannot be changed until a Firefly query has been
            // instantiated, whatever the selection.
            if (selectedConnectionUIWrapper != null && selectedConnectionUIWrapper.ConnectionDescriptor.IsFireFly() && !FireflyConnection.HasQueryInstanciated())
            {
                return false;
            }

            // Both a wrapper and a container are required; a report ident alone is not enough.
            return selectedOfcc != null && selectedConnectionUIWrapper != null;
        }

        /// <summary>
        /// Recomputes a parent's state and images from its children, with the first child as
        /// reference. Example: children checked and unchecked give Checked false, "PartialCheck"
        /// and the active image; all children unchecked give "Unchecked" and the inactive image. A
        /// parent with no children is left untouched.
        /// </summary>
        private void UpdateParentCheck(TreeNode parentTreeNode)
        {
            try
            {
                bool consistant = true;

                if (parentTreeNode.Nodes.Count <= 0)
                    return;

                bool state = parentTreeNode.Nodes[0].Checked;

                // This state image is provisional. It is replaced with "PartialCheck" below when
                // the children disagree.
                parentTreeNode.StateImageKey = state ? "Checked" : "Unchecked";

                foreach (TreeNode child in parentTreeNode.Nodes)
                {
                    if (child.Checked != state)
                    {
                        consistant = false;

                        break;
                    }
                }

                // In by-sheet view the parents handled here are sheet nodes, otherwise connection
                // nodes, hence the two image pairs.
                bool isSheetView = this.IsDisplayingBySheet;

                if (isSheetView)
                {
                    parentTreeNode.ImageKey = state ? "Sheet" : "UnactiveSheet";
                }
                else
                {
                    parentTreeNode.ImageKey = state ? "Active" : "Unactive";
                }

                // Checked is written only when it differs, so an already matching parent keeps its
                // state as is.
                if (consistant)
                {
                    if (parentTreeNode.Checked != state)
                        parentTreeNode.Checked = state;
                }
                else
                {
                    parentTreeNode.Checked = false;
                    parentTreeNode.StateImageKey = "PartialCheck";
                    parentTreeNode.ImageKey = isSheetView ? "Sheet" : "Active";
                }

                parentTreeNode.SelectedImageKey = parentTreeNode.ImageKey;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
        }

        /// <summary>
        /// Activate the node checkbox
        /// </summary>
        /// <param name="node"></param>
        /// <param name="action"></param>
        private void OnCustomCheck(TreeNode node, TreeViewAction action)
        {
            // Force Checked event call
            TreeViewCancelEventArgs args = new TreeViewCancelEventArgs(node, false, action);
            // Toggling is done by hand. BeforeCheck may cancel for a missing connection, then
            // Checked flips, the state image follows, and AfterCheck cascades the change. Both
            // handlers ignore the null sender.
            tvConnectionTree_BeforeCheck(null, args);

            if (args.Cancel)
                return;

            node.Checked = !node.Checked;
            if (node.Checked)
                node.StateImageKey = "Checked";
            else
                node.StateImageKey = "Unchecked";

            tvConnectionTree_AfterCheck(null, new TreeViewEventArgs(node, action));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Names the node image keys used as string literals throughout (Active, Sheet, Report,
        /// Missing and the rest). Renaming a key here means renaming every literal that uses it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionManagerActiveSheetConnectionUserControl));
            this.SuspendLayout();
            //
            // connectionImageList
            //
            this.connectionImageList.ImageStream = ((ImageListStreamer)(resources.GetObject("connectionImageList.ImageStream")));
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
            // tvConnectionTree
            //
            this.tvConnectionTree.LineColor = System.Drawing.Color.Black;
            resources.ApplyResources((object)this.tvConnectionTree, "tvConnectionTree");
            //
            // ConnectionManagerActiveSheetConnectionUserControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ConnectionManagerActiveSheetConnectionUserControl";
            this.ResumeLayout(false);
        }


        #endregion Component Designer generated code

        #endregion Methods

        #region Events

        /// <summary>
        /// Subscribed in the constructor but empty, so collapsing proceeds normally.
        /// </summary>
        private void tvConnectionTree_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
        }

        /// <summary>
        /// Only a click on a node's state image toggles it. Clicks on the text or the expander keep
        /// the tree's default select and expand behaviour.
        /// </summary>
        private void tvConnectionTree_MouseDown(object sender, MouseEventArgs e)
        {
            // only event to the checkbox is captured in the Checked/UnChecked event
            TreeViewHitTestInfo hit = this.tvConnectionTree.HitTest(e.X, e.Y);

            if (hit.Node != null)
                if (hit.Location == TreeViewHitTestLocations.StateImage)
                    OnCustomCheck(hit.Node, TreeViewAction.ByMouse);
        }

        private void tvConnectionTree_KeyDown(object sender, KeyEventArgs e)
        {
            // only event to the checkbox is captured in the Checked/UnChecked event
            switch (e.KeyCode)
            {
                case Keys.Space:
                    // Space toggles the selected node when a state image list exists and the node
                    // is not a report node (string Tag). Handled is set on every space press, so
                    // the tree's own space handling never runs.
                    if (this.tvConnectionTree.StateImageList != null && this.tvConnectionTree.SelectedNode != null && this.tvConnectionTree.SelectedNode.Tag.GetType() != this.tvConnectionTree.SelectedNode.Text.GetType())
                        OnCustomCheck(this.tvConnectionTree.SelectedNode, TreeViewAction.ByKeyboard);

                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Occurs after the node is checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvConnectionTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Cascades a toggle for the current view. A connection in by-connection view pushes
            // its state to the sheets below it; in by-sheet view it recolours its reports and
            // recomputes its sheet parent. A sheet does the reverse: by connection it recolours
            // its reports and updates its connection parent; by sheet it pushes its state to every
            // non-missing connection.
            try
            {
                bool isSheetView = this.IsDisplayingBySheet;

                // Node is a connection
                if (e.Node.Tag.GetType() == typeof(ConnectionUIWrapper))
                {
                    if (!isSheetView)
                    {
                        foreach (TreeNode childNode in e.Node.Nodes)
                        {
                            if (childNode.Checked != e.Node.Checked)
                            {
                                // Setting Checked here does not re-enter this method, which only
                                // OnCustomCheck calls, so each child's font and images are updated
                                // inline.
                                childNode.Checked = e.Node.Checked;

                                if (childNode.Checked)
                                {
                                    childNode.NodeFont = new System.Drawing.Font(this.tvConnectionTree.Font, System.Drawing.FontStyle.Bold);
                                    childNode.Text = childNode.Text;
                                    childNode.ImageKey = "Sheet";
                                }
                                else
                                {
                                    childNode.NodeFont = new System.Drawing.Font(this.tvConnectionTree.Font, System.Drawing.FontStyle.Regular);
                                    childNode.ImageKey = "UnactiveSheet";
                                }

                                childNode.SelectedImageKey = childNode.ImageKey;

                                foreach (TreeNode gChildNode in childNode.Nodes)
                                {
                                    gChildNode.ImageKey = childNode.Checked ? "Report" : "UnactiveReport";
                                    gChildNode.SelectedImageKey = gChildNode.ImageKey;
                                }
                            }
                        }
                    }
                    else
                    {
                        bool check = e.Node.Checked;

                        foreach (TreeNode childNode in e.Node.Nodes)
                        {
                            childNode.ImageKey = check ? "Report" : "UnactiveReport";
                            childNode.SelectedImageKey = childNode.ImageKey;
                        }

                        // In by-sheet view the connection's parent is a sheet, and its state is
                        // recomputed from all of its connections.
                        UpdateParentCheck(e.Node.Parent);

                        if (check)
                        {
                            e.Node.NodeFont = new System.Drawing.Font(this.tvConnectionTree.Font, System.Drawing.FontStyle.Bold);
                            e.Node.Text = e.Node.Text;
                        }
                        else
                        {
                            e.Node.NodeFont = new System.Drawing.Font(this.tvConnectionTree.Font, System.Drawing.FontStyle.Regular);
                        }
                    }

                    e.Node.ImageKey = e.Node.Checked ? "Active" : "Unactive";
                    e.Node.SelectedImageKey = e.Node.ImageKey;
                }
                else
                {
                    if (!isSheetView)
                    {
                        if (e.Node.Checked)
                        {
                            e.Node.NodeFont = new System.Drawing.Font(this.tvConnectionTree.Font, System.Drawing.FontStyle.Bold);
                            e.Node.Text = e.Node.Text;
                            e.Node.ImageKey = "Sheet";
                        }
                        else
                        {
                            e.Node.NodeFont = new System.Drawing.Font(this.tvConnectionTree.Font, System.Drawing.FontStyle.Regular);
                            e.Node.ImageKey = "UnactiveSheet";
                        }

                        e.Node.SelectedImageKey = e.Node.ImageKey;

                        foreach (TreeNode childNode in e.Node.Nodes)
                        {
                            childNode.ImageKey = e.Node.Checked ? "Report" : "UnactiveReport";
                            childNode.SelectedImageKey = childNode.ImageKey;
                        }

                        UpdateParentCheck(e.Node.Parent);
                    }
                    else
                    {
                        // Missing connections are never changed, so the sheet's own state may no
                        // longer match its children. Example: checking a sheet with Prod first and
                        // an unchecked missing Dev checks Prod, and the recompute leaves the sheet
                        // on "PartialCheck" with Checked false.
                        bool isMissing = false;

                        foreach (TreeNode childNode in e.Node.Nodes)
                        {
                            if (childNode.ImageKey == "Missing")
                            {
                                isMissing = true;
                            }
                            else if (childNode.Checked != e.Node.Checked)
                            {
                                childNode.Checked = e.Node.Checked;

                                if (childNode.Checked)
                                {
                                    childNode.NodeFont = new System.Drawing.Font(this.tvConnectionTree.Font, System.Drawing.FontStyle.Bold);
                                    childNode.Text = childNode.Text;
                                    childNode.ImageKey = "Active";
                                }
                                else
                                {
                                    childNode.NodeFont = new System.Drawing.Font(this.tvConnectionTree.Font, System.Drawing.FontStyle.Regular);
                                    childNode.ImageKey = "Unactive";
                                }

                                childNode.SelectedImageKey = childNode.ImageKey;

                                foreach (TreeNode gChildNode in childNode.Nodes)
                                {
                                    gChildNode.ImageKey = childNode.Checked ? "Report" : "UnactiveReport";
                                    gChildNode.SelectedImageKey = gChildNode.ImageKey;
                                }
                            }
                        }

                        e.Node.ImageKey = e.Node.Checked ? "Sheet" : "UnactiveSheet";
                        e.Node.SelectedImageKey = e.Node.ImageKey;

                        // The sheet is recomputed only when a missing child was seen; otherwise
                        // all of its children now match it.
                        if (isMissing)
                            UpdateParentCheck(e.Node);
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
        }

        /// <summary>
        /// Occurs before the node is checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvConnectionTree_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                // Finds the connection behind the node being toggled and cancels with a warning
                // when that connection is missing. Connection nodes use their own Tag, and report
                // nodes look one or two levels up depending on the view.
                ConnectionUIWrapper connUIWrapper = null;
                // SheetView or BookView
                bool isSheetView = this.IsDisplayingBySheet;

                if (e.Node.Tag.GetType() == typeof(ConnectionUIWrapper))
                {
                    connUIWrapper = (ConnectionUIWrapper)e.Node.Tag;
                }
                else if (e.Node.Tag.GetType() == e.Node.Text.GetType())
                {
                    if (isSheetView)
                    {
                        connUIWrapper = (ConnectionUIWrapper)e.Node.Parent.Tag;
                    }
                    else
                    {
                        connUIWrapper = (ConnectionUIWrapper)e.Node.Parent.Parent.Tag;
                    }
                }
                else
                {
                    // A sheet in by-sheet view resolves only when it has exactly one connection
                    // child. With several children no wrapper is found and the toggle proceeds.
                    if (isSheetView && e.Node.Nodes.Count == 1)
                    {
                        connUIWrapper = (ConnectionUIWrapper)e.Node.Nodes[0].Tag;
                    }
                    else if (!isSheetView)
                    {
                        connUIWrapper = (ConnectionUIWrapper)e.Node.Parent.Tag;
                    }
                }

                if (connUIWrapper != null && connUIWrapper.ConnectionIsMissing)
                {
                    string message = Resources.IDS_MISSING_CONNECTION;
                    string caption = Resources.IDS_APPLICATION_NAME;

                    MessageBoxControler.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Cancel makes OnCustomCheck return before flipping the state, so neither the
                    // check mark nor AfterCheck runs.
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.Connection, ex);
            }
        }

        #endregion Events
    }
}
