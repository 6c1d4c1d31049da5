// Stand-in for FPMXLClient.Common.ITaskPaneManager, part of a library of the product that the repository does not hold.
// The event the report panes listen to when the task pane asks them to lock.
using System;

namespace FPMXLClient.Common
{
    public partial interface ITaskPaneManager
    {
        event EventHandler LockingRequested;
    }
}
