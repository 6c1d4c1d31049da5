// Stand-in for the classic menus and toolbars of the Office core type library (Microsoft.Office.Core):
// CommandBars, CommandBar, CommandBarControls and the controls (button, popup, combo box). Plain objects
// that keep what is set on them; the in-memory host draws none of them. Execute plays the user's click: the
// control's event, then the macro its OnAction names, run through the host application's Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Office.Core
{
    public enum MsoBarPosition { msoBarLeft = 0, msoBarTop = 1, msoBarRight = 2, msoBarBottom = 3, msoBarFloating = 4, msoBarPopup = 5, msoBarMenuBar = 6 }
    [Flags]
    public enum MsoBarProtection { msoBarNoProtection = 0, msoBarNoCustomize = 1, msoBarNoResize = 2, msoBarNoMove = 4, msoBarNoChangeVisible = 8, msoBarNoChangeDock = 16, msoBarNoVerticalDock = 32, msoBarNoHorizontalDock = 64 }
    public enum MsoButtonState { msoButtonUp = 0, msoButtonDown = -1, msoButtonMixed = 2 }
    public enum MsoButtonStyle { msoButtonAutomatic = 0, msoButtonIcon = 1, msoButtonCaption = 2, msoButtonIconAndCaption = 3 }
    public enum MsoComboStyle { msoComboNormal = 0, msoComboLabel = 1 }
    public enum MsoControlType { msoControlCustom = 0, msoControlButton = 1, msoControlEdit = 2, msoControlDropdown = 3, msoControlComboBox = 4, msoControlPopup = 10 }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);
    public delegate void _CommandBarComboBoxEvents_ChangeEventHandler(CommandBarComboBox Ctrl);

    public class CommandBars : IEnumerable
    {
        readonly List<CommandBar> _bars = new List<CommandBar>();
        public CommandBars() : this(null) { }
        public CommandBars(object application)
        {
            Application = application;
            // Only two bars exist at the start in this stub: the menu bar and the "Cell" shortcut
            // menu. Excel holds many more built-in toolbars and shortcut menus, but here indexing
            // any other built-in name by string throws.
            ActiveMenuBar = new CommandBar("Worksheet Menu Bar", MsoBarPosition.msoBarMenuBar) { Owner = this, Visible = true };
            _bars.Add(ActiveMenuBar);
            _bars.Add(new CommandBar("Cell", MsoBarPosition.msoBarPopup) { Owner = this });
        }
        // The host application: the macros that OnAction names run through its Run.
        public object Application { get; }
        public CommandBar ActiveMenuBar { get; }
        public int Count => _bars.Count;
        public CommandBar this[object Index]
        {
            get
            {
                var bar = Index is string name ? _bars.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase))
                                               : _bars.ElementAtOrDefault(Convert.ToInt32(Index, CultureInfo.InvariantCulture) - 1);
                if (bar == null) throw new ArgumentException("Value does not fall within the expected range.");
                return bar;
            }
        }
        /// <summary>
        /// MenuBar and Temporary are ignored in this stub. In Office, a MenuBar of True makes the
        /// new bar the application's menu bar; here ActiveMenuBar never changes.
        /// </summary>
        public CommandBar Add(object Name = null, object Position = null, object MenuBar = null, object Temporary = null)
        {
            var bar = new CommandBar(A1Missing(Name) ? "Custom " + (_bars.Count + 1) : Convert.ToString(Name),
                A1Missing(Position) ? MsoBarPosition.msoBarFloating : (MsoBarPosition)Convert.ToInt32(Position)) { Owner = this };
            _bars.Add(bar);
            return bar;
        }
        internal void Remove(CommandBar bar) => _bars.Remove(bar);
        public CommandBarControl FindControl(object Type = null, object Id = null, object Tag = null, object Visible = null) =>
            _bars.Select(b => b.FindControl(Type, Id, Tag, Visible, true)).FirstOrDefault(c => c != null);
        public IEnumerator GetEnumerator() => _bars.ToList().GetEnumerator();
        internal static bool A1Missing(object o) => o == null || o is System.Reflection.Missing;
    }

    public class CommandBar
    {
        internal CommandBars Owner;
        internal CommandBar(string name, MsoBarPosition position) { Name = name; Position = position; Controls = new CommandBarControls(this); }
        public string Name { get; set; }
        public string NameLocal { get => Name; set => Name = value; }
        public MsoBarPosition Position { get; set; }
        public MsoBarProtection Protection { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; } = true;
        public CommandBarControls Controls { get; }
        public void Delete() => Owner?.Remove(this);

        public CommandBarControl FindControl(object Type = null, object Id = null, object Tag = null, object Visible = null, object Recursive = null)
        {
            bool recursive = !CommandBars.A1Missing(Recursive) && Convert.ToBoolean(Recursive);
            return Find(Controls, Type, Id, Tag, Visible, recursive);
        }
        static CommandBarControl Find(CommandBarControls controls, object type, object id, object tag, object visible, bool recursive)
        {
            foreach (CommandBarControl c in controls)
            {
                bool match = (CommandBars.A1Missing(type) || (int)c.Type == Convert.ToInt32(type))
                          && (CommandBars.A1Missing(id) || c.Id == Convert.ToInt32(id))
                          && (CommandBars.A1Missing(tag) || c.Tag == Convert.ToString(tag))
                          && (CommandBars.A1Missing(visible) || !Convert.ToBoolean(visible) || c.Visible);
                if (match) return c;
                if (recursive && c is CommandBarPopup p)
                {
                    var inner = Find(p.Controls, type, id, tag, visible, true);
                    if (inner != null) return inner;
                }
            }
            return null;
        }
    }

    public class CommandBarControls : IEnumerable
    {
        readonly object _parent;
        readonly List<CommandBarControl> _items = new List<CommandBarControl>();
        internal CommandBarControls(object parent) { _parent = parent; }
        public object Parent => _parent;
        internal CommandBars Bars => _parent is CommandBar bar ? bar.Owner : (_parent as CommandBarControl)?.Owner?.Bars;
        public int Count => _items.Count;
        public CommandBarControl this[object Index] =>
            Index is string caption ? _items.FirstOrDefault(c => string.Equals(c.Caption, caption, StringComparison.OrdinalIgnoreCase))
                                    : _items[Convert.ToInt32(Index, CultureInfo.InvariantCulture) - 1];

        // Add makes a control of the type asked for, put before the Before-th control (at the end without one).
        public CommandBarControl Add(object Type = null, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
        {
            var type = CommandBars.A1Missing(Type) ? MsoControlType.msoControlButton : (MsoControlType)Convert.ToInt32(Type);
            CommandBarControl control;
            switch (type)
            {
                case MsoControlType.msoControlPopup: control = new CommandBarPopup(); break;
                case MsoControlType.msoControlComboBox:
                case MsoControlType.msoControlDropdown:
                case MsoControlType.msoControlEdit: control = new CommandBarComboBox(); break;
                default: control = new CommandBarButton(); break;
            }
            control.Type = type;
            // Here an Id only sets the number. In Office, the Id of a built-in control adds that
            // control with its own caption, face and action; this stub makes a blank control of
            // the asked type.
            control.Id = CommandBars.A1Missing(Id) ? 1 : Convert.ToInt32(Id);
            // An enum reaches Office as its number, as COM passes it.
            control.Parameter = CommandBars.A1Missing(Parameter) ? null : Convert.ToString(Parameter is Enum ? Convert.ToInt64(Parameter) : Parameter, CultureInfo.InvariantCulture);
            control.Owner = this;
            int at = CommandBars.A1Missing(Before) ? _items.Count : Math.Max(0, Math.Min(_items.Count, Convert.ToInt32(Before) - 1));
            _items.Insert(at, control);
            return control;
        }
        internal void Remove(CommandBarControl c) => _items.Remove(c);
        internal int IndexOf(CommandBarControl c) => _items.IndexOf(c) + 1;
        public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();
    }

    public class CommandBarControl
    {
        internal CommandBarControls Owner;
        public MsoControlType Type { get; internal set; }
        public int Id { get; internal set; }
        public int Index => Owner?.IndexOf(this) ?? 0;
        public object Parent => Owner?.Parent;
        public string Caption { get; set; } = "";
        public string Tag { get; set; } = "";
        public string Parameter { get; set; }
        public string DescriptionText { get; set; } = "";
        public string TooltipText { get; set; } = "";
        public string OnAction { get; set; } = "";
        public bool BeginGroup { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public int Width { get; set; }
        public int Height { get; set; }
        public void Delete(object Temporary = null) => Owner?.Remove(this);

        // A click on the control: a popup opens, a button raises Click, a combo box raises Change; then the macro that
        // OnAction names runs.
        public void Execute()
        {
            if (OnEvent() && !string.IsNullOrEmpty(OnAction))
                ((dynamic)(Owner?.Bars?.Application ?? throw new InvalidOperationException("The control is on no host's command bar."))).Run(OnAction);
        }
        // Raises the control's event; false when a handler cancelled the default action.
        internal virtual bool OnEvent() => true;
    }

    public class CommandBarButton : CommandBarControl
    {
        public MsoButtonState State { get; set; } = MsoButtonState.msoButtonUp;
        public MsoButtonStyle Style { get; set; } = MsoButtonStyle.msoButtonAutomatic;
        public int FaceId { get; set; }
        public stdole.IPictureDisp Picture { get; set; }
        public stdole.IPictureDisp Mask { get; set; }
        public event _CommandBarButtonEvents_ClickEventHandler Click;
        internal override bool OnEvent()
        {
            bool cancel = false;
            Click?.Invoke(this, ref cancel);
            return !cancel;
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarPopup() { Controls = new CommandBarControls(this); }
        public CommandBarControls Controls { get; }
        /// <summary>
        /// This is always null in this stub, unlike Office, where a popup's CommandBar gives the
        /// command bar its menu shows; reach the popup's items through Controls instead.
        /// </summary>
        public CommandBar CommandBar => null;
    }

    public class CommandBarComboBox : CommandBarControl
    {
        readonly List<string> _items = new List<string>();
        public MsoComboStyle Style { get; set; } = MsoComboStyle.msoComboNormal;
        public int ListCount => _items.Count;
        // ListIndex is 1-based; 0 means no entry is chosen.
        public int ListIndex { get => _listIndex; set => _listIndex = value < 0 || value > _items.Count ? 0 : value; }
        int _listIndex;
        public string Text { get => _listIndex > 0 ? _items[_listIndex - 1] : _text; set => _text = value; }
        string _text = "";
        public string get_List(int Index) => _items[Index - 1];
        public void AddItem(string Text, object Index = null)
        {
            if (CommandBars.A1Missing(Index)) _items.Add(Text);
            else _items.Insert(Math.Max(0, Math.Min(_items.Count, Convert.ToInt32(Index) - 1)), Text);
        }
        public void RemoveItem(int Index) { _items.RemoveAt(Index - 1); if (_listIndex > _items.Count) _listIndex = 0; }
        public void Clear() { _items.Clear(); _listIndex = 0; }
        public event _CommandBarComboBoxEvents_ChangeEventHandler Change;
        internal override bool OnEvent()
        {
            Change?.Invoke(this);
            return true;
        }
    }
}
