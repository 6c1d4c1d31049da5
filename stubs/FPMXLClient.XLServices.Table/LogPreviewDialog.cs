// Stand-in for FPMXLClient.XLServices.Table.LogPreviewDialog, part of a library of the product that the repository does not hold.
// Shows today's log of the add-in (Logger.GetLogRelativeFilePath) in a read-only text box.
using System.IO;
using System.Windows.Forms;
using FPMXLClient.Logging;

namespace FPMXLClient.XLServices.Table
{
    public partial class LogPreviewDialog : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
        public LogPreviewDialog()
        {
            string path = Logger.GetLogRelativeFilePath();
            Text = "Log - " + path;
            string log = string.Empty;
            if (File.Exists(path))
                using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    log = reader.ReadToEnd();
            panelMain.Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Text = log });
            ButtonCancelVisible = false;
            Size = new System.Drawing.Size(800, 500);
        }
    }
}
