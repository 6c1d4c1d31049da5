/*
 * Declares a task-pane tab view model holding observable lists of target and related action links
 * and properties, plus section titles and a return-to-workspace message and command. Its content
 * is filled by calling Initialize with an ActionsManager.
 */
namespace FPMXLClient.Interfaces.Bpf
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using global::FPMXLClient.Interfaces.TaskPane;

    public interface IBpfViewModel : IPaneTabItemViewModel, INotifyPropertyChanged
    {
        ObservableCollection<IActionLinkViewModel> TargetActions { get; }
        ObservableCollection<IActionLinkViewModel> RelatedActions { get; }
        ObservableCollection<string> Properties { get; }
        string ActionsSectionTitle { get; }
        string RelatedActionsSectionTitle { get; }
        string ReturnToWorkspaceMessage { get; }
        string ReturnToWorkspaceCommandText { get; }
        ICommand ReturnToWorkspaceCommand { get; }
        void Initialize(ActionsManager actionsManager);
    }
}
