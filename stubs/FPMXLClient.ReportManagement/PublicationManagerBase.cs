// Stand-in for FPMXLClient.ReportManagement.PublicationManagerBase, part of a library of the product that the repository does not hold:
// opens, saves and validates the book templates and distribution lists that the server keeps (LocalServer.Stores.cs), through
// the Books connection. A publication is a workbook: a book template lists "Name", "Report" (documents of the server) and
// dimensions of the model with their members (";" between several) in columns A and B; a distribution list has a header row
// ("Recipient", then dimensions) and a row a recipient (a user of the server). Validation checks that all they name exists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.UILayer.Collection.Forms;
using Xl = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class PublicationManagerBase
    {
        public static dynamic Manager { get; set; } = new PublicationManagerBase();

        // The workbooks opened from the server, with the name they are kept under.
        private readonly Dictionary<Xl._Workbook, string> _opened = new Dictionary<Xl._Workbook, string>();

        private static LocalServer.Store Server => LocalServer.Through(ConnectionManager.BooksProcessConnection ?? ConnectionManager.BooksConnection);

        private static Xl._Workbook ActiveWorkbook => global::FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication().ActiveWorkbook;

        // Lets the user pick a publication of the server, downloads it and opens it; null when cancelled.
        public Xl.Workbook OpenPublicationFile(PublicationType type, out string localPath)
        {
            localPath = null;
            var name = AskName(type, false, null);
            if (name == null)
                return null;
            localPath = Path.Combine(global::FPMXLClient.Office.FilesManagementHelper.LocalTempRootPath, type.ToString(), name + ".xlsx");
            Directory.CreateDirectory(Path.GetDirectoryName(localPath));
            File.WriteAllBytes(localPath, Server.ReadPublication(type.ToString(), name));
            var workbook = global::FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication().Workbooks.Open(localPath);
            _opened[workbook] = name;
            return workbook;
        }

        // Saves the active workbook under the name it was opened with (else asks for one when the UI is shown).
        public void SavePublicationFile(PublicationType type, bool showUI)
        {
            var workbook = ActiveWorkbook;
            if (_opened.TryGetValue(workbook, out var name))
                Save(type, workbook, name);
            else
                SavePublicationFileAs(type, showUI, Path.GetFileNameWithoutExtension(workbook.Name));
        }

        public void SavePublicationFileAs(PublicationType type, bool showUI) => SavePublicationFileAs(type, showUI, Path.GetFileNameWithoutExtension(ActiveWorkbook.Name));

        public void SavePublicationFileAs(PublicationType type, bool showUI, string name)
        {
            if (showUI)
                name = AskName(type, true, name);
            if (!string.IsNullOrEmpty(name))
                Save(type, ActiveWorkbook, name);
        }

        private void Save(PublicationType type, Xl._Workbook workbook, string name)
        {
            var copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                workbook.SaveCopyAs(copy);
                Server.WritePublication(type.ToString(), name, File.ReadAllBytes(copy));
                _opened[workbook] = name;
            }
            finally
            {
                File.Delete(copy);
            }
        }

        // Checks the active workbook as a publication of that type; shows what is wrong (or that it is valid) when asked.
        public bool Validate(PublicationType type, bool showUI)
        {
            var errors = Check(type, (Xl.Worksheet)ActiveWorkbook.Worksheets[1]);
            if (showUI)
                global::FPMXLClient.Common.MessageBoxControler.Show(errors.Count == 0 ? type + " is valid." : string.Join(Environment.NewLine, errors), type.ToString(),
                    MessageBoxButtons.OK, errors.Count == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            return errors.Count == 0;
        }

        private static string Cell(Xl.Worksheet sheet, int row, int column) => Convert.ToString(sheet.get_Range(((char)('A' + column - 1)).ToString() + row).Value2)?.Trim() ?? string.Empty;

        private static List<string> Check(PublicationType type, Xl.Worksheet sheet)
        {
            var server = Server;
            var dimensions = server.GetDimensions();
            var errors = new List<string>();
            Action<string, string> checkMembers = (dimension, members) =>
                errors.AddRange(members.Split(';').Select(m => m.Trim()).Where(m => m.Length > 0 && !server.HasMember(dimension, m)).Select(m => "No member " + m + " in " + dimension + "."));
            if (type == PublicationType.Book)
            {
                for (int row = 1; Cell(sheet, row, 1).Length > 0; row++)
                {
                    string key = Cell(sheet, row, 1), value = Cell(sheet, row, 2);
                    if (key.Equals("Report", StringComparison.OrdinalIgnoreCase))
                        errors.AddRange(value.Split(';').Select(r => r.Trim()).Where(r => !server.HasDocument(r)).Select(r => "No document " + r + " on the server."));
                    else if (dimensions.Contains(key, StringComparer.OrdinalIgnoreCase))
                        checkMembers(key, value);
                }
                if (!Enumerable.Range(1, 50).Any(row => Cell(sheet, row, 1).Equals("Name", StringComparison.OrdinalIgnoreCase) && Cell(sheet, row, 2).Length > 0))
                    errors.Add("The book has no name.");
                return errors;
            }
            var columns = Enumerable.Range(1, 26).TakeWhile(c => Cell(sheet, 1, c).Length > 0).ToList();
            if (!columns.Any(c => Cell(sheet, 1, c).Equals("Recipient", StringComparison.OrdinalIgnoreCase)))
                errors.Add("The distribution list has no Recipient column.");
            for (int row = 2; Cell(sheet, row, 1).Length > 0; row++)
                foreach (var column in columns)
                {
                    string header = Cell(sheet, 1, column), value = Cell(sheet, row, column);
                    if (header.Equals("Recipient", StringComparison.OrdinalIgnoreCase) && !server.IsUser(value))
                        errors.Add("No user " + value + " on the server.");
                    else if (dimensions.Contains(header, StringComparer.OrdinalIgnoreCase))
                        checkMembers(header, value);
                }
            return errors;
        }

        // A plain dialog: the publications of the server, and (to save) a name; null when cancelled.
        private static string AskName(PublicationType type, bool save, string name)
        {
            using (var form = new Form())
            {
                var list = PlainDialog.List("Publications", DockStyle.Fill);
                var box = new TextBox { Name = "Name", Dock = DockStyle.Bottom, Text = name, Visible = save };
                list.SelectedIndexChanged += (sender, e) => box.Text = list.SelectedItem as string;
                PlainDialog.Build(form, (save ? "Save " : "Open ") + type, new Control[] { list, box }, PlainDialog.Button("OK", DialogResult.OK), PlainDialog.Button("Cancel", DialogResult.Cancel));
                PlainDialog.Fill(list, Server.GetPublications(type.ToString()));
                if (save)
                    box.Text = name;
                return global::FPMXLClient.UILayer.Classes.UIHelper.ShowDialog(form) == DialogResult.OK && !string.IsNullOrWhiteSpace(box.Text) ? box.Text.Trim() : null;
            }
        }
    }
}
