// Stand-in for FPMXLClient.ProxyWrappers.WeightForm, part of a library of the product that the repository does not hold.
// The weight dialog in the plainest WinForms: the values of the destination's cells that the weight writes (its input-ready,
// unlocked data cells) are their weights (their sum is shown); the total to distribute starts as that sum and is increased
// by a value or by a percentage before it is shared by weight.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace FPMXLClient.ProxyWrappers
{
    public partial class WeightForm : Form
    {
        private readonly TextBox _startValue = new TextBox { Name = "StartValue", Dock = DockStyle.Top, Text = "0" };
        private readonly ComboBox _increaseType = new ComboBox { Name = "IncreaseType", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _increaseValue = new TextBox { Name = "IncreaseValue", Dock = DockStyle.Top, Text = "0" };
        private readonly Label _sumOfWeights = new Label { Name = "SumOfWeighs", Dock = DockStyle.Top };
        private readonly global::FPMXLClient.Office.EPMExcelSheet _sheet;
        private global::Microsoft.Office.Interop.Excel.Range _destination;
        private double _sum;

        public WeightForm(global::Microsoft.Office.Interop.Excel.Worksheet arg0)
        {
            Text = "Weight";
            _sheet = new global::FPMXLClient.Office.EPMExcelSheet(arg0);
            _increaseType.Items.AddRange(new object[] { "Value", "Percentage" });
            _increaseType.SelectedIndex = 0;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.AddRange(new Control[] { _increaseValue, new Label { Text = "Increase", Dock = DockStyle.Top }, _increaseType, new Label { Text = "Increase by", Dock = DockStyle.Top }, _startValue, new Label { Text = "Total to distribute", Dock = DockStyle.Top }, _sumOfWeights, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private static double Number(TextBox box) => double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var value) ? value : 0d;

        // The destination; the values of the cells the weight writes are the weights, and their sum the total to start from.
        public global::Microsoft.Office.Interop.Excel.Range Destination
        {
            get => _destination;
            set
            {
                _destination = value;
                _sum = 0d;
                if (value != null)
                    foreach (var cell in _sheet.InputCells(value))
                        if (double.TryParse(Convert.ToString(cell.Value2, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                            _sum += number;
                _sumOfWeights.Text = "Sum of weights: " + _sum.ToString(CultureInfo.CurrentCulture);
                StartValue = _sum;
            }
        }

        public dynamic IncreaseType { get => (string)_increaseType.SelectedItem; set => _increaseType.SelectedItem = Convert.ToString(value); }
        public dynamic IncreaseValue { get => Number(_increaseValue); set => _increaseValue.Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
        public dynamic StartValue { get => Number(_startValue); set => _startValue.Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
        public dynamic SumOfWeighs { get => _sum; set => _sum = Convert.ToDouble(value, CultureInfo.InvariantCulture); }
    }
}
