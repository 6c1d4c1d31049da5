// Stand-in for FPMXLClient.UILayer.Collaboration.Publication.Forms.BookPublicationWizard, part of a library of the product that
// the repository does not hold: publishes a book template of the server, in plain WinForms: the templates (the one the
// automation names chosen), the rows of the chosen one, and Publish, which has the server keep the book published: each
// report for each member the template names (a row left empty names none).
using System;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Books;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.UILayer.Collaboration.Publication.Forms
{
    public partial class BookPublicationWizard : Form
    {
        private readonly PublicationPicker _picker = new PublicationPicker("Book", BooksAutomationFakeProvider.BookFileName);

        public BookPublicationWizard()
        {
            PlainDialog.Build(this, "Book publication", _picker.Controls, PlainDialog.Button("Publish", Publish), PlainDialog.Button("Close", DialogResult.Cancel));
        }

        private void Publish()
        {
            if (_picker.Selected == null)
                return;
            var rows = _picker.SelectedRows.Where(r => r.Length > 1).ToList();
            var dimensions = _picker.Server.GetDimensions();
            var reports = rows.Where(r => r[0] == "Report").SelectMany(r => r[1].Split(';')).Select(r => r.Trim()).Where(r => r.Length > 0);
            var members = rows.Where(r => dimensions.Contains(r[0], StringComparer.OrdinalIgnoreCase))
                .SelectMany(r => r[1].Split(';').Select(m => m.Trim()).Where(m => m.Length > 0).Select(m => r[0] + "=" + m)).DefaultIfEmpty(string.Empty).ToList();
            var contents = reports.SelectMany(report => members.Select(m => m.Length == 0 ? report : report + " (" + m + ")")).ToList();
            _picker.Server.RecordPublication(_picker.Selected, contents);
            _picker.Status.Text = "Published " + _picker.Selected + ": " + string.Join(", ", contents);
        }
    }
}
