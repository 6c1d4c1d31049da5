// Part of the Data Manager, Books and files management stand-ins (their libraries are not in the repository): what their plain
// WinForms dialogs share, a row of buttons at the bottom (OK and Cancel close the dialog with that result) and a list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FPMXLClient.DataManager.UI.Classes
{
    internal static class PlainDialog
    {
        // Lays out the dialog with its controls (the first fills it) and a row of buttons; OK and Cancel close it (shown modal or not).
        public static void Build(Form form, string title, IEnumerable<Control> controls, params Button[] buttons)
        {
            form.Text = title;
            form.Width = 560;
            form.Height = 380;
            var row = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            row.Controls.AddRange(Enumerable.Reverse(buttons).ToArray<Control>());
            form.Controls.AddRange(controls.Concat(new Control[] { row }).ToArray());
            form.AcceptButton = buttons.FirstOrDefault(b => b.DialogResult == DialogResult.OK);
            form.CancelButton = buttons.FirstOrDefault(b => b.DialogResult == DialogResult.Cancel);
            // A window shown without a modal loop (Show) is not closed by a dialog result: its OK or Cancel closes it.
            foreach (var button in buttons.Where(b => b.DialogResult != DialogResult.None))
                button.Click += (sender, e) => { if (!form.Modal) form.Close(); };
        }

        public static Button Button(string text, DialogResult result) => new Button { Name = text, Text = text, DialogResult = result };

        public static Button Button(string text, Action click)
        {
            var button = new Button { Name = text, Text = text };
            button.Click += (sender, e) => click();
            return button;
        }

        public static ListBox List(string name, DockStyle dock) => new ListBox { Name = name, Dock = dock, Width = 170, IntegralHeight = false };

        public static void Fill(ListBox list, IEnumerable<string> items)
        {
            list.Items.Clear();
            list.Items.AddRange(items.Cast<object>().ToArray());
            if (list.Items.Count > 0)
                list.SelectedIndex = 0;
        }
    }
}
