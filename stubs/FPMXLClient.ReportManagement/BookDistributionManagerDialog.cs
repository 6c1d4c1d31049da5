// Stand-in for FPMXLClient.ReportManagement.BookDistributionManagerDialog, part of a library of the product that the repository does not hold:
// edits a book template or a distribution list in plain WinForms: a grid of its rows (a new one starts from the model's
// dimensions), "Save as" to save it under another name; OK hands back the template.
using System;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.UILayer.Publication.Classes;

namespace FPMXLClient.ReportManagement
{
    public partial class BookDistributionManagerDialog : Form
    {
        private readonly DataGridView _grid = new DataGridView { Name = "Rows", Dock = DockStyle.Fill, AllowUserToAddRows = true };
        private readonly CheckBox _saveAs = new CheckBox { Name = "SaveAs", Text = "Save as", Dock = DockStyle.Bottom };
        private bool _isDistributionList;

        public BookDistributionManagerDialog()
        {
            PlainDialog.Build(this, "Book", new Control[] { _grid, _saveAs }, PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
        }

        public BookTemplate BookTemplate { get; set; }

        public void Initialize(object booksProcessConnection, object application, bool isDistributionList, object bookTemplate)
        {
            _isDistributionList = isDistributionList;
            Text = isDistributionList ? "Distribution list" : "Book";
            var template = bookTemplate as BookTemplate
                ?? BookTemplate.New(isDistributionList, ((application as global::FPMXLClient.OlapUtilities.OlapApplication)?.GetDimensionList() ?? new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Dimension>()).Select(d => (string)d.ID));
            int columns = template.Rows.Select(r => r.Length).DefaultIfEmpty(2).Max();
            for (int column = 0; column < columns; column++)
                _grid.Columns.Add("C" + column, isDistributionList ? string.Empty : column == 0 ? "Key" : "Value");
            foreach (var row in template.Rows)
                _grid.Rows.Add(row.Cast<object>().ToArray());
        }

        public bool IsSaveAsRequested
        {
            get { return _saveAs.Checked; }
            set { _saveAs.Checked = value; }
        }

        // A template with a first row (and, for a book, a name).
        public bool IsValid => BookTemplate != null && BookTemplate.Rows.Count > 0 && (_isDistributionList || !string.IsNullOrWhiteSpace(BookTemplate.Name));

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                BookTemplate = new BookTemplate
                {
                    IsDistributionList = _isDistributionList,
                    Rows = _grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                        .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value) ?? string.Empty).ToArray())
                        .Where(r => r.Any(c => c.Length > 0)).ToList(),
                };
            base.OnFormClosing(e);
        }
    }
}
