// Stand-in for FPMXLClient.BPCProxy.XLAddInSvr.LegacyWorkbookOptionForm, part of a library of the product that the repository does not hold.
// The legacy (EVDRE) options of the workbook in a property grid over a copy; OK writes the copy back into the workbook's
// options and keeps them in the workbook.
using System;
using System.Windows.Forms;
using FPMXLClient.EvdreManagement.Options;

namespace FPMXLClient.BPCProxy.XLAddInSvr
{
    public partial class LegacyWorkbookOptionForm : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
        private readonly LegacyWorkbookOptions _options;
        private readonly LegacyWorkbookOptions _copy = new LegacyWorkbookOptions();

        public LegacyWorkbookOptionForm(global::Microsoft.Office.Interop.Excel._Workbook activeWorkBook, bool hasServerCapability)
        {
            Text = "Workbook Options - " + activeWorkBook.Name;
            _options = LegacyWorkbookOptions.RetrieveFromWorkbook(activeWorkBook);
            Copy(_options, _copy);
            panelMain.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = _copy, ToolbarVisible = false });
        }

        private static void Copy(LegacyWorkbookOptions from, LegacyWorkbookOptions to)
        {
            foreach (var property in typeof(LegacyWorkbookOptions).GetProperties())
                property.SetValue(to, property.GetValue(from));
        }

        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            Copy(_copy, _options);
            _options.Save();
            base.ButtonOk_Click(sender, e);
        }
    }
}
