/*
 * Excel add-in commands for Data Manager files, inserting members and comments into Word and
 * PowerPoint, planning functions, disaggregation and workbook online state. Data Manager commands
 * set SAPModuleNameInspectorBehavior.ModuleOverride to "DataManager" before calling
 * DataManagerModuleConnectionManager.Instance.Check() and clear it in finally, so the override
 * holds only while the command runs. Insert commands need an active Word or PowerPoint container
 * and an active connection, pick members or a favorite in a dialog, and pass the result to the
 * container. Planning functions and disaggregation work on the active EPM sheet and the current
 * selection. They suppress events, screen updates or alerts while writing and restore them in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FPMXLClient;
using FPMXLClient.DataManager.UI.Forms;
using FPMXLClient.UILayer.Classes;

using FPMXLClient.UILayer.Forms;
using EXCEL = Microsoft.Office.Interop.Excel;
using PPT = Microsoft.Office.Interop.PowerPoint;
using WORD = Microsoft.Office.Interop.Word;
using FPMXLClient.DataManager.Factories;
using FPMXLClient.DataManager.Base;
using FPMXLClient.Common;
using FPMXLClient.DataManager.Data;
using FPMXLClient.DataManager.Business;
using BPC6Data = FPMXLClient.DataManager.Data;
using FPMXLClient.XLServices.Table;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.OlapUtilities;
using FPMXLClient.UILayer.Observers;
using FPMXLClient.AddInState;
using FPMXLClient.Logging;
using FPMXLClient.Common.Properties;
using FPMXLClient.Office;
using Word = Microsoft.Office.Interop.Word;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using WPFUILayer.Form;
using WPFUILayer.Model.Settings;
using WPFUILayer.View;
using WPFUILayer.View.Base;
using WPFUILayer.View.Disaggregation;
using WPFUILayer.View.LeftNavigation;
using WPFUILayer.View.MemberSearch;
using WPFUILayer.View.PopUps;
using WPFUILayer.View.Processing;
using WPFUILayer.View.Processing.Consolidation;
using WPFUILayer.View.Processing.Conversion;
using WPFUILayer.View.Processing.MapParameterValue;
using WPFUILayer.View.Processing.Planning;
using WPFUILayer.View.Processing.Rules;
using WPFUILayer.View.Processing.Transformation;
using WPFUILayer.View.ResponsiveEvents;
using WPFUILayer.View.SelectMemberCalculatedControl;
using WPFUILayer.View.Setup;
using WPFUILayer.View.SmartContext;
using WPFUILayer.View.Refresh;
using WPFUILayer.View.AppMessage;
using WPFUILayer.View.MemberSelector;
using WPFUILayer.View.ExtendedHierarchy;
using WPFUILayer.View.MemberSelections;
using WPFUILayer.View.FreeformTransformation;
using WPFUILayer.View.ReferenceTransformation;
using WPFUILayer.View.RecordTransformation;
using WPFUILayer.View.RecordTransformationStting;
using WPFUILayer.ViewModel;
using WPFUILayer.ViewModel.PopUps;
using WPFUILayer.Model.FreeformTransformation;
using WPFUILayer.Model.ReferenceTransformation;
using WPFUILayer.Model.RecordTransformation;
using WPFUILayer.Model.RecordTransformationSetting;
using WPFUILayer.ViewModel.Base;
using WPFUILayer.ViewModel.Disaggregation;
using WPFUILayer.ViewModel.LeftNavigation;
using WPFUILayer.ViewModel.MemberSelector;
using WPFUILayer.ViewModel.Processing.Conversion;
using WPFUILayer.ViewModel.Processing.PlanningExtensibility;
using WPFUILayer.ViewModel.Setup;
using WPFUILayer.ViewModel.SmartContext;
using WPFUILayer.ViewModel.HomePage;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using Ribbon = FPMXLClient.RibbonUtilities.File;
using FPMXLClient.BPCProxy.Common.Wcf;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;
using FPMXLClient.Persistence;
using FPMXLClient.ProxyWrappers;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Actions.Data;
using FPMXLClient.XLServices.Status;
using FPMXLClient.ReportManagement;
using WPFUILayer;
using FPMXLClient.XLServices;
using System.ComponentModel.Composition;

using UI = FPMXLClient.UILayer.UI;
using ReportManager = FPMXLClient.ReportManagement.ReportManager;
using WPFUILayer.View.ImpactAnalysis;
using WPFUILayer.ViewModel.ImpactAnalysis;
using WPFUILayer.View.ExpandReduceEpanel;

namespace FPMXLClient
{
    internal static partial class AddIn
    {
        #region  Data Manager Menus
        #region Data Management


        /// <summary>
        /// Shows the file download dialog for the Data Manager application. Errors are logged and
        /// rethrown, and the override is cleared in finally on every path, including the early
        /// return after a failed check.
        /// </summary>
        public static void FileDownload()
        {
            try
            {
                // Set before Check, so the connection check also runs with the override in place.
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                if (!DataManagerModuleConnectionManager.Instance.Check())
                {
                    return;
                }

                using (FileLoadDialog fileLoadDlg = new FileLoadDialog(BPC10Module.AnalyzerOne, ConnectionManager.DataManagerApplication, FILE_LOAD_DIALOG_TYPE.File_Download))
                {
                    UIHelper.ShowDialog(fileLoadDlg);
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                throw;
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        /// <summary>
        /// These file commands delegate straight to Addin_DataManager, with no override or
        /// connection check at this level.
        /// </summary>
        public static void NewTransformationFile()
        {
            Addin_DataManager.NewTransformationFile();
        }

        public static void NewConversionFile()
        {
            Addin_DataManager.NewConversionFile();
        }

        public static void ManageTransformationFiles()
        {
            Addin_DataManager.ManageTransformationFiles();
        }

        public static void NewConversionSheet()
        {
            Addin_DataManager.NewConversionSheet();
        }
        #endregion Data Management

        #region Items Selection
        /// <summary>
        /// Shows the dialog for selecting InfoObjects
        /// </summary>

        public static void InfoObjectSelection()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                if (!DataManagerModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                // Modal InfoObject selection. Errors in this command are only logged, and no
                // message is shown to the user.
                using (InfoObjectSelectionDialog dlg = new InfoObjectSelectionDialog())
                {
                    UIHelper.ShowDialog(dlg);
                    var selectedValue = dlg.SelectedElement;
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        /// <summary>
        /// Runs the module connection check under the Data Manager override; errors are logged
        /// only.
        /// </summary>
        public static void InfoObjectSetSelection()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                if (!DataManagerModuleConnectionManager.Instance.Check())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        /// <summary>
        /// Same steps as InfoObjectSetSelection.
        /// </summary>
        public static void InfoObjectSetSelectionHierarchy()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                if (!DataManagerModuleConnectionManager.Instance.Check())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }
        #endregion Items Selection


        #region Validate Transformation File
        /// <summary>
        /// Client-side validation of the active workbook as a transformation file.
        /// </summary>
        public static void ValidateTransformationFile()
        {
            ValidateTransformationFile(true);
        }

        /// <summary>
        /// Server-side validation, which unlike client validation does not require an active
        /// workbook.
        /// </summary>
        public static void ValidateServerTransformationFile()
        {
            ValidateTransformationFile(false);
        }

        /// <summary>
        /// Shared validation flow, in which clientValidation selects the dialog variant and is
        /// passed on to the status form. Any dialog result other than Cancel opens
        /// TransformationFileValidationStatusForm with the workbook, the save-as choice and whether
        /// the user has the SaveValidResponsiblilty capability, then starts validation. Exceptions
        /// are logged and rethrown.
        /// </summary>
        private static void ValidateTransformationFile(bool clientValidation)
        {
            Microsoft.Office.Interop.Excel._Application appExcel = null;
            bool displayAlerts = false;
            try
            {
                appExcel = OfficeApplicationManager.GetExcelApplication();
                // Alerts are switched off only when they were on, and displayAlerts records that.
                // finally therefore turns them back on only in that case and leaves them alone if
                // they were already off.
                if (appExcel.DisplayAlerts)
                {
                    displayAlerts = true;
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlertsOff();
                }

                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                if (!DataManagerModuleConnectionManager.Instance.Check())
                {
                    return;
                }

                Microsoft.Office.Interop.Excel._Workbook iswb = OfficeApplicationManager.GetExcelActiveWorkbook();
                // Only client validation needs a workbook. Server validation goes on with iswb
                // possibly null and hands it to the status form as it is.
                if (clientValidation && iswb == null)
                {
                    MessageBoxControler.Show(Resources.NoActiveWorkbook, Resources.IDSE_ERR_TITLE_WARNING, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The status form is shown with Show rather than as a dialog, so it stays open
                // after this using block disposes the selection dialog and the method returns.
                using (ValidateTransformationFormBase dlg = ValidateTransformationFormBase.CreateDialog(clientValidation))
                {
                if (UIHelper.ShowDialog(dlg) != DialogResult.Cancel)
                {
                    var validationStatusForm = new TransformationFileValidationStatusForm(
                        iswb,
                        clientValidation,
                        dlg.SaveAs,
                        false,
                        AddInBpcSecurityManager.HasCapability(BpcTasks.SaveValidResponsiblilty));

                    validationStatusForm.ValidationData = dlg.ValidationData;

                    // Shown before StartValidation so the status window is already visible when
                    // validation begins.
                    validationStatusForm.Show();
                    validationStatusForm.StartValidation();
                }
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                throw;
            }
            finally
            {
                // Runs on every exit, including the early returns after a failed check or a
                // missing workbook.
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
                if (displayAlerts)
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(true);
                }
            }
        }
        #endregion


        /// <summary>
        /// After the connection check and a check that a workbook is active, calls
        /// ConversionHelper.ValidateAndSaveConversionFile(false). DisplayAlerts is handled as in
        /// ValidateTransformationFile. Exceptions are shown in an error box and logged but not
        /// rethrown.
        /// </summary>
        public static void ValidateConversionFile()
        {
            string errMsg = string.Empty;
            string msg = string.Empty;
            Microsoft.Office.Interop.Excel._Application appExcel = null;
            bool displayAlerts = false;
            try
            {
                appExcel = OfficeApplicationManager.GetExcelApplication();
                if (appExcel.DisplayAlerts)
                {
                    displayAlerts = true;
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlertsOff();
                }

                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                if (!DataManagerModuleConnectionManager.Instance.Check())
                {
                    return;
                }

                Microsoft.Office.Interop.Excel._Workbook iswb = OfficeApplicationManager.GetExcelActiveWorkbook();
                if (iswb == null)
                {
                    MessageBoxControler.Show(Resources.NoActiveWorkbook,
                                             Resources.IDSE_ERR_TITLE_WARNING,
                                             MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning);
                    return;
                }

                ConversionHelper.ValidateAndSaveConversionFile(false);
            }
            catch (Exception e)
            {
                if (errMsg != "succeed")
                {
                    MessageBoxControler.Show(e, errMsg, Resources.IDSE_ERR_TITLE_GENERAL, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (msg != "succeed")
                {
                    MessageBoxControler.Show(e, errMsg, Resources.IDSE_ERR_TITLE_GENERAL, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }


                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
                if (displayAlerts)
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(true);
                }
            }
        }


        #region Conversion
        /// <summary>
        /// Lets the user browse conversion files for the teams returned by GetCurrentTeams and
        /// opens the chosen one as a Data Manager file of the Conversion sub-module.
        /// </summary>
        public static void ManageConversionFiles()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                if (!DataManagerModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                using (FileBrowserDialog fbDialog = new FileBrowserDialog(ConnectionManager.DataManagerConnection, DataManagerFilesBusinessContext.Instance.GetCurrentTeams(true, true, false, false), BPC10Module.AnalyzerOne, BPC10SubModule.Conversion, ConnectionManager.DataManagerApplication))
                {
                    // Open mode with the conversion filters. Only OK opens a file, using the
                    // chosen file name, the folder's subfolder and the selected team.
                    fbDialog.DialogType = FILE_BROWSER_DIALOG_TYPE.Open;
                    fbDialog.AddFilters(BrowserFilter.ConversionFilesBrowserFilters);

                    if (UIHelper.ShowDialog(fbDialog) == DialogResult.OK)
                    {
                        bool isServerFile;
                        DataManager.DataManagerHelper.OpenDataManagerFile(fbDialog.FileName, fbDialog.FolderPath.SubFolder,
                            fbDialog.SelectedTeam, BPC10SubModule.Conversion, out isServerFile);
                    }
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }
        #endregion
        #endregion




        /// <summary>
        /// Resolves the connection and application from the container's default descriptor, so the
        /// container must also implement IOfficeConnectionContainer or nothing happens. The
        /// connection's UseWpfMemberSelector flag chooses between the WPF insert-data selector and
        /// the WinForms InsertDataDialog. Either way the result is inserted as data, with the
        /// comment flag false.
        /// </summary>
        private static void ChooseMembers(IWordAndPptContainer wdPptContainer)
        {
            var connectionContainer = wdPptContainer as IOfficeConnectionContainer;
            if (connectionContainer == null) return;

            var descriptor = connectionContainer.GetDefaultConnectionDescriptor();
            var connection = ConnectionManager.GetConnection(descriptor);
            var app = connection.GetApplication(descriptor.GetApplicationName());

            if (connection.UseWpfMemberSelector)
            {
                WPFUILayer.ViewModel.Options.MultiDimensionMemberSelectorOptions.GetWordMode(connection);
                string errorMessage = string.Empty;

                // errorMessage is passed by ref and read back once the selector closes; the
                // selection itself comes back as a List<Element>.
                var members = WPFUILayer.View.Factories.InsertDataSelectorFactory.ShowDialog<List<Element>>(connection, app, null, ref errorMessage);

                var faultyMembers = errorMessage;

                // When errorMessage is non-empty, that text is inserted into the document instead
                // of members. With no error text, a null member list inserts nothing.
                if (string.IsNullOrEmpty(faultyMembers))
                {
                    if (members != null) wdPptContainer.InsertDataOrComment(members, false);
                }
                else
                {
                    wdPptContainer.InsertDataOrComment(faultyMembers, false);
                }
            }
            else
            {
                using (var dlg = new InsertDataDialog())
                {
                    dlg.Init(app);
                    if (UIHelper.ShowDialog(dlg) == DialogResult.OK)
                    {
                        var favoriteName = dlg.SelectedFavorite;
                        // A chosen favorite takes precedence and its name is inserted. Otherwise
                        // the selected members that are Element instances are inserted, and OfType
                        // drops anything else.
                        if (string.IsNullOrEmpty(favoriteName))
                        {

                            var members = dlg.SelectedMembers.OfType<Element>().ToList();
                            wdPptContainer.InsertDataOrComment(members, false);
                        }
                        else
                        {
                            wdPptContainer.InsertDataOrComment(favoriteName, false);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Insert Data (<Member>)to active Word document / PowerPoint slide
        /// </summary>
        /// 
        public static void InsertData()
        {
            // Does nothing when there is no active Word or PowerPoint container or no active
            // connection.
            var wdPptContainer = OfficeApplicationManager.OfficeApplication.GetActiveWdPptContainer();
            if (wdPptContainer == null) return;

            if (ConnectionManager.HasActiveConnection())
            {
                ChooseMembers(wdPptContainer);
            }
        }

        /// <summary>
        /// Comment counterpart of ChooseMembers. It always uses InsertDataDialog in its comment
        /// mode (constructor argument true) and inserts with the comment flag true; there is no WPF
        /// selector path here.
        /// </summary>
        private static void ChooseMembersAndInsertComment(IWordAndPptContainer wdPptContainer)
        {
            var connectionContainer = wdPptContainer as IOfficeConnectionContainer;
            if (connectionContainer == null) return;

            var descriptor = connectionContainer.GetDefaultConnectionDescriptor();
            var connection = ConnectionManager.GetConnection(descriptor);
            var app = connection.GetApplication(descriptor.GetApplicationName());

            using (var dlg = new InsertDataDialog(true))
            {
                dlg.Init(app);
                if (UIHelper.ShowDialog(dlg) == DialogResult.OK)
                {
                    var favoriteName = dlg.SelectedFavorite;
                    if (string.IsNullOrEmpty(favoriteName))
                    {

                        var members = dlg.SelectedMembers.OfType<Element>().ToList();
                        wdPptContainer.InsertDataOrComment(members, true);
                    }
                    else
                    {
                        wdPptContainer.InsertDataOrComment(favoriteName, true);
                    }
                }
            }
        }




        /// <summary>
        /// Insert comment(<Member[comment]>) to PowerPoint presentation/Word document
        /// </summary>
        /// 
        public static void InsertComment()
        {
            // Same preconditions as InsertData.
            var wdPptContainer = OfficeApplicationManager.OfficeApplication.GetActiveWdPptContainer();
            if (wdPptContainer == null) return;

            if (ConnectionManager.HasActiveConnection())
            {
                ChooseMembersAndInsertComment(wdPptContainer);
            }
        }

        /// <summary>
        /// Insert Display Property value of context member [#dim:member]
        /// </summary>
        /// 
        public static void InsertContextDisplayPropertyValue()
        {
            var wdPptContainer = OfficeApplicationManager.OfficeApplication.GetActiveWdPptContainer();
            if (wdPptContainer == null) return;

            if (ConnectionManager.HasActiveConnection())
            {
                using (UI.Forms.CurrentView.ContextMemberDisplayPropertySelectionForm dlg = new UI.Forms.CurrentView.ContextMemberDisplayPropertySelectionForm())
                {
                    // Unlike the member insertions, the application comes from the globally active
                    // connection, not from the container's default descriptor.
                    var activeApplication = ConnectionManager.GetActiveConnection().GetActiveApplication();
                    dlg.Initialize(activeApplication);

                    if (UIHelper.ShowDialog(dlg) == DialogResult.OK)
                    {
                        wdPptContainer.InsertContextMemberDisplayPropertyValue(dlg.SelectedDimension, dlg.SelectedProperty, dlg.SelectedFavorite, activeApplication);
                    }
                }
            }
        }

        #region Planning

        /// <summary>
        /// Run a one of the planning functions
        /// </summary>
        /// <param name="func"></param>
        public static void PlanningFunction(OfficeWrappers.PlanningFunctions func)
        {
            // Works only on an EPM Excel sheet; with any other active container the command does
            // nothing.
            EPMExcelSheet pSheet = OfficeApplicationManager.OfficeApplication.GetActiveContainer() as EPMExcelSheet;
            if (pSheet == null)
            {
                return;
            }

            // The current selection as a range, or null when the selection is not a range. Each
            // form receives it as the starting destination, and the destination used afterwards is
            // read back from the form.
            EXCEL.Range selectedRange = OfficeApplicationManager.GetExcelApplication().Selection as EXCEL.Range;

            switch (func)
            {
                // Spread takes AddToExistingValues, SourceValue, Destination and Weights from the
                // form after OK.
                case OfficeWrappers.PlanningFunctions.SpreadData:
                    using (var spreadForm = new SpreadForm(pSheet.GetOfficeDocument() as EXCEL.Worksheet))
                    {
                        spreadForm.Destination = selectedRange;

                        if (UIHelper.ShowDialog(spreadForm) ==
                            DialogResult.OK)
                        {
                            // Events and screen updating are blocked while the spread writes.
                            // finally unblocks both and then raises one SheetChange for the whole
                            // destination, even if the spread throws.
                            var blockEvents = new BlockEvents();

                            BlockScreenUpdate blockScreen = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());
                            try
                            {
                                blockScreen.Block();
                                blockEvents.Block();

                                pSheet.PlanningFunctionSpread(spreadForm.AddToExistingValues,
                                                              spreadForm.SourceValue,
                                                              spreadForm.Destination,
                                                              spreadForm.Weights);
                            }
                            finally
                            {
                                blockEvents.Unblock();
                                blockScreen.Unblock();

                                ///run sheet change once when spread finishes
                                ExcelEvents.xlAppEvents_SheetChange(spreadForm.Destination.Worksheet, spreadForm.Destination);
                            }
                        }
                    }
                    break;

                case OfficeWrappers.PlanningFunctions.TrendData:
                    using (var trendForm = new TrendForm(pSheet.GetOfficeDocument() as EXCEL.Worksheet))
                    {
                        trendForm.Destination = selectedRange;

                        if (UIHelper.ShowDialog(trendForm) ==
                            DialogResult.OK)
                        {
                            // Same bracketing as the spread case, except that events are blocked
                            // before screen updating.
                            var blockEvents = new BlockEvents();

                            BlockScreenUpdate blockScreen = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());
                            try
                            {
                                blockEvents.Block();
                                blockScreen.Block();

                                pSheet.PlanningFunctionTrend(trendForm.TrendIncreaseByPercentage,
                                                     trendForm.SourceValue,
                                                     trendForm.Destination,
                                                     trendForm.IncreaseValue,
                                                     trendForm.AddToExistingValues);
                            }
                            finally
                            {
                                blockEvents.Unblock();
                                blockScreen.Unblock();

                                ///run sheet change once when trend finishes
                                ExcelEvents.xlAppEvents_SheetChange(trendForm.Destination.Worksheet, trendForm.Destination);
                            }
                        }
                    }
                    break;

                case OfficeWrappers.PlanningFunctions.WeightData:
                    using (var weightForm = new WeightForm(pSheet.GetOfficeDocument() as EXCEL.Worksheet))
                    {
                        weightForm.Destination = selectedRange;
                        if (UIHelper.ShowDialog(weightForm) ==
                            DialogResult.OK)
                        {
                            // Same bracketing. IncreaseType, StartValue, SumOfWeighs, Destination
                            // and IncreaseValue come from the form.
                            var blockEvents = new BlockEvents();

                            BlockScreenUpdate blockScreen = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());
                            try
                            {
                                blockScreen.Block();
                                blockEvents.Block();

                                pSheet.PlanningFunctionWeight(weightForm.IncreaseType,
                                                      weightForm.StartValue,
                                                      weightForm.SumOfWeighs,
                                                      weightForm.Destination,
                                                      weightForm.IncreaseValue);
                            }
                            finally
                            {
                                blockScreen.Unblock();
                                blockEvents.Unblock();

                                ///run sheet change once when weighting finishes
                                ExcelEvents.xlAppEvents_SheetChange(weightForm.Destination.Worksheet, weightForm.Destination);
                            }
                        }
                    }
                    break;


                case OfficeWrappers.PlanningFunctions.Disaggregate:
                    // Disaggregation has its own validation and WPF dialog instead of a WinForms
                    // form.
                    Disaggregate(pSheet, selectedRange);
                    break;

                // Any other PlanningFunctions value does nothing.
                default:
                    break;
            }
        }
        #endregion // Planning



        #region Disaggregate
        /// <summary>
        /// Submits a disaggregation for the active cell of a dynamic report over a BPC connection.
        /// It validates the cell, optionally warns the user, collects settings in DisaggregateView,
        /// calls Disagreggate on the connection and then refreshes. Cancelling the warning or the
        /// view ends the method without any call to the server.
        /// </summary>
        private static void Disaggregate(EPMExcelSheet sheet, EXCEL.Range destination)
        {

            var activeApplication = ConnectionManager.GetActiveConnection().GetActiveApplication();
            IReport report;
            EpmTuple activeCell;
            IConnection connection;
            sheet.GetActiveCellReportAndTuple(out report, out activeCell, out connection);
            // rangeValue is null exactly when destination is null. The validation tests
            // destination == null first, and || short-circuits before rangeValue.Type is read.
            DataValue rangeValue = destination == null ? null : new DataValue(destination.Value2);

            IDynamicReport dynamicReport = report as IDynamicReport;
            var bpcConnection = connection as IBPCConnection;

            // Initial validation
            if (destination == null || dynamicReport == null || bpcConnection == null || activeCell == null || rangeValue.Type != DataValueType.Number)
            {
                // Reached when any check fails, for example when the selected cell holds text and
                // its Type is not Number.
                MessageBoxControler.Show(Resources.DisaggregateInvalidCell, null,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Second notice

            if (!UserPreferenceHelperBase.HideDisaggregationWarning)
            {
                // Shown unless the user has chosen to hide it, and SetHideDisaggregationWarning is
                // passed as the callback for that choice. Cancel stops the command here.
                using (var dialog = new UserPreferenceAutoHideMessageBox(WPFUILayer.Properties.Resources.DisaggregationWarningMessage,
                    WPFUILayer.Properties.Resources.DisaggregationWindowTitle, false, UserPreferenceHelperBase.SetHideDisaggregationWarning)
                    {
                        ButtonOkText = Resources.IDS_MSG_BOX_OK,
                        ButtonCancelText = Resources.IDS_MSG_BOX_CANCEL,
                        CancelVisible = true
                    })
                {
                    var firstDialogResult = UIHelper.ShowDialog(dialog);

                    // Disaggregation canceled
                    if (firstDialogResult == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }

            // New disaggregation object

            var disaggregation = new BPC10Disaggregation { IsPercentage = false, Tuple = activeCell, Value = rangeValue };

            // The key date is set only when the application has a key date dimension. This line
            // casts report to the concrete DynamicReport, so in that case the report must be of
            // that class, not just an IDynamicReport.
            if (activeApplication.KeyDateDimension != null)
            {
                disaggregation.KeyDate = ((DynamicReport)report).KeyDateDisplay();
            }

            // The dimensions on the report's axes are copied into the disaggregation's
            // AxisDimensions.
            var axisDims = dynamicReport.GetDimensionListFromAxis(false, true, true, true).ToList();
            disaggregation.AxisDimensions.AddRange(axisDims);

            // View Model creation

            var viewModel = new DisaggregateViewModel();
            // Callback the view model uses to pick a member for a dimension. It opens the report
            // manager selector in filter-selection mode and returns the first selected member's
            // CellInfo member, or null on cancel or when nothing is selected.
            viewModel.ShowLittleVolumeMemberSelector = (application, dimension) =>
                {

                    var rmElement = new ReportManagerElement(dimension, HierarchyUsage.FilterSelection, application);
                    using (var dlg = new ReportManagerMemberSelectorDialog(application, 
                        HierarchyUsage.FilterSelection, rmElement, false))
                    {
                    if (UIHelper.ShowDialog(dlg, null, true) == DialogResult.OK)
                    {

                        var cellInfo = dlg.MembersSelected.FirstOrDefault();

                        return cellInfo.IfNotNull(msr => msr.CellInfo.GetMember(application));

                    }

                    return null;
                    }
                };
            // The same disaggregation object is later passed to Disagreggate, so whatever the view
            // model sets on it is what gets sent.
            viewModel.Initialize(disaggregation, activeApplication, dynamicReport.DisaggregationInfo);

            // View and ViewModel binding

            var window = new DisaggregateView();
            window.Initialize(viewModel);
            // Shown modally; the outcome is read from viewModel.DialogResult rather than from the
            // window.
            window.ShowDialog(null, true);

            // Only OK from the view submits, and any other result does nothing further.
            if (viewModel.DialogResult == DialogResult.OK)
            {
                // Alerts are captured and switched off and a load box is shown around the server
                // call. finally restores the captured value, hides the box and disposes the trace
                // even if Disagreggate throws.
                object originalAlert = null;
                PerformanceTrace trace = PerformanceTrace.StartMethodTrace(LevelLog.Details, "Disaggregate");

                try
                {
                    // Disable EXCEL notifications
                    originalAlert =
                        OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);

                    UI.LoadBox.Show(Resources.Action_Disaggregate);
                    bpcConnection.Disagreggate(activeApplication, disaggregation);

                }
                finally
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(originalAlert);

                    UI.LoadBox.Hide();

                    if (trace != null)
                        trace.Dispose();
                }

                // The refresh runs only when Disagreggate returns normally, because an exception
                // leaves through the finally above. The user preference picks a data-only refresh
                // of reports or a full refresh of the active report.
                if (UserPreferenceHelperBase.RefreshOnlyDataAfterSubmit)
                {
                    RefreshReportsData();
                }
                else
                {
                    RefreshActiveReport();
                }
            }
        }



        #endregion

        /// <summary>
        /// Add-In Method to change EPM Connection State from OFFLINE-ONLINE or vice-versa based on the input
        /// </summary>
        /// <param name="setOnline"></param>
        public static void ChangeWorkBookOnlineState(bool setOnline)
        {
            // Captured before the try, so finally can restore the user's original alert setting.
            object originalAlert = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();

            try
            {
                OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
                EXCEL._Workbook iswb = OfficeApplicationManager.GetExcelActiveWorkbook();

                // Changes the online state of the active workbook. On Office 2003 the classic menu
                // is updated to match.
                EPMExcelWorkBookManager.ChangeWorkBookOnlineState(setOnline,
                                                    iswb);
                if (FPMXlGlobals.Office2003)
                {
                    ClassicalMenu.ChangeOnlineState(setOnline);
                }

                // Only going offline clears the active descriptor; going online leaves it as it
                // is.
                if (!setOnline)
                {
                    // remove the descriptor here so that the post code do not need to do it.
                    ConnectionManager.SetActiveConnectionDescriptor(null);
                }
            }
            finally
            {
                OfficeApplicationManager.OfficeApplication.SetDisplayAlert(originalAlert);
            }
        }

        /// <summary>
        /// Shows the Log Preview dialog
        /// </summary>

        public static void UserLog()
        {
            // Shows the log preview. Failures are logged and shown in an error dialog rather than
            // rethrown.
            try
            {
                using (LogPreviewDialog dlg = new LogPreviewDialog())
                {
                    UIHelper.ShowDialog(dlg);
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                UILayer.ErrorMessageHelper.ShowErrorDialog(e);
            }
        }

    }
}
