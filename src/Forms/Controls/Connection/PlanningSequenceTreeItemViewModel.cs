/*
 * Tree item view model for planning sequences; passes its token to
 * ConnectionManagerTreeItemViewModel.
 */
using FPMXLClient.ViewModel.TaskPane.Connections;

namespace FPMXLClient.Forms.Controls.Connection
{
    public class PlanningSequenceTreeItemViewModel : ConnectionManagerTreeItemViewModel
    {
        public PlanningSequenceTreeItemViewModel(object token) : base(token) { }
    }
}
