/*
 * Scans the active Office application for connections embedded in its containers, decides which
 * are usable and which are ghosts, and builds the ConnectionUIWrapper list that derived classes
 * turn into a tree. Call Initialize first to register events and set the mode labels.
 * RefreshAction then runs in a fixed order: InitStructureFromSheets, which calls
 * GetExistingConnection; then FillTree; then SelectActiveConnectionInfo. Selecting a tree node is
 * mapped through UpdateSelectedElement to the SelectedElement pair of descriptor and container.
 * IsDirty and IsDisplayingBySheet together decide whether a mode switch rescans everything or only
 * refills the tree from the cached list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Ioc;
using System.Windows.Forms;
using WPFUILayer.ViewModel.Base;
using FPMXLClient.Connection;
using FPMXLClient.Common;
using FPMXLClient.Office;
using System.Windows;
using FPMXLClient.ReportManagement;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Persistence;
using FPMXLClient.Logging;
using FPMXLClient.BOEIntegration;
using WPFUILayer.DI;
using WPFUILayer;
using WPFUILayer.Dips;
using WPFUILayer.Services;
using WPFUILayer.ViewModel;
using WPFUILayer.Command;
using WPFUILayer.View;
using WPFUILayer.View.Base;
using WPFUILayer.View.Windows;
using WPFUILayer.View.Behaviors;
using WPFUILayer.View.PromptUser;
using WPFUILayer.View.Converter;
using WPFUILayer.View.HideGhostFiles;
using WPFUILayer.Messages;
using WPFUILayer.Strings;
using WPFUILayer.Dips.Office.Custom;
using WPFUILayer.Dips.Office;
using WPFUILayer.Dips.Forms;
using WPFUILayer.Controller;
using WPFUILayer.Controller.Selection;
using WPFUILayer.Controller.PromptUser;
using WPFUILayer.Controller.AnalysisGridInput;
using WPFUILayer.Infrastructure;
using FPMXLClient.UILayer;

namespace FPMXLClient.ViewModel.TaskPane.Connections
{
    /// <summary>
    /// Viewmodel for the Connection Manager. Based on a querycontainer scan
    /// </summary>
    public class ConnectionManagerActiveSheetConnectionViewModelBase : EpmModalDialogViewModelBase
    {
        /// <summary>
        /// ConnectionWrapper descriptor that could be used for ConnectionUIWrapper creation.
        /// </summary>
        List<ConnectionUIWrapper> m_connectionDescList;

        /// <summary>
        /// Backing field for SelectedItem. Only the setter writes it, so the previously selected
        /// node can be deselected there.
        /// </summary>
        private ConnectionManagerTreeItemViewModel _selectedItem;

        /// <summary>
        /// Connections
        /// </summary>
        protected Dictionary<ConnectionDescriptor, IConnection> _connectionsByConnectionDescriptor;

        /// <summary>
        /// When SetProperty reports no change, the setter returns early, so neither the deselect
        /// step nor UpdateSelectedElement runs. Setting null deselects the old node and leaves
        /// SelectedElement as the empty pair.
        /// </summary>
        public ConnectionManagerTreeItemViewModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Captured before SetProperty overwrites the field; otherwise the old node could
                // not be told it is no longer selected.
                var previousItem = _selectedItem;

                if (!SetProperty(() => SelectedItem, ref _selectedItem, value))
                {
                    return;
                }

                if (previousItem != null)
                {
                    previousItem.IsSelected = false;
                }

                UpdateSelectedElement();
            }
        }

        /// <summary>
        /// ItemsSource data.
        /// </summary>
        public ObservableCollection<ConnectionManagerTreeItemViewModel> Items { get; private set; }

        /// <summary>
        /// List of class used to fill the gui.
        /// </summary>
        protected List<ConnectionUIWrapper> ConnectionUIWrapperList
        {
            get
            {
                // Created on first access, so callers never see null. InitStructureFromSheets
                // clears and refills this same instance instead of replacing it.
                if (m_connectionDescList == null)
                {
                    m_connectionDescList = new List<ConnectionUIWrapper>();
                }
                return m_connectionDescList;
            }
        }

        #region toggle making it visible across data connections or for each sheet

        /// <summary>
        /// The setter raises PropertyChanged on every assignment but calls ToggleDisplayMode only
        /// when the value differs, so assigning the current mode never rebuilds the tree.
        /// </summary>
        bool _isDisplayingBySheet;
        /// <summary>
        /// Flag to toggle if we display sheets or data connections
        /// </summary>
        public bool IsDisplayingBySheet
        {
            get
            {
                return _isDisplayingBySheet;
            }

            set
            {
                var changed = _isDisplayingBySheet != value;
                _isDisplayingBySheet = value;
                RaisePropertyChanged(() => IsDisplayingBySheet);
                if (changed)
                {
                    ToggleDisplayMode();
                }
            }
        }

        /// <summary>
        /// Label for the per-container mode. Initialize sets it from the DisplayBy resource, which
        /// is formatted with the application's generic document name.
        /// </summary>
        string _connectionContainerDisplayModeText;

        public string ConnectionContainerDisplayModeText
        {
            get
            {
                return _connectionContainerDisplayModeText;
            }
            private set
            {
                _connectionContainerDisplayModeText = value;
                RaisePropertyChanged(() => ConnectionContainerDisplayModeText);
            }
        }

        /// <summary>
        /// Label for the per-connection mode. Initialize sets it from the DisplayByConnection
        /// resource.
        /// </summary>
        string _connectionDisplayModeText;

        public string ConnectionDisplayModeText
        {
            get
            {
                return _connectionDisplayModeText;
            }
            private set
            {
                _connectionDisplayModeText = value;
                RaisePropertyChanged(() => ConnectionDisplayModeText);
            }
        }
        #endregion

        #region selected element manipulation

        /// <summary>
        /// The default pair, with both Key and Value null, means nothing usable is selected.
        /// IsElementValid reports false for it.
        /// </summary>
        private KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer> _selectedElement;

        /// <summary>
        /// Selected element
        /// </summary>
        public KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer> SelectedElement
        {
            get
            {
                return _selectedElement;
            }
            protected set
            {
                // KeyValuePair is a struct, so Equals compares Key and Value. Assigning an equal
                // pair raises no notifications.
                if (value.Equals(_selectedElement))
                {
                    return;
                }

                _selectedElement = value;

                RaisePropertyChanged("SelectedElement");

                // IsElementValid is computed from SelectedElement and has no setter, so its change
                // is announced here together with SelectedElement.
                RaisePropertyChanged("IsElementValid");
            }
        }
        public bool IsElementValid
        {
            get
            {
                return SelectedElement.Key != null && SelectedElement.Value != null;
            }
        }

        #endregion selected element manipulation

        #region Internal state
        /// <summary>
        /// Marks the tree content as stale. ToggleDisplayMode reads it to choose between a full
        /// rescan and a simple refill.
        /// </summary>
        private bool _isDirty = false;
        /// <summary>
        /// status of the tree current content
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                // Only real changes go further. Setting true empties Items and clears the
                // selection so no stale nodes stay visible. Setting false rebuilds nothing;
                // RefreshAction clears the flag before it rescans.
                if (value.Equals(_isDirty))
                {
                    return;
                }
                _isDirty = value;
                if (value)
                {
                    Items.Clear();
                    SelectedItem = null;
                }
                RaisePropertyChanged(() => IsDirty);
            }
        }
        #endregion Internal state

        #region Commands

        /// <summary>
        /// To Trigger Refresh on gui
        /// </summary>
        protected readonly object                       Token                                    = Guid.NewGuid();

        #endregion //Commands

        #region Constructor

        /// <summary>
        /// Standard ctor, as wpf needs one
        /// </summary>
        public ConnectionManagerActiveSheetConnectionViewModelBase()
        {
            // Items is created here and never reassigned, so the IsDirty setter and
            // SelectActiveConnectionInfo can use it without null checks.
            Items = new ObservableCollection<ConnectionManagerTreeItemViewModel>();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Must run before the view model is used, because it registers the event handlers and
        /// fills both mode labels.
        /// </summary>
        public void Initialize(IOfficeApplication officeApplication)
        {
            RegisterEvents();
            var applicationName = officeApplication.GetDocumentGenericName();
            ConnectionContainerDisplayModeText = String.Format(FPMXLClient.Common.Properties.Resources.DisplayBy, applicationName);
            ConnectionDisplayModeText = FPMXLClient.Common.Properties.Resources.DisplayByConnection;
        }

        /// <summary>
        /// Rebuilds everything from the application. Any exception from the fill or select steps is
        /// caught and shown in an error dialog instead of propagating.
        /// </summary>
        public void RefreshAction()
        {
            // Setting IsDirty false does not touch Items. Clearing SelectedItem deselects the old
            // node and resets SelectedElement before the rebuild starts.
            IsDirty = false;
            SelectedItem = null;
            try
            {
                // Scan errors are handled inside InitStructureFromSheets, so FillTree still runs
                // with whatever entries the list holds at that point.
                InitStructureFromSheets();
                FillTree();
                // Set IsSelected to true for the connection is current active connection found.
                SelectActiveConnectionInfo();
            }
            catch (Exception ex)
            {
                ErrorMessageHelper.ShowErrorDialog(ex);
            }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Hook triggered on change.
        /// </summary>
        protected virtual void OnSelectedItemChanged()
        {
        }

        /// <summary>
        /// Only non-root nodes, those with a Parent, can produce a selection. In by-sheet mode the
        /// leaf is a ConnectionTreeItemViewModel and its container comes from its parent container
        /// node. In by-connection mode the leaf is a ConnectionContainerTreeItemViewModel and its
        /// wrapper comes from its connection node. A node of any other type leaves both values
        /// null.
        /// </summary>
        protected virtual void UpdateSelectedElement()
        {
            IOfficeConnectionContainer container = null;
            ConnectionUIWrapper connWrapper = null;
            if (SelectedItem != null && SelectedItem.Parent != null)
            {
                if (IsDisplayingBySheet)
                {
                    var connectionItem = SelectedItem as ConnectionTreeItemViewModel;
                    if (connectionItem != null)
                    {
                        connWrapper = connectionItem.ConnectionUiWrapper;
                        container = connectionItem.ConnectionContainerItem.ConnectionContainer;
                    }
                }
                else
                {
                    var connectionContainerItem = SelectedItem as ConnectionContainerTreeItemViewModel;
                    if (connectionContainerItem != null)
                    {
                        connWrapper = connectionContainerItem.ConnectionItem.ConnectionUiWrapper;
                        container = connectionContainerItem.ConnectionContainer;
                    }
                }
            }
            // A wrapper flagged ConnectionIsMissing, a null descriptor, or a missing container all
            // produce the default pair, which makes IsElementValid false.
            if (connWrapper != null && !connWrapper.ConnectionIsMissing && connWrapper.ConnectionDescriptor!=null && container != null)
            {
                SelectedElement = new KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>(connWrapper.ConnectionDescriptor, container);
            }
            else
            {
                SelectedElement = new KeyValuePair<ConnectionDescriptor, IOfficeConnectionContainer>();
            }
        }

        /// <summary>
        /// Extension point for derived tree builders. The base class adds no nodes.
        /// </summary>
        protected virtual void AddThirdLevelNodes(IOfficeConnectionContainer sheet, ConnectionManagerTreeItemViewModel parentNode, ConnectionDescriptor connectionDescriptor)
        {
        }

        /// <summary>
        /// filters content depending on type.
        /// </summary>
        /// <param name="connDescriptor">connection descriptor</param>
        /// <param name="ofcc">Office container for the connectionDescriptor</param>
        /// <returns></returns>
        protected virtual bool IsFiltered(ConnectionDescriptor connDescriptor, IOfficeConnectionContainer ofcc)
        {
            // Returning true excludes the pair. The hidden-sheet name is compared with ==, which
            // is an exact, case-sensitive match.
            return connDescriptor == null ||
                   ofcc == null ||
                   ofcc.GetName() == "epm.xl.hiddensheet"; //As it is the trick used by EvDRE, do not show it;
        }

        /// <summary>
        /// This function filles the ConnectionUiWrapperList structure. This one is used to fill the gui.
        /// 
        /// It performs a pre-scan of one or multiple sheets
        /// </summary>
        protected virtual void InitStructureFromSheets()
        {
            try
            {
                // With no application, the method returns before the list is cleared, so the
                // previous entries stay in place.
                if (OfficeApplicationManager.OfficeApplication == null) return;

                    // The embedded map lists every connection stored in the containers along with
                    // the containers holding it. The activated map is used only to test which
                    // descriptors are active, and in which containers.
                    Dictionary<ConnectionDescriptor, List<IOfficeConnectionContainer>> connectionMap = OfficeApplicationManager.OfficeApplication.GetConnectionAndContainerNames(ConnectionState.Embedded, true, true, true);
                    Dictionary<ConnectionDescriptor, List<IOfficeConnectionContainer>> activeConnMap = OfficeApplicationManager.OfficeApplication.GetConnectionAndContainerNames(ConnectionState.Activated, true, true, true);

                    // Must run before the loop, because ghost detection depends on its result. It
                    // also rebuilds _connectionsByConnectionDescriptor as a side effect.
                    List<ConnectionDescriptor> existingConnection = GetExistingConnection(connectionMap);
                    // Cleared only after both lookups and the existence check succeed. An
                    // exception before this point leaves the old list intact.
                    ConnectionUIWrapperList.Clear();
                    foreach (var connDescriptor in connectionMap.Keys)
                    {
                        bool isActive = false;
                        if (activeConnMap.ContainsKey(connDescriptor))
                        {
                            isActive = true;
                        }
                        bool ghostConnection = false;
                        // A descriptor that GetExistingConnection did not confirm is a ghost. An
                        // active ghost is disconnected, each of its containers gets
                        // SetDefaultConnectionDescriptor with false, and it is then treated as
                        // inactive, so no activated documents are recorded for it.
                        if (!existingConnection.Contains(connDescriptor))
                        {
                            ghostConnection = true;
                            if (isActive)
                            {
                                //active ghost connection --> trying to disconnect
                                FPMXLClient.Connection.ConnectionManager.Disconnect(connDescriptor);
                                foreach (var ofcc in connectionMap[connDescriptor])
                                {
                                    ofcc.SetDefaultConnectionDescriptor(connDescriptor, false);
                                }
                                isActive = false;
                            }
                        }
                        var ot = new ConnectionUIWrapper(connDescriptor, isActive, ghostConnection);
                        // Even with the hide-ghosts preference set, the ghost entry is still
                        // listed; only its description is replaced with the undefined-connection
                        // text.
                        if (ghostConnection && UserPreferenceHelperBase.HideGhostConnections)
                        {
                            ot.ConnectionUIWrapperription = FPMXLClient.Common.Properties.Resources.UndefinedConnection;
                        }
                        // Set to true as soon as any container passes IsFiltered. A connection
                        // whose containers are all filtered out, for example one found only on the
                        // hidden sheet, gets no entry.
                        bool hasMoreThanOneContainer = false;
                        foreach (var ofcc in connectionMap[connDescriptor])
                        {
                            if (!IsFiltered(connDescriptor, ofcc))
                            {
                                hasMoreThanOneContainer = true;
                                // Indexing activeConnMap is safe here, because isActive is true
                                // only when the key exists and it was reset for ghosts.
                                if (isActive && activeConnMap[connDescriptor].Contains(ofcc))
                                {
                                    ot.ActivatedDocuments.Add(ofcc);
                                }

                                List<ReportDesc> rto = ofcc.GetReportsUsingConnection(connDescriptor, true);
                                // Guards against a container that appears twice in the list.
                                // Dictionary.Add would throw on a duplicate key; with the guard,
                                // the first report list is kept.
                                if (!ot.DocumentToReportDesc.ContainsKey(ofcc))
                                {
                                    ot.DocumentToReportDesc.Add(ofcc, rto);
                                }
                            }
                        }
                        if (hasMoreThanOneContainer)
                        {
                            ConnectionUIWrapperList.Add(ot);
                        }
                    }
            }
            catch (Exception ex)
            {
                // The error is logged and shown but not rethrown, so RefreshAction goes on to
                // FillTree and selection.
                LogTraceHelper.Error(LoggingCategory.Temp, ex);
                ErrorMessageHelper.ShowErrorDialog(ex);
            }
        }

        /// <summary>
        /// fills the tree with content from ConnectionUiWrapperList, depending on the _isDisplayingBySheet flag
        /// </summary>
        protected virtual void FillTree()
        {
        }

        /// <summary>
        /// When the tree is dirty, the full RefreshAction rescans the application. Otherwise
        /// FillTree only redraws the cached ConnectionUIWrapperList in the new mode. The finally
        /// block restores the default cursor even when the rebuild fails.
        /// </summary>
        protected void ToggleDisplayMode()
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                if (IsDirty)
                {
                    RefreshAction();
                }
                else
                {
                    FillTree();
                }
            }
            catch (Exception ex)
            {
                ErrorMessageHelper.ShowErrorDialog(ex);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Expects FillTree to have placed a root node at Items[0], whose children are container
        /// nodes in by-sheet mode and connection nodes otherwise. The final UpdateSelectedElement
        /// recomputes SelectedElement from SelectedItem even when there is no active connection.
        /// </summary>
        private void SelectActiveConnectionInfo()
        {
            if (ConnectionManager.HasActiveConnection())
            {
                var descriptor = ConnectionManager.GetActiveConnection().GetConnectionDescriptor();
                var activeSheet = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                if (IsDisplayingBySheet)
                {
                    // In by-sheet mode, the matching node sits two levels down: first the
                    // container node equal to the active container, then the connection node under
                    // it whose descriptor equals the active one.
                    var sheetTreeItemViewModel = Items[0].Children.OfType<ConnectionContainerTreeItemViewModel>().FirstOrDefault(c => c.ConnectionContainer.Equals(activeSheet));
                    if (sheetTreeItemViewModel != null)
                    {
                        var ctivm = sheetTreeItemViewModel.Children.OfType<ConnectionTreeItemViewModel>().FirstOrDefault(c => c.ConnectionUiWrapper.ConnectionDescriptor.Equals(descriptor));
                        if (ctivm != null)
                        {
                            ctivm.IsSelected = true;
                        }
                    }
                }
                else
                {
                    // In by-connection mode, connection nodes hang directly under the root, so one
                    // lookup by descriptor is enough.
                    var ctivm = Items[0].Children.OfType<ConnectionTreeItemViewModel>().FirstOrDefault(c => c.ConnectionUiWrapper.ConnectionDescriptor.Equals(descriptor));
                    if (ctivm != null)
                    {
                        ctivm.IsSelected = true;
                    }
                }
            }

            UpdateSelectedElement();
        }

        /// <summary>
        /// Retrieves the list of connection which are opened, defined as impersonal file , bopfile or if we can open their odbo dataprovider: either a user connection is defined or the xml server has a session set.
        /// 
        /// </summary>
        /// <param name="connectionMap">connection that may be already opened under the gui</param>
        /// <returns></returns>
        private List<ConnectionDescriptor> GetExistingConnection(Dictionary<ConnectionDescriptor, List<IOfficeConnectionContainer>> connectionMap)
        {
            // Rebuilt on every scan. It holds only the connections opened here, by BO OLAP logon
            // or partial connect. Connections that were already open are recorded in the result
            // but not in this map.
            _connectionsByConnectionDescriptor = new Dictionary<ConnectionDescriptor, IConnection>();

            // Loaded lazily, at most once per call, and only when an impersonal connection needs
            // checking.
            List<string> queryFileList = null;
            List<ConnectionDescriptor> res = new List<ConnectionDescriptor>();
            foreach (var connectionDescriptor in connectionMap.Keys)
            {
                // An already opened connection counts as existing without further checks.
                if (ConnectionManager.IsConnectionOpened(connectionDescriptor))
                {
                    res.Add(connectionDescriptor);
                }
                else
                {
                    if (!res.Contains(connectionDescriptor))
                    {
                        switch (connectionDescriptor.ConnClass)
                        {
                            case ConnectionClass.ImpersonalConnection:
                                {
                                    if (queryFileList == null)
                                    {
                                        queryFileList = ConnectionFileUtils.GetConnectionFiles(QUERY_FILE_TYPE.QUERY);
                                    }
                                    // The file name without extension must equal the descriptor's
                                    // NAME property; for example, a query file named Sales matches
                                    // a descriptor named Sales. The loop does not stop at the
                                    // first match, so two matching files add the descriptor twice.
                                    // The caller only uses Contains, so the duplicate has no
                                    // effect there.
                                    foreach (string queryFileName in queryFileList)
                                    {
                                        string queryName = System.IO.Path.GetFileNameWithoutExtension(queryFileName);
                                        if (queryName == connectionDescriptor.GetProperty(ConnectionProperty.NAME))
                                        { // impersonal connection available
                                            res.Add(connectionDescriptor);
                                        }
                                    }
                                } break;
                            // The data source is resolved to a connection string first. An empty
                            // result only logs a warning, and the descriptor is not counted.
                            // Otherwise the string is written into the descriptor, a connection is
                            // created, and it counts only if both the non-interactive logon and
                            // Connect succeed.
                            case ConnectionClass.BoOlapDataProvider:
                                {
                                    string dataSource = connectionDescriptor.GetProperty(ConnectionProperty.DATASOURCE);
                                    string sourceConnectionString = ConnectionManager.GetBOEConnectionString(dataSource);
                                    if (string.IsNullOrEmpty(sourceConnectionString))
                                    {
                                        Logger.Warn(LoggingCategory.Connection, BOEIntegration.Properties.Resources.UnknownDataSource);
                                    }
                                    else
                                    {
                                        connectionDescriptor.SetProperty(ConnectionProperty.BO_OLAP_MDDB, sourceConnectionString);
                                        var portalConnection = (ODBOConnection)ConnectionManager.CreateConnection(connectionDescriptor);

                                        var creds = new Credentials();
                                         var logonController = new LogonController();
                                        var logonAvailable = logonController.NonInteractiveLogon(connectionDescriptor, creds);

                                        if (logonAvailable && portalConnection.Connect(connectionDescriptor, creds))
                                        {
                                            res.Add(connectionDescriptor);
                                            _connectionsByConnectionDescriptor.Add(connectionDescriptor, portalConnection);
                                        }
                                    }
                                } break;
                            // These classes go through a persisted user connection. When that
                            // connection is not persisted and ghosts are hidden, no connection
                            // attempt is made. A non-null PartialConnect result counts as
                            // existing.
                            case ConnectionClass.VirtualConnection:
                            case ConnectionClass.EpmConnection:
                            case ConnectionClass.WshSql:
                            case ConnectionClass.OdboConnection:
                            case ConnectionClass.XmlaConnection:
                            case ConnectionClass.BicsConnection:
                                {
                                    try
                                    {
                                        LogonController lc = new LogonController();
                                        var uc = UserConnectionManager.Instance.TryGetPersistedUserConnection(connectionDescriptor);

                                        if (uc.IsPersisted || !UserPreferenceHelperBase.HideGhostConnections)
                                        {
                                            var connection = lc.PartialConnect(uc);

                                            if (connection != null)
                                            {
                                                res.Add(connectionDescriptor);
                                                _connectionsByConnectionDescriptor.Add(connectionDescriptor, connection);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogTraceHelper.Error(LoggingCategory.Connection, ex);
                                    }
                                } break;
                            // An unhandled connection class throws, with the enum name as the
                            // message. The exception ends the whole scan in the catch of
                            // InitStructureFromSheets, before the list is cleared.
                            default: throw (new NotImplementedException(Enum.GetName(typeof(ConnectionClass), connectionDescriptor.ConnClass)));
                        }
                    }
                }
            }
            return res;
        }

        #endregion private methods

    }
}
