/*
 * Defines enums for connection task-pane items: how items are grouped for display, each item's
 * state, and each item's kind.
 */
namespace FPMXLClient.ViewModel.TaskPane.Connections
{
    using System.Runtime.CompilerServices;

    public enum DisplayMode
    {
        /// <summary>
        /// Declared first, Nonde is value 0 and so the default of an unset DisplayMode.
        /// </summary>
        Nonde,
        ByConnection,
        ByConnectionContainer
    }

    public enum ItemState
    {
        Active,
        Inactive,
        Missing,
        Checked,
        Unchecked,
        Exclamation,
        Unknown,
        Normal,
        UnActive
    }

    public enum ItemType
    {
        None,
        Connection,
        ConnectionContainer,
        Report,
        PlanningFunction
    }
}
