using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace FPMXLClient.Host
{
    internal static partial class Program
    {
        private static readonly string[] DialogCommands = { "dialog", "type", "check", "pick", "press" };
        private static readonly Stack<Form> _fed = new Stack<Form>();
        private static string _peeked;

        // The script's next line (or the one the dialog feeder looked at and left).
        private static string NextLine()
        {
            var line = _peeked ?? Console.ReadLine();
            _peeked = null;
            return line;
        }

        private static bool IsDialogLine(string line)
        {
            var words = Words(line);
            return words.Count > 0 && DialogCommands.Contains(words[0]);
        }

        // The modal dialog on top, if one is open.
        private static Form OpenDialog() =>
            Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !f.IsDisposed && f.DialogResult == DialogResult.None);

        // The window that the dialog commands go to: the modal dialog on top, else the last window shown without one (Show()).
        private static Form TopDialog() =>
            OpenDialog() ?? Application.OpenForms.Cast<Form>().LastOrDefault(f => !f.Modal && f.Visible && !f.IsDisposed);

        // A modal dialog holds up the command that showed it, in its own message loop: a timer on the UI thread hands
        // it the script's next lines while they are dialog commands (any other line waits until the dialog is closed,
        // or cancelled by 'autoclose'). A dialog that a fed line opens gets the lines after it, from a timer of its own
        // (Mono does not call a timer's Tick again while its handler runs).
        private static Timer StartFeedingDialogs()
        {
            var feeder = new Timer { Interval = 100, Enabled = true };
            feeder.Tick += (sender, e) =>
            {
                var dialog = OpenDialog();
                if (dialog == null || (_fed.Count > 0 && _fed.Peek() == dialog))
                    return;
                var line = _peeked = _peeked ?? Console.ReadLine();
                if (line == null || (Words(line).Count > 0 && !IsDialogLine(line)))
                    return;
                _peeked = null;
                _openDialogs.Clear();
                _fed.Push(dialog);
                var inner = StartFeedingDialogs();
                try
                {
                    Execute(line);
                }
                finally
                {
                    inner.Dispose();
                    _fed.Pop();
                }
            };
            return feeder;
        }

        // A dialog command read while no dialog is open waits up to 10 s for one: a modal dialog shown meanwhile runs
        // its own loop and the feeder hands it the line; answers whether the line was run so.
        private static bool RunInDialogShownLater(string line)
        {
            if (!IsDialogLine(line) || TopDialog() != null)
                return false;
            _peeked = line;
            var until = DateTime.Now.AddSeconds(10);
            while (ReferenceEquals(_peeked, line) && TopDialog() == null && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            if (!ReferenceEquals(_peeked, line))
                return true;
            _peeked = null;
            return false;
        }

        // dialog (its controls with their values), type <control> <text>, check <control> [true|false],
        // pick <control> <item>, press <button>; a control is found by its name or its text (or its label's).
        private static bool RunDialogCommand(string command, string[] args)
        {
            if (!DialogCommands.Contains(command))
                return false;
            var dialog = TopDialog() ?? throw new InvalidOperationException("no dialog is open");
            switch (command)
            {
                case "dialog":
                    Console.WriteLine($"dialog: {dialog.Text} [{dialog.GetType().FullName}] {Texts(dialog).FirstOrDefault()}");
                    PrintControls(dialog, "  ");
                    break;
                case "type":
                    PropertyGrid owner = null;
                    var property = TryFind<Control>(dialog, args[0]) == null ? GridProperty(dialog, args[0], out owner) : null;
                    if (property != null)
                        SetProperty(owner, property, string.Join(" ", args.Skip(1)));
                    else if (Find<Control>(dialog, args[0]) is DataGridView grid && args.Length > 2)
                        TypeInCell(grid, args[1], args[2], string.Join(" ", args.Skip(3)));
                    else
                    {
                        var box = Find<Control>(dialog, args[0]);
                        box.Focus();
                        box.Text = string.Join(" ", args.Skip(1));
                    }
                    break;
                case "check":
                    var flag = args.Length < 2 || bool.Parse(args[1]);
                    var item = TryFind<Control>(dialog, args[0]);
                    var checkedList = item == null ? AllControls(dialog).OfType<CheckedListBox>().FirstOrDefault(l => l.Visible && IndexOf(l, args[0]) >= 0) : null;
                    var multiList = item == null && checkedList == null ? AllControls(dialog).OfType<ListBox>().FirstOrDefault(l => l.Visible && l.SelectionMode >= SelectionMode.MultiSimple && IndexOf(l, args[0]) >= 0) : null;
                    if (checkedList != null)
                        checkedList.SetItemChecked(IndexOf(checkedList, args[0]), flag);
                    else if (multiList != null)
                        multiList.SetSelected(IndexOf(multiList, args[0]), flag);
                    else if (item is CheckBox checkBox)
                        checkBox.Checked = flag;
                    else if (item is RadioButton radio)
                        radio.Checked = flag;
                    else
                        throw new ArgumentException(args[0] + " is no check box, nor an item of a checked list or of a list of several choices");
                    break;
                case "pick":
                    Pick(Find<Control>(dialog, args[0]), string.Join(" ", args.Skip(1)));
                    break;
                case "press":
                    var button = TryFind<ButtonBase>(dialog, args[0]);
                    if (button == null)
                        PressToolStripItem(dialog, args[0]);
                    else if (button is Button plain)
                        plain.PerformClick();
                    else
                        button.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
                    break;
            }
            return true;
        }

        private static IEnumerable<Control> AllControls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        private static string Plain(string text) => (text ?? "").Replace("&", "").Trim().TrimEnd(':', '.').Trim();

        // The visible control of that name, else of that text; a label stands for the control after it.
        private static T Find<T>(Form dialog, string key) where T : Control =>
            TryFind<T>(dialog, key) ?? throw new ArgumentException($"no {typeof(T).Name} '{key}' in the dialog");

        private static T TryFind<T>(Form dialog, string key) where T : Control
        {
            var all = AllControls(dialog).Where(c => c.Visible).ToList();
            var found = all.OfType<T>().FirstOrDefault(c => string.Equals(c.Name, key, StringComparison.OrdinalIgnoreCase))
                ?? all.OfType<T>().FirstOrDefault(c => !(c is TextBoxBase) && !(c is Label) && string.Equals(Plain(c.Text), Plain(key), StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                var label = all.OfType<Label>().FirstOrDefault(c => string.Equals(Plain(c.Text), Plain(key), StringComparison.OrdinalIgnoreCase));
                found = label?.Parent.GetNextControl(label, true) as T;
                // A dialog whose tab order does not follow its labels (the file dialog): the control right of the label.
                if (label != null && (found == null || found is Label))
                    found = all.OfType<T>().Where(c => !(c is Label) && c.Parent == label.Parent && c.Left >= label.Right && c.Top < label.Bottom && c.Bottom > label.Top)
                        .OrderBy(c => c.Left).FirstOrDefault();
            }
            if (found != null && !found.Enabled)
                throw new InvalidOperationException($"{found.Name} ({Plain(found.Text)}) is disabled");
            return found;
        }

        private static int IndexOf(ListBox list, string text) =>
            list.Items.Cast<object>().Select(list.GetItemText).ToList().FindIndex(t => string.Equals(t, text, StringComparison.OrdinalIgnoreCase));

        // The property of that name or label in a property grid of the dialog (owner: that grid).
        private static PropertyDescriptor GridProperty(Form dialog, string key, out PropertyGrid owner)
        {
            owner = null;
            foreach (var grid in AllControls(dialog).OfType<PropertyGrid>().Where(g => g.Visible && g.SelectedObject != null))
            {
                var property = TypeDescriptor.GetProperties(grid.SelectedObject).Cast<PropertyDescriptor>()
                    .FirstOrDefault(p => p.IsBrowsable && (Matches(p.Name, key) || Matches(p.DisplayName, key)));
                if (property != null)
                {
                    owner = grid;
                    return property;
                }
            }
            return null;
        }

        // As the grid commits a typed value: through the property's type converter (an object-typed property: its value's;
        // with none, True/False and numbers go as such).
        private static void SetProperty(PropertyGrid grid, PropertyDescriptor property, string text)
        {
            if (property.IsReadOnly)
                throw new InvalidOperationException(property.Name + " is read-only");
            var current = property.GetValue(grid.SelectedObject);
            var converter = property.Converter.CanConvertFrom(typeof(string)) ? property.Converter : current == null ? null : TypeDescriptor.GetConverter(current);
            property.SetValue(grid.SelectedObject, converter == null ? ToParameter(text, typeof(object)) : converter.ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, text));
            grid.Refresh();
        }

        private static bool IsList(Control control) => control is ListControl || control is ListView || control is TreeView || control is DataGridView || control is TabControl;

        // Selects the item of that text in a list, combo, list view, tree (a tree path as a/b/c), grid (a row by a
        // cell's text) or tab control (a page); a control that holds one of them stands for it.
        private static void Pick(Control control, string text)
        {
            if (!IsList(control))
                control = AllControls(control).FirstOrDefault(IsList) ?? control;
            switch (control)
            {
                case DataGridView grid:
                    var gridRow = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells.Cast<DataGridViewCell>().Any(c => string.Equals(Convert.ToString(c.FormattedValue), text, StringComparison.OrdinalIgnoreCase)))
                        ?? throw new ArgumentException($"no row '{text}' in {control.Name}");
                    grid.ClearSelection();
                    grid.CurrentCell = gridRow.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                    gridRow.Selected = true;
                    break;
                case ListControl list:
                    var items = list is ComboBox combo ? combo.Items.Cast<object>() : ((ListBox)list).Items.Cast<object>();
                    var index = items.Select(list.GetItemText).ToList().FindIndex(t => string.Equals(t, text, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                        throw new ArgumentException($"no item '{text}' in {control.Name}");
                    (list as ListBox)?.ClearSelected(); // a plain click: in a list of several choices too, the item alone is chosen
                    list.SelectedIndex = index;
                    break;
                case TabControl tabs:
                    tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().FirstOrDefault(p => string.Equals(Plain(p.Text), Plain(text), StringComparison.OrdinalIgnoreCase))
                        ?? throw new ArgumentException($"no page '{text}' in {control.Name}");
                    break;
                case ListView view:
                    var row = view.Items.Cast<ListViewItem>().FirstOrDefault(i => string.Equals(i.Text, text, StringComparison.OrdinalIgnoreCase))
                        ?? throw new ArgumentException($"no item '{text}' in {control.Name}");
                    view.SelectedItems.Clear();
                    row.Selected = row.Focused = true;
                    break;
                case TreeView tree:
                    TreeNode node = null;
                    foreach (var part in text.Split('/'))
                    {
                        node?.Expand();
                        node = Nodes(node == null ? tree.Nodes : node.Nodes).FirstOrDefault(n => string.Equals(n.Text, part, StringComparison.OrdinalIgnoreCase))
                            ?? throw new ArgumentException($"no node '{part}' in {control.Name}");
                    }
                    tree.SelectedNode = node;
                    break;
                default:
                    throw new ArgumentException(control.Name + " is no list, combo, list view or tree");
            }
        }

        // As a user types into a grid cell: the cell becomes the current one, is edited and the edit committed (on the new
        // row, this adds a row). The row is named by a cell's text, its number or 'new'; the column by its name, header or number.
        private static void TypeInCell(DataGridView grid, string rowKey, string columnKey, string text)
        {
            var rows = grid.Rows.Cast<DataGridViewRow>().ToList();
            var row = (rowKey == "new" ? rows.FirstOrDefault(r => r.IsNewRow) : null)
                ?? rows.FirstOrDefault(r => !r.IsNewRow && r.Cells.Cast<DataGridViewCell>().Any(c => string.Equals(Convert.ToString(c.FormattedValue), rowKey, StringComparison.OrdinalIgnoreCase)))
                ?? (int.TryParse(rowKey, out var number) && number >= 1 && number <= rows.Count ? rows[number - 1] : null)
                ?? throw new ArgumentException($"no row '{rowKey}' in {grid.Name}");
            var columns = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).ToList();
            var column = columns.FirstOrDefault(c => Matches(c.Name, columnKey) || Matches(c.HeaderText, columnKey))
                ?? (int.TryParse(columnKey, out number) && number >= 1 && number <= columns.Count ? columns[number - 1] : null)
                ?? throw new ArgumentException($"no column '{columnKey}' in {grid.Name}");
            if (grid.ReadOnly || column.ReadOnly)
                throw new InvalidOperationException($"column {column.Name} of {grid.Name} is read-only");
            grid.Focus();
            grid.CurrentCell = grid[column.Index, row.Index];
            grid.BeginEdit(true);
            if (grid.EditingControl != null)
                grid.EditingControl.Text = text;
            else
                grid.CurrentCell.Value = text;
            grid.NotifyCurrentCellDirty(true);
            grid.EndEdit();
        }

        // The items of the tool strips of a dialog (buttons of a tool bar, with the items of their drop-downs).
        private static IEnumerable<ToolStripItem> ToolStripItems(Control parent) =>
            AllControls(parent).OfType<ToolStrip>().Where(s => s.Visible).SelectMany(s => StripItems(s.Items));

        private static IEnumerable<ToolStripItem> StripItems(ToolStripItemCollection items) =>
            items.Cast<ToolStripItem>().Where(i => i.Available && !(i is ToolStripSeparator))
                .SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem d ? StripItems(d.DropDownItems) : Enumerable.Empty<ToolStripItem>()));

        // A tool-strip button named by its name or its text (else its tool tip, when it shows only an image) is clicked.
        private static void PressToolStripItem(Form dialog, string key)
        {
            var items = ToolStripItems(dialog).ToList();
            var item = items.FirstOrDefault(i => Matches(i.Name, key)) ?? items.FirstOrDefault(i => Matches(Plain(i.Text), Plain(key)) || Matches(Plain(i.ToolTipText), Plain(key)))
                ?? throw new ArgumentException($"no button '{key}' in the dialog");
            if (!item.Enabled)
                throw new InvalidOperationException($"{item.Name} ({Plain(item.Text)}) is disabled");
            item.PerformClick();
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        // Each visible control that shows or takes something: name, kind, text or value (items: '*' marks the selected).
        private static void PrintControls(Control parent, string indent)
        {
            foreach (Control control in parent.Controls)
            {
                if (!control.Visible)
                    continue;
                string value;
                switch (control)
                {
                    case CheckBox box: value = box.Text + " = " + box.Checked; break;
                    case RadioButton radio: value = radio.Text + " = " + radio.Checked; break;
                    case ComboBox combo: value = Show(combo.Text) + " of [" + string.Join(" | ", combo.Items.Cast<object>().Select(combo.GetItemText)) + "]"; break;
                    case CheckedListBox checkedList: value = "[" + string.Join(" | ", checkedList.Items.Cast<object>().Select((o, i) => (checkedList.GetItemChecked(i) ? "[x] " : "[ ] ") + checkedList.GetItemText(o))) + "]"; break;
                    case PropertyGrid propertyGrid: value = "{" + string.Join(", ", TypeDescriptor.GetProperties(propertyGrid.SelectedObject ?? new object()).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable).Select(p => p.DisplayName + " = " + Show(p.GetValue(propertyGrid.SelectedObject)))) + "}"; break;
                    case ListBox list: value = "[" + string.Join(" | ", list.Items.Cast<object>().Select((o, i) => (list.GetSelected(i) ? "*" : "") + list.GetItemText(o))) + "]"; break;
                    case ListView view: value = "[" + string.Join(" | ", view.Items.Cast<ListViewItem>().Select(i => (i.Selected ? "*" : "") + string.Join(", ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)))) + "]"; break;
                    case ToolStrip strip: value = "[" + string.Join(" | ", StripItems(strip.Items).Select(i => Plain(i.Text) + (i.Enabled ? "" : " (disabled)"))) + "]"; break;
                    case DataGridView grid: value = "{" + string.Join(", ", grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => string.IsNullOrEmpty(c.HeaderText) ? c.Name : c.HeaderText)) + "} [" + string.Join(" | ", grid.Rows.Cast<DataGridViewRow>().Select(r => (r.Selected ? "*" : "") + string.Join(", ", r.Cells.Cast<DataGridViewCell>().Where(c => c.Visible && c.FormattedValue is string).Select(c => (string)c.FormattedValue)))) + "]"; break;
                    case TabControl tabs: value = "[" + string.Join(" | ", tabs.TabPages.Cast<TabPage>().Select(p => (p == tabs.SelectedTab ? "*" : "") + p.Text)) + "]"; break;
                    // A tree that shows its nodes' tips: each node's icon and tip too, as a user sees them.
                    case TreeView tree: value = "[" + string.Join(" | ", Nodes(tree.Nodes).Where(n => n.Parent == null || n.Parent.IsExpanded).Select(n => new string(' ', n.Level) + (n.IsSelected ? "*" : "") + n.Text
                        + (tree.ShowNodeToolTips && !string.IsNullOrEmpty(n.ToolTipText) ? " (" + n.ImageKey + ": " + n.ToolTipText + ")" : ""))) + "]"; break;
                    default: value = control.Controls.Count == 0 || control is TextBoxBase || control is ButtonBase || control is Label ? control.Text : null; break;
                }
                if (value != null)
                    Console.WriteLine($"{indent}{control.Name}\t{control.GetType().Name}\t{value}{(control.Enabled ? "" : "\t(disabled)")}");
                // A tab control: its page shown too.
                if (control is TabControl || !(IsList(control) || control is TextBoxBase || control is PropertyGrid))
                    PrintControls(control, value == null ? indent : indent + "  ");
            }
        }
    }
}
