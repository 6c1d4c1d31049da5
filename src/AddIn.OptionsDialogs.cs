/*
 * Hosts the add-in's entry points for option dialogs (current view preferences, sheet and workbook
 * options, global, visibility, about) and applies what the user confirms. It also holds helpers
 * for formatting-sheet settings, expanding or collapsing member cells, changing a report's page
 * header, and re-entering cell formulas. Most methods follow one pattern: unlock the sheet with
 * EPMExcelLockHelper or block events, do the work, then restore state in a finally block. The
 * dialog entry points log exceptions and swallow them. SetFormattingSheet and ExpandOrCollapse log
 * exceptions and then rethrow them as client exceptions. Page header changes go through either a
 * WPF member selector or a WinForms dialog, depending on a flag on the OLAP application, and end
 * with a report refresh behind a load box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Windows;
using FPMXLClient;
using FPMXLClient.Logging;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.ReportManagement;
using FPMXLClient.ReportManagement.Menu;
using FPMXLClient.Forms;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.UILayer.Forms.Reports;
using FPMXLClient.UILayer.Forms.Wizard;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.OlapUtilities;
using FPMXLClient.UILayer.Forms.EvdreDataProvider;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.UILayer.UI.Forms.Lock;
using FPMXLClient.OlapUtilities.ProviderAbstraction;
using System.Linq;
using FPMXLClient.UILayer.UI.Forms;
using FPMXLClient.AddInState;
using FPMXLClient.UILayer.UI.Actions;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer.UI;
using FPMXLClient.UILayer.Forms.Formatting;
using FPMXLClient.Common.CustomEventArgs;
using FPMXLClient.RibbonUtilies.Actions.Report;
using FPMXLClient.RibbonUtilies.Actions.Office;
using FPMXLClient.Office;
using FPMXLClient.RibbonReader;
using WPFUILayer.ViewModel.Options;
using WPFUILayer.Model.MemberSelection;
using WPFUILayer.View.Factories;
using FPMXLClient.Books;
using FPMXLClient.UILayer.Controls.MemberSelection;
using WPFUILayer.Model.ManagedGridView;
using CurrentViewUtilities = FPMXLClient.OlapUtilities.CurrentViewUtilities;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;

namespace FPMXLClient
{
    static partial class AddIn
    {
        /// <summary>
        /// Opens the current view preferences dialog for the active application. On OK it writes
        /// back the preferences, favorites, dimension visibility and locks, then saves the current
        /// view at book, sheet and worksheet level and rebuilds the static current view.
        /// favoriteName preselects a favorite only when it is non-empty. Any exception is logged
        /// and swallowed.
        /// </summary>
        public static void CurrentViewPreferencesDialog(CurrentViewPreferencesDialog.ContextOptionsAction contextOptionsAction, string favoriteName)
        {
            try
            {
                var connection = ConnectionManager.GetActiveConnection();
                // With no active connection, or no active application below, the method returns
                // silently and no dialog is shown.
                if (connection == null)
                    return;

                var app = connection.GetActiveApplication();
                if (app == null)
                    return;

                // Static current view events are detached before the dialog opens. In the shown
                // code they are reattached only on the OK path.
                CurrentViewContainer.ClearStaticCurrentViewEvents();
                // The connection name is read once here and used as the key for every Save call
                // below.
                string connectionName = connection.GetConnectionNameForActiveApplication();
                using (var dialog = new CurrentViewPreferencesDialog())
                {
                    dialog.DialogAction = contextOptionsAction;
                    if (!string.IsNullOrEmpty(favoriteName))
                        dialog.SelectedFavoriteName = favoriteName;
                    dialog.Initialize(app);

                    if (UIHelper.ShowDialog(dialog) == DialogResult.OK)
                    {
                        // The favorite manager is replaced only when the dialog produced one;
                        // otherwise the application keeps its existing manager.
                        app.CurrentViewPreferences = dialog.CurrentViewPreferences;
                        if (dialog.CurrentViewFavoriteManager != null)
                            app.CurrentViewFavoriteManager	= dialog.CurrentViewFavoriteManager;
                        // Each key is a (dimension, level) pair and each value is the hidden flag
                        // for that level.
                        foreach (var entry in dialog.DimensionVisibilities)
                        {
                            var dimension = entry.Key.Key;
                            var level = entry.Key.Value;
                            dimension.SetCurrentViewHidden(level, entry.Value, app);
                        }

                        // Each key is a (dimension, level) pair and each value is a (member,
                        // locked) pair. A locked entry stores the member ID. An unlocked entry
                        // clears the ID to an empty string, except at Book level, where no call is
                        // made and the stored ID stays. Example: unlocked at Sheet level sets "",
                        // while unlocked at Book level changes nothing.
                        foreach (var lockEntry in dialog.DimensionLocks)
                        {
                            var member = lockEntry.Value.Key;
                            var dimension = lockEntry.Key.Key;
                            var level = lockEntry.Key.Value;

                            var isLocked = lockEntry.Value.Value;
                            if (isLocked)
                                dimension.SetCurrentViewMemberId(level, member.ID, app);
                            else if (level != CurrentViewUtilities.CurrentViewLevel.Book)
                                dimension.SetCurrentViewMemberId(level, string.Empty, app);
                        }

                        // The book-level save runs first and is given no document.
                        CurrentViewConteners.Save(CurrentViewUtilities.CurrentViewLevel.Book, connectionName, app);

                        // The "as" cast yields null when the active document is not a worksheet.
                        // This value feeds both the Sheet-level save and the default tuple below.
                        var officeWorkbook = OfficeApplicationManager.OfficeApplication.GetActiveContainer().GetOfficeDocument() as _Worksheet;

                        // The Sheet-level save happens only when the host application type is
                        // WorkSheet.
                        if (OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.WorkSheet)
                        {
                            CurrentViewConteners.Save(CurrentViewUtilities.CurrentViewLevel.Sheet, connectionName, app, officeWorkbook);
                        }
                        // The Worksheet-level save receives the document without the cast, so it
                        // runs for every application type.
                        CurrentViewConteners.Save(CurrentViewUtilities.CurrentViewLevel.Worksheet, connectionName, app, OfficeApplicationManager.OfficeApplication.GetActiveContainer().GetOfficeDocument());

                        OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().MoveCurrentView();

                        // The static current view is rebuilt only after all saves, so it reads the
                        // values just stored. Events are reattached only after the key date update
                        // below.
                        CurrentViewContainer.InitializeStaticCurrentView();
                        
                        if (app.IsTDHEnabled)
                        {
	                        // This reads the key date dimension preferences that were assigned
	                        // from the dialog at the top of the OK branch, so it must stay after
	                        // that assignment.
	                        app.CurrentKeyDate = app.GetDimensionPreferences(app.KeyDateDimension).SelectedMember.Code;
                        }

                        CurrentViewContainer.InitStaticCurrentViewEvents();
                        // The classic current view is refreshed only when the Office2003 global
                        // flag is set.
                        if (FPMXlGlobals.Office2003)
                            ClassicCurrentView.UpdateCurrentView(true);
                        // Records a default tuple for the worksheet (possibly null) using the
                        // application's locked tuple instance.
                        DefaultTupleList.AddDefaultTuple(officeWorkbook, connection, app, app.CurrentViewLockedTupleInstance);
                    }
                    else
                    {
                        // On cancel, the static current view is rebuilt only for the Exit action.
                        // Every other action leaves it as it was when the dialog closed.
                        if (contextOptionsAction == FPMXLClient.UILayer.Forms.CurrentViewPreferencesDialog.ContextOptionsAction.Exit)
                            CurrentViewContainer.InitializeStaticCurrentView();
                    }
                }
            }
            catch (Exception appExcpt)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, appExcpt);
            }
        }

        /// <summary>
        /// Shortcut that opens the preferences dialog with action None and no preselected favorite.
        /// </summary>
        internal static void CurrentViewOptions() { CurrentViewPreferencesDialog(FPMXLClient.UILayer.Forms.CurrentViewPreferencesDialog.ContextOptionsAction.None, string.Empty); }

        /// <summary>
        /// Local options.
        /// </summary>
        public static void LocalOptions()
        {
            // Runs the sheet and workbook options flow for the active container. It first
            // reconciles the stored lock flags with Excel's real protection and asks for a
            // password when needed. It then shows the dialog with the sheet unlocked and applies
            // any changed input-form, locking and sheet-type settings.
            try
            {
                IOfficeApplication app = OfficeApplicationManager.OfficeApplication;
                if (app == null)
                {
                    return;
                }
                IOfficeConnectionContainer container = app.TryGetActiveContainer();
                // With no active container, nothing happens.
                if (container != null)
                {
                    EPMReportManager manager = EPMExcelReportManagerRepository.GetReportManager(container);
                    // Sheet options are read through the persist helper stored under the
                    // "FPMExcelClientSheetOptions" key.
                    IPersistHelper ph = container.GetPersistHelper("FPMExcelClientSheetOptions");
                    SheetOptions sheetOptions = DocumentOptionsRepository.GetSheetOptions(ph);

                    // This value is captured before the dialog so a change to UseAsInputForm can
                    // be detected afterwards.
                    bool prevUseAsInputForm = sheetOptions.UseAsInputForm;
                    IFileOptions fileOptions = FileOptionsManager.GetOptionsFile(container.GetOfficeDocument());
                    DocumentConnectionDesc workbookInfo = new DocumentConnectionDesc(container);

                    // True when the container holds zero or one report. Example: 0 or 1 gives
                    // true, 2 gives false.
                    bool isSingleStaticReport = manager.GetReportsCount() <= 1;

                    // The password check is driven by the stored flags, not by Excel's actual
                    // protection, so stale flags are corrected first.
                    bool isPasswordRequired = fileOptions.WorkbookProtected || sheetOptions.SheetLocked;
     
                    if (isPasswordRequired)
                    {
                        // SheetLocked or WorkbookProtected will reset if there is no protection
                        if (!EPMExcelLockHelper.CurrSheetProtected() && sheetOptions.SheetLocked)
                        {
                            // Clears a stored SheetLocked flag when Excel reports the sheet as
                            // unprotected. The same is done for the workbook flag below, and the
                            // requirement is then recomputed.
                            sheetOptions.SheetLocked = false;
                        }
                        if (!EPMExcelLockHelper.CurrBookProtected() && fileOptions.WorkbookProtected)
                        {
                            fileOptions.WorkbookProtected = false;
                        }

                        isPasswordRequired = fileOptions.WorkbookProtected || sheetOptions.SheetLocked;
                    }

                    // In order to request for validation a password
                    if (isPasswordRequired)
                    {
                        // When both flags are set, the workbook password wins. Example:
                        // WorkbookProtected and SheetLocked both true means the input is compared
                        // with WorkbookPwd.
                        string pass = fileOptions.WorkbookProtected
                            ? fileOptions.WorkbookPwd
                            : sheetOptions.SheetPwd;

                        // The prompt text stays empty for a sheet-only lock; only the workbook
                        // case gets the protected-workbook message.
                        string message = string.Empty;
                        if (fileOptions.WorkbookProtected)
                        {
                            message = Resources.ActiveWorkbookProtected;
                        }
                        using (GetPasswordUI getPassword = new GetPasswordUI(message))
                        {
                            // Cancel aborts quietly. A wrong password shows an error and aborts
                            // with no retry, so the options dialog is never shown.
                            if (UIHelper.ShowDialog(getPassword) != DialogResult.OK)
                            {
                                return;
                            }
                            else if (pass != getPassword.Password)
                            {
                                ErrorMessageHelper.ShowErrorDialog(Resources.Error, Resources.WrongPassword);
                                return;
                            }
                        }
                    }

                    using (SheetAndWorkbookOptionsDialog dialog = new SheetAndWorkbookOptionsDialog(workbookInfo, sheetOptions,
                            fileOptions, app.IsReportFormattingAvailable(), isSingleStaticReport))
                    {	
                        // The sheet is unlocked for the whole time the dialog is open. The finally
                        // block relocks it on every path, including exceptions.
                        EPMExcelLockHelper lh = new EPMExcelLockHelper();
                        bool needsReload = false;
                        try
                        {
                            lh.Unlock();

                            // These three values snapshot the state before the dialog. After OK
                            // they are compared with the possibly changed sheetOptions and
                            // fileOptions.
                            bool isActiveSheetLocked = sheetOptions.SheetLocked || fileOptions.WorkbookProtected;
                            bool isActiveSheetIsAnEPMSheet = sheetOptions.IsAnEPMSheet;
                            string typeActiveSheet = sheetOptions.WorkSheetType;
                            if (UIHelper.ShowDialog(dialog) == DialogResult.OK)
                            {
                                // rises event notifying new options about sheet to UI
                                if (prevUseAsInputForm != sheetOptions.UseAsInputForm && 
                                    OfficeApplicationManager.GetExcelActiveWorkbook() != null)
                                    AddInStateManager.UpdateInputable(OfficeApplicationManager.GetExcelActiveWorkbook());

                                AddInStateManager.UpdateLocked(sheetOptions.SheetLocked, fileOptions.WorkbookProtected);

                                // For the new locking, the sheet password takes precedence over
                                // the workbook password. This is the reverse of the validation
                                // order above.
                                string password = string.Empty;
                                if (sheetOptions.SheetLocked)
                                {
                                    password = sheetOptions.SheetPwd;
                                }
                                else if (fileOptions.WorkbookProtected)
                                {
                                    password = fileOptions.WorkbookPwd;
                                }
                                lh.SetNewLocking(sheetOptions.SheetLocked, fileOptions.WorkbookProtected, password, sheetOptions.SheetProtectionOptions);

                                // needsReload becomes true when the effective locked state
                                // changed. Example: nothing was locked before, SheetLocked is now
                                // true, so needsReload is true.
                                needsReload |= isActiveSheetLocked !=
                                               (sheetOptions.SheetLocked || fileOptions.WorkbookProtected);
                                if (OfficeApplicationManager.GetExcelApplication() != null)
                                {
                                    // When the EPM-sheet flag or the sheet type changed, the sheet
                                    // activation handler is rerun on the active sheet. needsReload
                                    // is then cleared, so the lock notification and report refresh
                                    // below are skipped.
                                    if (isActiveSheetIsAnEPMSheet != sheetOptions.IsAnEPMSheet ||
                                        typeActiveSheet != sheetOptions.WorkSheetType)
                                    {
                                        ExcelEvents.xlAppEvents_SheetActivate(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet);
                                        needsReload = false;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Lock runs after SetNewLocking on the OK path, and also on cancel or
                            // failure. The context options state is refreshed on every exit.
                            lh.Lock();
                            AddInStateManager.UpdateContextOptionsState();
                        }

                        // The reload runs after relocking: it raises the lock-option event, then
                        // signals an active report change for the container's worksheet and the
                        // current ActiveReportID.
                        if (needsReload)
                        {
                            SheetOptions.RaiseLockOptionChanged();
                            	EPMExcelReportManagerRepository.ActiveReportChanged(
	                            container.GetOfficeDocument() as _Worksheet, 
	                            OfficeApplicationManager.ActiveReportID, 
	                            true);
                        }
                    }
                }
            }
            catch (Exception appException)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, appException);
            }
        }
        
        /// <summary>
        /// Shows the global options dialog. Its result is ignored here.
        /// </summary>
        public static void DisplayGlobalOptions()
        {
            try
            {
                // Show global options dialog
                using (GlobalOptionsDialog globalOptions = new GlobalOptionsDialog())
                {
                    UIHelper.ShowDialog(globalOptions);
                }
            }
            catch (Exception appException)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, appException);
            }
        }

        public static void DisplayVisibilityOptions()
        {
            try
            {
                // Show Visibility options dialog
                using (VisibilityOptions visibilityOptions = new VisibilityOptions())
                {
                    // User preferences are reapplied only when the visibility dialog returns OK.
                    if (UIHelper.ShowDialog(visibilityOptions) == DialogResult.OK)
                        AddInCommandManager.ApplyUserPreference();
                }
            }
            catch (Exception appException)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, appException);
            }
        }
        /// <summary>
        /// Loads the legacy options stored on the given workbook and reloads them. Unlike the
        /// dialog methods, it has no exception handling, so failures propagate to the caller.
        /// </summary>
        public static void ReloadEvdreOptions(Workbook workbook)
        {
            var options = FPMXLClient.EvdreManagement.Options.LegacyWorkbookOptions.RetrieveFromWorkbook(workbook);
            options.Reload();
        }

        public static void DisplayAbout()
        {
            try
            {
                // QueryAxisNum is reset to 0 before the box is shown.
                FPMXlGlobals.QueryAxisNum = 0;
                UIExtensionManager uiExtensionManager = new UIExtensionManager();

                using (AboutBox box = new AboutBox())
                {
                    // Both logos come from the UI extension manager as picture objects and are
                    // converted to images for the box.
                    box.ProductLogo = AxHostConverter.PictureDispToImage(uiExtensionManager.GetProductLogo());
                    box.CompanyLogo = AxHostConverter.PictureDispToImage(uiExtensionManager.GetCompanyLogo());
                    UIHelper.ShowDialog(box);
                }
            }
            catch (Exception appExcpt)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, appExcpt);
            }
        }

        /// <summary>
        ///     Dispatches a request of formatting data in the sheet taking into account formatting sheet.
        /// </summary>
        /// <param name="formatActiveSheet">Flag to indicate whether reports formatting should be performed (when false, no formatting is applied to the sheet).</param>
        /// <param name="formattingSheetName">The name of the formatting sheet which will be used to format the data in the sheet.</param>
        public static void SetActiveSheetFormattingSheet(bool formatActiveSheet, string formattingSheetName)
        {
            try
            {
                _Worksheet sheet =
                    OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Worksheet;
                if (sheet != null)
                    SetFormattingSheet(sheet, formatActiveSheet, formattingSheetName);
            }
            catch (Exception appExcpt)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, appExcpt);
            }
        }

        /// <summary>
        /// Writes the two intelligent-formatting options into the sheet's stored options and saves
        /// them, with events blocked. On failure it logs the error and rethrows it with only the
        /// message kept. An InvalidArgException keeps its type; any other exception becomes
        /// FPMXLClientException.
        /// </summary>
        public static void SetFormattingSheet(_Worksheet sheet, bool formatActiveSheet, string formattingSheetName)
        {
            BlockEvents block = new BlockEvents();
            try
            {
                // A null sheet returns before Block is called, but the finally block still calls
                // Unblock.
                if (sheet == null)
                    return;
                block.Block();

                EPMExcelSheet sheetData = new EPMExcelSheet(sheet);
                SheetOptions sheetOptions = sheetData.GetSheetOptions();
                sheetOptions.IntelligentFormatting = formatActiveSheet;
                sheetOptions.IntelligentFormattingSheet = formattingSheetName;
                sheetOptions.Save();
            }
            catch (Exception appException)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, appException);
                if (appException.GetType() == typeof (InvalidArgException))
                    throw new InvalidArgException(appException.Message);
                throw new FPMXLClientException(appException.Message);
            }
            finally
            {
                block.Unblock();
            }
        }

        /// <summary>
        /// Passing a null range makes the overload below act on the current selection.
        /// </summary>
        public static void ExpandOrCollapse(bool expand)
        {
            ExpandOrCollapse(expand, (Range) null);
        }

        /// <summary>
        /// Expands or collapses the member cells in a range, or in the selection when range is
        /// null. Events are blocked, the sheet is unlocked, and loading-UI and message handlers are
        /// attached. The finally block reverses all of this, including after the early return on a
        /// protected sheet. Errors are logged and rethrown as FPMXLClientException.
        /// </summary>
        public static void ExpandOrCollapse(bool expand, Range range)
        {
            BlockScreenUpdate screen = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());
            BlockEvents block = new BlockEvents();
            EPMExcelLockHelper lh = new EPMExcelLockHelper();
            try
            {
                lh.Unlock();
                // The handlers are attached before any early return and detached in finally, so
                // repeated calls do not stack duplicate handlers.
                EPMReportManager.LoadingUIShow += LoadBox.Show;
                EPMReportManager.LoadingUIHide += LoadBox.Hide;
                MessageManager.MessageRequested += MessageRequested;
                Worksheet activeSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Worksheet;

                // Non-worksheet sheets and sheets with protected contents are left untouched.
                if (activeSheet == null || activeSheet.ProtectContents)
                    return;

                LoadBox.Show(Resources.IDS_PROCESS_PROGRESS, true);

                Range rng = range ?? (OfficeApplicationManager.GetExcelApplication().Selection as Range);

                // Expand is called only when the range contains EPM OLAP member formulas.
                if (EPMFunctionUtils.HasEPMOlapMemberFormulas(rng))
                    Expand(expand, rng, false);
            }
            catch (Exception appException)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, appException);
                throw new FPMXLClientException(appException.Message);
            }
            finally
            {
                LoadBox.Hide();
                EPMReportManager.LoadingUIShow -= LoadBox.Show;
                EPMReportManager.LoadingUIHide -= LoadBox.Hide;
                MessageManager.MessageRequested -= MessageRequested;
                screen.Unblock();
                block.Unblock();
                lh.Lock();
            }
        }

        /// <summary>
        /// Uses the _showLoadBox delegate when it is set, otherwise the shared LoadBox. HideLoadBox
        /// below follows the same rule with _hideLoadBox.
        /// </summary>
        private static void ShowLoadBox(string message, bool useSharedInstance)
        {
            if (_showLoadBox != null)
            {
                _showLoadBox(message, useSharedInstance);
                return;
            }
            LoadBox.Show(message, useSharedInstance);
        }

        private static void HideLoadBox()
        {
            if (_hideLoadBox != null)
            {
                _hideLoadBox();
                return;
            }
            LoadBox.Hide();
        }


        /// <summary>
        /// Sets the page header under the target cell to a single member with MemberOnly expansion,
        /// then refreshes the report behind a load box and returns true. A null target or report
        /// returns false, and so does a cell with no page header. A null targetHeader switches to
        /// the interactive overload below, passing the report cast to DynamicReport.
        /// </summary>
        internal static bool ChangePageHeader(Range target, IReport report, Member targetHeader)
        {
            if (target == null || report == null)
                return false;
            if (targetHeader == null)
            {
                return ChangePageHeader(target, report as DynamicReport);
            }
            Cell cell = new FPMXLClient.ReportManagement.Cell(target);
            Header selectedPageHeader = report.GetPageHeader(cell);

            if (selectedPageHeader == null)
                return false;
            selectedPageHeader.CellInfo = new CellInfo(targetHeader, DynamicExpansionType.MemberOnly);
            try
            {
                ShowLoadBox(Resources.IDS_PROCESS_PROGRESS, true);
                RefreshReport(target, report);
            }
            finally
            {
                HideLoadBox();
            }
            return true;
        }

        /// <summary>
        /// Refreshes through _epmReportManager when it is set; otherwise it uses the report manager
        /// of the target's worksheet.
        /// </summary>
        internal static void RefreshReport(Range target, IReport report)
        {
            if (_epmReportManager != null)
                _epmReportManager.RefreshReport(report as DynamicReport);
            else
                EPMExcelReportManagerRepository.GetReportManager(target.Worksheet).RefreshReport(
                    report as DynamicReport);
        }

        /// <summary>
        /// Lets the user pick new members for the page header under the target cell, writes the
        /// selection into the header and refreshes the report. It returns true only after a
        /// confirmed selection and refresh. It returns false when there is no page header at the
        /// cell or the user cancels.
        /// </summary>
        internal static bool ChangePageHeader(Range target, IDynamicReport dynReport)
        {
            FPMXLClient.ReportManagement.Cell cell = new FPMXLClient.ReportManagement.Cell(target);
            Header selectedPageHeader = dynReport.GetPageHeader(cell);

            if (selectedPageHeader != null)
            {
                ReportManagerElement t = null;
                // The selector element is built on the whole dimension when the application can
                // mix hierarchy members, otherwise on the header's hierarchy.
                if (dynReport.OlapApplication.CanMixHierarchyMembers)
                    t = new ReportManagerElement(selectedPageHeader.Dimension, HierarchyUsage.Page, dynReport.OlapApplication);
                else
                    t = new ReportManagerElement(selectedPageHeader.Hierarchy, HierarchyUsage.Page,
                        dynReport.OlapApplication);
                t.DisplayProperty = dynReport.GetDimensionProperty(selectedPageHeader.Dimension);

                if (dynReport.OlapApplication.UseWpfMemberSelector)
                {
                    t.Cell = cell;

                    // Preselection: a multi-member header is expanded into one MemberOnly CellInfo
                    // per member; any other header reuses its existing CellInfos.
                    t.SelectedMembers.Clear();
                    if (selectedPageHeader.IsMultiMember)
                    {
                        var multiMemberCellInfo = selectedPageHeader.CellInfo as MultiMemberCellInfo;
                        foreach (Member currMember in multiMemberCellInfo.Members)
                            t.SelectedMembers.Add(new CellInfo(currMember, DynamicExpansionType.MemberOnly));
                    }
                    else
                        t.SelectedMembers = selectedPageHeader.CellInfos;

                    var conn = ConnectionManager.GetActiveConnection();
                    MemberSelectorOptions wpfMsOptions;
                    // Page header selector options depend on whether the connection's provider has
                    // the DynamicContainer capability.
                    if (ProviderSupport.HasCapability(conn.GetProviderName(), ProviderCapability.DynamicContainer))
                    {
                        wpfMsOptions = MemberSelectorOptions.GetPageHeaderDynamicOptions(conn, t.RpDimension);
                    }
                    else
                    {
                        wpfMsOptions = MemberSelectorOptions.GetPageHeaderOptions(conn);
                    }

                    // The lambda captures displayProp. If the user never changes the display
                    // property, it stays null, and null is what gets stored for the dimension
                    // further down.
                    FPMXLClient.OlapUtilities.Property displayProp = null; 
                    EventHandler<FPMXLClient.OlapUtilities.DisplayPropertyChangedEventArgs> displayPropertyChangedHandler =
                        (object sender, FPMXLClient.OlapUtilities.DisplayPropertyChangedEventArgs e) => 
                    {
                        displayProp = e.Property;
                    };
                    // The handler is subscribed before the dialog and removed on both the confirm
                    // path and the cancel path.
                    MemberSelectorFactory.DisplayPropertyChanged += displayPropertyChangedHandler;
                    List<CellInfo> result = MemberSelectorFactory.ShowDialog(conn, dynReport.OlapApplication, t, wpfMsOptions, dynReport.MemberCaptionCustomizationInfo, dynReport.KeyDate);
                    
                    if (result != null)
                    {
                        MemberSelectorFactory.DisplayPropertyChanged -= displayPropertyChangedHandler;

                        // On big-volume connections, each selected member is resolved and added to
                        // the application; results that resolve to null are skipped.
                        if (conn.IsBigVolume)
                        {
                            result.ForEach((CellInfo c) =>
                            {
                                Member m = c.GetMember(dynReport.OlapApplication);
                                if (m != null)
                                    dynReport.OlapApplication.AddMember(m);
                            });
                        }

                        // There are three outcomes. A dynamic selection is stored as is. More than
                        // one static member becomes a MultiMemberCellInfo. A single member is
                        // stored as CellInfos. Example: three static picks give a
                        // MultiMemberCellInfo with three members.
                        if (Header.IsDynamicSelection(result))
                        {
                            selectedPageHeader.CellInfos = result;
                        }
                        else if (result.Count > 1)
                        {
                            var multiMemberCellInfo = new MultiMemberCellInfo();
                            selectedPageHeader.CellInfo = multiMemberCellInfo;
                            foreach (CellInfo info in result)
                                multiMemberCellInfo.Members.Add(info.GetMember(dynReport.OlapApplication));
                        }
                        else
                        {
                            selectedPageHeader.CellInfos = result;
                        }

                        // Adds or overwrites the display property recorded for the header's
                        // dimension.
                        if (dynReport.DisplayPropertiesByDimension.ContainsKey(selectedPageHeader.Dimension))
                            dynReport.DisplayPropertiesByDimension[selectedPageHeader.Dimension] = displayProp;
                        else
                            dynReport.DisplayPropertiesByDimension.Add(selectedPageHeader.Dimension, displayProp);


                        try
                        {
                            // The refresh uses the worksheet's report manager directly, not
                            // RefreshReport. The load box is hidden even when the refresh throws.
                            LoadBox.Show(Resources.IDS_PROCESS_PROGRESS, true);
                            EPMExcelReportManagerRepository.GetReportManager(target.Worksheet).RefreshReport(dynReport);
                        }
                        finally
                        {
                            LoadBox.Hide();
                        }
                        return true;
                    }

                    MemberSelectorFactory.DisplayPropertyChanged -= displayPropertyChangedHandler;
                }
                else
                {

                    // WinForms path. The dialog receives the header's current member count.
                    using (ReportManagerMemberSelectorDialog reportManagerMemberSelectorDialog =
                            new ReportManagerMemberSelectorDialog(dynReport.OlapApplication, HierarchyUsage.Page, t, true,
                                selectedPageHeader.Members.Count, dynReport.KeyDate))
                    {
                        reportManagerMemberSelectorDialog.MemberCaptionCustomizationInfo =
                            dynReport.MemberCaptionCustomizationInfo;

                        // A single-member header is preselected from its CellInfo, together with
                        // the caption customization and display property. Multiple members are
                        // each wrapped with HierarchyUp expansion.
                        if (selectedPageHeader.Members.Count == 1)
                            reportManagerMemberSelectorDialog.MembersSelected.Add(
                                MemberSelectorResultHelper.Build(selectedPageHeader.CellInfo,
                                    dynReport.MemberCaptionCustomizationInfo, t.DisplayProperty,
                                    dynReport.OlapApplication));
                        else
                            foreach (Member currMember in selectedPageHeader.Members)
                                reportManagerMemberSelectorDialog.MembersSelected.Add(
                                    MemberSelectorResultHelper.Build(new CellInfo(currMember,
                                        DynamicExpansionType.HierarchyUp), dynReport.OlapApplication));

                        if (UIHelper.ShowDialog(reportManagerMemberSelectorDialog, null, true) == DialogResult.OK)
                        {

                            IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();

                            // Report state is saved through the undo manager before the page
                            // header is modified.
                            var undoManager = new EPMOfficeUndoManager(container);
                            undoManager.SaveReportsByOfficeDocument();

                            // More than one confirmed selection becomes a MultiMemberCellInfo;
                            // otherwise the first selection's CellInfo replaces the header's.
                            if (reportManagerMemberSelectorDialog.MembersSelected.Count > 1)
                            {
                                var multiMemberCellInfo = new MultiMemberCellInfo();
                                selectedPageHeader.CellInfo = multiMemberCellInfo;
                                foreach (var res in reportManagerMemberSelectorDialog.MembersSelected)
                                {
                                    multiMemberCellInfo.Members.Add(res.CellInfo.GetMember(dynReport.OlapApplication));
                                }
                            }
                            else
                            {
                                CellInfo resultMember = reportManagerMemberSelectorDialog.MembersSelected[0].CellInfo;
                                selectedPageHeader.CellInfo = resultMember;
                            }

                            try
                            {
                                LoadBox.Show(Resources.IDS_PROCESS_PROGRESS, true);
                                EPMExcelReportManagerRepository.GetReportManager(target.Worksheet).RefreshReport(dynReport);
                            }
                            finally
                            {
                                LoadBox.Hide();
                            }
                            return true;
                        }
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Unlocks the sheet, sets the TechnicalCategory.ExecuteEVMNU flag, and reassigns the
        /// range's formula to itself so Excel re-enters it. It then executes the last stored multi
        /// parameters. The flag is not reset here. A null range only unlocks and relocks.
        /// </summary>
        internal static void ExecuteEVMNU(Range range)
        {
            var lh = new EPMExcelLockHelper();
            try
            {
                lh.Unlock();
                if (range != null)
                {
                    TechnicalCategory.ExecuteEVMNU = true;
                    range.Formula = range.Formula;
                    TechnicalCategory.LastMultiEVMNUParameters.Execute();
                }
            }
            finally
            {
                lh.Lock();
            }
        }

        /// <summary>
        /// Same unlock, re-enter and relock sequence, but with the CanEvaluateWebEVFunctions flag
        /// set first. The flag is left set afterwards.
        /// </summary>
        internal static void ExecuteEVDNV(Range range)
        {
            var lh = new EPMExcelLockHelper();
            try
            {
                lh.Unlock();
                if (range != null)
                {
                    TechnicalCategory.CanEvaluateWebEVFunctions = true;
                    range.Formula = range.Formula;
                }
            }
            finally
            {
                lh.Lock();
            }
        }

        /// <summary>
        /// Identical in behavior to ExecuteEVDNV: it sets CanEvaluateWebEVFunctions and re-enters
        /// the range formula while the sheet is unlocked.
        /// </summary>
        internal static void ExecuteEVHNV(Range range)
        {
            var lh = new EPMExcelLockHelper();
            try
            {
                lh.Unlock();
                if (range != null)
                {
                    TechnicalCategory.CanEvaluateWebEVFunctions = true;
                    range.Formula = range.Formula;
                }
            }
            finally
            {
                lh.Lock();
            }
        }

    }
}
