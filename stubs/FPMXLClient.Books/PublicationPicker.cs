// Part of the Books stand-ins (the Books library is not in the repository): what the plain publication, distribution and
// collection wizards share: the Books connection's server stores, a list to pick from and the rows of what is picked.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.Books
{
    internal sealed class PublicationPicker
    {
        public PublicationPicker(string kind, string preselected)
        {
            Kind = kind;
            Server = LocalServer.Through(ConnectionManager.BooksProcessConnection ?? ConnectionManager.BooksConnection);
            List.SelectedIndexChanged += (sender, e) => PlainDialog.Fill(Rows, List.SelectedItem is string name ? Server.ReadPublicationRows(kind, name).Select(r => string.Join("  ", r)) : new string[0]);
            PlainDialog.Fill(List, Server.GetPublications(kind));
            if (preselected != null && List.Items.Contains(preselected))
                List.SelectedItem = preselected;
        }

        public string Kind { get; }
        public LocalServer.Store Server { get; }
        public ListBox List { get; } = PlainDialog.List("Publications", DockStyle.Left);
        public ListBox Rows { get; } = PlainDialog.List("Rows", DockStyle.Fill);
        public Label Status { get; } = new Label { Name = "Status", Dock = DockStyle.Bottom, Height = 20 };
        public string Selected => List.SelectedItem as string;
        public IList<string[]> SelectedRows => Selected == null ? new List<string[]>() : Server.ReadPublicationRows(Kind, Selected);

        public Control[] Controls => new Control[] { Rows, List, Status };

        // The active workbook's content, as saved to a file.
        public static byte[] ActiveWorkbookContent()
        {
            var copy = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                global::FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication().ActiveWorkbook.SaveCopyAs(copy);
                return System.IO.File.ReadAllBytes(copy);
            }
            finally
            {
                System.IO.File.Delete(copy);
            }
        }
    }
}
