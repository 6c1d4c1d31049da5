using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Host
{
    internal static partial class Program
    {
        // Commands of the command bars: menu [bar], menuclick <path> [item], rightclick <cell>.
        private static bool RunMenuCommand(string command, string[] args)
        {
            switch (command)
            {
                case "menu":
                    // Without a name: the menu bar and the toolbars that hold the add-in's controls; shortcut menus ("Cell") by name.
                    foreach (CommandBar bar in _app.CommandBars)
                        if (args.Length > 0 ? Matches(bar.Name, args[0]) : bar.Position != MsoBarPosition.msoBarPopup && bar.Controls.Count > 0)
                            PrintBar(bar);
                    return true;
                case "menuclick":
                    MenuClick(args[0], args.Length > 1 ? args[1] : null);
                    return true;
                case "rightclick":
                    // As Excel does: the cell is selected, SheetBeforeRightClick raised, and the shortcut menu opens unless cancelled.
                    var cell = ((Excel.Worksheet)_app.ActiveSheet).get_Range(args[0]);
                    cell.Select();
                    if (_app.RaiseSheetBeforeRightClick(_app.ActiveSheet, cell))
                        Console.WriteLine("shortcut menu cancelled");
                    else
                        PrintBar(_app.CommandBars["Cell"]);
                    return true;
                default:
                    return false;
            }
        }

        private static void PrintBar(CommandBar bar)
        {
            // A shortcut menu shows when it is opened (after a right click), a menu bar or toolbar when it is visible.
            Console.WriteLine(bar.Position == MsoBarPosition.msoBarPopup ? $"{bar.Name}\tshortcut menu"
                : $"{bar.Name}\t{(bar.Position == MsoBarPosition.msoBarMenuBar ? "menu bar" : "toolbar")}\t{(bar.Visible ? "visible" : "hidden")}");
            PrintControls(bar.Controls, "  ");
        }

        private static void PrintControls(CommandBarControls controls, string indent)
        {
            foreach (CommandBarControl control in controls)
            {
                var line = $"{indent}{control.Caption}\t{control.Type.ToString().Replace("msoControl", "").ToLowerInvariant()}\t{(control.Visible ? "visible" : "hidden")}\t{(control.Enabled ? "enabled" : "disabled")}";
                if (!string.IsNullOrEmpty(control.Tag))
                    line += "\ttag=" + control.Tag;
                if (!string.IsNullOrEmpty(control.OnAction))
                    line += "\tonaction=" + control.OnAction;
                if (control is CommandBarButton button && button.State == MsoButtonState.msoButtonDown)
                    line += "\tpressed";
                if (control is CommandBarComboBox combo)
                    line += $"\t[{string.Join(" | ", Enumerable.Range(1, combo.ListCount).Select(combo.get_List))}] = {combo.Text}";
                Console.WriteLine(line);
                if (control is CommandBarPopup popup)
                    PrintControls(popup.Controls, indent + "  ");
            }
        }

        // The path names controls by caption (without its '&') or tag, '/' between the levels; each name is looked for among
        // all the controls under the previous one, the first name in every bar or, when it names a bar, in that bar.
        // As for a user, a hidden or disabled control on the way cannot be clicked. A combo box takes its item (text or number).
        private static void MenuClick(string path, string item)
        {
            var names = path.Split('/');
            var bars = _app.CommandBars.Cast<CommandBar>().ToList();
            var named = bars.FirstOrDefault(b => Matches(b.Name, names[0]));
            IEnumerable<CommandBarControl> scope = (named != null ? new List<CommandBar> { named } : bars).SelectMany(b => b.Controls.Cast<CommandBarControl>());
            CommandBarControl control = null;
            foreach (var name in names.Skip(named != null ? 1 : 0))
            {
                control = Descendants(scope).FirstOrDefault(c => Matches(c.Caption.Replace("&", ""), name) || Matches(c.Tag, name))
                    ?? throw new ArgumentException($"no control '{name}' in {path}");
                for (var shown = control; shown != null; shown = shown.Parent as CommandBarControl)
                    if (!shown.Visible || !shown.Enabled)
                        throw new InvalidOperationException($"'{shown.Caption}' is {(shown.Visible ? "disabled" : "hidden")}");
                scope = (control as CommandBarPopup)?.Controls.Cast<CommandBarControl>() ?? Enumerable.Empty<CommandBarControl>();
            }
            if (control == null)
                throw new ArgumentException("no control in " + path);
            if (control is CommandBarComboBox combo)
            {
                var index = Enumerable.Range(1, combo.ListCount).FirstOrDefault(i => Matches(combo.get_List(i), item ?? ""));
                if (index == 0 && !int.TryParse(item, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                    throw new ArgumentException($"'{control.Caption}' has no item '{item}'");
                combo.ListIndex = index;
            }
            control.Execute();
        }

        private static IEnumerable<CommandBarControl> Descendants(IEnumerable<CommandBarControl> controls) =>
            controls.SelectMany(c => new[] { c }.Concat(c is CommandBarPopup p ? Descendants(p.Controls.Cast<CommandBarControl>()) : Enumerable.Empty<CommandBarControl>()));

        private static bool Matches(string text, string name) => !string.IsNullOrEmpty(text) && string.Equals(text, name, StringComparison.OrdinalIgnoreCase);
    }
}
