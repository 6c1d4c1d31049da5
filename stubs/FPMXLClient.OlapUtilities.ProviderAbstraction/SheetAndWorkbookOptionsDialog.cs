// Stand-in for FPMXLClient.OlapUtilities.ProviderAbstraction.SheetAndWorkbookOptionsDialog, part of a library of the product that the repository does not hold.
// The options of the active sheet (or Word/PowerPoint document) and of its file, each in a property grid over a copy;
// OK writes the copies back into the options that src/ handed in and reads afterwards, and keeps them with the document;
// Cancel leaves them.
using System;
using System.Windows.Forms;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.OlapUtilities.ProviderAbstraction
{
    public partial class SheetAndWorkbookOptionsDialog : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
        private readonly SheetOptions _sheetOptions;
        private readonly IFileOptions _fileOptions;
        private readonly SheetOptions _sheetCopy = new SheetOptions();
        private readonly IFileOptions _fileCopy;

        public SheetAndWorkbookOptionsDialog(global::FPMXLClient.Office.DocumentConnectionDesc workbookInfo, SheetOptions sheetOptions, IFileOptions fileOptions, object arg3, bool isSingleStaticReport)
        {
            _sheetOptions = sheetOptions;
            _fileOptions = fileOptions;
            _sheetCopy.LoadValues(sheetOptions);
            _fileCopy = (IFileOptions)Activator.CreateInstance(fileOptions.GetType());
            CopyProperties(fileOptions, _fileCopy);

            Text = "Sheet Options";
            var tabs = new TabControl { Name = "tabs", Dock = DockStyle.Fill };
            tabs.TabPages.Add(Page("Sheet Options", _sheetCopy));
            tabs.TabPages.Add(Page("Workbook Options", _fileCopy));
            panelMain.Controls.Add(tabs);
            Size = new System.Drawing.Size(480, 560);
        }

        private static TabPage Page(string text, object options)
        {
            var page = new TabPage(text);
            page.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = options, ToolbarVisible = false });
            return page;
        }

        private static void CopyProperties(object from, object to)
        {
            foreach (var property in from.GetType().GetProperties())
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                    property.SetValue(to, property.GetValue(from));
        }

        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            _sheetOptions.LoadValues(_sheetCopy);
            CopyProperties(_fileCopy, _fileOptions);
            _sheetOptions.Save();
            _fileOptions.Save();
            base.ButtonOk_Click(sender, e);
        }
    }
}
