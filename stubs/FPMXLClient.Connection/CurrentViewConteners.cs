// Stand-in for FPMXLClient.Connection.CurrentViewConteners, part of a library of the product that the repository does not hold.
// Keeps the context members locked on a level of a workbook or of one of its sheets with the workbook, so that they are
// locked again when it is opened: each level, sheet (none for the workbook's levels) and connection in a hidden name of
// the workbook (EPMContextLock1, 2, ...) whose text is "level|sheet|connection|Dimension=member;...". Load sets them back
// on the application's dimensions, and clears that level of the dimensions that the document does not lock.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;
using Xl = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Connection
{
    public partial class CurrentViewConteners
    {
        private const string NamePrefix = "EPMContextLock";

        // The workbook's levels (File, Book) and the sheet's (Sheet, Worksheet): a workbook, or the sheet and its workbook.
        private static bool IsSheetLevel(object level) => Equals(level, CurrentViewLevel.Sheet) || Equals(level, CurrentViewLevel.Worksheet);
        private static bool IsBookLevel(object level) => Equals(level, CurrentViewLevel.File) || Equals(level, CurrentViewLevel.Book);

        private static Xl._Workbook BookOf(object level, object file, out string sheet)
        {
            sheet = IsSheetLevel(level) ? (file as Xl._Worksheet)?.Name : string.Empty;
            return sheet == null ? null : file as Xl._Workbook ?? (file as Xl._Worksheet)?.Parent as Xl._Workbook;
        }

        // The locks kept in the workbook: the name that keeps them and their text's fields.
        private static IEnumerable<KeyValuePair<Xl.Name, string[]>> Kept(Xl._Workbook book) =>
            book.Names.Cast<Xl.Name>().Where(n => n.Name.StartsWith(NamePrefix, StringComparison.OrdinalIgnoreCase))
                .Select(n => new KeyValuePair<Xl.Name, string[]>(n, Convert.ToString(n.RefersTo).TrimStart('=').Trim('"').Replace("\"\"", "\"").Split('|')))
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
                kept.Key.Delete();
            var locked = app.GetDimensionList().Select(d => new { d.ID, Member = d.GetCurrentViewMemberIdOfLevel(file) }).Where(d => !string.IsNullOrEmpty(d.Member)).ToList();
            if (locked.Count == 0)
                return;
            var names = new HashSet<string>(book.Names.Cast<Xl.Name>().Select(n => n.Name), StringComparer.OrdinalIgnoreCase);
            int index = 1;
            while (names.Contains(NamePrefix + index)) index++;
            string text = string.Join("|", level, sheet, connection, string.Join(";", locked.Select(d => d.ID + "=" + d.Member)));
            book.Names.Add(NamePrefix + index, "=\"" + text.Replace("\"", "\"\"") + "\"", false);
        }

        // The workbook's level (Book) of the active workbook.
        public static void Save(object arg0, object arg1, object application)
        {
            if (IsBookLevel(arg0))
                Save(arg0, arg1, application, global::FPMXLClient.Office.OfficeApplicationManager.GetExcelActiveWorkbook());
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
