// Stand-in for FPMXLClient.Connection.BPC10Connection, part of a library of the product that the repository does not hold.
// This part runs a set of web actions (DoBPFAction), which the server's web client would open. Here the server answers the
// journal query (MNU_eJOURNAL_QUERY) with the journals of the model whose lines lie in the action's context, shown in a
// plain window (the journals, and the lines of the one chosen); its content library page (POST_DOCUMENT) posts the active
// workbook, under the name the user gives, into the Content library folder of the environment's first team; its content
// library document page (OPEN_CONTENT_LIBRARY_DOCUMENT) downloads the document named (the user's own, then the teams')
// and opens it, as a document opened from the server is; its book page (OPEN_BOOK) shows the sections of the book last
// published under that name, the one named chosen; its cell documents page (OPEN_CELL_CONTEXT_DOCUMENT) lists the documents
// kept for the cell's context and opens the one chosen (ACTION_TYPE 1 also attaches the active workbook to the context); a
// document or book the server does not hold is reported; an action the server has no page for is logged.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.DataManager.UI.Classes;

namespace FPMXLClient.Connection
{
    public partial class BPC10Connection : IWebActionConnection
    {
        public void DoBPFAction(object actionSet, object connectionDescriptor)
        {
            foreach (var link in (actionSet as global::FPMXLClient.Common.ActionLinkSet)?.ActionLink ?? new List<ActionLink>())
            {
                var context = link.Context as global::FPMXLClient.Actions.Data.Proxy.ActionContext;
                if (link.Name == "POST_DOCUMENT")
                {
                    PostActiveDocument(LocalServer.Through(this));
                    continue;
                }
                if (link.Name == "OPEN_CONTENT_LIBRARY_DOCUMENT")
                {
                    OpenContentLibraryDocument(LocalServer.Through(this), Parameter(link, "DOCUMENT_NAME"), Parameter(link, "TEAM"));
                    continue;
                }
                if (link.Name == "OPEN_CELL_CONTEXT_DOCUMENT")
                {
                    OpenCellContextDocument(LocalServer.Through(this), context?.Cube, context?.ContextItem ?? new global::FPMXLClient.ActionContextItem[0],
                        Parameter(link, "ACTION_TYPE"), Parameter(link, "DOC_TYPE"), Parameter(link, "DOC_SUBTYPE"));
                    continue;
                }
                if (link.Name == "OPEN_BOOK")
                {
                    ShowBook(LocalServer.Through(this), Parameter(link, "BOOK_NAME"), Parameter(link, "SECTION_NAME"));
                    continue;
                }
                if (link.Name != "MNU_eJOURNAL_QUERY")
                {
                    global::FPMXLClient.Logging.Logger.Info(global::FPMXLClient.Logging.LoggingCategory.Connection, "The server has no page for the action " + link.Name + ".");
                    continue;
                }
                var members = (context?.ContextItem ?? new global::FPMXLClient.ActionContextItem[0]).Where(i => !string.IsNullOrEmpty(i.DimName))
                    .GroupBy(i => i.DimName).ToDictionary(g => g.Key, g => g.First().MemberName);
                var server = LocalServer.Through(this);
                using (var window = new JournalWindow(server.FindJournals(context?.Cube, members)))
                    global::FPMXLClient.UILayer.Classes.UIHelper.ShowDialog(window);
            }
        }

        private static string Parameter(ActionLink link, string name) =>
            ((link.Parameters as global::FPMXLClient.Actions.Data.Proxy.Parameter[]) ?? new global::FPMXLClient.Actions.Data.Proxy.Parameter[0]).FirstOrDefault(p => p.Name == name)?.Value ?? string.Empty;

        private static void Report(string text, string caption) =>
            global::FPMXLClient.Common.MessageBoxControler.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

        // A document of a Content library folder: the user's own (PERSONAL), else also the teams'.
        private static void OpenContentLibraryDocument(LocalServer.Store server, string name, string team)
        {
            var teams = new[] { string.Empty }.Concat(team == "PERSONAL" ? new string[0] : server.GetTeams().Select(t => t.Key));
            var owner = teams.FirstOrDefault(t => server.GetFiles("Document", t, "Content library").Any(f => string.Equals(f.Value, name, StringComparison.OrdinalIgnoreCase)));
            if (owner == null)
            {
                Report("The content library has no document " + name + ".", "Content library");
                return;
            }
            var path = System.IO.Path.Combine(global::FPMXLClient.Office.FilesManagementHelper.LocalTempRootPath, "Content library", System.IO.Path.GetFileName(name));
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            System.IO.File.WriteAllBytes(path, server.ReadFile(null, "Document", owner, "Content library", name));
            global::FPMXLClient.Office.EPMOpenSaveOfficeContainerProvider.OpenSaveContainer.OpenLocalFile(path);
        }

