// Stand-in for FPMXLClient.Connection.CollectionWizard, part of a library of the product that the repository does not hold:
// collects the copies the user distributed, in plain WinForms: their list (recipient and name), and Collect, which opens
// the chosen copy, as the recipient left it on the server, in Excel.
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.Connection
{
    public partial class CollectionWizard : Form
    {
        private readonly LocalServer.Store _server = LocalServer.Through(ConnectionManager.BooksProcessConnection ?? ConnectionManager.BooksConnection);
        private readonly ListBox _copies = PlainDialog.List("Copies", DockStyle.Fill);

        public CollectionWizard()
        {
            PlainDialog.Build(this, "Collection", new Control[] { _copies }, PlainDialog.Button("Collect", Collect), PlainDialog.Button("Close", DialogResult.Cancel));
            PlainDialog.Fill(_copies, _server.GetDistributed().Select(c => c.Value));
        }

        private void Collect()
        {
            if (_copies.SelectedIndex < 0)
                return;
            var copy = _server.GetDistributed()[_copies.SelectedIndex];
            var path = Path.Combine(global::FPMXLClient.Office.FilesManagementHelper.LocalTempRootPath, "Collection", copy.Value.Replace(": ", " - "));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, _server.ReadFile(copy.Key, null, null, null, null));
            global::FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication().Workbooks.Open(path);
        }
    }
}
