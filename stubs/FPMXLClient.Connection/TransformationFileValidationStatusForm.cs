// Stand-in for FPMXLClient.Connection.TransformationFileValidationStatusForm, part of a library of the product that the repository does not hold:
// validates a transformation workbook and shows the result, line by line. The file needs its *OPTIONS and *MAPPING sections;
// each mapping names a dimension of the Data Manager's model (or AMOUNT), and a column *COL(n) it reads must exist in the
// data file chosen for the validation, whose records are counted. A valid file is then saved to the server
// (DataManagerHelper.SaveToServer) when the user may and it is asked for (save as, or save on close).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.DataManager;
using FPMXLClient.DataManager.Business;
using FPMXLClient.DataManager.UI.Classes;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Connection
{
    public partial class TransformationFileValidationStatusForm : Form
    {
        private readonly Excel._Workbook _workbook;
        private readonly bool _saveAs;
        private readonly bool _save;
        private readonly bool _maySave;
        private readonly ListBox _messages = PlainDialog.List("Messages", DockStyle.Fill);

        public TransformationFileValidationStatusForm(Excel._Workbook excelActiveWorkbook, bool clientValidation, object saveAs, bool save, bool maySave)
        {
            _workbook = excelActiveWorkbook;
            _saveAs = saveAs is bool b && b;
            _save = save;
            _maySave = maySave;
            PlainDialog.Build(this, "Validation status", new Control[] { _messages }, PlainDialog.Button("Close", DialogResult.Cancel));
        }

        public global::FPMXLClient.ReportManagement.Migration.ValidationDataInfo ValidationData { get; set; }

        public bool StartValidation()
        {
            var messages = Validate(out int records);
            bool valid = messages.Count == 0;
            if (records >= 0)
                messages.Add(records + " records in the data file.");
            messages.Add(valid ? "The transformation file is valid." : "The transformation file is not valid.");
            if (valid && _maySave && (_saveAs || _save))
            {
                valid = DataManagerHelper.SaveToServer(_workbook, BPC10SubModule.Transformation, _saveAs);
                messages.Add(valid ? "Saved on the server: " + _workbook.Name : "Not saved.");
            }
            PlainDialog.Fill(_messages, messages);
            return valid;
        }

        private List<string> Validate(out int records)
        {
            var errors = new List<string>();
            var sheet = _workbook?.Worksheets.Cast<object>().FirstOrDefault() as Excel._Worksheet;
            int rows = sheet == null ? 0 : sheet.UsedRange.Row + sheet.UsedRange.Rows.Count - 1;
            var lines = Enumerable.Range(1, rows).Select(r => Convert.ToString(sheet.get_Range("A" + r).Value2)?.Trim()).Where(l => !string.IsNullOrEmpty(l)).ToList();
            foreach (var section in new[] { "*OPTIONS", "*MAPPING" })
                if (!lines.Contains(section, StringComparer.OrdinalIgnoreCase))
                    errors.Add("No " + section + " section.");
            var store = LocalServer.Through(ConnectionManager.DataManagerConnection);
            var dimensions = store.GetDimensions();
            var data = ReadDataFile();
            int columns = data.Count == 0 ? int.MaxValue : data[0].Split(',').Length;
            var mapping = lines.SkipWhile(l => !string.Equals(l, "*MAPPING", StringComparison.OrdinalIgnoreCase)).Skip(1).TakeWhile(l => !l.StartsWith("*", StringComparison.Ordinal));
            foreach (var line in mapping)
            {
                var name = line.Split('=')[0].Trim();
                if (!line.Contains("=") || (!string.Equals(name, "AMOUNT", StringComparison.OrdinalIgnoreCase) && !dimensions.Contains(name, StringComparer.OrdinalIgnoreCase)))
                    errors.Add("No dimension " + name + " in " + store.Model + ".");
                foreach (Match column in Regex.Matches(line, @"\*COL\((\d+)\)", RegexOptions.IgnoreCase))
                    if (int.Parse(column.Groups[1].Value) > columns)
                        errors.Add("The data file has no column " + column.Groups[1].Value + ".");
            }
            bool header = lines.Any(l => Regex.IsMatch(l, @"^HEADER\s*=\s*YES$", RegexOptions.IgnoreCase));
            records = ValidationData?.DataFile == null ? -1 : Math.Max(0, data.Count - (header ? 1 : 0));
            return errors;
        }

        // The lines of the data file chosen for the validation (none: empty).
        private List<string> ReadDataFile()
        {
            var path = ValidationData?.DataFile;
            if (path == null)
                return new List<string>();
            var text = Encoding.UTF8.GetString(DataManagerFilesBusinessContext.Instance.GetFile(path, null).FilesBytes);
            return text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
