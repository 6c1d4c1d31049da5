// Stand-in for FPMXLClient.Common.CustomMemberHelper (the product's library, not in the repository): the custom members that a
// sheet (a Word document, a presentation) defines, kept with its workbook (the document, the presentation), so that they are
// there again in a model loaded after a new logon and in the saved file when it is opened. Save keeps, for each document that
// has defined custom members on the model's hierarchies, its set (as GetSerialisation writes it) in a hidden name of the
// workbook (a variable of the document, a tag of the presentation) EPMCustomMembers1, 2, ... whose text is "sheet|model|set"
// (no sheet for a document or presentation), in place of the one it had. Load adds to the model's hierarchies, for each
// document, each kept member that it does not have yet (by ID).
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using Pp = Microsoft.Office.Interop.PowerPoint;
using Wd = Microsoft.Office.Interop.Word;
using Xl = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Common
{
    public partial class CustomMemberHelper
    {
        private const string KeptPrefix = "EPMCustomMembers";

        // The file that keeps a document's custom members (a worksheet's workbook, else the document itself), and the sheet's name.
        private static object FileOf(object document, out string sheet)
        {
            sheet = (document as Xl._Worksheet)?.Name ?? string.Empty;
            return (document as Xl._Worksheet)?.Parent ?? document;
        }

        // The sets that the file keeps: the name that keeps each and its text's fields.
        private static List<KeyValuePair<string, string[]>> Kept(object file) =>
            KeptOptions.Texts(file, KeptPrefix).Select(n => new KeyValuePair<string, string[]>(n.Key, n.Value.Split(new[] { '|' }, 3))).Where(e => e.Value.Length == 3).ToList();

        public static void SaveCustomMembers(object arg0, object olapApplication)
        {
            var application = olapApplication as OlapApplication;
            foreach (var document in application?.GetAllHierarchyInfo().SelectMany(h => h.Documents).Distinct().ToList() ?? new List<object>())
            {
                var file = FileOf(document, out string sheet);
                if (!(file is Xl._Workbook || file is Wd._Document || file is Pp._Presentation))
                    continue;
                var kept = Kept(file);
                string name = kept.FirstOrDefault(e => string.Equals(e.Value[0], sheet, StringComparison.OrdinalIgnoreCase) && e.Value[1] == application.ApplicationName).Key;
                int index = 1;
                while (name == null && kept.Any(e => string.Equals(e.Key, KeptPrefix + index, StringComparison.OrdinalIgnoreCase)))
                    index++;
                KeptOptions.Keep(file, name ?? KeptPrefix + index, sheet + "|" + application.ApplicationName + "|" + Serialise(application, document).Replace("\r", string.Empty).Replace("\n", string.Empty));
            }
        }

        // A model that loads: the custom members that the sheets of the open workbooks (the open documents, presentations) keep for it.
        public static void LoadCustomMembers(global::FPMXLClient.Connection.IConnection connection, OlapApplication application)
        {
            var host = global::FPMXLClient.Office.OfficeApplicationManager.HostApplication;
            var files = (host as Xl._Application)?.Workbooks ?? (host as Wd._Application)?.Documents ?? (System.Collections.IEnumerable)(host as Pp._Application)?.Presentations;
            foreach (var file in files?.Cast<object>().ToList() ?? new List<object>())
                LoadKept(application, file, null);
        }

        // A Word document or a presentation that opens: the custom members it keeps for the model.
        public static void LoadCustomMembers(object connection, object app, object epmWordDoc)
        {
            var document = (epmWordDoc as IOfficeDocument)?.GetOfficeDocument();
            LoadKept(app as OlapApplication, document, document);
        }

        // Adds the custom members that the file keeps for the model to its sheets (to the document), or to that document alone.
        internal static void LoadKept(OlapApplication application, object file, object document)
        {
            if (application == null || !(file is Xl._Workbook || file is Wd._Document || file is Pp._Presentation))
                return;
            foreach (var entry in Kept(file).Select(e => e.Value).Where(e => e[1] == application.ApplicationName))
            {
                var target = file is Xl._Workbook book ? book.Worksheets.Cast<object>().OfType<Xl._Worksheet>().FirstOrDefault(s => string.Equals(s.Name, entry[0], StringComparison.OrdinalIgnoreCase)) : file;
                var set = global::FPMXLClient.ExcelUIDialog.CustomMembersSetPersistency.Read(entry[2]);
                if (target != null && set != null && (document == null || ReferenceEquals(target, document)))
                    AddMissing(application, set, target);
            }
        }
    }
}
