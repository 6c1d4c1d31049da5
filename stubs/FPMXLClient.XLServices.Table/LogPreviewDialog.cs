// Stand-in for FPMXLClient.XLServices.Table.LogPreviewDialog, part of a library of the product that the repository does not hold.
// Shows today's log of the add-in (Logger.GetLogRelativeFilePath) in a read-only text box: its last PreviewLength
// characters, the newest lines (a text box of Mono's WinForms grows slow with a long text).
using System.IO;
using System.Windows.Forms;
using FPMXLClient.Logging;

namespace FPMXLClient.XLServices.Table
{
    public partial class LogPreviewDialog : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
        private const int PreviewLength = 50000;

        public LogPreviewDialog()
        {
            string path = Logger.GetLogRelativeFilePath();
            Text = "Log - " + path;
            string log = string.Empty;
            if (File.Exists(path))
                using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    log = reader.ReadToEnd();
            if (log.Length > PreviewLength)
                log = log.Substring(log.Length - PreviewLength);
            panelMain.Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Text = log });
            ButtonCancelVisible = false;
            Size = new System.Drawing.Size(800, 500);
        }
    }
}
