/*
 * Exposes automation entry points for an Excel add-in. They connect to a query silently, open
 * option and data manager dialogs, build or apply serialized member filters on the active report,
 * run data manager packages and package links, and launch Word or PowerPoint. Most methods follow
 * one pattern: call PreInitialize, delegate to AddIn or a manager class, and on failure log
 * through LogTraceHelper and then either hand the exception to
 * EPMExcelClientHelper.ManageException or rethrow it. Some entry points marshal their work through
 * InvokeOnMainThread. ApplyFilter maps each hierarchy of a deserialized filter onto the report's
 * axes, and GetHeaderCellInfo folds a member list into a single header cell.
 */
using System;
using System.Collections.Generic;
using FPMXLClient.Automation;
using System.Windows.Forms;
using FPMXLClient.ReportManagement;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.Connection;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.Logging;
using FPMXLClient.Actions.Automation;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.UILayer.Common;
using Microsoft.Office.Interop.Excel;
using log4net;
using BusinessObjects.DSWS.Analytics.DataProviders.Impl.IOM;
using FPMXLClient.OlapUtilities.BO;
using FPMXLClient.ReportManagement.BO;
using FPMXLClient.BOEIntegration.Classes;
using Extensibility;
using BusinessObjects.DSWS.Analytics.Elements.Impl.IOM;
using IAccessible = Microsoft.Office.Core.IAccessible;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.PowerPoint;
using System.IO;
using Microsoft.Office.Core;
using Mod = FPMXLClient.ReportManagement.Mod;
using FPMXLClient.WPFUILayer.UI.Functions;
using AnalyzerOne;

namespace FPMXLClient
{
    public partial class EPMAddInAutomation : _EPMAddInAutomation, _EPMAddInAutomation_old, _EPMAddInAutomation_8001_SP10, IEPMAutomation, IEPMExecuteAPI, IEPMActiveX, System.Reflection.IReflect
    {
        /// <summary>
        /// Copies the caller's arrays, pads or trims the values so there is one per name, and runs
        /// the connection on the main thread while FPMXlGlobals.SilentConnect is set. The ref
        /// arrays are read here but never reassigned.
        /// </summary>
        public void SilentConnectQuery(string connectionName, string user, string password, ref string[] variableNames, ref string[] variableValues)
        {

            // PreInitialize sits inside the try, so the finally block clears SilentConnect even
            // when PreInitialize throws.
            try
            {
                PreInitialize();
                FPMXlGlobals.SilentConnect = true;
                // ToArray makes new arrays, so the padding below never alters the arrays the
                // caller passed in.
                string[] localVariableNames = variableNames == null ? null : variableNames.ToArray();
                string[] localvariableValues = variableValues == null ? null : variableValues.ToArray();
                // Values are only rebuilt when names are given; with no names the values pass
                // through as copied.
                if (!localVariableNames.IsNullOrEmpty())
                {
                    // The values are rebuilt when they are missing or their count differs from the
                    // names. For example, names {A,B,C} with values {"x"} become {"x","",""}, and
                    // names {A} with values {"x","y"} become {"x"}.
                    if (variableValues.IsNullOrEmpty() || localVariableNames.Count() != variableValues.Count())
                    {
                        localvariableValues = new string[variableNames.Length];
                        for (int i = 0; i < variableNames.Length; i++)
                        {
                            // A missing position, a null entry or an empty entry each become
                            // string.Empty, so the connect call never receives null for a named
                            // variable.
                            if (variableValues == null || variableValues.Length <= i || string.IsNullOrEmpty(variableValues[i]))
                            {
                                localvariableValues[i] = string.Empty;
                            }
                            else
                            {
                                localvariableValues[i] = variableValues[i];
                            }
                        }
                    }
                }

                // The lambda captures the local copies, so the main-thread call sees the
                // normalized arrays rather than the caller's originals.
                InvokeOnMainThread(() => EPMFireFlyAutomationManager.SilentConnectQuery(connectionName, user, password, localVariableNames, localvariableValues));

            }
            finally
            {
                // Resetting the flag here keeps later, non-silent connections from inheriting
                // silent mode after either success or an exception.
                FPMXlGlobals.SilentConnect = false;
            }
        }

