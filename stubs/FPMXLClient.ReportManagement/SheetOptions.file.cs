// Stand-in for FPMXLClient.ReportManagement.SheetOptions (the product's report library, not in the repository): a sheet's
// options kept in its workbook, so that they are read back when the saved book is opened. Save keeps the options that
// differ from a new sheet's in a hidden name of the workbook (EPMSheetOptions1, 2, ...) whose text is
// "sheet|option=type:value;...", in place of the one the sheet had; a sheet's options are read from it when they are
// first asked for. KeptOptions writes and reads such texts; the file options (of a workbook, a Word document, a
// presentation) and legacy options use it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Wd = Microsoft.Office.Interop.Word;
using Xl = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class SheetOptions
    {
        private const string KeptPrefix = "EPMSheetOptions";

        // The worksheet whose options these are; none for a copy or another document's options (kept in memory only).
        private Xl._Worksheet _sheet;

        private Xl._Workbook Book => _sheet?.Parent as Xl._Workbook;

        // The options of a document: for a worksheet, those its workbook keeps, else a new sheet's.
        internal static SheetOptions Of(object document)
        {
            var options = new SheetOptions { _sheet = document as Xl._Worksheet };
            string kept = options.Kept().Value;
            if (kept != null)
                KeptOptions.Read(options, kept.Substring(kept.LastIndexOf('|') + 1));
            return options;
        }

        // The name that keeps the sheet's options and its text.
        private KeyValuePair<string, string> Kept() =>
            KeptOptions.Texts(Book, KeptPrefix).FirstOrDefault(n => n.Value.LastIndexOf('|') > 0
                && string.Equals(n.Value.Substring(0, n.Value.LastIndexOf('|')), _sheet.Name, StringComparison.OrdinalIgnoreCase));

        public void Save()
        {
            var book = Book;
            if (book == null)
                return;
            string name = Kept().Key ?? KeptOptions.FreeName(book, KeptPrefix);
            KeptOptions.Keep(book, name, _sheet.Name + "|" + KeptOptions.Write(this, new SheetOptions(), nameof(_persistHelper), nameof(IsAnEPMSheet)));
        }
    }

    // Options kept as text in a workbook's hidden names: "option=type:value" for each option set otherwise than a new set has it.
    internal static class KeptOptions
    {
        private static IEnumerable<System.Reflection.PropertyInfo> Settable(Type type, string[] skip) =>
            type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && !skip.Contains(p.Name));

        internal static string Write(object options, object fresh, params string[] skip)
        {
            var entries = new List<string>();
            foreach (var property in Settable(options.GetType(), skip))
            {
                object value = property.GetValue(options);
                if (value != null && !Equals(value, property.GetValue(fresh)))
                    entries.Add(property.Name + "=" + value.GetType().FullName + ":" + Uri.EscapeDataString(Convert.ToString(value, CultureInfo.InvariantCulture)));
            }
            return string.Join(";", entries);
        }

        // Sets every option to fresh's value.
        internal static void Reset(object options, object fresh, params string[] skip)
        {
            foreach (var property in Settable(options.GetType(), skip))
                property.SetValue(options, property.GetValue(fresh));
        }

        internal static void Read(object options, string text)
        {
            foreach (string entry in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equal = entry.IndexOf('='), colon = equal < 0 ? -1 : entry.IndexOf(':', equal);
                var property = colon < 0 ? null : options.GetType().GetProperty(entry.Substring(0, equal));
                // An option of a type of its own is read as that type; one of any type (object) as the type it was kept with.
                Type type = property == null ? null : property.PropertyType != typeof(object) ? property.PropertyType : Type.GetType(entry.Substring(equal + 1, colon - equal - 1));
                if (type == null || !property.CanWrite)
                    continue;
                string value = Uri.UnescapeDataString(entry.Substring(colon + 1));
                property.SetValue(options, type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
            }
        }

        // The texts of the workbook's names (a Word document's variables, a presentation's tags) that start with the prefix,
        // by name (the names as the context locks keep them).
        internal static IEnumerable<KeyValuePair<string, string>> Texts(object book, string prefix) =>
            book == null ? Enumerable.Empty<KeyValuePair<string, string>>()
                : global::FPMXLClient.Connection.CurrentViewConteners.Texts(book).Where(n => n.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).ToList();

        internal static string FreeName(Xl._Workbook book, string prefix)
        {
            var names = new HashSet<string>(book.Names.Cast<Xl.Name>().Select(n => n.Name), StringComparer.OrdinalIgnoreCase);
            int index = 1;
            while (names.Contains(prefix + index)) index++;
            return prefix + index;
        }

        // A Word document's variable is added once: the one it has is given the text.
        internal static void Keep(object book, string name, string text)
        {
            var variable = (book as Wd._Document)?.Variables.Cast<Wd.Variable>().FirstOrDefault(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase));
            if (variable != null)
                variable.Value = text;
            else
                global::FPMXLClient.Connection.CurrentViewConteners.Keep(book, name, text);
        }
    }
}
