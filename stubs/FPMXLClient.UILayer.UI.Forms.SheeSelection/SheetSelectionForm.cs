// Stand-in for FPMXLClient.UILayer.UI.Forms.SheeSelection.SheetSelectionForm, part of a library of the product that the repository does not hold:
// the choice of the sheets to expand and refresh, in plain WinForms. Initialize lists the worksheets of the book to check
// (the active one checked); OK hands the checked ones on as WorksheetSelection, and is refused while none is checked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;
using XL = global::Microsoft.Office.Interop.Excel;

namespace FPMXLClient.UILayer.UI.Forms.SheeSelection
{
    public partial class SheetSelectionForm : System.Windows.Forms.Form
    {
        private readonly CheckedListBox _sheets = new CheckedListBox { Name = "Sheets", Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
        private readonly List<XL._Worksheet> _listed = new List<XL._Worksheet>();

        public SheetSelectionForm()
        {
            PlainDialog.Build(this, "Select the sheets to expand and refresh", new Control[] { _sheets },
                PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
        }

        public void Initialize(global::Microsoft.Office.Interop.Excel.Workbook book)
        {
            _listed.Clear();
            _sheets.Items.Clear();
            var active = book?.ActiveSheet;
            foreach (var sheet in book?.Worksheets.OfType<XL._Worksheet>() ?? Enumerable.Empty<XL._Worksheet>())
            {
                _listed.Add(sheet);
                _sheets.Items.Add(sheet.Name, sheet == active);
            }
        }

        public dynamic WorksheetSelection { get; set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                if (_sheets.CheckedIndices.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show(this, "Check at least one sheet.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    e.Cancel = true;
                    return;
                }
                WorksheetSelection = _sheets.CheckedIndices.Cast<int>().Select(i => _listed[i]).ToList();
            }
            base.OnFormClosing(e);
        }
    }
}
