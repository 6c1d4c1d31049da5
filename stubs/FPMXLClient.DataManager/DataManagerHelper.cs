// Stand-in for FPMXLClient.DataManager.DataManagerHelper, part of a library of the product that the repository does not hold.
// The Data Manager's transformation and conversion files as workbooks: new ones start from the blank ones the server keeps
// under these names, copied into the local Data Manager folder; a file of the server is opened from a copy in that folder
// (team, sub-module, sub-folder) and sent back from there. A transformation workbook starts with an *OPTIONS section, a
// conversion workbook with the EXTERNAL and INTERNAL columns.
using System;
using System.IO;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.DataManager.Business;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.DataManager
{
    public partial class DataManagerHelper
    {
        // The local folder of the Data Manager files of a team and sub-module (made when missing).
        public static string GetFileRootFolder(string teamId, BPC10SubModule moduleType) =>
            Directory.CreateDirectory(Path.Combine(global::FPMXLClient.Office.FilesManagementHelper.LocalAppInfoRootPath, "DataManager", teamId ?? string.Empty, moduleType.ToString())).FullName;
        public static bool IsConversionFileNew(Excel._Workbook wb, bool arg1) => string.IsNullOrEmpty(wb.Path);
        public static bool IsConversionWorkbook(Excel._Workbook workbook) => FirstCell(workbook, "A1") == "EXTERNAL" && FirstCell(workbook, "B1") == "INTERNAL";
        public static bool IsTransformationFileNew(Excel._Workbook wb, bool arg1) => string.IsNullOrEmpty(wb.Path);
        public static bool IsTransformationWorkbook(Excel._Workbook workbook) => FirstCell(workbook, "A1") == "*OPTIONS";
        public static string NewConversionFileName { get; set; } = "NewConversion.xlsx";
        public static string NewTransformationFileName { get; set; } = "NewTransformation.xlsx";

        private static string FirstCell(Excel._Workbook workbook, string cell) =>
            Convert.ToString(((workbook?.Worksheets.Cast<object>().FirstOrDefault() as Excel._Worksheet)?.get_Range(cell).Value2))?.Trim().ToUpperInvariant();

        // Copies the file of the server into the local folder and opens it.
        public static void OpenDataManagerFile(object fileName, object subFolder, object selectedTeam, object subModule, out bool isServerFile)
        {
            var team = selectedTeam as BPC10Team;
            var path = new BPC10FilePath(team, BPC10Module.DataManager, subModule, subFolder as string ?? string.Empty, fileName as string);
            var local = LocalFile(team, path.SubFolder, path.SubModule, path.FileName);
            File.WriteAllBytes(local, DataManagerFilesBusinessContext.Instance.GetFile(path, null).FilesBytes);
            global::FPMXLClient.Office.OfficeApplicationManager.GetExcelApplication().Workbooks.Open(local);
            OpenedFiles[Path.GetFullPath(local)] = team;
            isServerFile = true;
        }

        // Saves the workbook in the local folder of the team's sub-folder, as an .xlsx file when the name has no extension.
        public static void SaveWorkbookOnDisk(Excel._Workbook wb, BPC10Team fileTeam, string fileName, object subFolder, object subModule, out string fileNameWithExtension)
        {
            fileNameWithExtension = LocalFile(fileTeam, subFolder as string, (BPC10SubModule)subModule, string.IsNullOrEmpty(Path.GetExtension(fileName)) ? fileName + ".xlsx" : fileName);
            wb.SaveAs(fileNameWithExtension);
            OpenedFiles[Path.GetFullPath(fileNameWithExtension)] = fileTeam;
        }

        // The local copies of the server's files, with the team each belongs to.
        internal static readonly System.Collections.Generic.Dictionary<string, BPC10Team> OpenedFiles = new System.Collections.Generic.Dictionary<string, BPC10Team>(StringComparer.OrdinalIgnoreCase);

        // Sends a saved file to the server, to the team's folder it was saved in locally.
        public static void SendDataManagerFile(string fileNameWithExtension, BPC10Team fileTeam, string fileName, object subModule)
        {
            var root = GetFileRootFolder(fileTeam?.Id, (BPC10SubModule)subModule);
            var folder = Path.GetDirectoryName(Path.GetFullPath(fileNameWithExtension));
            var subFolder = folder.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? folder.Substring(root.Length).Trim(Path.DirectorySeparatorChar) : string.Empty;
            var content = File.ReadAllBytes(fileNameWithExtension);
            DataManagerFilesBusinessContext.Instance.CreateFile(new BPC10FilePath(fileTeam, BPC10Module.DataManagement, subModule, subFolder, Path.GetFileName(fileNameWithExtension)), ref content, null);
        }

        // The server reads a conversion from its rows: they are sent beside the file, as <name>.xml.
        public static void SendXMLDataManagerFile(string fileNameWithExtension, BPC10Team fileTeam, string uniqueId, string fileName, object subModule)
        {
            var xml = Path.ChangeExtension(fileNameWithExtension, ".xml");
            using (var workbook = new ClosedXML.Excel.XLWorkbook(fileNameWithExtension))
                new System.Xml.Linq.XElement("Conversion", new System.Xml.Linq.XAttribute("Id", uniqueId ?? string.Empty),
                    workbook.Worksheets.First().RowsUsed().Skip(1).Select(r => new System.Xml.Linq.XElement("Row",
                        new System.Xml.Linq.XAttribute("External", r.Cell(1).GetString()), new System.Xml.Linq.XAttribute("Internal", r.Cell(2).GetString())))).Save(xml);
            SendDataManagerFile(xml, fileTeam, Path.GetFileName(xml), subModule);
        }

        // Saves the workbook and sends it to the server: a new file, or one saved as another, where the user chooses in the
        // server's folders, else where it was opened from. False when the user cancels.
        public static bool SaveToServer(Excel._Workbook workbook, BPC10SubModule subModule, bool saveAs)
        {
            string file = string.IsNullOrEmpty(workbook.Path) ? null : Path.GetFullPath(workbook.FullName);
            BPC10Team team;
            if (saveAs || file == null || !OpenedFiles.TryGetValue(file, out team))
            {
                using (var browser = new FileBrowserDialog(DataManagerFilesBusinessContext.Instance.GetCurrentTeams(true, true, false, false), BPC10Module.DataManager, subModule, global::FPMXLClient.Connection.ConnectionManager.DataManagerApplication))
                {
                    browser.DialogType = FILE_BROWSER_DIALOG_TYPE.SAVE;
                    if (global::FPMXLClient.UILayer.Classes.UIHelper.ShowDialog(browser) != System.Windows.Forms.DialogResult.OK || string.IsNullOrEmpty(browser.FileName))
                        return false;
                    team = browser.SelectedTeam;
                    SaveWorkbookOnDisk(workbook, team, browser.FileName, browser.FolderPath.SubFolder, subModule, out file);
                }
            }
            else
                workbook.Save();
            SendDataManagerFile(file, team, Path.GetFileName(file), subModule);
            return true;
        }

        private static string LocalFile(BPC10Team team, string subFolder, BPC10SubModule subModule, string fileName) =>
            Path.Combine(Directory.CreateDirectory(Path.Combine(GetFileRootFolder(team?.Id, subModule), subFolder ?? string.Empty)).FullName, fileName);
    }
}
