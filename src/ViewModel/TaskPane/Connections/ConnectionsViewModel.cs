/*
 * Drives the Connections tab of the task pane. It pairs a tree of connections and reports for the
 * active sheet with a details panel for the selected node. RegisterEvents subscribes to three
 * static notifications: connected connections changing, a connection disconnecting and a report
 * being deleted. Each one marshals to the UI thread and marks the tree dirty, and UnregisterEvents
 * detaches them again through the stored delegates. A listener on the tree's SelectedItem rebuilds
 * the details view model from the selected connection or report node.
 */
using System;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Interfaces.TaskPane.Connections;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using WPFUILayer.Helpers;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.ViewModel.TaskPane.Connections
{
    public class ConnectionsViewModel : PaneTabItemViewModelBase, IConnectionsViewModel
    {
        #region Fields
        /// <summary>
        /// The handlers are kept in fields because removing an event handler needs the same
        /// delegate instance that was added. A fresh lambda in UnregisterEvents would not match.
        /// </summary>
        private EventHandler _connectionManagerOnConnectedConnectionsChangedHandler = null;
        private EventHandler<ConnectionDisconnectedEventArgs> _connectionManagerOnConnectionDisconnectedHandler = null;
        private EventHandler _reportDeletedHandler = null;
        #endregion

        #region Properties
        public override string Title
        {
            get
            {
                return WPFUILayer.Properties.Resources.ConnectionsPageTabTitle;
            }
        }

        public ConnectionManagerActiveSheetConnectionViewModel ConnectionManagerActiveSheetConnectionViewModel { get; private set; }
        public ConnectionItemDetailsViewModel ConnectionItemDetailsViewModel { get; private set; }
        #endregion

        #region Constructors
        public ConnectionsViewModel()
        {
            ConnectionManagerActiveSheetConnectionViewModel = new ConnectionManagerActiveSheetConnectionViewModel();
            ConnectionItemDetailsViewModel = new ConnectionItemDetailsViewModel();
        }

        /// <summary>
        /// A null application throws before anything is subscribed. The event handlers are
        /// registered before the tree is initialized.
        /// </summary>
        public void Initialize(IOfficeApplication officeApplication)
        {
            if (officeApplication == null)
            {
                throw new ArgumentNullException("officeApplication");
            }

            RegisterEvents();
            ConnectionManagerActiveSheetConnectionViewModel.Initialize(officeApplication);
            ConnectionManagerActiveSheetConnectionViewModel.PropertyChanged += SelectedItem_PropertyChanged;
        }
        #endregion

        public override void RegisterEvents()
        {
            base.RegisterEvents();

            // The handler only marks the tree dirty on the UI thread, since the connection manager
            // may raise this event from another thread.
            _connectionManagerOnConnectedConnectionsChangedHandler += (s, e) => ThreadHelper.ExecuteOnUIThread(
                () => ConnectionManagerActiveSheetConnectionViewModel.IsDirty = true);

            ConnectionManager.ConnectedConnectionsChanged += _connectionManagerOnConnectedConnectionsChangedHandler;

            _connectionManagerOnConnectionDisconnectedHandler = (s, e) => ThreadHelper.ExecuteOnUIThread(
                () => ConnectionManagerActiveSheetConnectionViewModel.IsDirty = true);

            ConnectionManager.ConnectionDisconnected += _connectionManagerOnConnectionDisconnectedHandler;

            _reportDeletedHandler = (s, e) => ThreadHelper.ExecuteOnUIThread(() => ConnectionManagerActiveSheetConnectionViewModel.IsDirty = true);

            // Report deletion also marks the tree dirty, so deleted reports can drop out of the
            // tree.
            EPMExcelReportManagerRepository.ReportDeletedEvent += _reportDeletedHandler;

        }
        public override void UnregisterEvents()
        {
            base.UnregisterEvents();
            ConnectionManager.ConnectedConnectionsChanged -= _connectionManagerOnConnectedConnectionsChangedHandler;
            ConnectionManager.ConnectionDisconnected -= _connectionManagerOnConnectionDisconnectedHandler;
            EPMExcelReportManagerRepository.ReportDeletedEvent -= _reportDeletedHandler;
        }

        /// <summary>
        /// Cleanup detaches the static events, which otherwise keep this view model reachable from
        /// ConnectionManager and the report repository.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            UnregisterEvents();
        }


        private void SelectedItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            
            // Only SelectedItem changes matter. The details are cleared first, so every early
            // return below leaves the details panel empty.
            if (e.PropertyName == PropertyHelper.GetPropertyName<ConnectionManagerActiveSheetConnectionViewModel>(x => x.SelectedItem))
            {
                ConnectionItemDetailsViewModel.Clean();

                if (ConnectionManagerActiveSheetConnectionViewModel.SelectedItem == null)
                {
                    return;
                }

                IConnection selectedConnection = null;
                IOlapApplication selectedOlapApp = null;
                bool isAppDoNotExist = false;

                // For a report node, the code stops without filling details if the connection is
                // not live, if the report is the cell-based sheet entry, or if no dynamic report
                // exists for its identifier. Otherwise it uses that report's OLAP application.
                var selectedReportItem = ConnectionManagerActiveSheetConnectionViewModel.SelectedItem as ReportTreeItemViewModel;
                if (selectedReportItem != null)
                {
                    selectedConnection = ConnectionManager.TryGetConnection(selectedReportItem.ConnectionItem.ConnectionUiWrapper.ConnectionDescriptor);
                    if (selectedConnection == null) return;
                    if (selectedReportItem.ReportDesc.ReportIdent == Resources.IDS_CELLBASED_SHEET) return;
                    IDynamicReport report = selectedReportItem.ConnectionContainerItem.ConnectionContainer.GetReportManager().GetDynamicReport(selectedReportItem.ReportDesc.ReportIdent);
                    if (report == null) return;
                    selectedOlapApp = report.OlapApplication;
                }

                // For a connection node, the application is looked up only if the descriptor names
                // one that the connection lists. isAppDoNotExist becomes true for every connection
                // node, whether or not the application was found.
                var selectedConnectionItem = ConnectionManagerActiveSheetConnectionViewModel.SelectedItem as ConnectionTreeItemViewModel;
                if (selectedConnectionItem != null)
                {
                    selectedConnection = ConnectionManager.TryGetConnection(selectedConnectionItem.ConnectionUiWrapper.ConnectionDescriptor);
                    if (selectedConnection == null) return;
                    var applicationName = selectedConnectionItem.ConnectionUiWrapper.ConnectionDescriptor.GetApplicationName();
                    if (!string.IsNullOrEmpty(applicationName) && selectedConnection.GetApplicationNameList().Contains(applicationName))
                    {
                        selectedOlapApp = selectedConnection.GetApplication(applicationName);
                    }
                    isAppDoNotExist = true;
                }

                // A report node arrives here with isAppDoNotExist false. A selected item of any
                // other type arrives with null connection and application.
                ConnectionItemDetailsViewModel.Initialize(selectedConnection, selectedOlapApp, isAppDoNotExist);
            }
        }
    }
}
