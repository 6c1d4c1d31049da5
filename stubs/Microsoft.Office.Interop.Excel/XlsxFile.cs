// Stand-in for the file side of Excel (Microsoft.Office.Interop.Excel): reads and writes the in-memory
// workbook as an .xlsx file through ClosedXML: values, formulas (with the value each showed, which ClosedXML does not write
// and the Open XML SDK writes after it, as Excel keeps it), number formats, cell protection, list validations, defined
// names; a sheet's form controls (Shapes), which ClosedXML does not write, go in a custom property of the file ("Shapes <sheet>")
// whose text holds, for each, its type, place, value, visibility, name, macro and alternative text.
using System;
using System.Linq;
using ClosedXML.Excel;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Unlike a file Excel writes, only what is listed above is kept. Anything else of the
    /// in-memory workbook, such as column widths, fonts or charts, is not written, so it is not
    /// there after a Load.
    /// </summary>
    internal static class XlsxFile
    {
        private const string ShapesProperty = "Shapes ";
        // Excel's error values, as a CVErr reaches .NET (0x800A0000 + the error's number), and as the file writes them.
        private static readonly int[] ErrorCodes = { 2000, 2007, 2015, 2023, 2029, 2036, 2042 };
        private static readonly string[] ErrorTexts = { "#NULL!", "#DIV/0!", "#VALUE!", "#REF!", "#NAME?", "#NUM!", "#N/A" };
        private const int CVErr = unchecked((int)0x800A0000);

        public static void Save(Workbook book, string file)
        {
            using (var xl = new XLWorkbook())
            {
                foreach (Worksheet sheet in book.Sheets.Cast<object>().OfType<Worksheet>())
                {
                    var ws = xl.Worksheets.Add(sheet.Name);
                    foreach (var p in sheet.Stored())
                    {
                        var cell = ws.Cell(p.Key.Key, p.Key.Value);
                        var d = p.Value;
                        if (d.Formula != null) cell.FormulaA1 = d.Formula.Substring(1);
                        else if (d.Value is double n) cell.Value = n;
                        else if (d.Value is bool b) cell.Value = b;
                        else if (d.Value is DateTime t) cell.Value = t;
                        else if (d.Value != null) cell.Value = Convert.ToString(d.Value, System.Globalization.CultureInfo.InvariantCulture);
                        if (d.NumberFormat != null) cell.Style.NumberFormat.Format = d.NumberFormat;
                        if (!d.Locked) cell.Style.Protection.Locked = false;
                        if (d.FormulaHidden) cell.Style.Protection.Hidden = true;
                        if (d.Comment != null) cell.CreateComment().AddText(d.Comment.Text());
                        // A list of values is written as Excel writes it, in quotes; a reference to cells as it is.
                        if (d.Validation != null) cell.CreateDataValidation().List(d.Validation.StartsWith("=") ? d.Validation.Substring(1) : "\"" + d.Validation + "\"");
                    }
                    if (sheet.Shapes.Count > 0)
                        xl.CustomProperties.Add(ShapesProperty + sheet.Name, string.Join(" ", sheet.Shapes.Items.Select(s => string.Join(";",
                            new object[] { s.FormControlType, s.Left, s.Top, s.ControlFormat.Value, s.Visible, s.Name, s.OnAction, s.AlternativeText }
                                .Select(f => Uri.EscapeDataString(Convert.ToString(f, System.Globalization.CultureInfo.InvariantCulture) ?? ""))))));
                    if (sheet.Visible != XlSheetVisibility.xlSheetVisible) ws.Visibility = sheet.Visible == XlSheetVisibility.xlSheetHidden ? XLWorksheetVisibility.Hidden : XLWorksheetVisibility.VeryHidden;
                }
                foreach (Name name in book.Names)
                {
                    string refersTo = Convert.ToString(name.RefersTo);
                    if (!string.IsNullOrEmpty(refersTo)) xl.DefinedNames.Add(name.Name, refersTo.TrimStart('=')).Visible = name.Visible;
                }
                if (book.ActiveSheetObject != null) xl.Worksheet(book.ActiveSheetObject.Name).SetTabActive();
                xl.SaveAs(file);
            }
            using (var doc = SpreadsheetDocument.Open(file, true))
                foreach (var s in doc.WorkbookPart.Workbook.Descendants<X.Sheet>())
                {
                    var part = (WorksheetPart)doc.WorkbookPart.GetPartById(s.Id);
                    var shown = ((Worksheet)book.Sheets[s.Name.Value]).Stored().Where(p => p.Value.Formula != null && p.Value.Value != null)
                        .ToDictionary(p => A1.ColumnName(p.Key.Value) + p.Key.Key, p => p.Value.Value);
                    foreach (var cell in part.Worksheet.Descendants<X.Cell>())
                    {
                        object v;
                        if (cell.CellFormula == null || !shown.TryGetValue(cell.CellReference, out v)) continue;
                        int error = v is int code ? Array.IndexOf(ErrorCodes, code - CVErr) : -1;
                        if (v is bool b) { cell.DataType = X.CellValues.Boolean; cell.CellValue = new X.CellValue(b ? "1" : "0"); }
                        else if (error >= 0) { cell.DataType = X.CellValues.Error; cell.CellValue = new X.CellValue(ErrorTexts[error]); }
                        else if (v is double || v is decimal || v is int) cell.CellValue = new X.CellValue(Convert.ToDouble(v).ToString("R", System.Globalization.CultureInfo.InvariantCulture));
                        else { cell.DataType = X.CellValues.String; cell.CellValue = new X.CellValue(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)); }
                    }
                    part.Worksheet.Save();
                }
        }

        public static void Load(Workbook book, string file)
        {
            // Excel opens a workbook by its content, whatever the extension of its file (a downloaded .tmp one too).
            using (var stream = System.IO.File.OpenRead(file))
            using (var xl = new XLWorkbook(stream))
            {
                foreach (var ws in xl.Worksheets)
                {
                    var sheet = book.Sheets.AddSheet(null, null, ws.Name);
                    if (ws.Visibility != XLWorksheetVisibility.Visible) sheet.Visible = ws.Visibility == XLWorksheetVisibility.Hidden ? XlSheetVisibility.xlSheetHidden : XlSheetVisibility.xlSheetVeryHidden;
                    foreach (var cell in ws.CellsUsed(XLCellsUsedOptions.All))
                    {
                        var d = sheet.Cell(cell.Address.RowNumber, cell.Address.ColumnNumber);
                        if (cell.HasFormula) d.Formula = "=" + cell.FormulaA1;
                        var v = cell.CachedValue;
                        if (v.IsNumber) d.Value = v.GetNumber();
                        else if (v.IsBoolean) d.Value = v.GetBoolean();
                        else if (v.IsDateTime) d.Value = v.GetDateTime().ToOADate();
                        else if (v.IsTimeSpan) d.Value = v.GetTimeSpan().TotalDays;
                        else if (v.IsText && v.GetText().Length > 0) d.Value = v.GetText();
                        else if (v.IsError) d.Value = CVErr + ErrorCodes[Array.IndexOf(ErrorTexts, v.ToString())];
                        string format = cell.Style.NumberFormat.Format;
                        if (!string.IsNullOrEmpty(format)) d.NumberFormat = format;
                        d.Locked = cell.Style.Protection.Locked;
                        d.FormulaHidden = cell.Style.Protection.Hidden;
                        if (cell.HasComment) d.Comment = new Comment(new Range(sheet, cell.Address.RowNumber, cell.Address.ColumnNumber, cell.Address.RowNumber, cell.Address.ColumnNumber), cell.GetComment().Text);
                    }
                    foreach (var validation in ws.DataValidations.Where(v => v.AllowedValues == XLAllowedValues.List))
                        foreach (var cell in validation.Ranges.SelectMany(r => r.Cells(false)))
                            sheet.Cell(cell.Address.RowNumber, cell.Address.ColumnNumber).Validation = validation.Value.StartsWith("\"") ? validation.Value.Trim('"') : "=" + validation.Value;
                    var shapes = xl.CustomProperties.FirstOrDefault(p => p.Name == ShapesProperty + ws.Name);
                    foreach (string text in Convert.ToString(shapes?.Value ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        var f = text.Split(';').Select(Uri.UnescapeDataString).ToArray();
                        // A form control comes back with zero width and height, because only its
                        // place is stored; Excel keeps a control's size in the file.
                        var shape = sheet.Shapes.AddFormControl((XlFormControl)Enum.Parse(typeof(XlFormControl), f[0]), 0, 0, 0, 0);
                        shape.Left = float.Parse(f[1], System.Globalization.CultureInfo.InvariantCulture);
                        shape.Top = float.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture);
                        shape.ControlFormat.Value = int.Parse(f[3], System.Globalization.CultureInfo.InvariantCulture);
                        shape.Visible = bool.Parse(f[4]);
                        shape.Name = f[5];
                        shape.OnAction = f[6];
                        shape.AlternativeText = f[7];
                    }
                }
                if (book.Sheets.Count == 0) book.Sheets.AddSheet(null, null, "Sheet1");
                foreach (var name in xl.DefinedNames)
                    book.Names.Add(name.Name, "=" + name.RefersTo, name.Visible);
                var active = xl.Worksheets.FirstOrDefault(w => w.TabActive);
                if (active != null) book.ActiveSheetObject = (_Worksheet)book.Sheets[active.Name];
            }
        }
    }
}
