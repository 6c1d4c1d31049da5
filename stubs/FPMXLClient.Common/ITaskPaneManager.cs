// Stand-in for FPMXLClient.Common.ITaskPaneManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial interface ITaskPaneManager
    {
        bool ByForceUserOption { get; set; }
        void CreateCustomTaskPanes();
        bool HorizontalTaskPaneIsVisible { get; }
        bool IsToggleAction { get; set; }
        void ShowBothTaskPane();
        void ShowBothTaskPane(bool isShown);
        bool TaskPaneVisible { get; set; }
        void ToggleTaskPanes();
        object VerticalTaskPaneContentControl { get; }
        bool VerticalTaskPaneIsVisible { get; }
    }
}
