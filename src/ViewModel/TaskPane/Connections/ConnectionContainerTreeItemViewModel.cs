/*
 * Shows one connection container as a node in a connection tree that can be laid out in two ways.
 * InitializeByConnection puts the container under a connection and fills it with report nodes.
 * InitializeByConnectionContainer makes it a parent node whose children are connection nodes, each
 * carrying its own reports. Each initializer stores its layout in _displayMode, and ConnectionItem
 * reads that value to decide whether to look for the related connection among ancestors or
 * descendants.
 */
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.ViewModel.TaskPane.Connections
{
	/// <exclude />
	public class ConnectionContainerTreeItemViewModel : ConnectionManagerTreeItemViewModel
	{
		#region Fields

		/// <exclude />
		private DisplayMode _displayMode;

		#endregion

        
		#region Properties

		/// <exclude />
		public override ItemType ItemType
		{
			get { return ItemType.ConnectionContainer; }
		}

		/// <exclude />
		public IOfficeConnectionContainer ConnectionContainer { get; private set; }

		/// <exclude />
		public ConnectionTreeItemViewModel ConnectionItem
		{
			get
			{
				// In the ByConnection layout the connection is an ancestor; in the
				// ByConnectionContainer layout it is the first connection child added by
				// InitializeByConnectionContainer.
				switch (_displayMode)
				{
				    case DisplayMode.ByConnection:
                        return AllParents.OfType<ConnectionTreeItemViewModel>().FirstOrDefault();
					case DisplayMode.ByConnectionContainer:
						return Descendants.OfType<ConnectionTreeItemViewModel>().FirstOrDefault();
				}

				// Any mode value other than the two handled above yields null.
				return null;
			}
		}

		#endregion
        
		#region Constructors

		/// <exclude />
		public ConnectionContainerTreeItemViewModel(object token, IOfficeConnectionContainer connectionContainer)
			: base(token)
		{
			Text = connectionContainer.GetDisplayName();
			ConnectionContainer = connectionContainer;
		}

		#endregion

		#region Methods

		/// <exclude />
		public void InitializeByConnection(ConnectionUIWrapper connectionUiWrapper, IList<ReportDesc> reportDescs)
		{
            _displayMode = DisplayMode.ByConnection;

			// A missing connection leaves the node unchecked and uncheckable, so the report
			// children built below all receive false.
			if (connectionUiWrapper.ConnectionIsMissing)
			{
				ImageKey = ItemState.Inactive;
			    IsChecked = false;
				CanCheck = false;
				
			}
			else
			{
				var connectionContainerIsActive = false;
				// The container counts as active only when the connection has activated it and it
				// is also an EPM container.
				if (connectionUiWrapper.ActivatedDocuments.Contains(ConnectionContainer))
				{
					connectionContainerIsActive = ConnectionContainer.IsEpmContainer();
				}

				ImageKey = connectionContainerIsActive ? ItemState.Active : ItemState.Inactive;
				IsChecked = connectionContainerIsActive;
			}

            if (ConnectionContainer.HasReports())
		    {
                ReportTreeItemViewModel reportItem;
                foreach (var reportDesc in reportDescs)
                {
                    reportItem = new ReportTreeItemViewModel(Token, reportDesc);
                    // IsChecked was set to true or false above, so Value is present, and each
                    // report takes on the container's checked state.
                    reportItem.InitializeByConnection(IsChecked.Value);
                    Children.Add(reportItem);
                }
		    }
		}

		/// <exclude />
		public void InitializeByConnectionContainer(IDictionary<ConnectionUIWrapper, List<ReportDesc>> reportsByConnection)
		{
			_displayMode = DisplayMode.ByConnectionContainer;

            ImageKey = ItemState.Inactive;
            IsChecked = false;

			foreach (var reportsByConnectionItem in reportsByConnection)
			{
				var connectionItem = new ConnectionTreeItemViewModel(Token, reportsByConnectionItem.Key);
				var connectionContainerIsEpmContainer = ConnectionContainer.IsEpmContainer();
				var containsActivedocument = reportsByConnectionItem.Key.ActivatedDocuments.Contains(ConnectionContainer);
				var reports = reportsByConnectionItem.Value;

                connectionItem.InitializeByConnectionContainer(connectionContainerIsEpmContainer, containsActivedocument, reports);

				// One matching connection is enough to mark the icon active, even if the check
				// state computed below stays false.
				if (connectionContainerIsEpmContainer && containsActivedocument)
				{
					ImageKey = ItemState.Active;
				}

				Children.Add(connectionItem);
			}

            // Derives a tri-state check from the checkable children. With two checkable
            // connections both checked, the node is checked. With one checked and one not,
            // IsChecked becomes null. With none checked or none checkable, it stays false.
            if (Children.Any(vm => vm.CanCheck) && Children.Where(vm => vm.CanCheck).All(vm => vm.IsChecked == true))
            {
                ImageKey = ItemState.Active;
                IsChecked = true;
            }
            else if (Children.Where(vm => vm.CanCheck).Any(vm => vm.IsChecked == true))
            {
                ImageKey = ItemState.Active;
                IsChecked = null;
            }
		}
		#endregion
	}
}
