// Stand-in for FPMXLClient.XLServices.Files.FilePreview, part of a library of the product that the repository does not hold:
// shows the first lines of a Data Manager file of the server, as text, in plain WinForms.
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FPMXLClient.DataManager.Business;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.XLServices.Files
{
    public partial class FilePreview : Form
    {
        public FilePreview(global::FPMXLClient.Common.BPC10FilePath selectedPath, object dataManagerApplication)
        {
            var lines = Encoding.UTF8.GetString(DataManagerFilesBusinessContext.Instance.GetFile(selectedPath, dataManagerApplication).FilesBytes)
                .Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).Take(100).ToArray();
            var text = new TextBox { Name = "Preview", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Lines = lines };
            PlainDialog.Build(this, selectedPath.FileName, new Control[] { text }, PlainDialog.Button("Close", DialogResult.Cancel));
        }
    }
}
