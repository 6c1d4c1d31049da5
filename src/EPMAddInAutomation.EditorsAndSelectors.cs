/*
 * Exposes the add-in's automation entry points: drill-through, expand/collapse, comments, work
 * status, planning functions, report and connection editors, member selectors, data submission and
 * query access modes. Most public methods call PreInitialize and then hand off to AddIn or another
 * helper. Some log and rethrow errors, while others log them and pass them to
 * EPMExcelClientHelper.ManageException, which keeps the exception from the caller. Methods that
 * open editors or selectors run their private underscore-prefixed twin through InvokeOnMainThread,
 * and any return value is passed back in a captured local. The member selector paths turn a
 * connection string and a dimension or hierarchy name into a dialog, then join the chosen member
 * IDs into one semicolon-terminated string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using FPMXLClient.Actions;
using FPMXLClient.Actions.Data;
using FPMXLClient.BOE;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Utilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.RibbonUtilies.Properties;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.UILayer.UI.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using WPFUILayer.View.Factories;
using WPFUILayer.ViewModel.Options;
using Range = Microsoft.Office.Interop.Excel.Range;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;

namespace FPMXLClient
{
    public partial class EPMAddInAutomation : _EPMAddInAutomation, _EPMAddInAutomation_old, _EPMAddInAutomation_8001_SP10, IEPMAutomation, IEPMExecuteAPI, IEPMActiveX, System.Reflection.IReflect
    {
        /// <summary>
        /// Runs under BpfLock so only one thread at a time opens the office document and logs on.
        /// The while (true) loop acts only as a breakable block: every path ends in break, so its
        /// body runs once. The method returns an empty string on both the success and the failure
        /// path.
        /// </summary>
        private string InternalInitializeBOEContextPart2()
        {
            lock (BpfLock)
            {
                while (true)
                {
                    var excelApp = OfficeApplicationManager.OfficeApplication;
                    // UpdateCulture comes first in the block, so any logging or messages produced
                    // by the steps below already use BOEData.ApplicationLanguage.
                    UpdateCulture(BOEData.ApplicationLanguage); // EPMEXCELADDIN-3821: With lazy loading of resources .NET dll must now be able to log/display correct message at init time 
                    IBOEOfficeFile boeExcelDoc = ObjectHelper.Get<IBOEOfficeFile>();
                    try
                    {
                        // If opening the document throws, the error is only logged and the loop is
                        // left at once. Tab selection and AddIn.Logon are then skipped, and the
                        // caller still receives an empty string.
                        boeExcelDoc.OpenOfficeDocument(excelApp);
                    }
                    catch (Exception e)
                    {
                        LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                        break;
                    }
                    // The EPM tab is selected only when GetVersion reports 14 or lower; newer
                    // versions skip this step and go straight to logon.
                    if (excelApp.GetVersion() <= 14)
                    {
                        excelApp.SelectEpmTab();
                    }
                    AddIn.Logon();
                    break;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Shows the vertical task pane first. It switches that pane to report edition only when
        /// the pane's content control is a VerticalTaskPaneUserControl; otherwise the pane stays
        /// visible with its current content.
        /// </summary>
        private static void ShowReportEditionPane()
        {
            var paneManager = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager();
            paneManager.ShowVerticalTaskPane(true);

            var verticalPane = paneManager.VerticalTaskPaneContentControl as VerticalTaskPaneUserControl;
            if (verticalPane != null)
            {
                verticalPane.ShowReportEditionPane();
            }
        }
   
        /// <summary>
        /// The drill-through, expand and collapse entry points log an error and rethrow it to the
        /// automation caller. The later editor and command methods differ: they route errors to
        /// ManageException and do not rethrow.
        /// </summary>
        public void DrillThrough()
        {
            try
            {
                PreInitialize();
                AddIn.ShowDrillThroughLinks(Resources.IDMS_ADDIN_DRILLTHROUGH_TO_DB_MENU);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        /// <summary>
        /// Passes the caller's intoExcel flag, range and drill key straight to
        /// AddIn.DrillThroughToTable, without checking them first.
        /// </summary>
        public void DrillThroughFromRange(bool intoExcel, Range range, string drillKey)
        {
            try
            {
                PreInitialize();
                AddIn.DrillThroughToTable(intoExcel, range, drillKey);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        public void DrillThroughToURL()
        {
            try
            {
                PreInitialize();
                AddIn.ShowDrillThroughToURLLinks(Resources.IDMS_ADDIN_DRILLTHROUGH_TO_URL_MENU);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        public void DrillThroughToCube()
        {
            try
            {
                PreInitialize();
                AddIn.ShowDrillThroughToCube(Resources.IDMS_ADDIN_DRILLTHROUGH_TO_CUBE_MENU);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        /// <summary>
        /// The drill-through ID picks which URL drill-through is applied to the given range; both
        /// values go unchanged to AddIn.DrillThroughToURL.
        /// </summary>
        public void DrillThroughToURLFromRange(string drillThroughId, Range range)
        {
            try
            {
                PreInitialize();
                AddIn.DrillThroughToURL(drillThroughId, range);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        /// <summary>
        /// cellRef is resolved against the active sheet of the active workbook, whatever sheet the
        /// caller meant. If the active sheet is not a Worksheet, the 'as' cast yields null and the
        /// Range access throws, which is then logged and rethrown.
        /// </summary>
        public void ExpandMember(string cellRef)
        {
            try
            {
                PreInitialize();
                var workSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Worksheet;
                var range = workSheet.Range[cellRef];
                // true selects expand; CollapseMember below uses the same call with false.
                AddIn.ExpandOrCollapse(true, range);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        public void CollapseMember(string cellRef)
        {
            try
            {
                PreInitialize();
                var workSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Worksheet;
                var range = workSheet.Range[cellRef];
                AddIn.ExpandOrCollapse(false, range);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        /// <summary>
        /// Opens the file through ExcelOfficeFile with the current Excel application. Failures are
        /// logged and handed to ManageException, so they do not reach the automation caller as
        /// exceptions.
        /// </summary>
        public void OpenExcelWorkbook(string filePath)
        {
            try
            {
                PreInitialize();
                ExcelOfficeFile.OpenWorkbook(OfficeApplicationManager.GetExcelApplication(), filePath);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation,e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void CloseExcel()
        {
            try
            {
                PreInitialize();
                // Quits the whole Excel application, not just the active workbook.
                OfficeApplicationManager.GetExcelApplication().Quit();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }


        public void OpenAddCommentEditor()
        {
            try
            {
                PreInitialize();
                AddIn.AddNewComment();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void OpenFindCommentsEditor()
        {
            try
            {
                PreInitialize();
                AddIn.FindComments();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void OpenWorkStatusEditor()
        {
            try
            {
                PreInitialize();
                AddIn.EditWorkstatus();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void Spread()
        {
            try
            {
                PreInitialize();
                // Spread, Trend and Weight differ only in the PlanningFunctions value passed to
                // AddIn.PlanningFunction.
                AddIn.PlanningFunction(FPMXLClient.OfficeWrappers.PlanningFunctions.SPREAD);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void Trend()
        {
            try
            {
                PreInitialize();
                AddIn.PlanningFunction(FPMXLClient.OfficeWrappers.PlanningFunctions.TREND);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void Weight()
        {
            try
            {
                PreInitialize();
                AddIn.PlanningFunction(FPMXLClient.OfficeWrappers.PlanningFunctions.WEIGHT);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void OpenReportEditor()
        {
            // Runs the editor through InvokeOnMainThread. _OpenReportEditor does the work, and its
            // errors are logged under the UI macro category, not the automation category.
            InvokeOnMainThread(
                  delegate()
                  {
                      _OpenReportEditor();
                  }
              );
        }
        private void _OpenReportEditor()
        {
            try
            {
                PreInitialize();

                AddIn.AddDynReport();
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelClientUIMacro, exception);
                EPMExcelClientHelper.ManageException(exception);
            }
        }

        public void OpenEditReport()
        {
            // Same main-thread pattern as OpenReportEditor, but it opens the report manager
            // through AddIn.ReportManager.
            InvokeOnMainThread(
                  delegate()
                  {
                      _OpenEditReport();
                  }
              );
        }
        private void _OpenEditReport()
        {
            try
            {
                PreInitialize();
                AddIn.ReportManager();
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelClientUIMacro, exception);
                EPMExcelClientHelper.ManageException(exception);
            }
        }

        public void OpenConnectionManager()
        {
            try
            {
                PreInitialize();
                AddIn.ConnectionManagerDialog();
            }
            catch (Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                EPMExcelClientHelper.ManageException(exception);
            }
        }

        #region !--Dimension/Member Selection--!

        /// <summary>
        /// Explicit implementation for an older interface. The body is empty, so callers using this
        /// interface see nothing happen and get no return value; the public overload below is the
        /// one that opens a dialog.
        /// </summary>
        void _EPMAddInAutomation_old.OpenDimensionAndMemberSelector(string connectionString)
        {
        }

        void _EPMAddInAutomation_8001_SP10.OpenDimensionAndMemberSelector(string connectionString) { }

        /// <summary>
        ///method to call the Multi - dimension Member selector dialog.
        /// </summary>
        /// <param name="connectionString">connectionString</param>
        /// <returns>ID of the selected member</returns>
        public string OpenDimensionAndMemberSelector(string connectionString)
        {
            // result is read after InvokeOnMainThread returns, so it holds whatever the delegate
            // assigned by then. It stays null if the delegate has not run.
            string result = null;                            
            InvokeOnMainThread(
            delegate()
            {
                result = _OpenDimensionAndMemberSelector(connectionString);
            });
            return result;
        }

        private string _OpenDimensionAndMemberSelector(string connectionString)
        {
            try
            {
                PreInitialize();

                // The descriptor parsed from the connection string gives both the live connection
                // and the OLAP application. The WPF options and the WinForms dialog need these,
                // respectively.
                var cd = GetConnectionDescriptor(connectionString);
                var connection = ConnectionManager.GetConnection(cd);
                var application = EPMExcelClientHelper.GetApplication(cd);
                
                Member choosedMember = null;

                // Chooses between two UI paths. The WPF factory returns the chosen Member, or
                // null, directly. The WinForms dialog yields a member only when it closes with OK.
                if (connection.UseWpfMemberSelector)
                {
                    var options = MultiDimensionMemberSelectorOptions.GetOpenDimensionAndMemberSelectorApiMode(connection);
                    choosedMember = MultiDimensionMemberSelectorFactory.ShowDialog<Member>(connection, options, null, null);
                }
                else
                {
                    MultiDimensionMemberSelectorDialog memberSelectorDialog = new MultiDimensionMemberSelectorDialog();
                    memberSelectorDialog.Init(application, null, true);
                    if (UIHelper.ShowDialog(memberSelectorDialog) == DialogResult.OK)
                    {
                        choosedMember = memberSelectorDialog.SelectedMember;
                    }
                }
                // A cancelled dialog leaves choosedMember null, so the caller gets an empty
                // string, not null.
                return choosedMember == null ? string.Empty : choosedMember.ID;
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }

            // Reached only after an exception has been logged and handed to ManageException.
            return string.Empty;
        }

        /// <summary>
        /// Method to call the member select dialog with single dimension only
        /// </summary>
        /// <param name="connectionString">connectionString</param>
        /// <param name="dimensionName">dimensionName only</param>
        /// <param name="selectedMembersString">string of previously selected member enclosed by "'" and each member sperated by a ";"</param>
        /// <returns>list of memberIDs or a string.empty if the dialog is exited by pressing cancel, each member delimited by ";" </returns>
        public string OpenMemberSelector(string connectionString, string dimensionName, string selectedMembersString)
        {
            string result = null;
            //Factored out into OpenFilteredMemberSelector
            InvokeOnMainThread(
                delegate ()
                {
                    // A fixed null filter with multipleMember true always selects
                    // MultipleSelectionNoFilter usage and the plain OpenMemberSelector API options
                    // in _OpenFilteredMemberSelector.
                    result = _OpenFilteredMemberSelector(connectionString, dimensionName, selectedMembersString, null, true);
                });
            return result;
        }

        /// <summary>
        /// Method to call the member select dialog with single dimension only
        /// </summary>
        /// <param name="connectionString">connectionString</param>
        /// <param name="dimensionName">dimensionName only</param>
        /// <param name="selectedMembersString">string of previously selected member enclosed by "'" and each member sperated by a ";"</param>
        /// <param name="filter">Member selector filter to use in the first page of the Member Selector</param>
        /// <exception cref="System.Exception">The dimensionName must be the id of an existing dimension or a hierarchy</exception>
        /// <returns>list of memberIDs or a string.empty if the dialog is exited by pressing cancel, each member delimited by ";" </returns>
        public string OpenFilteredMemberSelector(string connectionString, string dimensionName, string selectedMembersString, 
                [Optional] string filter, [Optional] bool multipleMember)
        {
            // The parameters are marked [Optional], so C# callers that leave them out get null for
            // filter and false for multipleMember. With multipleMember false, the selector runs in
            // single-selection mode even when a filter is given.
            string result = null;
            //Factored out into OpenFilteredMemberSelector
            InvokeOnMainThread(
                delegate ()
                {
                    result = _OpenFilteredMemberSelector(connectionString, dimensionName, selectedMembersString, filter, multipleMember);
                });
            return result;
        }

        /// <summary>
        /// Method to call the member select dialog with single dimension only
        /// </summary>
        /// <param name="connectionString">connectionString</param>
        /// <param name="dimensionName">dimensionName only</param>
        /// <param name="selectedMembersString">string of previously selected member enclosed by "'" and each member sperated by a ";"</param>
        /// <param name="filter">Member selector filter to use in the first page of the Member Selector</param>
        /// <returns>list of memberIDs or a string.empty if the dialog is exited by pressing cancel, each member delimited by ";" </returns>
        private string _OpenFilteredMemberSelector(string connectionString, string dimensionName, string selectedMembersString,
                [Optional] string filter, [Optional] bool multipleMember)
        {
            // Stays empty unless the selection completes. Every early return and every caught
            // exception therefore gives the caller an empty string.
            var completeResult = string.Empty;
            try
            {
                PreInitialize();

                ConnectionDescriptor cd;
                OlapApplication application;
                IConnection connection;
                EPMExcelClientHelper.GetConnectionAndApplication(connectionString, out cd, out application, out connection);

                // Big-volume connections are rejected by throwing inside the try, so the catch
                // below logs the error and the method returns an empty string.
                if (connection.IsBigVolume)
                {
                    throw new InvalidArgException("Big volume connections are not supported.");
                }

                        CurrentViewDimensionPreferences dimPreferences = null;
                Dimension dimension = null;
                ReportManagerElement elementInfo = null;
                HierarchyUsage usage;
                // Maps the two inputs to a hierarchy usage. Without multipleMember the result is
                // always NoMultipleSelection, whatever the filter. With it, an empty filter gives
                // MultipleSelectionNoFilter and a non-empty filter gives
                // MultipleSelectionByDefaultFilter. The options chosen later follow the same
                // three-way split.
                if (!multipleMember)
                {
                    usage = HierarchyUsage.NoMultipleSelection;
                }
                else if (string.IsNullOrEmpty(filter))
                {
                    usage = HierarchyUsage.MultipleSelectionNoFilter;
                }
                else
                {
                    usage = HierarchyUsage.MultipleSelectionByDefaultFilter;
                }
                // When the application can mix hierarchy members, dimensionName is looked up as a
                // dimension ID and display preferences may apply. Otherwise it must name a
                // hierarchy whose parent is a Dimension. In that case dimPreferences stays null,
                // and the WinForms path never saves a display preference.
                if (application.CanMixHierarchyMembers)
                {
                    dimension = application.GetDimensionInfo(dimensionName);
                    elementInfo = new ReportManagerElement(dimension,
                        usage, application);
                    //we want to set the preferences for the selected dimension
                    var pref = application.CurrentViewPreferences.DimensionPreferences;
                    // Matches the preference by dimension ID. FirstOrDefault gives null when the
                    // current view has no entry for this dimension, and the element then keeps its
                    // default display property.
                    dimPreferences = pref.FirstOrDefault(p => p.Dimension.ID == dimensionName);
                    if (dimPreferences != null && dimPreferences.DisplayProperty != null)
                    {
                        elementInfo.DisplayProperty = dimPreferences.DisplayProperty;
                    }
                }
                else
                {
                    //Associate dimensions and hierarchies
                    
                        var hierInfo = application.GetHierarchyInfo(dimensionName);
                        // An unknown hierarchy name, or one whose parent is not a Dimension,
                        // throws here. The catch below turns that into an empty result.
                        if (hierInfo == null)
                            throw new Exception("Invalid Hierarchy : " + dimensionName);

                        dimension = hierInfo.Parent as Dimension;

                        if (dimension == null)
                            throw new Exception("Hierarchy " + dimensionName + " has no related dimension ");

                        elementInfo = new ReportManagerElement(hierInfo, usage, application);
                    
                }

                List<FilteringRule> initialFilteringRules = null;
                string filteringRulesErrorMessage = null;
                // The filter text becomes initial filtering rules against the resolved dimension.
                // A conversion problem is returned through filteringRulesErrorMessage and shown by
                // the dialog, not thrown.
                if (!string.IsNullOrEmpty(filter))
                {
                    initialFilteringRules = FilteringRule.FromEPMContextMemberFilter(dimension, filter, out filteringRulesErrorMessage, application);
                }

                List<Member> selectedMembers = new List<Member>();
                if (!string.IsNullOrEmpty(selectedMembersString))
                {
                    // Previously selected IDs are split on ';' only. For example, "A;B" yields the
                    // lookups "A" and "B", and any lookup that throws is skipped silently by the
                    // empty catch, so unknown IDs simply drop out of the preselection.
                    string[] aSelectedMembersIDs = selectedMembersString.Split(';');
                    foreach (string memberID in aSelectedMembersIDs)
                    {
                        try
                        {
                            selectedMembers.Add(application.GetMemberInfo(memberID));
                        }
                        catch { }
                    }
                }

                List<CellInfo> selectedMembersAndRestrictions = null;

                if (connection.UseWpfMemberSelector)
                {
                    // The element's selection is cleared before it is refilled, so only the parsed
                    // preselection reaches the WPF dialog, each entry with no dynamic expansion.
                    elementInfo.SelectedMembers.Clear();
                    IList<CellInfo> ciSelected = selectedMembers.Select(member => new CellInfo(member, DynamicExpansionType.None)).ToList();
                    elementInfo.SelectedMembers.AddRange(ciSelected);

                    MemberSelectorOptions options;
                    if (!multipleMember)
                    {
                        options = MemberSelectorOptions.GetOpenFilteredMemberSelectorSingleValueApiOptions(connection);
                    }
                    else if (string.IsNullOrEmpty(filter))
                    {
                        options = MemberSelectorOptions.GetOpenMemberSelectorApiOptions(connection);
                    }
                    else
                    {
                        options = MemberSelectorOptions.GetOpenFilteredMemberSelectorApiOptions(connection);
                    }

                    selectedMembersAndRestrictions = MemberSelectorFactory.ShowDialog(connection, application, elementInfo, options, null, 
                        null,
                        initialFilteringRules, filteringRulesErrorMessage
                        );

                    // A null or empty result from the WPF dialog is treated as cancel and returns
                    // an empty string.
                    if (selectedMembersAndRestrictions.IsNullOrEmpty())
                        return string.Empty;

                }
                else
                {
                    // The dialog is disposed when the using block ends, so its selection is copied
                    // into a list before the block closes.
                    using (var memberSelectorDialog = 
                        new ReportManagerMemberSelectorDialog(application, elementInfo.Usage, elementInfo, false))
                    {
                        // Filtering rules and their error message are handed to the dialog only
                        // when a filter was given; otherwise it opens without initial rules.
                        if (!string.IsNullOrEmpty(filter))
                        {
                            memberSelectorDialog.InitialFilteringRules = initialFilteringRules;
                            memberSelectorDialog.FilteringRulesErrorMessage = filteringRulesErrorMessage;
                        }


                        foreach (Member member in selectedMembers)
                        {
                            // Each preselected member is wrapped as a selector result that uses
                            // the element's display property, so the dialog shows it the same way
                            // as members picked in it.
                            memberSelectorDialog.MembersSelected.Add(MemberSelectorResultHelper.Build(new CellInfo(member, DynamicExpansionType.None), null, elementInfo.DisplayProperty, application));
                        }

                        // Any close other than OK counts as cancel and yields an empty string.
                        if (UIHelper.ShowDialog(memberSelectorDialog) != DialogResult.OK)
                            return string.Empty;

                        // A display property the user changed in the dialog is written back and
                        // saved for this connection's application. This only happens when a
                        // matching dimension preference was found earlier.
                        if (dimPreferences != null && dimPreferences.DisplayProperty != memberSelectorDialog.PropertyToDisplay)
                        {
                            dimPreferences.DisplayProperty = memberSelectorDialog.PropertyToDisplay;
                            UserPreferenceHelper.Save(connection.GetConnectionNameForActiveApplication(), application);
                        }

                        // ToList takes a snapshot of the dialog's selection before disposal; only
                        // each entry's CellInfo is kept.
                        var members = memberSelectorDialog.MembersSelected.ToList();
                        //Get All the restrictions of the one member
                        selectedMembersAndRestrictions = new List<CellInfo>();
                        selectedMembersAndRestrictions.AddRange(members.Select(m => m.CellInfo));
                    }
                }

                var resultStr = new List<string>();
                // Each CellInfo is expanded through GetMembers against the application, and the
                // resulting member IDs are appended in order.
                foreach (CellInfo cell in selectedMembersAndRestrictions)
                {
                    //Generating the string
                    resultStr.AddRange(cell.GetMembers(application).Select(m => m.ID));
                }

                // Every ID is followed by a semicolon, so the result always ends with one when it
                // is non-empty. For example, IDs A and B give "A;B;", and no IDs give an empty
                // string.
                foreach (var s in resultStr)
                {
                    completeResult += s;
                    completeResult+=";";
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                EPMExcelClientHelper.ManageException(e);
            }

            return completeResult;
        }

        #endregion

        #region !--Refresh, Submit & DATA MANAGER METHODS--!

        public void SaveAndRefreshWorkbookData()
        {
            try
            {
                PreInitialize();
                // Runs the UI command registered under this name, so the automation call follows
                // the same path as that command.
                AddIn.ExecuteUICommand("SubmitAndRefreshWorkbookDataButton");
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelClientUIMacro, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void SaveWorkbookData()
        {
            try
            {
                PreInitialize();
                AddIn.ExecuteUICommand("SubmitWorkbookDataButton");
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelClientUIMacro, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void SaveAndRefreshWorksheetData()
        {
            try
            {
                PreInitialize();
                AddIn.ExecuteUICommand("SubmitAndRefreshSheetDataButton");
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelClientUIMacro, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void SaveAndRefreshWorkbookDataWithoutCache()
        {
            try
            {
                PreInitialize();
                // The paired methods below differ only in the second argument: true in the refresh
                // variants and false in the save-only ones. The third argument is true and the
                // last two are false in all four calls.
                AddIn.SubmitWorkbook(null, true, true, false, false);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelClientUIMacro, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void SaveWorkbookDataWithoutCache()
        {
            try
            {
                PreInitialize();
                AddIn.SubmitWorkbook(null, false, true, false, false);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelClientUIMacro, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void SaveAndRefreshWorksheetDataWithoutCache()
        {
            try
            {
                PreInitialize();
                // Sheet-level counterpart of the workbook calls above, with the same flag pattern;
                // the null first argument is passed unchanged to SubmitSheet.
                AddIn.SubmitSheet(null, true, true, false, false);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelClientUIMacro, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        public void SaveWorksheetDataWithoutCache()
        {
            try
            {
                PreInitialize();
                AddIn.SubmitSheet(null, false, true, false, false);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelClientUIMacro, e);
                EPMExcelClientHelper.ManageException(e);
            }
        }

        /// <summary>
        /// Method to get the count of data to submit in the reports.
        /// </summary>
        /// <param name="worksheet">worksheet</param>
        /// <returns>Number of data to submit</returns>
        public int GetReportsDataCountToSubmit(Worksheet worksheet)
        {

            try
            {
                // With no active workbook the count is 0, without reading any sheet or changing
                // the submit flag.
                if(OfficeApplicationManager.GetExcelActiveWorkbook() == null)
                {
                    return 0;
                }

                // A null worksheet argument means the active sheet. If that is not a Worksheet,
                // the cast yields null and EPMExcelSheet gets null.
                if (worksheet == null)
                {
                    worksheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Worksheet;
                }

                var sheet = new EPMExcelSheet(worksheet);

                // IsOnSubmit stays true only while the data is gathered. The finally block resets
                // it even when gathering throws, so the global flag is never left set by this
                // call.
                FPMXlGlobals.IsOnSubmit = true;
                var dataToSubmit = new DataToSubmit();
                try
                {
                    sheet.GetAllDataToSubmit(dataToSubmit, true, false, false);
                }
                finally
                {
                    FPMXlGlobals.IsOnSubmit = false;
                }

                // Reports how many data items were collected, not how many were submitted; nothing
                // is sent by this method.
                return dataToSubmit.DataCount;
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        #endregion

        #region BPF

        public void OpenQuery(string connectionName, string queryTechnicalName, string queryDisplayName, ref string[] variableNames, ref string[] variableValues)
        {

            // The ref arrays are copied into lists before the call is marshalled, and null arrays
            // stay null. Changes made to the lists are not written back into the caller's arrays.
            var localVariableNames = variableNames == null ? null : variableNames.ToList();
            var localvariableValues = variableValues == null ? null : variableValues.ToList();

            InvokeOnMainThread(() =>
              EPMFireFlyAutomationManager.OpenQuery(connectionName, queryTechnicalName, queryDisplayName, localVariableNames, localvariableValues)
             );
        }

        public String GetQueryVariableValue(string queryAlias, string variableName)
        {
            // Unlike OpenQuery, this call is neither marshalled to the main thread nor wrapped in
            // error handling, so exceptions reach the caller.
            var value = EPMFireFlyAutomationManager.GetQueryVariableValue(queryAlias, variableName);
            return value;
        }

        public bool SetQueryVariables(string queryAlias, ref string[] variableNames, ref string[] variableValues, ref bool[] variableMerges)
        {
            // The arrays go straight to the manager, with no copying or error handling; the three
            // arrays are paired by index.
            var result = EPMFireFlyAutomationManager.SetQueryVariables(queryAlias, variableNames, variableValues, variableMerges);
            return result;
        }

        /// <summary>
        /// Resolves the query's variable container, then its connection, then the named
        /// application. A null at any step, or any exception after it has been logged and managed,
        /// returns UnknownMode.
        /// </summary>
        public string GetAccessMode(string queryAlias)
        {
            try
            {
                var variableContainer = FPMXLClient.Office.FunctionUtils.GetVariableContainer(queryAlias);
                if(variableContainer != null)
                {
                    var applicationName = variableContainer.ApplicationName;
                    var connection = FPMXLClient.Office.FunctionUtils.GetQueryConnectionFromVariableContainer(variableContainer);
                    if(connection != null)
                    {
                        var app = connection.GetApplication(applicationName);
                        if(app != null)
                        {
                            // Returns the read or change mode string from the invariant resources,
                            // depending on whether the application's query access is read-only.
                            return EPMFireFlyAutomationManager.IsQueryAccessReadOnly(app) 
                                   ? FPMXLClient.Common.Properties.InvariantResources.AccessReadMode 
                                   : FPMXLClient.Common.Properties.InvariantResources.AccessChangeMode;
                        }
                    }
                }
            }
            catch(Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation,exception);
                EPMExcelClientHelper.ManageException(exception);
            }
            
            return FPMXLClient.Common.Properties.InvariantResources.UnknownMode;
        }

        public bool SetAccessMode(string queryAlias, string mode)
        {
            try
            {
                // string.Equals is an ordinal, case-sensitive comparison here. Any value other
                // than the exact AccessReadMode text, including different casing, requests change
                // mode. A null mode throws, which is caught, and the method returns false.
                var isReadOnly = mode.Equals(FPMXLClient.Common.Properties.InvariantResources.AccessReadMode);

                return FPMXLClient.Actions.AddIn.ChangeAccessModeForQuery(queryAlias, isReadOnly); 
            }
            catch(Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                EPMExcelClientHelper.ManageException(exception);
            }
            
            // Reached only when an exception was caught; the caller then sees false, like a
            // refused mode change.
            return false;
        }

        /// <summary>
        /// Backing field for EPMFireFlyAutomationManager; it stays null until the first read or an
        /// explicit assignment.
        /// </summary>
        private FPMXLClient.Automation.IEPMFireFlyAutomationManager _epmFireFlyAutomationManager;

        public FPMXLClient.Automation.IEPMFireFlyAutomationManager EPMFireFlyAutomationManager
        {
            get
            {
                // The manager is resolved from ContextObject on first read and cached. Assigning
                // null through the setter makes the next read resolve it again.
                return _epmFireFlyAutomationManager ?? (_epmFireFlyAutomationManager = FPMXLClient.Common.ContextObject.Get<FPMXLClient.Automation.IEPMFireFlyAutomationManager>());
            }
            set
            {
                _epmFireFlyAutomationManager = value;
            }
        }
        #endregion BPF
    }
}