        private static void OpenCellContextDocument(LocalServer.Store server, string model, global::FPMXLClient.ActionContextItem[] items, string actionType, string type, string subType)
        {
            var context = items.Where(i => !string.IsNullOrEmpty(i.MemberName)).GroupBy(i => i.DimName).ToDictionary(g => g.Key, g => g.First().MemberName);
            List<global::FPMXLClient.ReportManagement.DocumentInfo> documents = null;
            Action fill = () => documents = server.GetContextDocuments().Where(d => d.FilterWithContext(model, context)
                && (type.Trim().Length == 0 || type == d.Type) && (subType.Trim().Length == 0 || subType == d.SubType)).ToList();
            fill();
            global::FPMXLClient.ReportManagement.DocumentInfo document;
            using (var page = new Form())
            {
                var list = PlainDialog.List("Documents", DockStyle.Fill);
                var buttons = new List<Button> { PlainDialog.Button("Open", DialogResult.OK), PlainDialog.Button("Close", DialogResult.Cancel) };
                if (actionType == "1")
                    buttons.Insert(0, PlainDialog.Button("Attach", () =>
                    {
                        var workbook = global::FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication().ActiveWorkbook;
                        server.AttachDocument(model, context, System.IO.Path.HasExtension(workbook.Name) ? workbook.Name : workbook.Name + ".xlsx", global::FPMXLClient.Books.PublicationPicker.ActiveWorkbookContent());
                        fill();
                        PlainDialog.Fill(list, documents.Select(d => d.Name));
                    }));
                PlainDialog.Build(page, "Documents of " + string.Join(", ", context.Values), new Control[] { list }, buttons.ToArray());
                PlainDialog.Fill(list, documents.Select(d => d.Name));
                if (global::FPMXLClient.UILayer.Classes.UIHelper.ShowDialog(page) != DialogResult.OK || list.SelectedIndex < 0)
                    return;
                document = documents[list.SelectedIndex];
            }
            var path = System.IO.Path.Combine(global::FPMXLClient.Office.FilesManagementHelper.LocalTempRootPath, "Cell documents", System.IO.Path.GetFileName(document.Name));
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            System.IO.File.WriteAllBytes(path, server.ReadFile(document.Id, null, null, null, null));
            global::FPMXLClient.Office.EPMOpenSaveOfficeContainerProvider.OpenSaveContainer.OpenLocalFile(path);
        }

        private static void ShowBook(LocalServer.Store server, string name, string section)
        {
            var sections = server.GetPublishedSections(name);
            if (sections == null)
            {
                Report("The server has no published book " + name + ".", "Books");
                return;
            }
            using (var page = new Form())
            {
                var list = PlainDialog.List("Sections", DockStyle.Fill);
                PlainDialog.Build(page, name, new Control[] { list }, PlainDialog.Button("Close", DialogResult.Cancel));
                PlainDialog.Fill(list, sections);
                list.SelectedItem = section.Length == 0 ? null : sections.FirstOrDefault(s => s.StartsWith(section, StringComparison.OrdinalIgnoreCase));
                global::FPMXLClient.UILayer.Classes.UIHelper.ShowDialog(page);
            }
        }

        private static void PostActiveDocument(LocalServer.Store server)
        {
            var workbook = global::FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication().ActiveWorkbook;
            var team = server.GetTeams().Select(t => t.Key).FirstOrDefault() ?? string.Empty;
            using (var page = new Form())
            {
                var name = new TextBox { Name = "Name", Dock = DockStyle.Top, Text = workbook == null ? string.Empty : System.IO.Path.HasExtension(workbook.Name) ? workbook.Name : workbook.Name + ".xlsx" };
                var files = PlainDialog.List("Documents", DockStyle.Fill);
                PlainDialog.Build(page, "Content library", new Control[] { files, name }, PlainDialog.Button("Post", () =>
                {
                    if (workbook == null || name.Text.Length == 0)
                        return;
                    server.WriteFile("Outlook", "Document", team, "Content library", name.Text, global::FPMXLClient.Books.PublicationPicker.ActiveWorkbookContent());
                    PlainDialog.Fill(files, server.GetFiles("Document", team, "Content library").Select(f => f.Value));
                }), PlainDialog.Button("Close", DialogResult.Cancel));
                PlainDialog.Fill(files, server.GetFiles("Document", team, "Content library").Select(f => f.Value));
                global::FPMXLClient.UILayer.Classes.UIHelper.ShowDialog(page);
            }
        }

        private sealed class JournalWindow : Form
        {
            public JournalWindow(IList<System.Xml.Linq.XElement> journals)
            {
                var list = PlainDialog.List("Journals", DockStyle.Top);
                list.Height = 120;
                var lines = PlainDialog.List("Lines", DockStyle.Fill);
                PlainDialog.Build(this, "Journals", new Control[] { lines, list }, PlainDialog.Button("Close", DialogResult.Cancel));
                list.SelectedIndexChanged += (sender, e) => PlainDialog.Fill(lines, list.SelectedIndex < 0 ? new string[0]
                    : journals[list.SelectedIndex].Elements("Line").Select(l => string.Join("  ", l.Attributes().Select(a => a.Name.LocalName + "=" + a.Value))));
                PlainDialog.Fill(list, journals.Select(j => string.Join("  ", (string)j.Attribute("Id"), (string)j.Attribute("Date"), (string)j.Attribute("User"),
                    (string)j.Attribute("Description"), (string)j.Attribute("Status"))));
            }
        }
    }
}
