// Stand-in for FPMXLClient.Common.RangeSelectorDialog, part of a library of the product that the repository does not hold.
// Asks for a range of the active sheet: the dialog shows the title and the message it is given and a text box with the
// address of the selection; OK answers the range at the address typed, Cancel (or an empty address) none.
using System;
using System.Windows.Forms;

namespace FPMXLClient.Common
{
    public partial class RangeSelectorDialog
    {
        public static global::Microsoft.Office.Interop.Excel.Range SelectedRange(string arg0, string arg1)
        {
            var application = global::FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication();
            var sheet = application?.ActiveSheet as global::Microsoft.Office.Interop.Excel._Worksheet;
            if (sheet == null)
                return null;
            using (var form = new Form { Text = arg0, FormBorderStyle = FormBorderStyle.FixedDialog, Width = 420, Height = 170, StartPosition = FormStartPosition.CenterScreen })
            {
                var message = new Label { Text = arg1, Left = 10, Top = 10, Width = 390, Height = 36 };
                var address = new TextBox { Name = "tbRange", Left = 10, Top = 50, Width = 390, Text = (application.Selection as global::Microsoft.Office.Interop.Excel.Range)?.get_Address(false, false) ?? string.Empty };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 240, Top = 85 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 325, Top = 85 };
                form.Controls.AddRange(new Control[] { message, address, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(address.Text))
                    return null;
                return sheet.get_Range(address.Text.Trim());
            }
        }
    }
}
