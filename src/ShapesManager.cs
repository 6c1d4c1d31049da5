/*
 * Attaches hot shapes to the active dynamic report and runs them. A hot shape is a link from the
 * sheet to an Excel, Word or PowerPoint file, either local or held on the BPC file service. An
 * instance captures the active report, its connection, a shape writer and the current selection
 * when it is created; AddHotShape and RemoveHotShape then work on that captured state and save the
 * report. The static entry points serve the task pane, the ribbon and a macro assigned to a shape.
 * Each finds the report under a cell or shape, then its hot shape and members, and passes them to
 * ExecuteAction, which classifies the target file by extension and picks an executor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.XLServices.Files;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;
using FPMXLClient.Connection.Interface;
using FPMXLClient.Actions.Data;
using DialogResult = System.Windows.Forms.DialogResult;
using FPMXLClient.DataManager.UI.Forms;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.Logging;
using FPMXLClient.Persistence;
using FPMXLClient.Common;
using FPMXLClient.Shapes;
using FPMXLClient.Office.HotShapes;
using FPMXLClient.Common.Properties;
using _Application = Microsoft.Office.Interop.Excel._Application;
using _Worksheet = Microsoft.Office.Interop.Excel._Worksheet;

namespace FPMXLClient
{
    public class ShapesManager
    {
        #region internal types

        /// <summary>
        /// Returned by GetDocumentType. Unkown never leaves that method, because it throws instead.
        /// </summary>
        internal enum DocumentType { Unkown, Xl, Ppt, Doc };

        #endregion internal types

        #region Fields

        /// <summary>
        /// Selection at construction time. The `as` cast gives null when something other than a
        /// cell range is selected, and later selection changes are not seen.
        /// </summary>
        private Range _activeRange;

        /// <summary>
        /// Null when the report's connection is not open; AddHotShape then shows an information
        /// dialog instead of adding.
        /// </summary>
        private IConnection _connection;

        private ExcelReportHotShapesWriter _hotShapesWriter;

        private List<string> dependantDynamicReportsIds;

        private IDynamicReport _report;

        private EPMReportManager _reportManager;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// With no active report the constructor returns early and leaves every field null. That is
        /// why each instance method tests _report first.
        /// </summary>
        public ShapesManager()
        {
            _reportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.OfficeApplication.GetActiveContainer());
            _report = _reportManager.GetActiveReport();

            if (_report == null)
                return;

            dependantDynamicReportsIds = _reportManager.GetReportAndDependencies(_report).ToList();

            _connection = GetConnection(_report);
            _hotShapesWriter = new ExcelReportHotShapesWriter(_report);

            _activeRange = OfficeApplicationManager.GetExcelApplication().Selection as Range;
        }

        #endregion Constructors

        #region Private properties

        private static FilesBusinessContext _fileBusiness;

        /// <summary>
        /// Built lazily from whatever connection is active on first access, then cached in a static
        /// field shared by all instances. A later change of connection does not replace it.
        /// </summary>
        internal static FilesBusinessContext FilesBusiness
        {
            get { return _fileBusiness ?? (_fileBusiness = new FilesBusinessContext(ConnectionManager.GetActiveConnection())); }
        }

        #endregion Private properties

        #region Public methods

        public bool AddHotShape(HotShapeType hotShapeType)
        {
            return AddHotShape(hotShapeType, null);
        }

        /// <summary>
        /// A non-empty filePath skips the file dialogs and always makes the link Local. Otherwise
        /// the user picks a file, and cancelling returns false before anything is written.
        /// </summary>
        internal bool AddHotShape(HotShapeType hotShapeType, string filePath)
        {
            if (_report == null)
                return false;

            if (_connection == null)
            {
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Information, Resources.Error, Resources.IDSE_ERR_CONNECTION_REQUIRED);
                return false;
            }

            // Building comes before any dialog, so a null shape from the writer aborts without
            // prompting the user.
            var hotShape = _hotShapesWriter.BuildHotShape(hotShapeType, _activeRange);

            if (hotShape == null)
                return false;

            // File path manage by external application
            if (!string.IsNullOrEmpty(filePath))
                SetHotShapeFilePath(hotShape, filePath);
            else if (!ChooseHotLinkFile(hotShape))
                return false;

            // The shape is registered in the report's list before it is drawn and the report is
            // saved. The save therefore persists the new entry.
            _report.HotShapeList.Add(hotShape);

            _hotShapesWriter.WriteHotShape(hotShape, false);
            _reportManager.SaveReport(_report, false);

            return true;
        }

        /// <summary>
        /// Whether an Excel target opens in the same application comes from the user preference.
        /// ExecuteAction may still force this off for other file types.
        /// </summary>
        public static bool HotLinkActionFromTaskPane(IDynamicReport report, HotShape hotShape, List<Member> members)
        {
            if (hotShape == null)
                return false;

            return ExecuteAction(report, hotShape, members, UserPreferenceHelperBase.QuickLinkInTheSameApplication);
        }

        /// <summary>
        /// Resolves the hot shape from the active cell. When several reports intersect that cell,
        /// only the first one returned is used.
        /// </summary>
        public static bool HotLinkActionFromRibbon()
        {
            var activeSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet;
            var xlApp = OfficeApplicationManager.GetExcelApplication();
            var activeCell = xlApp.ActiveCell;

            var reportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.OfficeApplication.GetActiveContainer());
            var intersectingReports = EPMExcelHelper.GetIntersectingReports(activeSheet, activeCell, reportManager.GetAllConnectedReports());

            if (intersectingReports == null || intersectingReports.Count == 0)
                return false;

            var excelReportHotShapesWriter = new ExcelReportHotShapesWriter(intersectingReports[0].Key);

            var hotShape = excelReportHotShapesWriter.GetHotShapeToExecute(activeCell);
            if (hotShape == null)
                return false;

            var members = ExcelReportHotShapesWriter.GetMembers(intersectingReports[0].Key, hotShape, activeCell);

            return ExecuteAction(intersectingReports[0].Key, hotShape, members, UserPreferenceHelperBase.QuickLinkInTheSameApplication);
        }

        /// <summary>
        /// Meant to run as a shape's macro: Excel's Caller is a string holding the shape name in
        /// that case. Any other caller type, such as a range, yields false.
        /// </summary>
        public static bool HotLinkAction()
        {
            var xlApp = OfficeApplicationManager.GetExcelApplication(); 
            var calledBy = xlApp.get_Caller(Type.Missing);
            var activeSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet;

            if ((calledBy != null) && (calledBy.GetType() == typeof(string)))
            {
                var calledShape = activeSheet.Shapes.Item((string)calledBy);
                if (calledShape != null)
                {
                    var reportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.OfficeApplication.GetActiveContainer());                    
                    var intersectingReports = EPMExcelHelper.GetIntersectingReports(activeSheet, calledShape.TopLeftCell, reportManager.GetAllConnectedReports());

                    if (intersectingReports == null || intersectingReports.Count == 0)
                        return false;

                    // The shape's AlternativeText must equal the hot shape Id, or nothing is
                    // executed.
                    var hotShape = intersectingReports[0].Key.HotShapeList.FirstOrDefault(h => h.Id == calledShape.AlternativeText);
                    if (hotShape == null)
                        return false;

                    // Unlike the ribbon path, members here are read from the clicked shape and
                    // sheet rather than from a cell.
                    var members = ExcelReportHotShapesWriter.GetMembers(calledShape, activeSheet);
                    return ExecuteAction(intersectingReports[0].Key, hotShape, members, UserPreferenceHelperBase.QuickLinkInTheSameApplication);
                }
            }

            return false;
        }

        /// <summary>
        /// Overload that always opens the target outside the current application.
        /// </summary>
        public static bool ExecuteAction(DynamicReport report, HotShape hotShape, List<Member> listMembers)
        {
            return ExecuteAction(report, hotShape, listMembers, false);
        }

        public static bool ExecuteAction(IDynamicReport report, HotShape hotShape, List<Member> listMembers, bool sameApplication)
        {
            var documentType = GetDocumentType(hotShape);

            // Only Excel targets may open in the same application; Word and PowerPoint always get
            // false.
            if (documentType != DocumentType.Xl)
                sameApplication = false;

            // When the host reports version 15, Excel targets go to the 2013 executor. Every other
            // case, including Word and PowerPoint, goes to the general executor together with the
            // document type.
            if (documentType == DocumentType.Xl && OfficeApplicationManager.OfficeApplication.GetVersion() == 15)
                return ShapesManagerExecutorXl2013.ExecuteAction(report, hotShape, listMembers, sameApplication);
            return ShapesManagerExecutor.ExecuteAction(report, hotShape, listMembers, sameApplication, documentType);
        }

        /// <summary>
        /// Logs and then throws for a null or empty name, so callers never get an empty path back.
        /// </summary>
        internal static void CheckIfEvHotFileIsNotEmpty(string fileaname)
        {
            if (String.IsNullOrEmpty(fileaname))
            {
                var fpmXlClientException = new FPMXLClientException("UILayer:UI:Classes:Shapes:ShapesManager:HotLinkAction() : EvHot action invalid filename : " + fileaname);
                Logger.Error(LoggingCategory.AnalyzerOne, fpmXlClientException);
                throw fpmXlClientException;
            }
        }

        /// <summary>
        /// BPC10 links read the name from Bpc10FilePath; all others use FilePath. The extension is
        /// lower-cased first, so "Plan.XLSM" gives ".xlsm" and maps to Xl. A name with no extension
        /// gives an empty string, falls to default and throws, so this method only ever returns
        /// Doc, Xl or Ppt.
        /// </summary>
        internal static DocumentType GetDocumentType(HotShape hotShape)
        {
            var documentType = DocumentType.Unkown;
            string extension;

            if (hotShape.HotShapeLinkType == HotShapeLinkType.BPC10)
            {
                CheckIfEvHotFileIsNotEmpty(hotShape.Bpc10FilePath.FileName);
                extension = Path.GetExtension(hotShape.Bpc10FilePath.FileName);
            }
            else
            {
                CheckIfEvHotFileIsNotEmpty(hotShape.FilePath);
                extension = Path.GetExtension(hotShape.FilePath);
            }

            if (extension != null)
                extension = extension.ToLower();

            switch (extension)
            {
                case ".doc":
                case ".docx":
                case ".docm":
                case ".dot":
                case ".dotx":
                case ".dotm":
                    documentType = DocumentType.Doc;
                    break;

                case ".xls":
                case ".xlsx":
                case ".xlsm":
                case ".xlt":
                case ".xltx":
                case ".xltm":
                case ".xlsb":
                    documentType = DocumentType.Xl;
                    break;

                case ".ppt":
                case ".pptx":
                case ".pptm":
                case ".pot":
                case ".potx":
                case ".potm":
                    documentType = DocumentType.Ppt;
                    break;

                default:
                    documentType = DocumentType.Unkown;
                    break;
            }
            if (documentType == DocumentType.Unkown)
            {
                Logger.Error(LoggingCategory.AnalyzerOne, "UILayer:UI:Classes:Shapes:ShapesManager:HotLinkAction() : Can not determine extension file type");
                throw new FPMXLClientException("UILayer:UI:Classes:Shapes:ShapesManager:HotLinkAction() : Can not determine extension file type");
            }
            return documentType;
        }

        public bool RemoveHotShape(HotShapeType hotShapeType)
        {
            if (_report == null)
                return false;

            // Pending window messages are processed before shapes are removed.
            System.Windows.Forms.Application.DoEvents();

            // Removes the shapes of the given type within the range captured at construction, then
            // saves the report.
            _hotShapesWriter.RemoveHotShapes(hotShapeType, _activeRange);
            _reportManager.SaveReport(_report, false);

            return true;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Opens the BPC file browser in open mode, filtered to macros, documents and presentations
        /// on the user's current teams. It re-reads the active report from the active container,
        /// and returns null when the dialog is not confirmed with OK.
        /// </summary>
        private BPC10FilePath ChooseBPCHotLinkFile(IConnection connection)
        {
            IOfficeConnectionContainer officeConnectionContainer = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
            var reportManager = EPMExcelReportManagerRepository.GetReportManager(officeConnectionContainer);
            var report = reportManager.GetActiveReport();

            var browserFilters = new Dictionary<BrowserFilter, BPC10SubModule>();
            browserFilters.Add(BrowserFilter.xlFilter, BPC10SubModule.Macro);
            browserFilters.Add(BrowserFilter.doFilter, BPC10SubModule.Document);
            browserFilters.Add(BrowserFilter.ppFilter, BPC10SubModule.Presentation);

            using (var browserDlg = new FileBrowserDialog(connection, new FilesBusinessContext(connection).GetCurrentTeams(true, true, false, false), BPC10Module.Files, browserFilters, report.OlapApplication))
            {
                browserDlg.DialogType = FILE_BROWSER_DIALOG_TYPE.OPEN;

                if (UIHelper.ShowDialog(browserDlg) != System.Windows.Forms.DialogResult.OK)
                    return null;

                return browserDlg.FilePath;
            }
        }

        /// <summary>
        /// The BPC browser is used only when the connection is a file-service connection and the
        /// preference does not ask for local links; otherwise a local file is chosen. Either cancel
        /// returns false and leaves the shape unchanged.
        /// </summary>
        private bool ChooseHotLinkFile(HotShape hotShape)
        {
            var connection = _connection as IFileServiceConnection;

            // if hot shape in BPC application and in the hotlink preference hot link in BPC not in local file
            if (connection != null && UserPreferenceHelperBase.LinkIsLocal == false)
            {
                var filePath = ChooseBPCHotLinkFile(_connection);
                if (filePath == null)
                    return false;

                hotShape.Bpc10FilePath = filePath;
                hotShape.HotShapeLinkType = HotShapeLinkType.BPC10;

                return true;
            }

            var localFilePath = ChooseLocalHotLinkFile();
            if (string.IsNullOrEmpty(localFilePath))
                return false;

            SetHotShapeFilePath(hotShape, localFilePath);
            return true;
        }

        /// <summary>
        /// Always marks the link Local, even when the path came from an external application.
        /// </summary>
        private void SetHotShapeFilePath(HotShape hotShape, string localFilePath)
        {
            hotShape.HotShapeLinkType = HotShapeLinkType.Local;
            hotShape.FilePath = localFilePath;
        }

        /// <summary>
        /// The filter offers only .xlsx/.xls, .docx/.doc and .pptx/.ppt, which is narrower than the
        /// set GetDocumentType accepts. Cancelling returns null.
        /// </summary>
        private string ChooseLocalHotLinkFile()
        {
            using (var openFileDlg = new OpenFileDialog())
            {
                openFileDlg.Filter = "Excel 2007 or 2003 files (*.xlsx,*.xls)|*.xlsx;*.xls";
                openFileDlg.Filter += "|Word 2007 or 2003 files (*.docx,*.doc)|*.docx;*.doc";
                openFileDlg.Filter += "|Powerpoint 2007 or 2003 files (*.pptx,*.ppt)|*.pptx;*.ppt";
                openFileDlg.Title = Resources.HotLinkSelectLocalFile;

                if (UIHelper.ShowDialog(openFileDlg) == DialogResult.OK)
                    return openFileDlg.FileName;
            }
            return null;
        }

        /// <summary>
        /// Returns null when there is no report or its connection is not open, rather than opening
        /// one.
        /// </summary>
        private static IConnection GetConnection(IDynamicReport report)
        {
            if ((report == null) || (ConnectionManager.IsConnectionOpened(report.ConnectionDescriptor) == false))
                return null;

            return ConnectionManager.GetConnection(report.ConnectionDescriptor);
        }

        #endregion Private methods
    }
}
