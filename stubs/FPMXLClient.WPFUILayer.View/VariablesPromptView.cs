// Stand-in for FPMXLClient.WPFUILayer.View.VariablesPromptView, part of a library of the product that the repository does not hold.
// The prompt of the query variables, as the plainest WinForms dialog: it loads the variables of its view model and shows
// each (the merged ones when the variables are merged) with a text box for its value, labelled with its name; OK hands
// the values to the view model (OkAction), which checks them and writes them back, and closes with its answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FPMXLClient.WPFUILayer.View
{
    public partial class VariablesPromptView : global::WPFUILayer.View.Base.IView
    {
        public VariablesPromptView() {  }
        public dynamic DataContext { get; set; }
        public dynamic Height { get; set; }
        public int MinHeight { get; set; }
        public int MinWidth { get; set; }
        public global::FPMXLClient.WPFUILayer.ViewModel.PromptVariables.VariablesPromptViewModel ViewModel { get; set; }
        public dynamic Width { get; set; }

        public DialogResult ShowDialog(bool arg0)
        {
            if (ViewModel == null)
                return DialogResult.None;
            ViewModel.LoadVariables();
            var variables = ViewModel.IsVariablesMerged ? ViewModel.MergedVariablesVariableViewModels : ViewModel.VariableViewModels.Values.SelectMany(l => l).ToList();
            using (var form = new Form { Text = "Variables", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, MinimizeBox = false, MaximizeBox = false })
            {
                var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
                var boxes = new List<KeyValuePair<global::FPMXLClient.Common.VariableViewModel, TextBox>>();
                foreach (var variable in variables)
                {
                    var box = new TextBox { Name = (string)variable.Name, Text = variable.DisplayedValue, Width = 200 };
                    table.Controls.Add(new Label { Text = (string)variable.Name, AutoSize = true });
                    table.Controls.Add(box);
                    boxes.Add(new KeyValuePair<global::FPMXLClient.Common.VariableViewModel, TextBox>(variable, box));
                }
                var ok = new Button { Text = "OK", Name = "OK" };
                var cancel = new Button { Text = "Cancel", Name = "Cancel", DialogResult = DialogResult.Cancel };
                ok.Click += (sender, e) =>
                {
                    foreach (var pair in boxes)
                        pair.Key.DisplayedValue = pair.Value.Text;
                    ViewModel.OkAction();
                    if (ViewModel.DialogResult == DialogResult.OK)
                        form.DialogResult = DialogResult.OK;
                };
                table.Controls.Add(ok);
                table.Controls.Add(cancel);
                form.Controls.Add(table);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK)
                    ViewModel.DialogResult = DialogResult.Cancel;
            }
            return ViewModel.DialogResult;
        }
    }
}
