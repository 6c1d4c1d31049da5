// Stand-in for FPMXLClient.ReportManagement.FormattingSheet, part of a library of the product that the repository does not hold.
// A formatting sheet is a worksheet that GenerateFormattingSheet added to a workbook, marked in it by a hidden name of the workbook
// (EPMFormattingSheet1, 2, ...) that refers to the sheet's first cell, so that it is one again when the saved book is opened and
// after a rename; the sheets found so are kept in a map, which the close of a workbook clears. It keeps its
// rules on two sample cells, one for the member (header) cells of a report and one for its data cells: their lock, their hidden
// formula and their data validation (a list of values), which the lock, hide and validation actions set on the selected sample
// cells; its option buttons (a group, one on) choose the member cells (rows, columns or both) that take the member rules. Two lists
// of levels (row members: First, column members: Second; added and removed by their buttons) give a member cell of that level
// their own sample, the level counted as the level options say; the dimension list (AddDimension, AddedDimension_<id> removes)
// gives the member cells of a dimension theirs; the member lists (AddMemberFirst: row members, AddMemberSecond: column members)
// give a member's cells theirs, before its level's. The Use cells beside the two default samples and the levels' samples
// (column C: row levels, F: column levels; under names that hold "Use" and the sheet's mark, so that each sheet of a workbook has
// its own, unlocked while their line is there) name the line whose
// rules the line's cells take: the member cells' or the data cells' default line, else (at first) the line's own. A refresh of a
// report on a sheet whose options name the formatting sheet applies each sample's rules to its cells.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using FPMXLClient.Common;
using Xl = global::Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ReportManagement
{
    public partial class FormattingSheet
    {
        private static ConditionalWeakTable<object, object> FormattingSheets = new ConditionalWeakTable<object, object>();
        private const string MarkPrefix = "EPMFormattingSheet";
        internal const string HeaderSample = "B4", DataSample = "B5";
        // The default lines' labels, which their Use cells (and the levels') name.
        internal const string MemberCellsLine = "Member cells", DataCellsLine = "Data cells";
        // The option buttons of a group share the name before '_': which cells of a report's members take the member rules.
        internal const string AllMembers = "obMembers_All", RowMembers = "obMembers_Rows", ColumnMembers = "obMembers_Columns";
        // The names (or their beginnings) of the member lists' buttons, which the formatting sheet's button macro tells apart.
        public static string CHANGE_FIRST_MEMBER { get; set; } = "ChangeMemberFirst";
        public static string CHANGE_SECOND_MEMBER { get; set; } = "ChangeMemberSecond";
        public static void ClearMapOfIsAFormattingSheet() => FormattingSheets = new ConditionalWeakTable<object, object>();
        public static bool ContainsAFormattingSheet(object arg0) => arg0 is Xl._Workbook book && book.Worksheets.Cast<object>().Any(IsAFormattingSheet);
        public static string DOWN_FIRST_MEMBER { get; set; } = "DownMemberFirst";
        public static string DOWN_SECOND_MEMBER { get; set; } = "DownMemberSecond";

        // Asks for the list of values that the selected sample cells allow (none: no validation).
        public static void EditDataValidation(global::Microsoft.Office.Interop.Excel._Worksheet activeWorksheet)
        {
            var samples = SelectedSamples(activeWorksheet);
            if (samples.Count == 0)
                return;
            using (var dialog = new Form())
            {
                var list = new TextBox { Name = "List", Dock = DockStyle.Top, Text = samples[0].Validation.Formula1 ?? string.Empty };
                global::FPMXLClient.DataManager.UI.Classes.PlainDialog.Build(dialog, "Data validation",
                    new Control[] { list, new Label { Text = "Allowed values (comma-separated; empty: any value)", Dock = DockStyle.Top } },
                    global::FPMXLClient.DataManager.UI.Classes.PlainDialog.Button("OK", DialogResult.OK), global::FPMXLClient.DataManager.UI.Classes.PlainDialog.Button("Cancel", DialogResult.Cancel));
                if (global::FPMXLClient.UILayer.Classes.UIHelper.ShowDialog(dialog) != DialogResult.OK)
                    return;
                foreach (var sample in samples)
                {
                    sample.Validation.Delete();
                    if (list.Text.Trim().Length > 0)
                        sample.Validation.Add(Xl.XlDVType.xlValidateList, Formula1: string.Join(",", list.Text.Split(',').Select(v => v.Trim()).Where(v => v.Length > 0)));
                }
            }
        }

        /// <summary>Adds a formatting sheet after the last sheet of the workbook, under the default name (numbered when taken), with its sample cells.</summary>
        public static Xl._Worksheet GenerateFormattingSheet(object arg0, bool arg1)
        {
            var book = (Xl._Workbook)arg0;
            var sheet = (Xl._Worksheet)book.Worksheets.Add(After: book.Worksheets[book.Worksheets.Count]);
            string name = global::FPMXLClient.Common.Properties.Resources.IDS_FORMATTING_SHEET_DEFAULT_NAME;
            for (int i = 2; book.Worksheets.Cast<Xl._Worksheet>().Any(s => s != sheet && string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); i++)
                name = global::FPMXLClient.Common.Properties.Resources.IDS_FORMATTING_SHEET_DEFAULT_NAME + " " + i;
            sheet.Name = name;
            string mark = KeptOptions.FreeName(book, MarkPrefix);
            sheet.get_Range("A3").Value2 = "Default format";
            sheet.get_Range("A4").Value2 = MemberCellsLine;
            sheet.get_Range(HeaderSample).Value2 = "Member";
            sheet.get_Range("A5").Value2 = DataCellsLine;
            sheet.get_Range(DataSample).Value2 = 1000d;
            sheet.get_Range("C3").Value2 = "Use";
            foreach (var use in new[] { new[] { "UseMemberCells", "C4", MemberCellsLine }, new[] { "UseDataCells", "C5", DataCellsLine },
                new[] { "UseRowLevels", "C" + LevelRow + ":C1048576", null }, new[] { "UseColumnLevels", "F" + LevelRow + ":F1048576", null } })
            {
                sheet.Names.Add(use[0] + "_" + mark, sheet.get_Range(use[1]));
                if (use[2] != null)
                {
                    sheet.get_Range(use[1]).Value2 = use[2];
                    sheet.get_Range(use[1]).Locked = false;
                }
            }
            sheet.get_Range("A7").Value2 = "Member cells rules apply to";
            sheet.get_Range("A9").Value2 = "Row member cells by level";
            sheet.get_Range("D9").Value2 = "Column member cells by level";
            sheet.get_Range("G9").Value2 = "Member cells by dimension";
            sheet.get_Range("J9").Value2 = "Row member cells by member";
            sheet.get_Range("N9").Value2 = "Column member cells by member";
            int left = 0;
            foreach (var control in new[] { AllMembers, RowMembers, ColumnMembers, OB_DATABASE_LEVEL_HIERARCHY, OB_RELATIVE_LEVEL_HIERARCHY, StartFromTop,
                "AddLevelFirst", "RemoveLevelFirst", "AddLevelSecond", "RemoveLevelSecond", "AddDimension", "AddMemberFirst", "AddMemberSecond" })
            {
                string option = control;
                var type = option == StartFromTop ? Xl.XlFormControl.xlCheckBox : option.StartsWith("ob") ? Xl.XlFormControl.xlOptionButton : Xl.XlFormControl.xlButtonControl;
                var shape = sheet.Shapes.AddFormControl(type, left += 110, 120, 110, 16);
                shape.Name = option;
                shape.OnAction = "ButtonActionInEPMClientFormattingSheet";
                shape.ControlFormat.Value = option == AllMembers || option == OB_DATABASE_LEVEL_HIERARCHY || option == StartFromTop ? Xl.ControlFormat.xlOn : Xl.ControlFormat.xlOff;
                shape.Visible = option != StartFromTop;
            }
            book.Names.Add(mark, sheet.get_Range("A1"), false);
            FormattingSheets.Add(sheet, null);
            return sheet;
        }
        public static System.Collections.Generic.List<string> GetFormattingSheets(Xl.Workbook book) => book.Worksheets.Cast<Xl._Worksheet>().Where(IsAFormattingSheet).Select(s => s.Name).ToList();
        public static void HideUnhideSelectedCells(global::Microsoft.Office.Interop.Excel._Worksheet arg0, bool arg1) => SelectedSamples(arg0).ForEach(sample => sample.FormulaHidden = arg1);
        // A sheet of the map, else one that a mark of its workbook refers to (then put in the map).
        public static bool IsAFormattingSheet(object sourceSheet)
        {
            var sheet = sourceSheet as Xl._Worksheet;
            if (sheet == null || FormattingSheets.TryGetValue(sheet, out _))
                return sheet != null;
            if (!KeptOptions.Texts(sheet.Parent as Xl._Workbook, MarkPrefix).Any(mark => (sheet.Evaluate(mark.Key) as Xl.Range)?.Worksheet == sheet))
                return false;
            FormattingSheets.Add(sheet, null);
            return true;
        }
        public static bool IsDataOrLabelRange(global::Microsoft.Office.Interop.Excel.Range target) =>
            target != null && IsAFormattingSheet(target.Worksheet) && target.Cells.Cast<Xl.Range>().Any(IsSample);
        public static void LockUnlockSelectedCells(global::Microsoft.Office.Interop.Excel._Worksheet arg0, bool arg1) => SelectedSamples(arg0).ForEach(sample => sample.Locked = arg1);
        // The level of a member cell counts from the hierarchy's top (database level), or within the report's members of the axis
        // (relative level: from the highest of them, or with StartFromTop off from the lowest).
        public static dynamic OB_DATABASE_LEVEL_HIERARCHY { get; set; } = "obLevel_Database";
        public static dynamic OB_RELATIVE_LEVEL_HIERARCHY { get; set; } = "obLevel_Relative";
        internal const string StartFromTop = "cbStartFromTop";
        // The member lists (1: row members, 2: column members) hold, from LevelRow down in priority order, a member's id, its sample
        // and its dimension; each member has buttons that remove it (AddedMember<n>_<id>) and move it up or down.
        private static int MemberColumn(int list) => list == 1 ? 10 : 14;

        private static string[] MemberButtons(int list, string member) =>
            new[] { "AddedMember" + list, list == 1 ? UP_FIRST_MEMBER : UP_SECOND_MEMBER, list == 1 ? DOWN_FIRST_MEMBER : DOWN_SECOND_MEMBER }.Select(b => b + "_" + member).ToArray();

        // The row of the member (of that dimension, when one is given) in the list; 0: none.
        private static int MemberRow(Xl._Worksheet sheet, int list, string member, string dimension = null)
        {
            int column = MemberColumn(list);
            for (int row = LevelRow; ((Xl.Range)sheet.Cells[row, column]).Value2 != null; row++)
                if (string.Equals(Convert.ToString(((Xl.Range)sheet.Cells[row, column]).Value2), member, StringComparison.OrdinalIgnoreCase)
                    && (dimension == null || string.Equals(Convert.ToString(((Xl.Range)sheet.Cells[row, column + 2]).Value2), dimension, StringComparison.OrdinalIgnoreCase)))
                    return row;
            return 0;
        }

        // Adds the member, with a member sample and its buttons, after the last one of the list; a member there already is told so.
        internal static void AddMember(Xl._Worksheet sheet, int list, string dimension, string member)
        {
            int column = MemberColumn(list), count = LevelCount(sheet, column), left = 1200 + 400 * list;
            if (MemberRow(sheet, list, member) > 0)
            {
                MessageBoxControler.Show("The member " + member + " has its format already.", "Formatting sheet", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ((Xl.Range)sheet.Cells[LevelRow + count, column]).Value2 = member;
            ((Xl.Range)sheet.Cells[LevelRow + count, column + 1]).Value2 = "Member";
            ((Xl.Range)sheet.Cells[LevelRow + count, column + 2]).Value2 = dimension;
            foreach (string name in MemberButtons(list, member))
            {
                var button = sheet.Shapes.AddFormControl(Xl.XlFormControl.xlButtonControl, left += 110, 160 + 16 * count, 110, 16);
                button.Name = name;
                button.OnAction = "ButtonActionInEPMClientFormattingSheet";
            }
        }

        // AddedMember<n>_<id> removes the member from its list, UpMember.../DownMember..._<id> moves it up or down; a member that is
        // not in the list, or is first (last) already, is told so.
        public static void static_ActionOnMember(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, string identifier, string empty, string empty2)
        {
            int list = identifier.StartsWith("AddedMember1", StringComparison.Ordinal) || identifier.StartsWith(UP_FIRST_MEMBER, StringComparison.Ordinal)
                || identifier.StartsWith(DOWN_FIRST_MEMBER, StringComparison.Ordinal) ? 1 : 2;
            string member = identifier.Substring(identifier.IndexOf('_') + 1);
            bool remove = identifier.StartsWith("AddedMember", StringComparison.Ordinal);
            int column = MemberColumn(list), last = LevelRow + LevelCount(sourceSheet, column) - 1, row = MemberRow(sourceSheet, list, member);
            int to = remove ? last : identifier.StartsWith("Up", StringComparison.Ordinal) ? row - 1 : row + 1;
            if (row == 0 || to < LevelRow || to > last)
            {
                MessageBoxControler.Show(row == 0 ? "The member " + member + " has no format." : "The member " + member + " is " + (to < LevelRow ? "first" : "last") + " already.",
                    "Formatting sheet", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            for (; row != to; row += Math.Sign(to - row))
                SwapMembers(sourceSheet, list, row, row + Math.Sign(to - row));
            if (!remove)
                return;
            for (int cell = column; cell <= column + 2; cell++)
            {
                Use(null, (Xl.Range)sourceSheet.Cells[to, cell]);
                ((Xl.Range)sourceSheet.Cells[to, cell]).ClearContents();
            }
            foreach (string name in MemberButtons(list, member))
                sourceSheet.Shapes.Item(name).Delete();
        }

        // Swaps two members of a list: their cells with their rules, and their buttons' places.
        private static void SwapMembers(Xl._Worksheet sheet, int list, int row, int other)
        {
            int column = MemberColumn(list);
            var first = MemberButtons(list, Convert.ToString(((Xl.Range)sheet.Cells[row, column]).Value2));
            var second = MemberButtons(list, Convert.ToString(((Xl.Range)sheet.Cells[other, column]).Value2));
            for (int i = 0; i < first.Length; i++)
            {
                float top = sheet.Shapes.Item(first[i]).Top;
                sheet.Shapes.Item(first[i]).Top = sheet.Shapes.Item(second[i]).Top;
                sheet.Shapes.Item(second[i]).Top = top;
            }
            for (int cell = column; cell <= column + 2; cell++)
            {
                Xl.Range one = (Xl.Range)sheet.Cells[row, cell], two = (Xl.Range)sheet.Cells[other, cell];
                object value = one.Value2, locked = one.Locked, hidden = one.FormulaHidden;
                string validation = one.Validation.Formula1;
                one.Value2 = two.Value2;
                Use(two, one);
                two.Value2 = value;
                Use(two, locked, hidden, validation);
            }
        }
        // AddDimension (arg3 "#NEW_DIMENSION|Dimension:<id>") adds the dimension with a member sample to the dimension list, and a
        // button AddedDimension_<id> that removes it again; a dimension that the list holds already is told so.
        public static void static_AddOrRemoveDimension(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, object caller, object arg2, object arg3)
        {
            string id = Convert.ToString(caller);
            bool add = id == "AddDimension";
            string dimension = add ? Convert.ToString(arg3).Substring(Convert.ToString(arg3).LastIndexOf(':') + 1) : id.Substring(AddedDimension.Length);
            int count = LevelCount(sourceSheet, DimensionColumn), row = DimensionRow(sourceSheet, dimension);
            if (add && row > 0)
                MessageBoxControler.Show("The dimension " + dimension + " has its format already.", "Formatting sheet", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else if (add)
            {
                ((Xl.Range)sourceSheet.Cells[LevelRow + count, DimensionColumn]).Value2 = dimension;
                ((Xl.Range)sourceSheet.Cells[LevelRow + count, DimensionColumn + 1]).Value2 = "Member";
                var remove = sourceSheet.Shapes.AddFormControl(Xl.XlFormControl.xlButtonControl, 900, 160 + 16 * count, 110, 16);
                remove.Name = AddedDimension + dimension;
                remove.OnAction = "ButtonActionInEPMClientFormattingSheet";
            }
            else if (row > 0)
            {
                for (; row < LevelRow + count - 1; row++)
                    for (int column = DimensionColumn; column <= DimensionColumn + 1; column++)
                    {
                        var below = (Xl.Range)sourceSheet.Cells[row + 1, column];
                        ((Xl.Range)sourceSheet.Cells[row, column]).Value2 = below.Value2;
                        Use(below, (Xl.Range)sourceSheet.Cells[row, column]);
                    }
                for (int column = DimensionColumn; column <= DimensionColumn + 1; column++)
                {
                    Use(null, (Xl.Range)sourceSheet.Cells[row, column]);
                    ((Xl.Range)sourceSheet.Cells[row, column]).ClearContents();
                }
                sourceSheet.Shapes.Item(id).Delete();
            }
        }

        private const string AddedDimension = "AddedDimension_";
        private const int DimensionColumn = 7;

        // The row of the dimension in the dimension list; 0: none.
        private static int DimensionRow(Xl._Worksheet sheet, string dimension)
        {
            for (int row = LevelRow; ((Xl.Range)sheet.Cells[row, DimensionColumn]).Value2 != null; row++)
                if (string.Equals(Convert.ToString(((Xl.Range)sheet.Cells[row, DimensionColumn]).Value2), dimension, StringComparison.OrdinalIgnoreCase))
                    return row;
            return 0;
        }
        // Adds a level (its label and a member sample cell) after the last one of the row (First) or column (Second) members' list, or
        // removes the last one; there is none to remove: told so.
        public static void static_AddOrRemoveLevel(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, object caller)
        {
            string id = Convert.ToString(caller);
            int column = id.EndsWith("Second", StringComparison.Ordinal) ? 4 : 1, levels = LevelCount(sourceSheet, column);
            var label = (Xl.Range)sourceSheet.Cells[LevelRow + (id.StartsWith("Add", StringComparison.Ordinal) ? levels : levels - 1), column];
            var sample = (Xl.Range)label.get_Offset(0, 1);
            var use = (Xl.Range)label.get_Offset(0, 2);
            if (id.StartsWith("Add", StringComparison.Ordinal))
            {
                label.Value2 = "Level " + (levels + 1);
                sample.Value2 = "Member";
                use.Value2 = label.Value2;
                use.Locked = false;
            }
            else if (levels == 0)
                MessageBoxControler.Show("There is no level to remove.", "Formatting sheet", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                Use(null, sample);
                label.ClearContents();
                sample.ClearContents();
                use.ClearContents();
                use.Locked = true;
            }
        }
        public static string UP_FIRST_MEMBER { get; set; } = "UpMemberFirst";
        public static string UP_SECOND_MEMBER { get; set; } = "UpMemberSecond";
        // The option clicked is on, the others of its group off.
        public static void updateOptionButton(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, global::Microsoft.Office.Interop.Excel.Shape activeControl)
        {
            string group = activeControl.Name.Split('_')[0] + "_";
            foreach (var option in sourceSheet.Shapes.Cast<Xl.Shape>().Where(o => o.Name.StartsWith(group, StringComparison.Ordinal)))
                option.ControlFormat.Value = option == activeControl ? Xl.ControlFormat.xlOn : Xl.ControlFormat.xlOff;
        }
        // The level option clicked is on; Start from top is offered with relative levels only.
        public static void UpdateStartFromTopCheckBox(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, global::Microsoft.Office.Interop.Excel.Shape activeControl)
        {
            updateOptionButton(sourceSheet, activeControl);
            sourceSheet.Shapes.Item(StartFromTop).Visible = activeControl.Name == OB_RELATIVE_LEVEL_HIERARCHY;
        }

        private const int LevelRow = 10;

        private static int LevelCount(Xl._Worksheet sheet, int column)
        {
            int levels = 0;
            while (((Xl.Range)sheet.Cells[LevelRow + levels, column]).Value2 != null)
                levels++;
            return levels;
        }

        private static bool IsSample(Xl.Range cell) =>
            string.Equals(cell.get_Address(false, false), HeaderSample, StringComparison.OrdinalIgnoreCase) || string.Equals(cell.get_Address(false, false), DataSample, StringComparison.OrdinalIgnoreCase)
            || cell.Row >= LevelRow && (cell.Column == 2 || cell.Column == 5 || cell.Column == DimensionColumn + 1 || cell.Column == MemberColumn(1) + 1 || cell.Column == MemberColumn(2) + 1)
            && ((Xl.Range)cell.get_Offset(0, -1)).Value2 != null;

        // The sample cells of the selection on a formatting sheet; a selection that holds none is told so and changes nothing.
        private static List<Xl.Range> SelectedSamples(Xl._Worksheet sheet)
        {
            var selection = sheet?.Application.Selection as Xl.Range;
            var samples = IsAFormattingSheet(sheet) && selection != null && selection.Worksheet == sheet
                ? selection.Cells.Cast<Xl.Range>().Where(IsSample).ToList() : new List<Xl.Range>();
            if (samples.Count == 0)
                MessageBoxControler.Show("Select a sample cell of a formatting sheet (" + HeaderSample + ", " + DataSample + " or one of a list).",
                    "Formatting sheet", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return samples;
        }

        // Gives the member and data cells of a report laid out on the sheet the rules of the formatting sheet that the sheet's options name.
        internal static void ApplyFormatting(Xl._Worksheet sheet, IList<KeyValuePair<Cell, global::FPMXLClient.OlapUtilities.Member>> rowHeaders,
            IList<KeyValuePair<Cell, global::FPMXLClient.OlapUtilities.Member>> columnHeaders, IEnumerable<Cell> data)
        {
            var options = DocumentOptionsRepository.GetSheetOptions(sheet) as SheetOptions;
            if (options == null || !options.IntelligentFormatting || string.IsNullOrEmpty(options.IntelligentFormattingSheet))
                return;
            var formatting = (sheet.Parent as Xl._Workbook)?.Worksheets.Cast<Xl._Worksheet>()
                .FirstOrDefault(s => IsAFormattingSheet(s) && string.Equals(s.Name, options.IntelligentFormattingSheet, StringComparison.OrdinalIgnoreCase));
            if (formatting == null)
                return;
            bool On(string option) => formatting.Shapes.Cast<Xl.Shape>().Any(o => o.Name == option && o.ControlFormat.Value == Xl.ControlFormat.xlOn);
            var header = Used(formatting, formatting.get_Range(HeaderSample));
            UseLevels(formatting, sheet, rowHeaders, 1, On(AllMembers) || On(RowMembers) ? header : null, On);
            UseLevels(formatting, sheet, columnHeaders, 4, On(AllMembers) || On(ColumnMembers) ? header : null, On);
            Use(Used(formatting, formatting.get_Range(DataSample)), sheet, data);
        }

        // The sample whose rules a line takes: the default line's that its Use cell (right of the sample) names, else its own.
        private static Xl.Range Used(Xl._Worksheet formatting, Xl.Range sample)
        {
            string line = Convert.ToString(((Xl.Range)sample.get_Offset(0, 1)).Value2);
            return line == MemberCellsLine ? formatting.get_Range(HeaderSample) : line == DataCellsLine ? formatting.get_Range(DataSample) : sample;
        }

        // A member cell takes the sample of its member when its list has one, else its level's, else its dimension's, else the member cells' rules.
        private static void UseLevels(Xl._Worksheet formatting, Xl._Worksheet sheet, IList<KeyValuePair<Cell, global::FPMXLClient.OlapUtilities.Member>> cells,
            int column, Xl.Range header, Func<string, bool> on)
        {
            if (cells.Count == 0)
                return;
            var depths = cells.Select(c => Depth(c.Value)).ToList();
            bool relative = on(OB_RELATIVE_LEVEL_HIERARCHY), fromTop = on(StartFromTop);
            int levels = LevelCount(formatting, column);
            for (int i = 0; i < cells.Count; i++)
            {
                int level = !relative ? depths[i] : fromTop ? depths[i] - depths.Min() + 1 : depths.Max() - depths[i] + 1;
                string id = Convert.ToString(global::FPMXLClient.OlapUtilities.Element.FindParent<global::FPMXLClient.OlapUtilities.Dimension>(cells[i].Value)?.ID);
                int dimension = DimensionRow(formatting, id), member = cells[i].Value == null ? 0 : MemberRow(formatting, column == 1 ? 1 : 2, cells[i].Value.Code, id);
                var sample = member > 0 ? (Xl.Range)formatting.Cells[member, MemberColumn(column == 1 ? 1 : 2) + 1]
                    : level <= levels ? Used(formatting, (Xl.Range)formatting.Cells[LevelRow + level - 1, column + 1])
                    : dimension > 0 ? (Xl.Range)formatting.Cells[dimension, DimensionColumn + 1] : header;
                Use(sample, sheet, new[] { cells[i].Key });
            }
        }

        private static int Depth(global::FPMXLClient.OlapUtilities.Member member)
        {
            int depth = 1;
            for (var parent = member?.Parent as global::FPMXLClient.OlapUtilities.Member; parent != null; parent = parent.Parent as global::FPMXLClient.OlapUtilities.Member)
                depth++;
            return depth;
        }

        // Gives the cells the sample's rules; no sample: Excel's defaults (locked, formula shown, no validation).
        private static void Use(Xl.Range sample, Xl._Worksheet sheet, IEnumerable<Cell> cells)
        {
            foreach (var cell in cells)
                Use(sample, (Xl.Range)sheet.Cells[cell.GetRow(), cell.GetCol()]);
        }

        private static void Use(Xl.Range sample, Xl.Range target) => Use(target, sample?.Locked ?? true, sample?.FormulaHidden ?? false, sample?.Validation.Formula1);

        private static void Use(Xl.Range target, object locked, object hidden, string list)
        {
            target.Locked = locked;
            target.FormulaHidden = hidden;
            target.Validation.Delete();
            if (list != null)
                target.Validation.Add(Xl.XlDVType.xlValidateList, Formula1: list);
        }
    }
}
