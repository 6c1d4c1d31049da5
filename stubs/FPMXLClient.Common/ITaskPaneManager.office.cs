// Stand-in for FPMXLClient.Common.ITaskPaneManager, part of a library of the product that the repository does not hold:
// the members that src/ calls through IOfficeApplication.GetTaskPaneManager(), typed as its call sites use them.
using System;

namespace FPMXLClient.Common
{
    public partial interface ITaskPaneManager
    {
        event EventHandler<MoveCurrentViewEventArgs> MoveCurrentViewRequest;
        int Count { get; }
        bool OneTaskPanePerDocument { get; }
        bool IsWindowVisibleInitialized { get; set; }
        object HorizontalTaskPaneContentControl { get; }
        bool EnsureTaskPaneContentVisibility(IntPtr hwnd);
        bool HasTaskPane(object document);
        void MoveCurrentView();
        void SetLocking();
        void ShowHorizontalTaskPane(bool visible);
        void ShowVerticalTaskPane(bool visible);
    }
}
