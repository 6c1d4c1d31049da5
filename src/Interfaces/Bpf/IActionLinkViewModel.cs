/*
 * Declares a bindable view model for one action link: state flags, display and help text, a
 * command that runs it, and Cleanup. It is set up either as a related link paired with a target
 * link or as a target link with an active flag.
 */
namespace FPMXLClient.Interfaces.Bpf
{
    using System.ComponentModel;
    using System.Windows.Input;
    using Actions.Data.Model;

    public interface IActionLinkViewModel : INotifyPropertyChanged
    {
        bool IsEnabled { get; }
        bool IsActive { get; }
        bool IsHelpVisible { get; }
        ActionLinkDocumentType DocumentType { get; }
        bool AllowIcons { get; }
        string Text { get; }
        string HelpText { get; }
        bool IsHelpTextHtml { get; }
        ICommand ExecuteCommand { get; }
        void InitializeRelated(IActionLink actionLink, IActionLink targetActionLink);
        void InitializeTarget(IActionLink actionLink, bool isActive);
        void Cleanup();
    }
}
