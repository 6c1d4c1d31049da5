// Stand-in helper for the Excel type library (Microsoft.Office.Interop.Excel): reads and writes A1 addresses
// ("A1", "$B$2:C5", "Sheet1!A:A", "'My sheet'!1:3", "A1,C3") for the in-memory cells of Range and Worksheet.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    internal struct Area
    {
        public int Row1, Col1, Row2, Col2;
        public Area(int r1, int c1, int r2, int c2)
        {
            Row1 = Math.Min(r1, r2); Row2 = Math.Max(r1, r2); Col1 = Math.Min(c1, c2); Col2 = Math.Max(c1, c2);
        }
        public int Rows => Row2 - Row1 + 1;
        public int Cols => Col2 - Col1 + 1;
        public bool Contains(int r, int c) => r >= Row1 && r <= Row2 && c >= Col1 && c <= Col2;
    }

    internal static class A1
    {
        public const int MaxRows = 1048576, MaxCols = 16384;

        internal static bool IsMissing(object o) => o == null || o is System.Reflection.Missing;

        public static string ColumnName(int col)
        {
            var sb = new StringBuilder();
            while (col > 0) { int m = (col - 1) % 26; sb.Insert(0, (char)('A' + m)); col = (col - 1) / 26; }
            return sb.ToString();
        }

        public static string Address(Area a, bool rowAbs, bool colAbs)
        {
            string R(int r) => (rowAbs ? "$" : "") + r.ToString(CultureInfo.InvariantCulture);
            string C(int c) => (colAbs ? "$" : "") + ColumnName(c);
            if (a.Row1 == 1 && a.Row2 == MaxRows) return C(a.Col1) + ":" + C(a.Col2);
            if (a.Col1 == 1 && a.Col2 == MaxCols) return R(a.Row1) + ":" + R(a.Row2);
            string first = C(a.Col1) + R(a.Row1);
            return a.Rows == 1 && a.Cols == 1 ? first : first + ":" + C(a.Col2) + R(a.Row2);
        }

        public static string QuoteSheet(string name)
        {
            // In this stub a name made only of letters, digits, underscores and dots is never
            // quoted, so names such as 123 or A1 come back bare. Excel quotes names that start
            // with a digit or read as a cell reference.
            foreach (char ch in name) if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != '.') return "'" + name.Replace("'", "''") + "'";
            return name;
        }

        // Splits "Sheet!A1:B2" into the sheet name (or null) and the reference part.
        public static string SplitSheet(string text, out string reference)
        {
            text = text.Trim();
            if (text.StartsWith("=")) text = text.Substring(1).Trim();
            int bang = text.LastIndexOf('!');
            if (bang < 0) { reference = text; return null; }
            reference = text.Substring(bang + 1);
            string sheet = text.Substring(0, bang);
            if (sheet.StartsWith("'") && sheet.EndsWith("'") && sheet.Length >= 2) sheet = sheet.Substring(1, sheet.Length - 2).Replace("''", "'");
            int br = sheet.LastIndexOf(']');
            if (br >= 0) sheet = sheet.Substring(br + 1);
            return sheet;
        }

        // Parses one part such as "A1", "$A$1:B2", "A:C", "3:5"; false when it is no A1 reference.
        public static bool TryParseArea(string part, out Area area)
        {
            area = default(Area);
            string[] ends = part.Trim().Split(':');
            if (ends.Length < 1 || ends.Length > 2) return false;
            int r1, c1, r2, c2;
            if (!TryCell(ends[0], out r1, out c1)) return false;
            if (ends.Length == 1)
            {
                if (r1 == 0 || c1 == 0) return false;
                area = new Area(r1, c1, r1, c1); return true;
            }
            if (!TryCell(ends[1], out r2, out c2)) return false;
            if ((r1 == 0) != (r2 == 0) || (c1 == 0) != (c2 == 0)) return false;
            if (r1 == 0) { r1 = 1; r2 = MaxRows; }
            if (c1 == 0) { c1 = 1; c2 = MaxCols; }
            area = new Area(r1, c1, r2, c2);
            return true;
        }

        // "B3" -> (3,2); "B" -> (0,2); "3" -> (3,0).
        static bool TryCell(string s, out int row, out int col)
        {
            row = 0; col = 0;
            s = s.Trim().Replace("$", "");
            int i = 0;
            while (i < s.Length && char.IsLetter(s[i]))
            {
                char ch = char.ToUpperInvariant(s[i]);
                if (ch < 'A' || ch > 'Z') return false;
                col = col * 26 + (ch - 'A' + 1); i++;
                if (col > MaxCols) return false;
            }
            string digits = s.Substring(i);
            if (digits.Length > 0)
            {
                foreach (char ch in digits) if (ch < '0' || ch > '9') return false;
                if (!int.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out row) || row < 1 || row > MaxRows) return false;
            }
            return row != 0 || col != 0;
        }

        public static bool TryParseAreas(string reference, out List<Area> areas)
        {
            areas = new List<Area>();
            foreach (string part in reference.Split(',', ';'))
            {
                Area a;
                if (!TryParseArea(part, out a)) return false;
                areas.Add(a);
            }
            return areas.Count > 0;
        }

        // Cell references that a formula names (same-sheet or sheet-qualified), for Precedents/Dependents.
        static readonly System.Text.RegularExpressions.Regex RefRx = new System.Text.RegularExpressions.Regex(
            @"(?:(?<sheet>'(?:[^']|'')+'|[A-Za-z_][\w\.]*)!)?(?<![\w\.$""])(?<ref>\$?[A-Za-z]{1,3}\$?\d+(?::\$?[A-Za-z]{1,3}\$?\d+)?)(?![\w\(])");

        /// <summary>
        /// The pattern only finds single cells or cell-to-cell ranges that carry a row number.
        /// Whole columns ("A:C"), whole rows ("1:3"), defined names and R1C1 text are not found
        /// here, whereas Excel counts them among a formula's references.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, Area>> References(string formula)
        {
            if (string.IsNullOrEmpty(formula)) yield break;
            string text = StripStrings(formula);
            foreach (System.Text.RegularExpressions.Match m in RefRx.Matches(text))
            {
                Area a;
                if (!TryParseArea(m.Groups["ref"].Value, out a)) continue;
                string sheet = m.Groups["sheet"].Success ? m.Groups["sheet"].Value : null;
                if (sheet != null && sheet.StartsWith("'")) sheet = sheet.Substring(1, sheet.Length - 2).Replace("''", "'");
                yield return new KeyValuePair<string, Area>(sheet, a);
            }
        }

        // The formula (or a name's reference) with its references to a sheet moved to the sheet's new name, as Excel does at a rename.
        static readonly System.Text.RegularExpressions.Regex SheetRx = new System.Text.RegularExpressions.Regex(@"(?<![\w\.'])(?<sheet>'(?:[^']|'')+'|[A-Za-z_][\w\.]*)!");

        public static string RenameSheet(string formula, string oldName, string newName)
        {
            var sb = new StringBuilder(formula);
            var matches = SheetRx.Matches(StripStrings(formula));
            for (int i = matches.Count - 1; i >= 0; i--)
            {
                var sheet = matches[i].Groups["sheet"];
                string name = sheet.Value.StartsWith("'") ? sheet.Value.Substring(1, sheet.Length - 2).Replace("''", "'") : sheet.Value;
                if (string.Equals(name, oldName, StringComparison.OrdinalIgnoreCase))
                    sb.Remove(sheet.Index, sheet.Length).Insert(sheet.Index, QuoteSheet(newName));
            }
            return sb.ToString();
        }

        static string StripStrings(string f)
        {
            var sb = new StringBuilder(f.Length);
            bool inString = false;
            foreach (char ch in f)
            {
                if (ch == '"') { inString = !inString; sb.Append(' '); continue; }
                sb.Append(inString ? ' ' : ch);
            }
            return sb.ToString();
        }
    }
}
