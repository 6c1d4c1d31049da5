// Part of the Data Manager stand-ins (the library that holds the run wizards is not in the repository): the plain form in which
// the prompts of a package or of a package link are answered, one text box a prompt (named after it), filled with the
// answer offered; with a schedule, also when to run (now, on a schedule or both) and the schedule.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.Data.BPC10.Prompts;

namespace FPMXLClient.DataManager.UI.Classes
{
    internal sealed class PromptsForm : Form
    {
        private readonly List<KeyValuePair<AnswerPrompt, TextBox>> _boxes = new List<KeyValuePair<AnswerPrompt, TextBox>>();
        private readonly ComboBox _when = new ComboBox { Name = "When", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private readonly TextBox _schedule = new TextBox { Name = "Schedule", Width = 200 };

        public PromptsForm(string title, IEnumerable<AnswerPrompt> prompts, bool withSchedule)
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            foreach (var prompt in prompts)
            {
                var box = new TextBox { Name = prompt.Name, Text = prompt.Value, Width = 200 };
                table.Controls.Add(new Label { Text = prompt.Question ?? prompt.Name, AutoSize = true });
                table.Controls.Add(box);
                _boxes.Add(new KeyValuePair<AnswerPrompt, TextBox>(prompt, box));
            }
            if (withSchedule)
            {
                _when.Items.AddRange(new object[] { UserControls.WizzardQuestionChoice.Immediately, UserControls.WizzardQuestionChoice.Scheduled, UserControls.WizzardQuestionChoice.Both });
                _when.SelectedIndex = 0;
                table.Controls.Add(new Label { Text = "Run", AutoSize = true });
                table.Controls.Add(_when);
                table.Controls.Add(new Label { Text = "Schedule", AutoSize = true });
                table.Controls.Add(_schedule);
            }
            PlainDialog.Build(this, title, new Control[] { table }, PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
        }

        public UserControls.WizzardQuestionChoice When => _when.SelectedItem is UserControls.WizzardQuestionChoice c ? c : UserControls.WizzardQuestionChoice.Immediately;

        public string Schedule => _schedule.Text;

        // Shows the form; on OK the prompts take the answers typed.
        public bool Ask()
        {
            if (global::FPMXLClient.UILayer.Classes.UIHelper.ShowDialog(this) != DialogResult.OK)
                return false;
            foreach (var box in _boxes)
                box.Key.Value = box.Value.Text;
            return true;
        }
    }
}