        /// <summary>
        /// Delegates directly, with no PreInitialize call and no logging or exception handling
        /// here.
        /// </summary>
        public void ExecuteDefaultReport()
        {
            EPMFireFlyAutomationManager.ExecuteDefaultReport();
        }

        /// <summary>
        /// Unlike SilentConnectQuery, the arrays are passed as given, with no padding, no silent
        /// flag and no main-thread marshalling.
        /// </summary>
        public void ConnectQuery(string connectionName, string user, string password, ref string[] variableNames, ref string[] variableValues)
        {
            EPMFireFlyAutomationManager.ConnectQuery(connectionName, user, password, variableNames, variableValues);
        }

        /// <summary>
        /// Triggers the add-in's submit command by its UI command identifier, so it behaves like
        /// the ribbon button.
        /// </summary>
        public void SaveWorksheetData()
        {
            try
            {
                PreInitialize();
                AddIn.ExecuteUICommand("SubmitSheetDataButton");
            }
            catch (Exception ex)
            {
                // Failures are logged under the UI macro category and passed to ManageException
                // instead of reaching the automation caller.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelClientUIMacro, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Undoes one add-in action. Unlike most methods here, it rethrows after logging, so the
        /// caller sees the exception.
        /// </summary>
        public void Back()
        {
            try
            {
                PreInitialize();
                AddIn.UndoOneAction();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }
        }

        /// <summary>
        /// Opens the global (user-level) options dialog. Errors are logged and handled by
        /// ManageException.
        /// </summary>
        public void OpenUserOptions()
        {
            try
            {
                PreInitialize();
                AddIn.DisplayGlobalOptions();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// The sheet options dialog is shown through InvokeOnMainThread, and the actual work sits
        /// in _OpenSheetOptions.
        /// </summary>
        public void OpenSheetOptions()
        {
            InvokeOnMainThread(_OpenSheetOptions);
        }

        /// <summary>
        /// Runs on the thread chosen by InvokeOnMainThread. Errors are logged and given to
        /// ManageException, so none propagate back through the marshalled call.
        /// </summary>
        private void _OpenSheetOptions()
        {
            try
            {
                PreInitialize();
                AddIn.LocalOptions();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Same marshalling pattern as OpenSheetOptions, for the current view options dialog.
        /// </summary>
        public void OpenContextOptions()
        {
            InvokeOnMainThread(_OpenContextOptions);
        }

        /// <summary>
        /// Main-thread body of OpenContextOptions. It opens the options for the current view.
        /// </summary>
        private void _OpenContextOptions()
        {
            try
            {
                PreInitialize();
                AddIn.CurrentViewOptions();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Shows the create filter dialog for the active connection and returns a two-element array
        /// holding the filter name and the serialized filter. It returns null when there is no
        /// Excel application, no workbook or no active connection. If the user cancels, both
        /// entries stay null. With no try block here, exceptions from the dialog or from
        /// deserialization reach the caller.
        /// </summary>
        public string[] CreateEditFilterOnActiveConnection(string name, string filter, string dimensionListToExclude)
        {
            var ret = new string[2];

            if (OfficeApplicationManager.GetExcelApplication() == null || OfficeApplicationManager.GetExcelActiveWorkbook() == null)
                return null;

            // The sheet wrapper is built before the connection check. It is used only to pass the
            // sheet options to the dialog's Init.
            var sheet = new EPMExcelSheet(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet);

            if (!ConnectionManager.HasActiveConnection())
            {
                return null;
            }

            // The filter is interpreted against the active connection's application, which is also
            // the application the dialog is initialised with.
            var app = ConnectionManager.GetActiveConnection().GetActiveApplication();
            
            InserteableMembersFilteringInfo filteringInfo = null;
            // No report exists in this context, so the filter is deserialized with a null report
            // and only the application. An empty filter string leaves filteringInfo null and the
            // dialog opens blank.
            if (!string.IsNullOrEmpty(filter)) filteringInfo = InserteableMembersFilteringInfo.LoadFromSerialization(null, app, filter);

            List<Dimension> dimensionsToExcludeFromList = new List<Dimension>();
            if(!string.IsNullOrEmpty(dimensionListToExclude))
            {
                // The exclusion list is semicolon-separated; for example "Time;Entity" gives two
                // lookups. A trailing semicolon yields an empty name, which is looked up too.
                string[] dimensionsToExclude = dimensionListToExclude.Split(';');
                foreach (string dimensionName in dimensionsToExclude)
                {
                    // Each lookup is guarded on its own, so an unknown dimension name is logged
                    // and skipped without aborting the others.
                    try
                    {
                        dimensionsToExcludeFromList.Add(app.GetDimensionInfo(dimensionName));
                    }
                    catch(Exception ex)
                    {
                        Logger.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                    }
                }
            }

            using (var dialog = new FPMXLClient.UILayer.UI.Forms.CreateFilterDialog())
            {
                // The name is only prefilled together with a parsed filter. A name passed without
                // a filter is ignored.
                if (filteringInfo != null)
                {
                    dialog.FilterName = name;
                    dialog.Filter = filteringInfo;
                }
                // Init runs after FilterName and Filter are set, so the dialog starts from those
                // values when a filter was supplied.
                dialog.Init(app, sheet.GetSheetOptions(), dimensionsToExcludeFromList);
                // The result is read only on OK, which makes ret[0] and ret[1] either both set or
                // both null.
                if (UIHelper.ShowDialog(dialog) == DialogResult.OK)
                {
                    ret[0] = dialog.FilterName;
                    ret[1] = dialog.Filter.GetSerializationString();
                }

            }

            return ret;
        }
       
        /// <summary>
        /// Applies a serialized filter to a report on the active sheet by replacing axis members or
        /// filter headers in the report definition. It returns silently when Excel or a workbook is
        /// missing, when the XML is empty, or when the sheet has no reports. Errors are logged and
        /// rethrown.
        /// </summary>
        public void ApplyFilter(string reportId, string xmlFilter)
        {
            try
            {
                if (OfficeApplicationManager.GetExcelApplication() == null || OfficeApplicationManager.GetExcelActiveWorkbook() == null)
                        return;

                if (string.IsNullOrEmpty(xmlFilter)) return;

                _Worksheet worksheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet;
                EPMReportManager rptManager = EPMExcelReportManagerRepository.GetReportManager(worksheet);

                // An empty or unknown report id falls back to the sheet's active report, as long
                // as the sheet holds at least one report.
                if (string.IsNullOrEmpty(reportId) || !rptManager.HasReport(reportId))
                {
                    if (rptManager.GetReportList().Count > 0)
                    {
                        reportId = rptManager.GetActiveReportIdentifier();
                    }
                    else
                    {
                        return;
                    }
                }

                DynamicReport activeReport = rptManager.LoadReport(reportId) as DynamicReport;
                // Unlike CreateEditFilterOnActiveConnection, the filter is deserialized in the
                // context of the loaded report and its OLAP application.
                InserteableMembersFilteringInfo filteringInfo = InserteableMembersFilteringInfo.LoadFromSerialization(activeReport, activeReport.OlapApplication, xmlFilter);

                if (filteringInfo != null)
                {
                    // These snapshots are position-aligned. Entry i of a members list is replaced
                    // using the index of a hierarchy or dimension in the matching list, so the
                    // code relies on GetMembersByHierarchy and GetHierarchiesUsed or
                    // GetDimensionsUsed returning the same order.
                    List<List<CellInfo>> downAxisMembers = activeReport.DownAxis.GetMembersByHierarchy();
                    List<Hierarchy> downAxisHierarchies = activeReport.DownAxis.GetHierarchiesUsed(true);
                    List<List<CellInfo>> acrossAxisMembers = activeReport.AcrossAxis.GetMembersByHierarchy();
                    List<Hierarchy> acrossAxisHierarchies = activeReport.AcrossAxis.GetHierarchiesUsed(true);
                    List<Dimension> rowDims = activeReport.DownAxis.GetDimensionsUsed(true);
                    List<Dimension> columnDims = activeReport.AcrossAxis.GetDimensionsUsed(true);
                    // Both projections keep FilterAxis order, so an index found in filterDims or
                    // filteringHierarchies addresses the same header in FilterAxis.
                    List<Dimension> filterDims = activeReport.FilterAxis.Select(h => h.Dimension).ToList();
                    List<Hierarchy> filteringHierarchies = activeReport.FilterAxis.Select(h => h.Hierarchy).ToList();
                    bool applyFilterToDownAxis = false;
                    bool applyFilterToAcrossAxis = false;
                    // When the application can mix hierarchy members, a filter hierarchy is
                    // matched through its parent dimension; otherwise it must equal an axis
                    // hierarchy exactly.
                    bool canMixHierarchyMembers = activeReport.OlapApplication.CanMixHierarchyMembers;
                    // Hidden filters are rebuilt from scratch on each call, so headers from an
                    // earlier ApplyFilter do not accumulate.
                    activeReport.HiddenFilterAxis = new List<Header>();

                    // Each filter entry goes to the first place it matches, checked in this order:
                    // down axis, across axis, visible filter axis. If none matches, it becomes a
                    // hidden filter header.
                    foreach (var filterHierarchyCell in filteringInfo.HierarchyToCellInfos)
                    {
                        if (canMixHierarchyMembers)
                        {
                            // Dimension-level match: any hierarchy of a dimension already on rows
                            // counts, because hierarchies of one dimension may be mixed.
                            if (rowDims.Contains(filterHierarchyCell.Key.Parent as Dimension))
                            {
                                applyFilterToDownAxis = true;
                                int index = rowDims.IndexOf((Dimension)filterHierarchyCell.Key.Parent);
                                // The whole member list at that row position is replaced by the
                                // filter's members. Nothing is merged with the existing selection.
                                downAxisMembers[index] = filterHierarchyCell.Value;

                            }
                            else if (columnDims.Contains(filterHierarchyCell.Key.Parent as Dimension))
                            {
                                applyFilterToAcrossAxis = true;
                                int index = columnDims.IndexOf((Dimension)filterHierarchyCell.Key.Parent);
                                acrossAxisMembers[index] = filterHierarchyCell.Value;
                            }
                            else if (filterDims.Contains(filterHierarchyCell.Key.Parent as Dimension))
                            {
                                int index = filterDims.IndexOf((Dimension)filterHierarchyCell.Key.Parent);
                                Header filterHeader = activeReport.FilterAxis[index];
                                // A visible filter header takes a single cell; an empty member
                                // list leaves the header unchanged because GetHeaderCellInfo
                                // returns null.
                                CellInfo cellInfo = GetHeaderCellInfo(filterHierarchyCell.Value, activeReport.OlapApplication);
                                if (cellInfo != null) filterHeader.CellInfo = cellInfo;
                            }
                            else
                            {
                                // Members whose dimension is on no axis still constrain the report
                                // through a hidden filter header built for this report.
                                CellInfo cellInfo = GetHeaderCellInfo(filterHierarchyCell.Value, activeReport.OlapApplication);

                                if (cellInfo != null)
                                    activeReport.HiddenFilterAxis.Add(new Header(cellInfo, new FPMXLClient.ReportManagement.Cell(1, 1), activeReport));
                            }
                        }
                        else
                        {
                            // Exact hierarchy match, since members from different hierarchies of
                            // one dimension cannot be mixed here.
                            if (downAxisHierarchies.Contains(filterHierarchyCell.Key))
                            {
                                applyFilterToDownAxis = true;
                                int index = downAxisHierarchies.IndexOf(filterHierarchyCell.Key);
                                downAxisMembers[index] = filterHierarchyCell.Value;
                            }
                            else if (acrossAxisHierarchies.Contains(filterHierarchyCell.Key))
                            {
                                applyFilterToAcrossAxis = true;
                                int index = acrossAxisHierarchies.IndexOf(filterHierarchyCell.Key);
                                acrossAxisMembers[index] = filterHierarchyCell.Value;
                            }
                            else if (filteringHierarchies.Contains(filterHierarchyCell.Key))
                            {
                                // Same in-place header update as the dimension branch, located by
                                // hierarchy position instead.
                                int index = filteringHierarchies.IndexOf(filterHierarchyCell.Key);
                                Header filterHeader = activeReport.FilterAxis[index];
                                CellInfo cellInfo = GetHeaderCellInfo(filterHierarchyCell.Value, activeReport.OlapApplication);
                                if (cellInfo != null) filterHeader.CellInfo = cellInfo;
                            }
                            else
                            {
                                CellInfo cellInfo = GetHeaderCellInfo(filterHierarchyCell.Value, activeReport.OlapApplication);

                                if (cellInfo != null)
                                    activeReport.HiddenFilterAxis.Add(new Header(cellInfo, new FPMXLClient.ReportManagement.Cell(1, 1), activeReport));
                            }
                        }
                    }

                    // An axis is reinitialised only if one of its positions was replaced. Filter
                    // headers were edited in place and need no rebuild, and nothing here
                    // re-renders the sheet.
                    if (applyFilterToDownAxis)
                    {
                        activeReport.DownAxis.InitFromDimSelection(downAxisMembers);
                    }

                    if (applyFilterToAcrossAxis)
                    {
                        activeReport.AcrossAxis.InitFromDimSelection(acrossAxisMembers);
                    }
                }

            }
            catch (Exception ex)
            {
                // Unlike the dialog methods, failures here are rethrown after logging, so the
                // automation caller receives them.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                throw;
            }

        }

        /// <summary>
        /// Collapses a member list into one header cell: null or empty returns null, and a single
        /// entry is returned as is. Several entries, for example [Jan, Feb], become a
        /// MultiMemberCellInfo with two members, each resolved against the given application.
        /// </summary>
        private CellInfo GetHeaderCellInfo(List<CellInfo> listOfCellInfo, IOlapApplication application)
        {
            if (listOfCellInfo == null || listOfCellInfo.Count == 0)
            {
                return null;
            }
            else if (listOfCellInfo.Count == 1)
            {
                return listOfCellInfo[0];
            }
            else
            {
                var multiMemberCellInfo = new MultiMemberCellInfo();
                foreach (var cellInfo in listOfCellInfo)
                    multiMemberCellInfo.Members.Add(cellInfo.GetMember(application));
                return multiMemberCellInfo;
            }
        }

        /// <summary>
        /// Creates a Word instance through the helper by ProgID and shows it. If the result is not
        /// a Word application, the null from the cast is silently ignored.
        /// </summary>
        public void LaunchWord()
        {
            try
            {
                PreInitialize();
                Microsoft.Office.Interop.Word.Application wordApp = EPMExcelClientHelper.CreateOfficeInstance("Word.Application") as Microsoft.Office.Interop.Word.Application;
                if(wordApp != null) wordApp.Visible = true;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        public void LaunchPowerPoint()
        {
            try
            {
                PreInitialize();
                // PowerPoint's Visible property takes an MsoTriState rather than a bool, unlike
                // Word's.
                Microsoft.Office.Interop.PowerPoint.Application powerPointApp = EPMExcelClientHelper.CreateOfficeInstance("PowerPoint.Application") as Microsoft.Office.Interop.PowerPoint.Application;
                if (powerPointApp != null) powerPointApp.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Opens the add-in's insert data dialog. Errors are logged and given to ManageException.
        /// </summary>
        public void OpenInsertDataDialog()
        {
            try
            {
                PreInitialize();
                AddIn.InsertData();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Refreshes the active report through the named UI command. Like SaveWorksheetData, it
        /// logs under the UI macro category.
        /// </summary>
        public void Refresh()
        {
            try
            {
                PreInitialize();
                AddIn.ExecuteUICommand("ResfreshActiveReport");
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelClientUIMacro, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }


        /// <summary>
        /// Word interop's Documents.Open takes every argument by ref as object, so the path is
        /// boxed into a local and Missing.Value fills the fifteen optional slots.
        /// </summary>
        public void OpenWordDocument(string filePath)
        {
            try
            {
                PreInitialize();
                object o = System.Reflection.Missing.Value;
                object file = filePath;
                Microsoft.Office.Interop.Word.Application wordApp = EPMExcelClientHelper.CreateOfficeInstance("Word.Application") as Microsoft.Office.Interop.Word.Application;
                if (wordApp != null)
                {
                    // The document is opened before the window is made visible, and DisplayAlerts
                    // is set only after opening.
                    wordApp.Documents.Open(ref file, ref o, ref o, ref o, ref o, ref o, ref o, ref o, ref o, ref o, ref o, ref o, ref o, ref o, ref o, ref o);
                    wordApp.Visible = true;
                    wordApp.DisplayAlerts = WdAlertLevel.wdAlertsAll;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Here the application is made visible first. The Open arguments after the path are
        /// ReadOnly false, Untitled false and WithWindow true.
        /// </summary>
        public void OpenPowerPointPresentation(string filePath)
        {
            try
            {
                PreInitialize();
                Microsoft.Office.Interop.PowerPoint.Application powerPointApp = EPMExcelClientHelper.CreateOfficeInstance("PowerPoint.Application") as Microsoft.Office.Interop.PowerPoint.Application;
                if (powerPointApp != null)
                {
                    powerPointApp.Visible = MsoTriState.msoTrue;
                    powerPointApp.Presentations.Open(filePath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Open Data Manager main window
        /// </summary>
        public void DataManagerOpen()
        {
            try
            {
                // The Office2003 flag selects the classic menu path; otherwise the ribbon tab is
                // reached through keyboard key tips.
                if (FPMXlGlobals.Office2003)
                    ClassicalMenu.DataManagerOpen();
                else
                {
                    PreInitialize();

                    // Send the data manager key tip to Excel to open its ribbon tab
                    string sendkey = string.Format("%{0}", RibbonUtilies.Properties.Resources.IDMS_DATA_MANAGER_MENU_KEYTIP);

                    Microsoft.Office.Interop.Excel._Application app = OfficeApplicationManager.GetExcelApplication();
                    if (app != null)
                    {
                        // The key tip is sent with Wait set to true, so Excel processes it before
                        // the two Escape presses, which are queued without waiting.
                        app.SendKeys(sendkey, true);
                        app.SendKeys("{ESC}", false);
                        app.SendKeys("{ESC}", false);
                    }
                }
            }
            catch (Exception e)
            {
                // This method rethrows after logging rather than calling ManageException.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        public SubclassHwnd s { get; set; }

        /// <summary>
        /// Open data manager package execution wizard
        /// </summary>
        public void DataManagerOpenRunPackageDialog()
        {
            try
            {
                // Opens the package execution wizard, leaving package selection to the user;
                // DataManagerRunPackage selects one by id instead.
                PreInitialize();
                AddIn.RunPackage();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Runs one package from the current user's package list, chosen by group id, package id
        /// and team id. The comparisons ignore case and culture. A null teamId and an empty package
        /// TeamId still match through the second condition, because String.Equals(null, "") is
        /// false.
        /// </summary>
        public void DataManagerRunPackage(string packageId, string groupId, string teamId)
        {
            // The trace scope covers the whole lookup and run, including the error path, and
            // closes when the using block ends.
            using (var perf = FPMXLClient.Logging.PerformanceTrace.StartMethodTrace(FPMXLClient.Logging.LoggingCategory.DataManager, packageId, groupId, teamId))
            {
                try
                {
                    // Precondition: Excel UI must be available for data manager requests on main thread

                    PreInitialize();

                    DataManager.Data.BPC10.Package packageToRun = null;
                    // The list is fetched for the current user group, so packages visible only to
                    // other users cannot be found.
                    var packageList = DataManager.Business.V10_BusinessContext.Instance.V10_GetPackageList(DataManager.Data.BPC10.UserGroup.User());
                    foreach (DataManager.Data.BPC10.Package package in packageList)
                    {
                        if ((String.Equals(package.GroupId, groupId, StringComparison.InvariantCultureIgnoreCase))
                            && (String.Equals(package.PackageId, packageId, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            if (String.Equals(package.TeamId, teamId, StringComparison.InvariantCultureIgnoreCase)
                                || (String.IsNullOrEmpty(package.TeamId) && String.IsNullOrEmpty(teamId)))
                            {
                                packageToRun = package;
                                // The loop stops at the first match, so if several packages
                                // satisfy the ids, the earliest in the list runs.
                                break;
                            }
                        }
                    }

                    if (packageToRun == null)
                    {
                        // Thrown inside the try, so the catch below logs it and passes it to
                        // ManageException instead of letting it reach the caller.
                        throw new FPMXLClient.Common.ExcelException(FPMXLClient.Common.Properties.Resources.IDS_DM_PackageNotFound);
                    }

                    DataManager.UI.Classes.RunPackageHelper.RunPackage(packageToRun);
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                    EPMExcelClientHelper.ManageException(ex);
                }
            }
        }

        /// <summary>
        /// Open data manager package linkage execution wizard
        /// </summary>
        public void DataManagerOpenRunPackageLinkDialog()
        {
            try
            {
                PreInitialize();
                // Opens the package link wizard, leaving link selection to the user.
                AddIn.RunPackageLink();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Runs a package link by id through the link wizard. Depending on the user's answer, it
        /// executes the link immediately, creates a schedule plan, or does both. If
        /// RunWizzardWithSchedulerLink returns false, nothing is run or scheduled.
        /// </summary>
        public void DataManagerRunPackageLink(string packageLinkId, string packageLinkName)
        {
            using (var perf = FPMXLClient.Logging.PerformanceTrace.StartMethodTrace(FPMXLClient.Logging.LoggingCategory.DataManager, packageLinkId, packageLinkName))
            {
                try
                {
                    // Precondition: Excel UI must be available for data manager requests on main thread

                    PreInitialize();

                    // The link object is built only from the caller's id and name; its details
                    // come from the server lookup below.
                    DataManager.Data.BPC10.PackageLink packageLinkToExecute = new DataManager.Data.BPC10.PackageLink() 
                    {
                        Description = "",
                        Name = packageLinkName,
                        Id = packageLinkId
                    };

                    // The details supply the package configuration used for both the immediate run
                    // and the schedule plan.
                    DataManager.Data.BPC10.PackageLinkDetail packageLinkDetails = DataManager.Business.V10_BusinessContext.Instance.V10_GetPackageLinkDetails(packageLinkToExecute.Id);

                    var wizzardmgr = new DataManager.UI.Classes.V10_WizzardManagerLink(packageLinkToExecute.Name, packageLinkDetails);
                    if (wizzardmgr.RunWizzardWithSchedulerLink(null, true))
                    {
                        // Immediate execution requested
                        if (wizzardmgr.WizzardQuestion == DataManager.UI.UserControls.WizzardQuestionChoice.Immediately || wizzardmgr.WizzardQuestion == DataManager.UI.UserControls.WizzardQuestionChoice.Both)
                        {
                            DataManager.Business.V10_BusinessContext.Instance.V10_RunPackageLink(packageLinkToExecute, packageLinkDetails.PackageConfiguration);
                            MessageBoxControler.Show(FPMXLClient.Common.Properties.Resources.DMPackageLinkImmediateRun, null, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        // Scheduling requested
                        if (wizzardmgr.WizzardQuestion == DataManager.UI.UserControls.WizzardQuestionChoice.Scheduled || wizzardmgr.WizzardQuestion == DataManager.UI.UserControls.WizzardQuestionChoice.Both)
                        {
                            // The plan uses the link id from the fetched details, together with
                            // the schedule built from the wizard's scheduler result.
                            DataManager.Business.V10_BusinessContext.Instance.V10_CreatePackageLinkPlan(
                                packageLinkDetails.PackageLink.Id,
                                packageLinkDetails.PackageConfiguration,
                                DataManager.UI.Classes.UIScheduleManager.GetScheduleDetail(wizzardmgr.SchedulerUI.GetResult())
                                );

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the lookup, the wizard, the run or the scheduling are logged and
                    // passed to ManageException.
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                    EPMExcelClientHelper.ManageException(ex);
                }
            }
        }
        
        public void DataManagerOpenScheduleStatusDialog()
        {
            try
            {
                PreInitialize();
                // Opens the schedule status dialog through the add-in.
                AddIn.ScheduleStatus();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Opens package status dialog
        /// </summary>
        public void DataManagerOpenViewStatusDialog()
        {
            try
            {
                PreInitialize();
                // Shows the status of package runs. Errors are logged and handled by
                // ManageException.
                AddIn.PackageStatus();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Opens package link status dialog
        /// </summary>
        public void DataManagerOpenViewLinkStatusDialog()
        {
            try
            {
                PreInitialize();
                // Same pattern as the package status dialog, for package links.
                AddIn.PackageLinkStatus();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Opens package organization dialog
        /// </summary>
        public void DataManagerOpenOrganizePackageDialog()
        {
            try
            {
                PreInitialize();
                // Opens the package list organization dialog through the add-in.
                AddIn.OrganizePackageList();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        public void DataManagerOpenDataPreviewDialog()
        {
            try
            {
                PreInitialize();
                // Opens the data preview dialog. Errors are logged and handled by ManageException.
                AddIn.DataPreview();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Opens file upload dialog
        /// </summary>
        public void DataManagerOpenFileUploadDialog()
        {
            try
            {
                PreInitialize();
                // Delegates to the add-in's file upload command after PreInitialize.
                AddIn.FileUpload();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Opens file download dialog
        /// </summary>
        public void DataManagerOpenFileDownloadDialog()
        {
            try
            {
                PreInitialize();
                // Delegates to the add-in's file download command after PreInitialize.
                AddIn.FileDownload();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Call to 'Create New Transformation Sheet' menu
        /// </summary>
        public void DataManagerCreateNewTransformationSheet()
        {
            try
            {
                PreInitialize();
                // Creates a new transformation file through the add-in.
                AddIn.NewTransformationFile();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Call to 'Manage Transformation Files ...' menu
        /// </summary>
        public void DataManagerOpenTransformationFileDialog()
        {
            try
            {
                PreInitialize();
                // Opens the transformation file management dialog through the add-in.
                AddIn.ManageTransformationFiles();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Call to 'Validate Transformation File ...' menu
        /// </summary>
        public void DataManagerValidateTransformationFileDialog()
        {
            try
            {
                PreInitialize();
                // Validates a transformation file through the add-in's validation command.
                AddIn.ValidateTransformationFile();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }
                
        /// <summary>
        /// Call to 'Validate Server Transformation File ...' menu
        /// </summary>
        public void DataManagerValidateServerTransformationFileDialog()
        {
            try
            {
                PreInitialize();
                // The server variant of the validation command, reached through its own add-in
                // method.
                AddIn.ValidateServerTransformationFile();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }

        /// <summary>
        /// Call to 'New Currency Conversion File ...' menu
        /// </summary>
        public void DataManagerCreateConversionFile()
        {
            try
            {
                PreInitialize();
                // Creates a new conversion file through the add-in.
                AddIn.NewConversionFile();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                EPMExcelClientHelper.ManageException(ex);
            }
        }
    }
}
