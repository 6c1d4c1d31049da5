// Stand-in for FPMXLClient.Connection.BookDistributionWizard, part of a library of the product that the repository does not hold:
// the offline distribution, in plain WinForms: the distribution lists of the server, the rows of the chosen one, and
// Distribute, which puts a copy of the active workbook in each recipient's own Distribution folder on the server.
using System;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Books;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.Connection
{
    public partial class BookDistributionWizard : Form
    {
        private readonly PublicationPicker _picker = new PublicationPicker("DistributionList", null);

        public BookDistributionWizard()
        {
            PlainDialog.Build(this, "Offline distribution", _picker.Controls, PlainDialog.Button("Distribute", Distribute), PlainDialog.Button("Close", DialogResult.Cancel));
        }

        private void Distribute()
        {
            var rows = _picker.SelectedRows;
            int recipient = rows.Count == 0 ? -1 : Array.FindIndex(rows[0], h => h.Equals("Recipient", StringComparison.OrdinalIgnoreCase));
            if (recipient < 0)
                return;
            var name = global::FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication().ActiveWorkbook.Name;
            if (!System.IO.Path.HasExtension(name))
                name += ".xlsx";
            var content = PublicationPicker.ActiveWorkbookContent();
            var recipients = rows.Skip(1).Select(r => r[recipient]).Where(r => r.Length > 0).ToList();
            foreach (var user in recipients)
                _picker.Server.Distribute(user, name, content);
            _picker.Status.Text = "Distributed " + name + " to " + string.Join(", ", recipients);
        }
    }
}
