// Stand-in for FPMXLClient.Books.Managers.EPMXLAutoFill, part of a library of the product that the repository does not hold.
// What an =EPMCopyRange(...) asks: its reports, its direction (down the rows, else along the columns) and its source range.
// At a refresh of one of its reports the source's cells are copied onto each of the report's rows (or columns) that the
// source does not cover, the source's rows (or columns) repeated in turn; a formula's relative references move with it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Excel = global::Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Books.Managers
{
    public partial class EPMXLAutoFill
    {
        public EPMXLAutoFill(List<string> reportList, bool isDown, Excel.Range sourceRange, bool copyAllInReportArea)
        {
            ReportList = reportList;
            IsDown = isDown;
            SourceRange = sourceRange;
            CopyAllInReportArea = copyAllInReportArea;
        }
        public bool IsDown { get; set; }
        public List<string> ReportList { get; set; }
        public Excel.Range SourceRange { get; set; }
        public bool CopyAllInReportArea { get; set; }
        public bool ReportListEqualsToList(object reportList) =>
            reportList is IEnumerable<string> other && new HashSet<string>(ReportList ?? new List<string>(), StringComparer.OrdinalIgnoreCase).SetEquals(other);

        // Copies the source onto each row (down) or column from first to last that it does not cover.
        public void CopyAlong(int first, int last)
        {
            if (SourceRange == null)
                return;
            var sheet = SourceRange.Worksheet;
            int start = IsDown ? SourceRange.Row : SourceRange.Column, size = IsDown ? SourceRange.Rows.Count : SourceRange.Columns.Count;
            foreach (Excel.Range cell in SourceRange.Cells)
                for (int line = first; line <= last; line++)
                {
                    int offset = (cell.Row - SourceRange.Row) * (IsDown ? 1 : 0) + (cell.Column - SourceRange.Column) * (IsDown ? 0 : 1);
                    if ((line >= start && line < start + size) || ((line - start) % size + size) % size != offset)
                        continue;
                    int rows = IsDown ? line - cell.Row : 0, columns = IsDown ? 0 : line - cell.Column;
                    ((Excel.Range)sheet.Cells[cell.Row + rows, cell.Column + columns]).Formula = Shift(Convert.ToString(cell.Formula, CultureInfo.InvariantCulture), rows, columns);
                }
        }

        // The formula with its relative references (outside texts) moved by so many rows and columns.
        private static string Shift(string formula, int rows, int columns)
        {
            if (string.IsNullOrEmpty(formula) || formula[0] != '=')
                return formula;
            var parts = formula.Split('"');
            for (int i = 0; i < parts.Length; i += 2)
                parts[i] = Regex.Replace(parts[i], @"(?<![A-Za-z0-9_.])(\$?)([A-Z]{1,3})(\$?)([0-9]+)(?![0-9A-Za-z_(])", m =>
                    m.Groups[1].Value + (m.Groups[1].Length > 0 ? m.Groups[2].Value : Letters(Number(m.Groups[2].Value) + columns))
                    + m.Groups[3].Value + (m.Groups[3].Length > 0 ? m.Groups[4].Value : (int.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture) + rows).ToString(CultureInfo.InvariantCulture)));
            return string.Join("\"", parts);
        }

        private static int Number(string letters) => letters.Aggregate(0, (n, c) => n * 26 + c - 'A' + 1);

        private static string Letters(int number) => number <= 0 ? string.Empty : Letters((number - 1) / 26) + (char)('A' + (number - 1) % 26);
    }
}
