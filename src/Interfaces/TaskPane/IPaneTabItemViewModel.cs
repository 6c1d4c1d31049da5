/*
 * Declares what every task-pane tab exposes: a title, settable visibility and selection, and an
 * overflow mode.
 */
namespace FPMXLClient.Interfaces.TaskPane
{
    using System.ComponentModel;
    using System.Windows.Controls;

    public interface IPaneTabItemViewModel : INotifyPropertyChanged
    {
        string Title { get; }
        bool IsVisible { get; set; }
        bool IsSelected { get; set; }
        OverflowMode OverflowMode { get; }
    }
}
