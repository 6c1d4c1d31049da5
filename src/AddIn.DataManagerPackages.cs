/*
 * Ribbon command handlers for sheet expansion settings, a report migration path and the Data
 * Manager features of the add-in. Most Data Manager handlers follow one shape: set
 * SAPModuleNameInspectorBehavior.ModuleOverride to "DataManager", require
 * DataManagerModuleConnectionManager.Instance.Check() to pass, set dialog options from
 * AddInBpcSecurityManager capabilities where the dialog has them, show the dialog, and clear the
 * override in finally. Errors are logged through LogTraceHelper under LoggingCategory.AnalyzerOne;
 * some handlers then rethrow to their caller while others swallow the error. The expansion
 * handlers read and write the active worksheet's SheetOptions through EPMExcelSheet. MigrateReport
 * and MigrateToNewReport share the ui field of the partial class.
 */
using System;
using System.Linq;

using FPMXLClient.Actions.Data.Proxy;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.DataManager.Business;
using FPMXLClient.DataManager.Core;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.DataManager.UI.Forms;
using FPMXLClient.DataManagerReportLayout.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.RibbonCollections;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.UIActions;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.UI.Forms;
using FPMXLClient.AddInState;
using FPMXLClient.BPCProxy.Common.Wcf;
using FPMXLClient.WPFUILayer.UILogic.Forms;
using FPMXLClient.XLServices.Files;
using Microsoft.Office.Interop.Excel;
using System.IO;
using System.Windows.Forms;

namespace FPMXLClient
{
    static partial class AddIn
    {
        #region Sheet Expansion

        /// <summary>
        /// Reads the ExpandToLowerLevel setting stored in the active sheet's options. If the active
        /// sheet is not a Worksheet, the as cast yields null (for example on a chart sheet), and
        /// the method returns ZoomInMode.Off instead of throwing.
        /// </summary>
        public static ZoomInMode ExpansionMode()
        {
            Microsoft.Office.Interop.Excel.Worksheet activeSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
            if (activeSheet != null)
            {
                // Each call builds a fresh EPMExcelSheet wrapper around the sheet, so no options
                // are cached between calls.
                EPMExcelSheet sheet = new EPMExcelSheet(activeSheet);
                FPMXLClient.ReportManagement.SheetOptions so = sheet.GetSheetOptions();
                return so.ExpandToLowerLevel;
            }
            return FPMXLClient.Persistence.ZoomInMode.Off;
        }

