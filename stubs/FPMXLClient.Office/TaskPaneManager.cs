// Stand-in for the task-pane manager of the product's Office layer (FPMXLClient.Office), which the repository does not
// hold: the ITaskPaneManager that IOfficeApplication.GetTaskPaneManager() hands out. It makes the add-in's vertical
// task pane through the host's task-pane factory (OfficeApplicationManager.CTPFactory, given at CTPFactoryAvailable)
// and keeps the panes it made and the visibility that src/ sets and reads.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using Microsoft.Office.Core;

namespace FPMXLClient.Office
{
    public class TaskPaneManager : ITaskPaneManager
    {
        // The ProgId under which the add-in registers its vertical pane (src/Forms/VerticalTaskPaneUserControl.cs).
        public const string VerticalTaskPaneProgId = "FPMXLClient.Forms.VerticalTaskPaneUserControl";

        private readonly List<global::Microsoft.Office.Core.CustomTaskPane> _verticalPanes = new List<global::Microsoft.Office.Core.CustomTaskPane>();
        private bool _verticalVisible;
        private bool _horizontalVisible;

        public event EventHandler<MoveCurrentViewEventArgs> MoveCurrentViewRequest;
        public event EventHandler LockingRequested;

        public bool ByForceUserOption { get; set; }
        public bool IsToggleAction { get; set; }
        public bool IsWindowVisibleInitialized { get; set; }

        // Excel from 2013 on gives each workbook window its own panes.
        public bool OneTaskPanePerDocument => OfficeApplication.HostVersion >= 15;

        public int Count => _verticalPanes.Count;

        public bool TaskPaneVisible
        {
            get { return _verticalVisible || _horizontalVisible; }
            set { ShowBothTaskPane(value); }
        }

        public bool VerticalTaskPaneIsVisible => _verticalVisible;
        public bool HorizontalTaskPaneIsVisible => _horizontalVisible;

        public object VerticalTaskPaneContentControl => ActivePane()?.ContentControl;

        // The horizontal current view is a part of the vertical pane's container here: no pane of its own.
        public object HorizontalTaskPaneContentControl => null;

        public void CreateCustomTaskPanes()
        {
            var factory = OfficeApplicationManager.CTPFactory;
            if (factory == null)
                return;
            var window = WindowOf(OfficeApplicationManager.OfficeApplication?.GetApplication());
            if (_verticalPanes.Any(p => Equals(p.Window, window)))
                return;
            var pane = factory.CreateCTP(VerticalTaskPaneProgId, "EPM", window);
            pane.Visible = _verticalVisible;
            _verticalPanes.Add(pane);
        }

        public bool HasTaskPane(object document) => _verticalPanes.Any(p => Equals(p.Window, WindowOf(document)));

        public bool EnsureTaskPaneContentVisibility(IntPtr hwnd) => TaskPaneVisible;

        public void ShowBothTaskPane() => ShowBothTaskPane(true);

        public void ShowBothTaskPane(bool isShown)
        {
            ShowVerticalTaskPane(isShown);
            ShowHorizontalTaskPane(isShown);
        }

        public void ShowVerticalTaskPane(bool visible)
        {
            _verticalVisible = visible;
            foreach (var pane in _verticalPanes)
                pane.Visible = visible;
        }

        public void ShowHorizontalTaskPane(bool visible) => _horizontalVisible = visible;

        public void ToggleTaskPanes() => ShowBothTaskPane(!TaskPaneVisible);

        public void MoveCurrentView() => MoveCurrentViewRequest?.Invoke(this, new MoveCurrentViewEventArgs());

        public void SetLocking() => LockingRequested?.Invoke(this, EventArgs.Empty);

        private global::Microsoft.Office.Core.CustomTaskPane ActivePane()
        {
            var window = WindowOf(OfficeApplicationManager.OfficeApplication?.GetApplication());
            return _verticalPanes.FirstOrDefault(p => Equals(p.Window, window)) ?? _verticalPanes.FirstOrDefault();
        }

        // The active window of the host application, or the first window of a document.
        private static object WindowOf(object hostOrDocument)
        {
            switch (hostOrDocument)
            {
                case global::Microsoft.Office.Interop.Excel.Application excel:
                    return excel.ActiveWindow;
                case global::Microsoft.Office.Interop.Excel.Workbook workbook:
                    return workbook.Windows.Count > 0 ? workbook.Windows[1] : null;
                default:
                    return null;
            }
        }
    }
}
