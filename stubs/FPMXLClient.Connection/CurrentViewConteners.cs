// Stand-in for FPMXLClient.Connection.CurrentViewConteners, part of a library of the product that the repository does not hold.
// Keeps the context members locked on a level of a workbook or of one of its sheets with the workbook (or on the level of a
// Word document or presentation with it), so that they are locked again when it is opened: each level, sheet (none for the
// file's levels) and connection in a hidden name of the workbook (a variable of the document, a tag of the presentation)
// EPMContextLock1, 2, ... whose text is "level|sheet|connection|Dimension=member;...". Load sets them back on the
// application's dimensions, and clears that level of the dimensions that the document does not lock; Release lets go
// of the sheet's and workbook's levels when the workbook is deactivated.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;
using Pp = Microsoft.Office.Interop.PowerPoint;
using Wd = Microsoft.Office.Interop.Word;
using Xl = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Connection
{
    public partial class CurrentViewConteners
    {
        private const string NamePrefix = "EPMContextLock";

        // The workbook's levels (File, Book) and the sheet's (Sheet, Worksheet): a workbook, or the sheet and its workbook.
        private static bool IsSheetLevel(object level) => Equals(level, CurrentViewLevel.Sheet) || Equals(level, CurrentViewLevel.Worksheet);
        private static bool IsBookLevel(object level) => Equals(level, CurrentViewLevel.File) || Equals(level, CurrentViewLevel.Book);

        private static object BookOf(object level, object file, out string sheet)
        {
            sheet = IsSheetLevel(level) ? (file as Xl._Worksheet)?.Name : string.Empty;
            return sheet == null ? null : file as Xl._Workbook ?? (file as Xl._Worksheet)?.Parent as Xl._Workbook ?? file as Wd._Document ?? (object)(file as Pp._Presentation);
        }

        // The texts that the workbook's names (the document's variables, the presentation's tags) keep, by their name.
        internal static IEnumerable<KeyValuePair<string, string>> Texts(object book)
        {
            if (book is Wd._Document document)
                return document.Variables.Cast<Wd.Variable>().Select(v => new KeyValuePair<string, string>(v.Name, v.Value));
            if (book is Pp._Presentation presentation)
                return Enumerable.Range(1, presentation.Tags.Count).Select(i => new KeyValuePair<string, string>(presentation.Tags.Name(i), presentation.Tags.Value(i)));
            return ((Xl._Workbook)book).Names.Cast<Xl.Name>().Select(n => new KeyValuePair<string, string>(n.Name, Convert.ToString(n.RefersTo).TrimStart('=').Trim('"').Replace("\"\"", "\"")));
        }

        internal static void Keep(object book, string name, string text)
        {
            object value = text;
            if (book is Wd._Document document)
                document.Variables.Add(name, ref value);
            else if (book is Pp._Presentation presentation)
                presentation.Tags.Add(name, text);
            else
                ((Xl._Workbook)book).Names.Add(name, "=\"" + text.Replace("\"", "\"\"") + "\"", false);
        }

        private static void Forget(object book, string name)
        {
            if (book is Wd._Document document)
                document.Variables[name].Delete();
            else if (book is Pp._Presentation presentation)
                presentation.Tags.Delete(name);
            else
                ((Xl._Workbook)book).Names.Item(name).Delete();
        }

        // The locks kept in the document: the name that keeps them and their text's fields.
        private static IEnumerable<KeyValuePair<string, string[]>> Kept(object book) =>
            Texts(book).Where(n => n.Key.StartsWith(NamePrefix, StringComparison.OrdinalIgnoreCase))
                .Select(n => new KeyValuePair<string, string[]>(n.Key, n.Value.Split('|')))
                .Where(e => e.Value.Length == 4).ToList();

        private static bool Same(string[] entry, string level, string sheet, string connection) =>
            entry[0] == level && string.Equals(entry[1], sheet, StringComparison.OrdinalIgnoreCase) && entry[2] == connection;

        public static void Save(object file, object connectionName, object application, object file2)
        {
            var book = BookOf(file, file2, out string sheet);
            var app = application as OlapApplication;
            if (book == null || app == null || !(IsSheetLevel(file) || IsBookLevel(file)))
                return;
            string level = file.ToString(), connection = Convert.ToString(connectionName);
            foreach (var kept in Kept(book).Where(e => Same(e.Value, level, sheet, connection)))
                Forget(book, kept.Key);
            var locked = app.GetDimensionList().Select(d => new { d.ID, Member = d.GetCurrentViewMemberIdOfLevel(file) }).Where(d => !string.IsNullOrEmpty(d.Member)).ToList();
            if (locked.Count == 0)
                return;
            var names = new HashSet<string>(Texts(book).Select(n => n.Key), StringComparer.OrdinalIgnoreCase);
            int index = 1;
            while (names.Contains(NamePrefix + index)) index++;
            string text = string.Join("|", level, sheet, connection, string.Join(";", locked.Select(d => d.ID + "=" + d.Member)));
            Keep(book, NamePrefix + index, text);
        }

        // The file's level (Book) of the active workbook, or of the active Word document or presentation.
        public static void Save(object arg0, object arg1, object application)
        {
            if (IsBookLevel(arg0))
                Save(arg0, arg1, application, global::FPMXLClient.Office.OfficeApplicationManager.GetExcelActiveWorkbook()
                    ?? global::FPMXLClient.Office.OfficeApplicationManager.OfficeApplication?.TryGetActiveContainer()?.GetOfficeDocument());
        }

        /// <summary>Lets go the members that a workbook and its sheet locked (the workbook is no longer the active one).</summary>
        internal static void Release(object application)
        {
            foreach (var dimension in (application as OlapApplication)?.GetDimensionList() ?? new List<Dimension>())
                foreach (var level in new[] { CurrentViewLevel.Sheet, CurrentViewLevel.Worksheet, CurrentViewLevel.File, CurrentViewLevel.Book })
                    dimension.ClearCurrentViewMemberIdOfLevel(level);
        }

        /// <summary>Sets the members that the workbook or sheet locks on the level back on the application's dimensions.</summary>
        internal static void Load(object level, object connectionName, object application, object file)
        {
            var book = BookOf(level, file, out string sheet);
            var app = application as OlapApplication;
            if (book == null || app == null)
                return;
            var entry = Kept(book).Select(e => e.Value).FirstOrDefault(e => Same(e, level.ToString(), sheet, Convert.ToString(connectionName)));
            var members = (entry?[3] ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('='))
                .Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1], StringComparer.OrdinalIgnoreCase);
            foreach (var dimension in app.GetDimensionList())
            {
                if (members.TryGetValue(dimension.ID, out string member))
                    dimension.SetCurrentViewMemberId(level, member, app);
                else
                    dimension.ClearCurrentViewMemberIdOfLevel(level);
            }
        }
    }
}
