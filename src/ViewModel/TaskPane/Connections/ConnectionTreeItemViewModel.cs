/*
 * A tree node for one connection in the connection manager task pane, built in one of two layouts.
 * In the connection-first layout, InitializeByConnection adds container child nodes from the
 * wrapper's document-to-report map and then works out its own check state from them. In the
 * container-first layout, InitializeByConnectionContainer takes its state from flags passed in by
 * the parent container and adds report child nodes that copy that state. The layout is recorded so
 * that ConnectionContainerItem knows whether to search below or above the node.
 */
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using JetBrains.Annotations;

namespace FPMXLClient.ViewModel.TaskPane.Connections
{
    [UsedImplicitly]
    public class ConnectionTreeItemViewModel : ConnectionManagerTreeItemViewModel
    {
        [NotNull]
        private ConnectionUIWrapper _connectionUiWrapper;

        /// <summary>
        /// Set by whichever Initialize method ran; ConnectionContainerItem reads it to choose the
        /// search direction.
        /// </summary>
        private DisplayMode _displayMode;

        public override ItemType ItemType
        {
            get { return ItemType.Connection; }
        }

        [NotNull]
        public ConnectionUIWrapper ConnectionUiWrapper
        {
            get { return _connectionUiWrapper; }
            set
            {
                _connectionUiWrapper = value;
                RaisePropertyChanged(() => ConnectionUiWrapper);
            }
        }

        [CanBeNull]
        public ConnectionContainerTreeItemViewModel ConnectionContainerItem
        {
            get
            {
                // In ByConnection the containers hang below this node, so the first descendant
                // container is returned. In ByConnectionContainer the node sits under a container,
                // so the first container among its parents is returned. Any other mode gives null.
                switch (_displayMode)
                {
                    case DisplayMode.ByConnection:
                        return Descendants.OfType<ConnectionContainerTreeItemViewModel>().FirstOrDefault();

                    case DisplayMode.ByConnectionContainer:
                    {
                        return AllParents.OfType<ConnectionContainerTreeItemViewModel>().FirstOrDefault();
                    }
                }

                return null;
            }
        }

        public ConnectionTreeItemViewModel(object token, [NotNull] ConnectionUIWrapper connectionUiWrapper)
            : base(token)
        {
            ConnectionUiWrapper = connectionUiWrapper;
            // The display text is the persisted user name looked up for this connection's
            // descriptor.
            var persistedUserConnectionName =
                UserConnectionManager.Instance.TryGetPersistedUserConnectionName(
                    connectionUiWrapper.ConnectionDescriptor,
                    connectionUiWrapper.ConnectionUIWrapperription);
            Text = persistedUserConnectionName;
        }

        public void InitializeByConnection()
        {
            _displayMode = DisplayMode.ByConnection;

            // Starts unchecked, with an exclamation image for a missing connection and Unknown
            // otherwise; the later steps only change this.
            IsChecked = false;
            ImageKey = ConnectionUiWrapper.ConnectionIsMissing ? ItemState.Exclamation : ItemState.Unknown;

            foreach (var entry in ConnectionUiWrapper.DocumentToReportDesc)
            {
                var containerViewModel = new ConnectionContainerTreeItemViewModel(Token, entry.Key);
                containerViewModel.InitializeByConnection(ConnectionUiWrapper, entry.Value);
                // The children must exist before the check-state aggregation below, which reads
                // them.
                Children.Add(containerViewModel);
            }

            if (ConnectionUiWrapper.ConnectionIsMissing)
            {
                CanCheck = false;
            }
            else
            {
                // Only checkable children count. With checkable children A checked and B
                // unchecked, All is false and Any is true, so IsChecked becomes null and the image
                // is Active. With no checkable children at all, All over an empty set is true, so
                // the node ends up checked and Active.
                if (Children.Where(vm => vm.CanCheck).All(vm => vm.IsChecked == true))
                {
                    ImageKey = ItemState.Active;
                    IsChecked = true;
                }
                else
                {
                    if (Children.Where(vm => vm.CanCheck).Any(vm => vm.IsChecked == true))
                    {
                        ImageKey = ItemState.Active;
                        IsChecked = null;
                    }
                }
            }
        }

        public void InitializeByConnectionContainer(bool isConnectionContainerEpm,
                                                    bool isConnectionContainerActive,
                                                    [CanBeNull] List<ReportDesc> reportDescs)
        {
            _displayMode = DisplayMode.ByConnectionContainer;

            IsChecked = false;
            ImageKey = ConnectionUiWrapper.ConnectionIsMissing ? ItemState.Exclamation : ItemState.Unknown;

            // A missing connection can't be checked. Otherwise the node is checked and Active only
            // when the container is EPM and active.
            if (ConnectionUiWrapper.ConnectionIsMissing)
            {
                CanCheck = false;
            }
            else
                if (isConnectionContainerEpm)
                {
                    if (isConnectionContainerActive)
                    {
                        IsChecked = true;
                        ImageKey = ItemState.Active;
                    }
                }

            // reportDescs may be null or empty; cell-based sheet entries are skipped.
            if (!reportDescs.IsNullOrEmpty())
            {
                foreach (ReportDesc desc in
                    reportDescs.Where(desc => desc.ReportIdent != Common.Properties.Resources.IDS_CELLBASED_SHEET))
                {
                    var reportViewModel = new ReportTreeItemViewModel(Token, desc);
                    // Each report takes this node's final IsChecked, so this must run after the
                    // state above has been set.
                    reportViewModel.InitializeByConnectionContainer(IsChecked);
                    Children.Add(reportViewModel);
                }
            }
        }
    }
}