        /// <summary>
        /// Stores the chosen expansion mode on the active worksheet and persists it with Save. The
        /// user preferences are then saved too, but only when GetCustomExpandPreferences returns an
        /// object. Nothing happens when the active sheet is not a Worksheet. Exceptions are logged
        /// and swallowed, so the caller gets no sign of failure.
        /// </summary>
        public static void SetActiveSheetExpandToLowerLevel(ZoomInMode expandToLowerLevel)
        {
            try
            {
                Microsoft.Office.Interop.Excel.Worksheet activeSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;

                if (activeSheet != null)
                {
                    EPMExcelSheet sheet = new EPMExcelSheet(activeSheet);
                    ReportManagement.SheetOptions so = sheet.GetSheetOptions();
                    so.ExpandToLowerLevel = expandToLowerLevel;
                    // Save is called after the assignment so the stored options include the new
                    // mode.
                    so.Save();

                    // The preferences object is fetched only to test that it exists; it is not
                    // changed here before UserPreferenceHelperBase.Save runs.
                    CustomExpandPreferences ui = UserPreferenceHelper.GetCustomExpandPreferences();
                    if (ui != null)
                    {
                        UserPreferenceHelperBase.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Opens the level selection dialog modally over the current custom expand preferences, but
        /// only while a worksheet is active. Errors are logged and not shown to the user.
        /// </summary>
        public static void DefineLevelsOfMemberAndDescendants()
        {
            try
            {
                Microsoft.Office.Interop.Excel.Worksheet activeSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
                if (activeSheet != null)
                {
                    CustomExpandPreferences ui = UserPreferenceHelper.GetCustomExpandPreferences();
                    // The using block disposes the dialog once the modal ShowDialog call returns.
                    using (LevelSelectionDialog selectForm = new LevelSelectionDialog(ui))
                    {
                        UIHelper.ShowDialog(selectForm);
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }
        #endregion

        #region Migration Report
        /// <summary>
        /// The first call builds the action UI, and later calls only show it again. On the first
        /// call an action link set is read from a fixed local XML file and deserialized. It is then
        /// wired to an ActionsManager over a Localhost connection descriptor, and the resulting
        /// UIActionManager is kept in ui, which MigrateToNewReport hides. This first call does not
        /// call Show itself. Any error is logged and also shown in a message box.
        /// </summary>
        public static void MigrateReport()
        {
            try
            {
                if (ui == null)
                {
                    // If the file is missing or unreadable, ReadAllText throws and the catch
                    // reports it. ui stays null, so the next call repeats the whole setup.
                    var XmlString = System.IO.File.ReadAllText(@"C:\temp\CAL_2010_06_08\custom-bpf-actions-sample-event-link-set.xml");

                    ActionLinkSet actionLinkSet = SerializeHelper.GetObjectFromXML<ActionLinkSet>(XmlString);

                    // The Localhost descriptor gets its port and protocol set explicitly as string
                    // properties.
                    FPMXLClient.Common.ConnectionDescriptor connectionDescriptor = FPMXLClient.Common.ConnectionDescriptor.Build(FPMXLClient.Common.ConnectionClass.Localhost);
                    connectionDescriptor.SetProperty(FPMXLClient.Common.ConnectionProperty.Password, "<password>");
                    connectionDescriptor.SetProperty(FPMXLClient.Common.ConnectionProperty.Port, "8080");
                    connectionDescriptor.SetProperty(FPMXLClient.Common.ConnectionProperty.Protocol, "http");

                    ActionsManager actionsManager = new ActionsManager(connectionDescriptor, null, null);

                    // ToArray materializes the converted links once, so the three queries below
                    // scan the same array instead of re-running the conversion each time.
                    var links = Enumerable.ToArray(actionLinkSet.ToModelActionLinks(new OfficeActionLinkExecutorFactory(actionsManager)));

                    // Initialize receives three values from that array: every ExecuteCustomActions
                    // link, the first link marked IsLaunched, and the first OnNewData link.
                    // FirstOrDefault passes null when nothing matches, for example when no link is
                    // launched.
                    actionsManager.Initialize(
                        Enumerable.Where(links,
                            a => a.ActionLinkType == FPMXLClient.Actions.Data.Model.ActionLinkType.ExecuteCustomActions).ToArray(),
                            links.FirstOrDefault(t => t.IsLaunched),
                            links.FirstOrDefault(a => a.ActionLinkType == FPMXLClient.Actions.Data.Model.ActionLinkType.OnNewData));

                    // ui is assigned last, so a failure in any earlier step leaves it null.
                    ui = new FPMXLClient.Forms.Classes.UIActionManager(actionsManager);

                }
                else
                {
                    ui.Show();
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                // ex.ToString() is used as the message text, so the user sees the full exception
                // detail, including the stack trace.
                MessageBoxControler.Show(ex, ex.ToString(), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Hides the UIActionManager that MigrateReport stored in ui. A later MigrateReport call
        /// shows the same instance again rather than rebuilding it.
        /// </summary>
        public static void MigrateToNewReport()
        {
            try
            {
                ui.Hide();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                MessageBoxControler.Show(ex.ToString(), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Data Manager

        /// <summary>
        /// Toggles the Data Manager connection. When connected, it disconnects and hides both task
        /// panes if no connection of any kind remains. Otherwise it runs an interactive logon and
        /// stores the resulting descriptor. UpdateLogonButton runs after the try block, so it
        /// follows a disconnect, a successful logon or a logged exception. It does not run when
        /// logon returns null, because that return leaves the method first.
        /// </summary>
        public static void DataManagerLogon()
        {
            try
            {
                // The override is set before the connection work and reset to an empty string in
                // finally. It therefore lasts only for this command, whether the command returns
                // early, succeeds or throws.
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                if (ConnectionManager.DataManagerConnected)
                {
                    //disconnect
                    DisconnectDM();

                    // HasActiveConnection is checked after DisconnectDM, so it sees only the
                    // connections that remain.
                    if (!ConnectionManager.HasActiveConnection())
                    {
                        //hide Task panel if there are no connections
                        OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(false);
                    }
                }
                else
                {
                    //connect               
                    IUserConnection userConnection = new LogonController().InteractiveLogon(true, "NonExclusiveConnectionId");
                    // A null connection ends the command with nothing stored.
                    if (userConnection == null)
                    {
                        return;
                    }

                    ConnectionManager.DataManagerConnectionDescriptor = userConnection.ConnectionDescriptor;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
            UpdateLogonButton();
        }

        /// <summary>
        /// Uses the files management connection manager instead of the Data Manager one and sets no
        /// module override. If Check fails, the dialog is not opened. Errors are logged and not
        /// rethrown.
        /// </summary>
        public static void AdvancedModifyScript()
        {
            try
            {
                FilesManagementModuleConnectionManager manager = FilesManagementModuleConnectionManager.Instance;
                if (!manager.Check())
                {
                    return;
                }
                using (AdvancedModifyScriptDialog advancedModifyScriptForm = new AdvancedModifyScriptDialog())
                {
                    UIHelper.ShowDialog(advancedModifyScriptForm);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// PackageStatus and PackageLinkStatus differ only in the isLink flag passed to
        /// DisplayPackageStatus.
        /// </summary>
        public static void PackageStatus()
        {
            DisplayPackageStatus(false);
        }

        public static void PackageLinkStatus()
        {
            DisplayPackageStatus(true);
        }

        /// <summary>
        /// When isLink is true, the Data Manager connection must be of the NetWeaver class. Any
        /// other class shows IDS_DM_NW_CONNECTION_REQUIRED as an error and stops. The dialog's
        /// cancel and delete options come from the user's capabilities. Errors are logged and
        /// swallowed.
        /// </summary>
        internal static void DisplayPackageStatus(bool isLink)
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                DataManagerModuleConnectionManager manager = DataManagerModuleConnectionManager.Instance;
                if (!manager.Check())
                {
                    return;
                }

                if (isLink)
                {
                    // The cast assumes the connection is a ConnectionImpl. Any other type throws
                    // InvalidCastException, which the catch logs.
                    if (((ConnectionImpl)ConnectionManager.DataManagerConnection).GetConnectionDescriptor().ConnClass != ConnectionClass.NetWeaver)
                    {
                        MessageBoxControler.Show(Resources.IDS_DM_NW_CONNECTION_REQUIRED, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // The dialog is shown non-modally with Show(null), so it is not in a using block;
                // disposing it here would close it while it is still meant to stay open.
                PackageStatusDialog packageStatusForm = new PackageStatusDialog(isLink);

                packageStatusForm.CanCancelAnyUserPackage = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.CancelPackageAnyUser);
                // Cancelling the user's own packages is allowed with either CancelAdminPackage or
                // PackageManagement.
                packageStatusForm.CanCancelUserPackage = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.CancelAdminPackage) || AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.PackageManagement);
                packageStatusForm.CanDeleteAnyUserPackage = !AddInBpcSecurityManager.HasOnlyThisCapability(AddInState.BpcTasks.DeleteAnyUserPackage);
                packageStatusForm.Show(null);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        /// <summary>
        /// Shows the schedule status dialog modally. Unlike DisplayPackageStatus, it rethrows after
        /// logging, so the caller sees the error; the finally still clears the override.
        /// </summary>
        public static void ScheduleStatus()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                DataManagerModuleConnectionManager manager = DataManagerModuleConnectionManager.Instance;
                if (!manager.Check())
                {
                    return;
                }

                using (ScheduleStatusDialog scheduleStatusForm = new ScheduleStatusDialog())
                {
                    UIHelper.ShowDialog(scheduleStatusForm);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                throw;
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        /// <summary>
        /// Opens the package dialog in PACKAGE_LOG mode for the current teams. All six permission
        /// flags are set before ShowDialog, so the dialog opens with them in place. Here
        /// CanManageAdminPackage follows PackageManagement, while OrganizePackageList ties it to
        /// the OrganizePackageList capability. Errors are rethrown after logging.
        /// </summary>
        public static void RunPackage()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                DataManagerModuleConnectionManager manager = DataManagerModuleConnectionManager.Instance;
                if (!manager.Check())
                {
                    return;
                }

                using (RunPackageDialog packageForm = new RunPackageDialog(((FilesBusinessContext)DataManagerFilesBusinessContext.Instance).GetCurrentTeams(true, false, false, false),
                        PACKAGE_DIALOG_TYPE.PACKAGE_LOG))
                {
                    packageForm.CanCancelAnyUserPackage = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.CancelPackageAnyUser);
                    packageForm.CanCancelUserPackage = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.PackageManagement) || AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.CancelAdminPackage);
                    packageForm.CanDeleteAnyUserPackage = !AddInBpcSecurityManager.HasOnlyThisCapability(AddInState.BpcTasks.DeleteAnyUserPackage);
                    packageForm.CanManageAdminPackage = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.PackageManagement);
                    packageForm.CanDownload = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.PackageListDownloadCapability);
                    packageForm.CanUpload = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.PackageListUploadCapability);
                    UIHelper.ShowDialog(packageForm);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                throw;
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        /// <summary>
        /// Runs the package link dialog, which is only available on a NetWeaver class connection.
        /// On other connections the same IDS_DM_NW_CONNECTION_REQUIRED text appears, but as a
        /// warning, not the error icon that DisplayPackageStatus uses. Errors are rethrown after
        /// logging.
        /// </summary>
        public static void RunPackageLink()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                DataManagerModuleConnectionManager manager = DataManagerModuleConnectionManager.Instance;
                if (!manager.Check())
                {
                    return;
                }
                if (((ConnectionImpl)ConnectionManager.DataManagerConnection).GetConnectionDescriptor().ConnClass == ConnectionClass.NetWeaver)
                {
                    using (RunPackageLinkDialog runPackageLinkForm = new RunPackageLinkDialog(PACKAGE_LINK_DIALOG_TYPE.RUN))
                    {
                        runPackageLinkForm.CanCancelAnyUserPackage = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.CancelPackageAnyUser);
                        // The single | evaluates both capability checks every time. The result is
                        // the same as with ||.
                        runPackageLinkForm.CanCancelUserPackage = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.CancelAdminPackage) | AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.PackageManagement);
                        runPackageLinkForm.CanDeleteAnyUserPackage = !AddInBpcSecurityManager.HasOnlyThisCapability(AddInState.BpcTasks.DeleteAnyUserPackage);
                        UIHelper.ShowDialog(runPackageLinkForm);
                    }
                }
                else
                {
                    MessageBoxControler.Show(Resources.IDS_DM_NW_CONNECTION_REQUIRED, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                throw;
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        /// <summary>
        /// Preview happens in two steps. A browser dialog in PREVIEW_ONLY mode lists all files
        /// (*.*) for the Data Manager application, and the chosen file then opens in a FilePreview
        /// dialog. The wait cursor covers the slow steps and is set back to Default on the normal
        /// return paths. Errors are rethrown after logging.
        /// </summary>
        public static void DataPreview()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                DataManagerModuleConnectionManager manager = DataManagerModuleConnectionManager.Instance;
                if (!manager.Check())
                {
                    return;
                }
                // The cursor is set before FileBrowserDialog is built, because its constructor
                // receives the connection and the team list.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                using (FileBrowserDialog browserForm = new FileBrowserDialog(ConnectionManager.DataManagerConnection,
                                                         ((FilesBusinessContext)DataManagerFilesBusinessContext.Instance).GetCurrentTeams(true, true, false, false),
                                                         BPC10Module.DataManagement, BPC10SubModule.DataManagementFile, ConnectionManager.DataManagerApplication))
                {
                    browserForm.DialogType = FILE_BROWSER_DIALOG_TYPE.PREVIEW_ONLY;
                    browserForm.AddFilter(new BrowserFilter("*.*", Resources.IDS_DM_FILE_FILTER_ALL));

                    if (UIHelper.ShowDialog(browserForm) == DialogResult.OK)
                    {
                        // The cursor is set again after the browser dialog closes, to cover
                        // building the FilePreview.
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        // Any dialog result other than OK, or an empty file name, ends with no
                        // preview. The empty-name case resets the cursor itself, because its
                        // return skips the reset at the end of the try block.
                        if (string.IsNullOrEmpty(browserForm.FileName))
                        {
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                            return;
                        }

                        // The path is built from the folder and file name exactly as the browser
                        // returned them.
                        BPC10FilePath selectedPath = new BPC10FilePath(browserForm.FolderPath, browserForm.FileName);

                        using (FilePreview filePreviewForm = new FilePreview(selectedPath, ConnectionManager.DataManagerApplication))
                        {
                            UIHelper.ShowDialog(filePreviewForm);
                        }
                    }
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                throw;
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        /// <summary>
        /// Runs transformation file validation on the active workbook in a non-modal status form.
        /// Excel alerts are switched off while the command runs. displayAlertsStatusChanged records
        /// whether this method switched them off, so finally turns them back on only in that case,
        /// and a user who already had alerts off keeps that setting. Errors are logged and not
        /// rethrown.
        /// </summary>
        public static void CopyTransformationFile()
        {
            Microsoft.Office.Interop.Excel._Application excelApplication = null;
            bool displayAlertsStatusChanged = false;
            try
            {
                excelApplication = OfficeApplicationManager.GetExcelApplication();
                // Alerts are changed before the connection check, so every exit, including a
                // failed Check, still passes through the finally that restores them.
                if (excelApplication.DisplayAlerts)
                {
                    displayAlertsStatusChanged = true;
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlertsOff();
                }
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                DataManagerModuleConnectionManager manager = DataManagerModuleConnectionManager.Instance;
                if (!manager.Check())
                {
                    return;
                }

                Microsoft.Office.Interop.Excel._Workbook excelActiveWorkbook = OfficeApplicationManager.GetExcelActiveWorkbook();
                // A null workbook shows a warning and stops the command.
                if (excelActiveWorkbook == null)
                {
                    MessageBoxControler.Show(Resources.NoActiveWorkbook, Resources.IDSE_ERR_TITLE_WARNING, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }

                // The last argument tells the form whether the user holds the
                // DataManagementValidate capability.
                TransformationFileValidationStatusForm TransFilesValidationstatus = new TransformationFileValidationStatusForm(excelActiveWorkbook, true, true, false, AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.DataManagementValidate));
                TransFilesValidationstatus.Show(null);
                // Show comes before StartValidation, so the form is visible when validation
                // starts. The form is not disposed here because it stays open after this method
                // returns.
                TransFilesValidationstatus.StartValidation();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
                if (displayAlertsStatusChanged)
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(true);
                }
            }
        }

        /// <summary>
        /// Uses the same alert and connection handling as CopyTransformationFile, but the work is
        /// done by ConversionHelper.ValidateAndSaveConversionFile(true) and no form is created
        /// here. The active workbook is only tested for null; it is not passed on.
        /// </summary>
        public static void CopyConversionFile()
        {
            Microsoft.Office.Interop.Excel._Application excelApplication = null;
            bool displayAlertsStatusChanged = false;
            try
            {
                excelApplication = OfficeApplicationManager.GetExcelApplication();
                if (excelApplication.DisplayAlerts)
                {
                    displayAlertsStatusChanged = true;
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlertsOff();
                }
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                DataManagerModuleConnectionManager manager = DataManagerModuleConnectionManager.Instance;
                if (!manager.Check())
                {
                    return;
                }

                Microsoft.Office.Interop.Excel._Workbook excelActiveWorkbook = OfficeApplicationManager.GetExcelActiveWorkbook();
                if (excelActiveWorkbook == null)
                {
                    MessageBoxControler.Show(Resources.NoActiveWorkbook, Resources.IDSE_ERR_TITLE_WARNING, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }

                ConversionHelper.ValidateAndSaveConversionFile(true);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
                if (displayAlertsStatusChanged)
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(true);
                }
            }
        }

        /// <summary>
        /// Clears saved prompt selections through FileManager.ClearSelections and reports the
        /// outcome. A true result shows a success message and false shows an error message. An
        /// exception shows the same error text along with the exception. Nothing is rethrown.
        /// </summary>
        public static void ClearSavedPromptValues()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                DataManagerModuleConnectionManager manager = DataManagerModuleConnectionManager.Instance;
                if (!manager.Check())
                {
                    return;
                }

                if (FileManager.ClearSelections())
                {
                    MessageBoxControler.Show(Resources.IDS_ADDIN_CLEARSAVEDPROMPTVALUES_SUCCESS, Resources.Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBoxControler.Show(Resources.IDS_ADDIN_CLEARSAVEDPROMPTVALUES_ERROR, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                MessageBoxControler.Show(ex, Resources.IDS_ADDIN_CLEARSAVEDPROMPTVALUES_ERROR, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        /// <summary>
        /// Works like RunPackage but opens the dialog in PACKAGE_ORGANIZE_LOG mode.
        /// CanManageAdminPackage comes from the OrganizePackageList capability instead of
        /// PackageManagement. Errors are rethrown after logging.
        /// </summary>
        public static void OrganizePackageList()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                DataManagerModuleConnectionManager manager = DataManagerModuleConnectionManager.Instance;
                if (!manager.Check())
                {
                    return;
                }

                PACKAGE_DIALOG_TYPE type = PACKAGE_DIALOG_TYPE.PACKAGE_ORGANIZE_LOG;
                using (RunPackageDialog packageForm = new RunPackageDialog(((FilesBusinessContext)DataManagerFilesBusinessContext.Instance).GetCurrentTeams(true, false, false, false), type))
                {
                    packageForm.CanCancelAnyUserPackage = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.CancelPackageAnyUser);
                    packageForm.CanCancelUserPackage = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.CancelAdminPackage) || AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.PackageManagement);
                    packageForm.CanDeleteAnyUserPackage = !AddInBpcSecurityManager.HasOnlyThisCapability(AddInState.BpcTasks.DeleteAnyUserPackage);
                    packageForm.CanManageAdminPackage = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.OrganizePackageList);
                    packageForm.CanDownload = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.PackageListDownloadCapability);
                    packageForm.CanUpload = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.PackageListUploadCapability);
                    UIHelper.ShowDialog(packageForm);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                throw;
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        /// <summary>
        /// Opens the delta initialization list modally, and CanOrganize follows
        /// AdminDeltaInitialization. Unlike the other Data Manager handlers, it sets no module
        /// override, runs no connection check and has no try block, so any exception goes straight
        /// to the caller.
        /// </summary>
        public static void OrganizeDeltaInitialization()
        {
            using (InfoProviderDeltaInitListForm deltaForm = new InfoProviderDeltaInitListForm(false, true))
            {
                deltaForm.CanOrganize = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.AdminDeltaInitialization);
                UIHelper.ShowDialog(deltaForm);
            }
        }

        /// <summary>
        /// Opens the package link dialog in ORGANIZE mode, again limited to NetWeaver class
        /// connections, with a warning otherwise. The only flag set is CanAddPackage, from
        /// CancelAdminPackage or PackageManagement, and both checks run because of the single |.
        /// Unlike RunPackageLink, errors are logged and swallowed here.
        /// </summary>
        public static void OrganizePackageLinkList()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                DataManagerModuleConnectionManager manager = DataManagerModuleConnectionManager.Instance;
                if (!manager.Check())
                {
                    return;
                }
                if (((ConnectionImpl)ConnectionManager.DataManagerConnection).GetConnectionDescriptor().ConnClass == ConnectionClass.NetWeaver)
                {
                    using (RunPackageLinkDialog runPackageLinkForm = new RunPackageLinkDialog(PACKAGE_LINK_DIALOG_TYPE.ORGANIZE))
                    {
                        runPackageLinkForm.CanAddPackage = AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.CancelAdminPackage) | AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.PackageManagement);
                        UIHelper.ShowDialog(runPackageLinkForm);
                    }
                }
                else
                {
                    MessageBoxControler.Show(Resources.IDS_DM_NW_CONNECTION_REQUIRED, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        /// <summary>
        /// Opens the file upload dialog in FILE_LOAD mode for the Data Manager application under
        /// the DataManagement module. Errors are logged and then rethrown, and the override is
        /// cleared in finally.
        /// </summary>
        public static void FileUpload()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                DataManagerModuleConnectionManager manager = DataManagerModuleConnectionManager.Instance;
                if (!manager.Check())
                {
                    return;
                }

                using (FileLoadDialog fileLoadForm = new FileLoadDialog(BPC10Module.DataManagement, ConnectionManager.DataManagerApplication, FILE_LOAD_DIALOG_TYPE.FILE_LOAD))
                {
                    UIHelper.ShowDialog(fileLoadForm);
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                throw;
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }


        }

        #endregion

    }
}
