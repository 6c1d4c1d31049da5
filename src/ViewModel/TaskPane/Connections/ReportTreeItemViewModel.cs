/*
 * Represents one report node in the Connections tree. It keeps its ReportDesc, shows the report
 * name and finds its enclosing connection and container nodes by searching its ancestors. Both
 * initializers make the node uncheckable and set its icon state from whether its parent is active.
 */
using FPMXLClient.Common.Properties;
using FPMXLClient.ReportManagement;
using System.Linq;

namespace FPMXLClient.ViewModel.TaskPane.Connections
{
    public class ReportTreeItemViewModel : ConnectionManagerTreeItemViewModel
    {
        public override ItemType ItemType
        {
            get
            {
                return ItemType.Report;
            }
        }

        public ReportDesc ReportDesc { get; private set; }

        public ConnectionTreeItemViewModel ConnectionItem
        {
            get
            {
                // This is the nearest connection ancestor found in AllParents order, and it is
                // null when there is none.
                return AllParents.OfType<ConnectionTreeItemViewModel>().FirstOrDefault();
            }
        }

        public ConnectionContainerTreeItemViewModel ConnectionContainerItem
        {
            get
            {
                return AllParents.OfType<ConnectionContainerTreeItemViewModel>().FirstOrDefault();
            }
        }

        public ReportTreeItemViewModel(object token, ReportDesc reportDesc) : base(token)
        {
            this.Text = reportDesc.ReportName;
            this.ReportDesc = reportDesc;
        }

        public void InitializeByConnection(bool isConnectionContainerActive)
        {
            CanCheck = false;
            ImageKey = isConnectionContainerActive ? ItemState.Normal : ItemState.UnActive;
        }

        public void InitializeByConnectionContainer(bool? isConnectionChecked)
        {
            CanCheck = false;
            // Only true gives the normal icon, while false or an unknown null state shows the node
            // as inactive.
            ImageKey = isConnectionChecked == true ? ItemState.Normal : ItemState.UnActive;
        }
    }
}
