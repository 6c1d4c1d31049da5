// Stand-in for the ribbon, task-pane and add-in interfaces of the Office core type library (Microsoft.Office.Core):
// IRibbonExtensibility, IRibbonControl, IRibbonUI, ICustomTaskPaneConsumer, ICTPFactory, CustomTaskPane,
// COMAddIn / COMAddIns, IAccessible, MsoTriState.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoTrue = -1, msoFalse = 0, msoCTrue = 1, msoTriStateToggle = -3, msoTriStateMixed = -2 }
    public enum MsoTextOrientation { msoTextOrientationHorizontal = 1 }
    public enum MsoCTPDockPosition { msoCTPDockPositionLeft = 0, msoCTPDockPositionTop = 1, msoCTPDockPositionRight = 2, msoCTPDockPositionBottom = 3, msoCTPDockPositionFloating = 4 }

    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    public interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
        void InvalidateControlMso(string ControlID);
        void ActivateTab(string ControlID);
    }

    public interface ICustomTaskPaneConsumer
    {
        void CTPFactoryAvailable(ICTPFactory CTPFactoryInst);
    }

    public interface ICTPFactory
    {
        CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow = null);
    }

    public interface IAccessible
    {
        string get_accName(object varChild = null);
    }

    // A ribbon control as the host hands it to a callback.
    public class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id, string tag = "", object context = null) { Id = id; Tag = tag; Context = context; }
        public string Id { get; }
        public object Context { get; }
        public string Tag { get; }
    }

    // The host's ribbon: it keeps which controls were invalidated (all of them after Invalidate) until the host redraws.
    public class RibbonUI : IRibbonUI
    {
        public bool InvalidatedAll { get; private set; }
        public System.Collections.Generic.List<string> InvalidatedControls { get; } = new System.Collections.Generic.List<string>();
        public string ActiveTab { get; private set; }
        public void Invalidate() { InvalidatedAll = true; }
        public void InvalidateControl(string ControlID) { InvalidatedControls.Add(ControlID); }
        public void InvalidateControlMso(string ControlID) { InvalidatedControls.Add(ControlID); }
        public void ActivateTab(string ControlID) { ActiveTab = ControlID; }
        public void Redrawn() { InvalidatedAll = false; InvalidatedControls.Clear(); }
    }

    // A task pane as the host makes it: it keeps what is set on it.
    public class CustomTaskPane
    {
        public CustomTaskPane(string title, object contentControl, object window = null) { Title = title; ContentControl = contentControl; Window = window; }
        public string Title { get; }
        public object ContentControl { get; }
        public object Window { get; }
        public bool Visible { get; set; }
        public int Width { get; set; } = 300;
        public int Height { get; set; } = 300;
        public MsoCTPDockPosition DockPosition { get; set; } = MsoCTPDockPosition.msoCTPDockPositionRight;
        public void Delete() { Visible = false; }
    }

    // A COM add-in as the host lists it; Object is what the add-in hands out to VBA and to other add-ins.
    public class COMAddIn
    {
        public COMAddIn(string progId, string description = null, COMAddIns owner = null)
        {
            ProgId = progId; Description = description ?? progId;
            owner?.Items.Add(this);
        }
        public string ProgId { get; }
        public string Description { get; set; }
        public string Guid { get; set; } = "";
        public bool Connect { get; set; } = true;
        public object Object { get; set; }
        public object Parent { get; internal set; }
    }

    public class COMAddIns : IEnumerable
    {
        internal readonly List<COMAddIn> Items = new List<COMAddIn>();
        public int Count => Items.Count;
        public COMAddIn Item(ref object Index)
        {
            object key = Index;
            var found = key is string s ? Items.FirstOrDefault(a => string.Equals(a.ProgId, s, StringComparison.OrdinalIgnoreCase) || string.Equals(a.Description, s, StringComparison.OrdinalIgnoreCase))
                                        : Items.ElementAtOrDefault(Convert.ToInt32(key) - 1);
            if (found == null) throw new System.Runtime.InteropServices.COMException("The index into the specified collection is out of bounds.", unchecked((int)0x80004005));
            return found;
        }
        public void Update() { }
        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }
}
