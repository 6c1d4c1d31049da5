// Stand-in for FPMXLClient.ReportManagement.FormattingSheet, part of a library of the product that the repository does not hold.
// A formatting sheet is a worksheet that GenerateFormattingSheet added to a workbook (known while the worksheet lives). It keeps its
// rules on two sample cells, one for the member (header) cells of a report and one for its data cells: their lock, their hidden
// formula and their data validation (a list of values), which the lock, hide and validation actions set on the selected sample
// cells; its option buttons (a group, one on) choose the member cells (rows, columns or both) that take the member rules. A refresh of
// a report on a sheet whose options name the formatting sheet applies each sample's rules to its cells.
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
        private static readonly ConditionalWeakTable<object, object> FormattingSheets = new ConditionalWeakTable<object, object>();
        internal const string HeaderSample = "B4", DataSample = "B5";
        // The option buttons of a group share the name before '_': which cells of a report's members take the member rules.
        internal const string AllMembers = "obMembers_All", RowMembers = "obMembers_Rows", ColumnMembers = "obMembers_Columns";
        public static string CHANGE_FIRST_MEMBER { get; set; }
        public static string CHANGE_SECOND_MEMBER { get; set; }
        public static void ClearMapOfIsAFormattingSheet() { }
        public static bool ContainsAFormattingSheet(object arg0) => arg0 is Xl._Workbook book && book.Worksheets.Cast<object>().Any(IsAFormattingSheet);
        public static string DOWN_FIRST_MEMBER { get; set; }
        public static string DOWN_SECOND_MEMBER { get; set; }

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
            sheet.get_Range("A3").Value2 = "Default format";
            sheet.get_Range("A4").Value2 = "Member cells";
            sheet.get_Range(HeaderSample).Value2 = "Member";
            sheet.get_Range("A5").Value2 = "Data cells";
            sheet.get_Range(DataSample).Value2 = 1000d;
            sheet.get_Range("A7").Value2 = "Member cells rules apply to";
            foreach (var option in new[] { AllMembers, RowMembers, ColumnMembers })
            {
                var button = sheet.Shapes.AddFormControl(Xl.XlFormControl.xlOptionButton, 120 * (option == AllMembers ? 1 : option == RowMembers ? 2 : 3), 120, 110, 16);
                button.Name = option;
                button.OnAction = "ButtonActionInEPMClientFormattingSheet";
                button.ControlFormat.Value = option == AllMembers ? Xl.ControlFormat.xlOn : Xl.ControlFormat.xlOff;
            }
            FormattingSheets.Add(sheet, null);
            return sheet;
        }
        public static System.Collections.Generic.List<string> GetFormattingSheets(Xl.Workbook book) => book.Worksheets.Cast<Xl._Worksheet>().Where(IsAFormattingSheet).Select(s => s.Name).ToList();
        public static void HideUnhideSelectedCells(global::Microsoft.Office.Interop.Excel._Worksheet arg0, bool arg1) => SelectedSamples(arg0).ForEach(sample => sample.FormulaHidden = arg1);
        public static bool IsAFormattingSheet(object sourceSheet) => sourceSheet != null && FormattingSheets.TryGetValue(sourceSheet, out _);
        public static bool IsDataOrLabelRange(global::Microsoft.Office.Interop.Excel.Range target) =>
            target != null && IsAFormattingSheet(target.Worksheet) && target.Cells.Cast<Xl.Range>().Any(IsSample);
        public static void LockUnlockSelectedCells(global::Microsoft.Office.Interop.Excel._Worksheet arg0, bool arg1) => SelectedSamples(arg0).ForEach(sample => sample.Locked = arg1);
        public static dynamic OB_DATABASE_LEVEL_HIERARCHY { get; set; }
        public static dynamic OB_RELATIVE_LEVEL_HIERARCHY { get; set; }
        public static void static_ActionOnMember(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, string identifier, string empty, string empty2) { }
        public static void static_AddOrRemoveDimension(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, object caller, object arg2, object arg3) { }
        public static void static_AddOrRemoveLevel(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, object caller) { }
        public static string UP_FIRST_MEMBER { get; set; }
        public static string UP_SECOND_MEMBER { get; set; }
        // The option clicked is on, the others of its group off.
        public static void updateOptionButton(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, global::Microsoft.Office.Interop.Excel.Shape activeControl)
        {
            string group = activeControl.Name.Split('_')[0] + "_";
            foreach (var option in sourceSheet.Shapes.Cast<Xl.Shape>().Where(o => o.Name.StartsWith(group, StringComparison.Ordinal)))
                option.ControlFormat.Value = option == activeControl ? Xl.ControlFormat.xlOn : Xl.ControlFormat.xlOff;
        }
        public static void UpdateStartFromTopCheckBox(global::Microsoft.Office.Interop.Excel._Worksheet sourceSheet, global::Microsoft.Office.Interop.Excel.Shape activeControl) { }

        private static bool IsSample(Xl.Range cell) =>
            string.Equals(cell.get_Address(false, false), HeaderSample, StringComparison.OrdinalIgnoreCase) || string.Equals(cell.get_Address(false, false), DataSample, StringComparison.OrdinalIgnoreCase);

        // The sample cells of the selection on a formatting sheet; a selection that holds none is told so and changes nothing.
        private static List<Xl.Range> SelectedSamples(Xl._Worksheet sheet)
        {
            var selection = sheet?.Application.Selection as Xl.Range;
            var samples = IsAFormattingSheet(sheet) && selection != null && selection.Worksheet == sheet
                ? selection.Cells.Cast<Xl.Range>().Where(IsSample).ToList() : new List<Xl.Range>();
            if (samples.Count == 0)
                MessageBoxControler.Show("Select the member or data sample cell of a formatting sheet (" + HeaderSample + " or " + DataSample + ").",
                    "Formatting sheet", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return samples;
        }

        // Gives the member and data cells of a report laid out on the sheet the rules of the formatting sheet that the sheet's options name.
        internal static void ApplyFormatting(Xl._Worksheet sheet, IEnumerable<Cell> rowHeaders, IEnumerable<Cell> columnHeaders, IEnumerable<Cell> data)
        {
            var options = DocumentOptionsRepository.GetSheetOptions(sheet) as SheetOptions;
            if (options == null || !options.IntelligentFormatting || string.IsNullOrEmpty(options.IntelligentFormattingSheet))
                return;
            var formatting = (sheet.Parent as Xl._Workbook)?.Worksheets.Cast<Xl._Worksheet>()
                .FirstOrDefault(s => IsAFormattingSheet(s) && string.Equals(s.Name, options.IntelligentFormattingSheet, StringComparison.OrdinalIgnoreCase));
            if (formatting == null)
                return;
            bool On(string option) => formatting.Shapes.Cast<Xl.Shape>().Any(o => o.Name == option && o.ControlFormat.Value == Xl.ControlFormat.xlOn);
            var header = formatting.get_Range(HeaderSample);
            Use(On(AllMembers) || On(RowMembers) ? header : null, sheet, rowHeaders);
            Use(On(AllMembers) || On(ColumnMembers) ? header : null, sheet, columnHeaders);
            Use(formatting.get_Range(DataSample), sheet, data);
        }

        // Gives the cells the sample's rules; no sample: Excel's defaults (locked, formula shown, no validation).
        private static void Use(Xl.Range sample, Xl._Worksheet sheet, IEnumerable<Cell> cells)
        {
            string list = sample?.Validation.Formula1;
            foreach (var cell in cells)
            {
                var target = (Xl.Range)sheet.Cells[cell.GetRow(), cell.GetCol()];
                target.Locked = sample?.Locked ?? true;
                target.FormulaHidden = sample?.FormulaHidden ?? false;
                target.Validation.Delete();
                if (list != null)
                    target.Validation.Add(Xl.XlDVType.xlValidateList, Formula1: list);
            }
        }
    }
}
