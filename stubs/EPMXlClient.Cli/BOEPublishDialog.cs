// Stand-in for EPMXlClient.Cli.BOEPublishDialog, part of a library of the product that the repository does not hold:
// publishes the active workbook to the BI platform of the document's context (BOEData, LocalServer.BIPlatform.cs), in plain
// WinForms: the folders where the user may publish (the context's folder chosen first), the documents of the folder chosen,
// and the name to publish under (the workbook's). Publish puts the workbook there and lists it.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.BOEIntegration;
using FPMXLClient.DataManager.UI.Classes;

namespace EPMXlClient.Cli
{
    public partial class BOEPublishDialog : System.Windows.Forms.Form
    {
        private readonly ListBox _folders = PlainDialog.List("Folders", DockStyle.Left);
        private readonly ListBox _documents = PlainDialog.List("Documents", DockStyle.Fill);
        private readonly TextBox _name = new TextBox { Name = "DocumentName", Dock = DockStyle.Bottom };
        private readonly Label _status = new Label { Name = "Status", Dock = DockStyle.Bottom, Height = 20 };

        public BOEPublishDialog()
        {
            PlainDialog.Build(this, "Publish to the BI platform", new Control[] { _documents, _folders, _name, _status },
                PlainDialog.Button("Publish", Publish), PlainDialog.Button("Close", DialogResult.Cancel));
            _folders.Width = 260;
            _folders.SelectedIndexChanged += (sender, e) => PlainDialog.Fill(_documents, BOEData.Platform.GetDocuments(_folders.SelectedItem as string));
            var folders = BOEData.Platform.GetPublishFolders().OrderBy(f => f == BOEData.Folder ? 0 : 1).ToList();
            PlainDialog.Fill(_folders, folders);
            var name = global::FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication().ActiveWorkbook.Name;
            _name.Text = Path.HasExtension(name) ? name : name + ".xlsx";
        }

        private void Publish()
        {
            var folder = _folders.SelectedItem as string;
            if (folder == null || string.IsNullOrWhiteSpace(_name.Text))
                return;
            BOEData.Platform.Publish(folder, _name.Text.Trim(), global::FPMXLClient.Books.PublicationPicker.ActiveWorkbookContent());
            PlainDialog.Fill(_documents, BOEData.Platform.GetDocuments(folder));
            _status.Text = "Published " + _name.Text.Trim() + " in " + folder;
        }
    }
}
