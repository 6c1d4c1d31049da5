/*
 * Declares a view model listing FireFlyLogMessage entries in a settable observable collection,
 * with an OK command; the alias names the type nested in MessageCollection.
 */
namespace FPMXLClient.ViewModel.TaskPane.PlanningFunctions
{
    using System.Collections.ObjectModel;
    using System.Windows.Forms;
    using System.Windows.Input;
    using WPFUILayer.Shared;
    using WPFUILayer.ViewModel.Base;
    using FireFlyLogMessage = FPMXLClient.Common.MessageCollection.FireFlyLogMessage;

    public interface IFireFlyLogViewModel
    {
        ICommand OkCommand { get; }
        ObservableCollection<FireFlyLogMessage> FireFlyLogs { get; set; }
    }
}
