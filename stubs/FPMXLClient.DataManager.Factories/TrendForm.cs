// Stand-in for FPMXLClient.DataManager.Factories.TrendForm, part of a library of the product that the repository does not hold.
// The trend dialog in the plainest WinForms: the value the trend starts from (in the first destination cell), the
// increase from one cell to the next, by percentage or by value, and whether the trend is added to the values already there.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace FPMXLClient.DataManager.Factories
{
    public partial class TrendForm : Form
    {
        private readonly TextBox _sourceValue = new TextBox { Name = "SourceValue", Dock = DockStyle.Top, Text = "0" };
        private readonly TextBox _increaseValue = new TextBox { Name = "IncreaseValue", Dock = DockStyle.Top, Text = "0" };
        private readonly CheckBox _byPercentage = new CheckBox { Name = "TrendIncreaseByPercentage", Text = "Increase by percentage", Dock = DockStyle.Top, Checked = true };
        private readonly CheckBox _addToExisting = new CheckBox { Name = "AddToExistingValues", Text = "Add to existing values", Dock = DockStyle.Top };

        public TrendForm(global::Microsoft.Office.Interop.Excel.Worksheet arg0)
        {
            Text = "Trend";
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.AddRange(new Control[] { _addToExisting, _byPercentage, _increaseValue, new Label { Text = "Increase", Dock = DockStyle.Top }, _sourceValue, new Label { Text = "Start value", Dock = DockStyle.Top }, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private static double Number(TextBox box) => double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var value) ? value : 0d;

        public dynamic AddToExistingValues { get => _addToExisting.Checked; set => _addToExisting.Checked = Convert.ToBoolean(value); }
        public global::Microsoft.Office.Interop.Excel.Range Destination { get; set; }
        public dynamic IncreaseValue { get => Number(_increaseValue); set => _increaseValue.Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
        public dynamic SourceValue { get => Number(_sourceValue); set => _sourceValue.Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
        public dynamic TrendIncreaseByPercentage { get => _byPercentage.Checked; set => _byPercentage.Checked = Convert.ToBoolean(value); }
    }
}
