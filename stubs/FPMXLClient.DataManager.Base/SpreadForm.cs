// Stand-in for FPMXLClient.DataManager.Base.SpreadForm, part of a library of the product that the repository does not hold.
// The spread dialog in the plainest WinForms: the value to spread over the destination cells (the selection), whether
// it is added to the values already there, and weights (a range of the sheet, by address; empty: equal parts).
using System;
using System.Globalization;
using System.Windows.Forms;

namespace FPMXLClient.DataManager.Base
{
    public partial class SpreadForm : Form
    {
        private readonly global::Microsoft.Office.Interop.Excel.Worksheet _sheet;
        private readonly TextBox _sourceValue = new TextBox { Name = "SourceValue", Dock = DockStyle.Top, Text = "0" };
        private readonly TextBox _weights = new TextBox { Name = "Weights", Dock = DockStyle.Top };
        private readonly CheckBox _addToExisting = new CheckBox { Name = "AddToExistingValues", Text = "Add to existing values", Dock = DockStyle.Top };

        public SpreadForm(global::Microsoft.Office.Interop.Excel.Worksheet arg0)
        {
            _sheet = arg0;
            Text = "Spread";
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.AddRange(new Control[] { _addToExisting, _weights, new Label { Text = "Weights (range)", Dock = DockStyle.Top }, _sourceValue, new Label { Text = "Value to spread", Dock = DockStyle.Top }, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public dynamic AddToExistingValues { get => _addToExisting.Checked; set => _addToExisting.Checked = Convert.ToBoolean(value); }
        public global::Microsoft.Office.Interop.Excel.Range Destination { get; set; }
        public dynamic SourceValue
        {
            get => double.TryParse(_sourceValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var value) ? value : 0d;
            set => _sourceValue.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
        }
        public dynamic Weights
        {
            get => string.IsNullOrWhiteSpace(_weights.Text) || _sheet == null ? null : _sheet.get_Range(_weights.Text.Trim());
            set => _weights.Text = (value as global::Microsoft.Office.Interop.Excel.Range)?.Address ?? Convert.ToString(value);
        }
    }
}
