/*
 * Provides the ribbon commands for deleting a report, intelligent formatting, opening and saving
 * documents on the files-management server, inserting members, and refreshing the selected range,
 * the whole workbook or selected sheets. Server-document commands first call the files-management
 * connection check, then hand the work to a new EPMOpenSaveManager; for a Firefly files-management
 * connection, opening also runs query and variable selection and applies variables to an opened
 * workbook. Intelligent formatting generates a formatting sheet and, when the workbook had none
 * before, fetches server templates, opening each one, copying its formatting sheet before the
 * first sheet and closing it again. Refresh and insert commands wrap their work in locking,
 * screen-update and event blocking, load box hookup and global flags, all reversed in finally
 * blocks.
 */
namespace FPMXLClient
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using FPMXLClient.Actions.Data;
    using FPMXLClient.Common;
    using FPMXLClient.Common.CustomEventArgs;
    using FPMXLClient.Connection;
    using FPMXLClient.Connection.ApplicationConnection.Model;
    using FPMXLClient.Connection.AuthenticationProvider;
    using FPMXLClient.Connection.Interface;
    using FPMXLClient.Context;
    using FPMXLClient.DataManager.Data;
    using FPMXLClient.DataManager.Data.Constants;
    using FPMXLClient.Extensibility;
    using FPMXLClient.Login.Common;
    using FPMXLClient.Logging;
    using FPMXLClient.Office;
    using FPMXLClient.OlapUtilities;
    using FPMXLClient.OlapUtilities.Constants;
    using FPMXLClient.Persistence;
    using FPMXLClient.RibbonReader;
    using FPMXLClient.ReportManagement;
    using FPMXLClient.UILayer.Forms;
    using FPMXLClient.UILayer.Login;
    using FPMXLClient.UILayer.MessageBox;
    using FPMXLClient.UILayer.UI;
    using FPMXLClient.XLServices.Data.Constants;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Excel;
    using IWin32Window = System.Windows.Forms.IWin32Window;
    using MouseButtons = System.Windows.Forms.MouseButtons;
    using UILayer.Classes;
    using UILayer.Factories;
    using UILayer.Interfaces;
    using UILayer;
    using OfficeApplicationManagerEvents;
    using ConnectionNode = Connection.ConnectionNode;

    /// <summary>
    /// The add-in object.
    /// </summary>
    internal static partial class AddIn
    {
        #region Public static methods. Ribbon appel these methods

        #region Delete Report

        /// <summary>
        /// Delete the current report (Ribbon Action)
        /// </summary>
        public static void DeleteDynReport()
        {
            // Both blockers are created up front but engaged only after the user confirms the
            // dialog. The finally block unblocks them on every path, including the early return
            // when there is no active container.
            BlockEvents blockEvents = new BlockEvents();
            BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());
            try
            {
                IOfficeConnectionContainer officeConnectionContainer =
                    OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                if (officeConnectionContainer == null)
                {
                    return;
                }

                // The report manager of the active container is passed to the dialog, which
                // supplies the ident to delete and whether all of its cells are cleared.
                EPMReportManager activeEpmReportManager =
                        EPMExcelReportManagerRepository.GetReportManager(officeConnectionContainer);
                using (DeleteReportDialog dialog = new DeleteReportDialog(activeEpmReportManager))
                {
                    if (UIHelper.ShowDialog(dialog) == DialogResult.OK)
                    {
                        blockEvents.Block();
                        blockScreenUpdate.Block();

                        // Order on confirmation: refresh all reports, reload connection
                        // descriptors for the current report list, delete the chosen report, then
                        // drop its submission and connection descriptor entries.
                        activeEpmReportManager.RefreshAllReports(false, true);
                        activeEpmReportManager.LoadConnectionDescriptors(activeEpmReportManager.GetReportList());
                        activeEpmReportManager.DeleteReport(dialog.ReportIdentToDelete, dialog.HasToClearAllCells);


                        activeEpmReportManager.RemoveReportSubmission(dialog.ReportIdentToDelete);
                        activeEpmReportManager.RemoveReportConnectionDescriptor(dialog.ReportIdentToDelete);

                        // Refresh current report
                        if (OfficeApplicationManager.GetExcelApplication() != null)
                        {
                            // With Excel present, the selection-change handler is called directly
                            // with the active cell so the active report is determined again after
                            // the deletion. Otherwise the active report of the current document is
                            // reset to null.
                            Range activeCell = OfficeApplicationManager.GetExcelApplication().ActiveCell;
                            ExcelEvents.xlAppEvents_SheetSelectionChange(officeConnectionContainer.GetOfficeDocument(), activeCell);
                        }
                        else
                        {
                            EPMExcelReportManagerRepository.ActiveReportChanged(OfficeApplicationManager.GetCurrentDocument(), null);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only logged; the user sees no message.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
            }
            finally
            {
                blockEvents.Unblock();
                blockScreenUpdate.Unblock();
            }
        }

        #endregion

        #region Intelligent Formatting

        /// <summary>
        /// Do the intelligent formatting (Ribbon Action)
        /// </summary>
        public static void IntelligentFormatting()
        {
            try
            {
                // Read before GenerateFormattingSheet runs, because that call produces a
                // formatting sheet. Server templates are fetched below only when the workbook had
                // none beforehand.
                bool hasFormattingSheet = FormattingSheet.ContainsAFormattingSheet(OfficeApplicationManager.GetExcelActiveWorkbook());
                // The sheet that is active before generation is the one linked to the formatting
                // sheet.
                Microsoft.Office.Interop.Excel._Worksheet firstActiveSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Microsoft.Office.Interop.Excel._Worksheet;

                // A formatting sheet is always generated.
                Microsoft.Office.Interop.Excel._Worksheet formattingSheet  = FormattingSheet.GenerateFormattingSheet(OfficeApplicationManager.GetExcelActiveWorkbook(), false);
                // The link is set only when both the previously active sheet and the generated
                // formatting sheet exist; it stores the formatting sheet's name and the default
                // intelligent formatting flag.
                if (firstActiveSheet != null && formattingSheet != null)
                {
                    bool defaultValueForAttribute_IntelligentFormatting;
                    try
                    {
                        // Any exception while reading the default sheet options falls back to
                        // true.
                        defaultValueForAttribute_IntelligentFormatting = UserPreferenceHelper.GetDefaultSheetOptions().IntelligentFormatting;
                    }
                    catch
                    {
                        defaultValueForAttribute_IntelligentFormatting = true; // fallback default
                    }
                    SetFormattingSheet(firstActiveSheet, defaultValueForAttribute_IntelligentFormatting, formattingSheet.Name);
                }

                if (!hasFormattingSheet)
                {
                    // RetrieveFormattingTemplates can throw InvalidConnectionException; the catch
                    // below only logs it.
                    RetrieveFormattingTemplates();
                }
				// The active sheet is read again after generation and template retrieval, and the
				// sheet-activate handler is called directly on it.
				firstActiveSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Microsoft.Office.Interop.Excel._Worksheet;
                ExcelEvents.xlAppEvents_SheetActivate(firstActiveSheet);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
            }
        }

        /// <summary>
        /// Copies the report and input formatting templates from the server into the active
        /// workbook. It requires a files-management connection whose application is BPC or Firefly;
        /// each template is copied only when its file name is configured and the file exists on the
        /// server. A missing connection or an unsupported application ends quietly, while a
        /// connection that cannot manage files throws InvalidConnectionException to the caller.
        /// </summary>
        private static void RetrieveFormattingTemplates()
        {
            BlockScreenUpdate blockScreenUpdate = null;

            try
            {
                IConnection filesManagementConnection = ConnectionManager.FilesManagementConnection;
                if (filesManagementConnection == null)
                {
                    return; // No File management connection. Nothing to do here.
                }

                IOlapApplication fileManagementOlapapp = ConnectionManager.GetFileManagementApplication();
                if (!(fileManagementOlapapp.IsBpcApplication || fileManagementOlapapp.IsFireflyApplication))
                {
                    return; // The file management is neither BPC nor Firefly... We cant retrieve formatting templates...
                }

                FilesManagementBusinessContext fmBusinessContext =
                    FilesManagementBusinessContext.Instance;
                // Both the business context instance and the file-service view of the connection
                // are required, because the existence checks and the template paths come from
                // them.
                IFileServiceConnection fileServiceConnection = filesManagementConnection as IFileServiceConnection;
                if (fmBusinessContext == null || fileServiceConnection == null)
                {
                    throw new InvalidConnectionException("The connection cannot manage files");
                }

                // Screen updating is blocked only after all the checks pass; the finally block
                // unblocks only when a blocker was created.
                blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication);
                blockScreenUpdate.Block();

                // Get Dynamic Report formatting template
                if (!string.IsNullOrEmpty(FPMXlGlobals.ReportFormattingTemplateFileName))
                {
                    // The configured file name only gates this step; the path itself comes from
                    // the connection's ReportFormattingFilePath.
                    BPC10FilePath formattingFilePath = fileServiceConnection.ReportFormattingFilePath;

                    if (fmBusinessContext.FileExists(formattingFilePath, fileManagementOlapapp))
                    {
                        CopyFormattingTemplate(formattingFilePath);
                    }
                }

                // Get Data Entry Form formatting template
                if (!string.IsNullOrEmpty(FPMXlGlobals.InputFormattingTemplateFileName))
                {
                    // Same steps for the input form template, whose path comes from
                    // ScheduleFormattingFilePath.
                    BPC10FilePath formattingFilePath = fileServiceConnection.ScheduleFormattingFilePath;

                    if (fmBusinessContext.FileExists(formattingFilePath, fileManagementOlapapp))
                    {
                        CopyFormattingTemplate(formattingFilePath);
                    }
                }
            }
            finally
            {
                if (blockScreenUpdate != null)
                {
                    blockScreenUpdate.Unblock();
                }
            }
        }

        /// <summary>
        /// Copies the formatting template.
        /// </summary>
        /// <param name="bpc10FilePath">The path of the formatting template on the server.</param>
        private static void CopyFormattingTemplate(BPC10FilePath bpc10FilePath)
        {
            // Opens a server template workbook, copies its first formatting sheet before the first
            // sheet of the workbook that was active on entry, then closes the template without
            // saving unless it was already open. Errors are logged and not thrown.
            Microsoft.Office.Interop.Excel._Workbook formattingTemplate = null;
            bool isDocumentAlreadyOpened = false;
            BlockScreenUpdate blockScreenUpdate = null;
            BlockEvents blockEvents = new BlockEvents();
            try
            {
                // Each handler attached here is detached in finally, so repeated calls do not
                // stack handlers.
                EPMReportManager.LoadingUIShow += LoadBox.Show;
                EPMReportManager.LoadingUIHide += LoadBox.Hide;
                MessageManager.MessageRequested += MessageRequested;
                LoadBox.Show(Common.Properties.Resources.IDS_PROCESS_PROGRESS, true);
                
                // The target workbook is remembered by name because opening the template changes
                // the active workbook; the copy target is later looked up with Workbooks[name].
                string currentWorkbookName = OfficeApplicationManager.GetExcelActiveWorkbook().Name;

                blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());
                blockScreenUpdate.Block();
                blockEvents.Block();

                // Global flag held while the template is opened and handled, and reset first in
                // finally.
                FPMXlGlobals.IsOpeningFormattingTemplate = true;

                // isDocumentAlreadyOpened is set through ref by the open call and later decides
                // whether the template is closed.
                OpenSpecificDocument(
                        bpc10FilePath.FileName,
                        bpc10FilePath.TeamId,
                        bpc10FilePath.SubFolder,
                        bpc10FilePath.SubModule.ToString(),
                        ref isDocumentAlreadyOpened,
                        bpc10FilePath.ResourceID);

                // When the active workbook still carries the original name, no new workbook became
                // active, so nothing is treated as a template and nothing will be closed.
                formattingTemplate = OfficeApplicationManager.GetExcelActiveWorkbook();
                if (formattingTemplate != null && formattingTemplate.Name == currentWorkbookName)
                {
                    formattingTemplate = null;
                }

                // A template without sheets is skipped, and nothing is copied.
                if (formattingTemplate != null && formattingTemplate.Sheets != null && formattingTemplate.Sheets.Count > 0)
                {
                    foreach (Microsoft.Office.Interop.Excel._Worksheet sheet in formattingTemplate.Sheets)
                    {
                        if (FormattingSheet.IsAFormattingSheet(sheet))
                        {
                            // Copy local workbook formatting sheet in the report or schedule workbook
                            sheet.Copy(((Microsoft.Office.Interop.Excel._Workbook)OfficeApplicationManager.GetExcelApplication().Workbooks[currentWorkbookName]).Sheets[1]);
                            // Only the first formatting sheet found is copied.
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
            }
            finally
            {
                FPMXlGlobals.IsOpeningFormattingTemplate = false;
                // A template the user already had open is left open; one opened here is closed
                // with SaveChanges set to false.
                if (formattingTemplate != null && !isDocumentAlreadyOpened)
                {
                    formattingTemplate.Close(false);
                }
                LoadBox.Hide();
                EPMReportManager.LoadingUIShow -= LoadBox.Show;
                EPMReportManager.LoadingUIHide -= LoadBox.Hide;
                MessageManager.MessageRequested -= MessageRequested;

                // Events are unblocked before screen updating, and screen updating only when its
                // blocker was created.
                blockEvents.Unblock();
                if (blockScreenUpdate != null)
                {
                    blockScreenUpdate.Unblock();
                }
            }
        }

        #endregion

        #region Select Members

        /// <summary>
        /// Displays the select member form. (Ribbon Action)
        /// </summary>
        public static void SelectMembers()
        {
        }

        #endregion

        #region Open and save official documents on the BPC server

        #region Open my documents

        /// <summary>
        /// Open reports. (Ribbon Action)
        /// </summary>
        /// <remarks>It calls the webService of files management.</remarks>
        /// <seealso cref="M:FPMXLClient.AddIn.OpenItem(FilesManagementMode)"/>
        public static void OpenMyReports()
        {
            // Personal report space, through the shared OpenItem path.
            OpenItem(FilesManagementMode.MYREPORTS);
        }

        /// <summary>
        /// Open input forms. (Ribbon Action)
        /// </summary>
        /// <remarks>It calls the webService of files management.</remarks>
        /// <seealso cref="M:FPMXLClient.AddIn.OpenItem(FilesManagementMode)"/>
        public static void OpenMyInputForms()
        {
            // Personal input form space, through the shared OpenItem path.
            OpenItem(FilesManagementMode.MYINPUTSCHEDULES);
        }

        #endregion

        #region Open Reports Library

        /// <summary>
        /// Opens Reports library. (Ribbon Action)
        /// </summary>
        /// <remarks>It calls the webService of files management service.</remarks>
        /// <seealso cref="M:FPMXLClient.AddIn.OpenItem(FilesManagementMode)"/>
        public static void OpenReportsLibrary()
        {
            // Reports library mode, through the shared OpenItem path.
            OpenItem(FilesManagementMode.REPORTS_LIBRARY);
        }

        #endregion

        #region Open Input Schedules Library

        /// <summary>
        /// Opens the input schedules library. (Ribbon Action)
        /// </summary>
        /// <remarks>It calls the webService of files management.</remarks>
        /// <seealso cref="M:FPMXLClient.AddIn.OpenItem(FilesManagementMode)"/>
        public static void OpenInputSchedulesLibrary()
        {
            // Input schedules library mode, through the shared OpenItem path.
            OpenItem(FilesManagementMode.INPUTSCHEDULES_LIBRARY);
        }

        #endregion

        #region Open Root Library

        /// <summary>
        /// Opens Reports and Input Schedule libraries. (Ribbon Action)
        /// </summary>
        /// <remarks>It calls the webService of files management service.</remarks>
        /// <seealso cref="M:FPMXLClient.AddIn.OpenItem(FilesManagementMode)"/>
        public static void OpenRootFolder()
        {
            // REPORTS_ROOT mode, covering both libraries according to the summary above.
            OpenItem(FilesManagementMode.REPORTS_ROOT);
        }

        #endregion

        /// <summary>
        /// Open a document from the file management server with the specific <paramref name="filesManagementMode" />. (Ribbon Action)
        /// </summary>
        /// <param name="filesManagementMode">The filesManagement Mode.</param>
        public static void OpenItem(FilesManagementMode filesManagementMode)
        {
            bool opened = false;
            try
            {
                // The flag is held for the whole command and cleared in finally together with
                // NeedApplyVariablesChange, which is reset to false on every path, even when no
                // variables were applied.
                FPMXlGlobals.IsOpeningItemFromServer = true;

                // A failed connection check ends the command before any manager is created; the
                // finally block still clears both flags.
                if (!FilesManagementModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                EPMOpenSaveManager openSaveManager = new EPMOpenSaveManager();
                // The Firefly step below runs after OpenOfficeDocument whatever it returned.
                opened = openSaveManager.OpenOfficeDocument(filesManagementMode);

                //The file management connection is a firefly connection
                if (FilesManagementModuleConnectionManager.Instance.ConnectionDescriptor.IsFireFly())
                {
                    IConnection fireflyConnecton = ConnectionManager.TryGetConnection(FilesManagementModuleConnectionManager.Instance.ConnectionDescriptor);
                    // Query and variable selection uses the connection found for the
                    // files-management descriptor, which can be null since TryGetConnection is
                    // used.
                    FireflyLogon.SelectQueryAndVariables(fireflyConnecton, FilesManagementModuleConnectionManager.Instance.ConnectionDescriptor);

                    //At the previous step, we probably have opened a workbook, or maybe a workspace, or a webi...
                    //We now only want to apply variables on a workbook.
                    IOfficeFile document = OfficeApplicationManager.OfficeApplication.ActiveOfficeFile;
                    // A document that is not an Excel workbook casts to null, and variable
                    // application is skipped.
                    Microsoft.Office.Interop.Excel._Workbook workbook = document.OfficeObject as Microsoft.Office.Interop.Excel._Workbook;
                    if (workbook != null)
                    {
                        ApplyVariablesWorkbook(workbook, true);
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
            finally
            {
                FPMXlGlobals.NeedApplyVariablesChange = false;
                FPMXlGlobals.IsOpeningItemFromServer = false;
            }
        }

        /// <summary>
        /// Open the specific given document. (by name) This document can be any official document or a template.
        /// </summary>
        /// <param name="module">The Module</param>
        /// <param name="documentName">The document name (without path).</param>
        /// <param name="subModule">The sub module.</param>
        /// <param name="subFolder">The sub folder.</param>
        /// <param name="teamId">The team id.</param>
        /// <param name="isDocumentAlreadyOpened">The out boolean to know if the document was already opened.</param>
        /// <param name="resourceId">ResourceId of the specific document</param>
        /// <returns>The url of the opened document.</returns>
        public static string OpenSpecificDocumentByModule(
            string module,
            string subModule,
            string subFolder,
            string documentName,
            string teamId,
            ref bool isDocumentAlreadyOpened,
            string resourceId)
        {
            // Returns the opened document's url from the open/save manager. It returns
            // string.Empty when the connection check fails or any exception occurs; the exception
            // is only logged. isDocumentAlreadyOpened passes through by ref, and
            // CopyFormattingTemplate uses it to decide whether to close what was opened.
            try
            {
                if (!FilesManagementModuleConnectionManager.Instance.Check())
                {
                    return string.Empty;
                }
                EPMOpenSaveManager openSaveManager = new EPMOpenSaveManager();
                // The manager takes teamId before subFolder, in a different order from this
                // method's own parameters.
                return openSaveManager.OpenSpecificDocumentByModuleOnServer(module, subModule, teamId, subFolder, documentName, ref isDocumentAlreadyOpened, resourceId);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
            }
            return string.Empty;
        }

        /// <summary>
        /// Open the specific given document. (by name) This document can be any official document or a template.
        /// </summary>
        /// <param name="documentName">The document name (without path).</param>
        /// <param name="subModule">The sub module.</param>
        /// <param name="subFolder">The sub folder.</param>
        /// <param name="teamId">The team id.</param>
        /// <param name="isDocumentAlreadyOpened">The out boolean to know if the document was already opened.</param>
        /// <returns>The url of the opened document.</returns>
        public static string OpenSpecificDocument(string documentName, string teamId, string subFolder, string subModule, ref bool isDocumentAlreadyOpened)
        {
            // Delegates with an empty resource id.
            return OpenSpecificDocument(documentName, teamId, subFolder, subModule, ref isDocumentAlreadyOpened, string.Empty);
        }

        /// <summary>
        /// Open the specific given document. (by name) This document can be any official document or a template.
        /// </summary>
        /// <param name="documentName">The document name (without path).</param>
        /// <param name="subModule">The sub module.</param>
        /// <param name="subFolder">The sub folder.</param>
        /// <param name="teamId">The team id.</param>
        /// <param name="isDocumentAlreadyOpened">The out boolean to know if the document was already opened.</param>
        /// <param name="resourceId">ResourceId of the specific document</param>
        /// <returns>The url of the opened document.</returns>
        public static string OpenSpecificDocument(
            string documentName,
            string teamId,
            string subFolder,
            string subModule,
            ref bool isDocumentAlreadyOpened,
            string resourceId)
        {
            // The module is fixed to "WEBEXCEL". This overload takes documentName first and
            // subModule last, while OpenSpecificDocumentByModule takes subModule and subFolder
            // before documentName, so the arguments are reordered here.
            return OpenSpecificDocumentByModule(
                "WEBEXCEL",
                subModule,
                subFolder,
                documentName,
                teamId,
                ref isDocumentAlreadyOpened,
                resourceId);
        }

        /// <summary>
        /// Opens the specific document.
        /// </summary>
        /// <param name="resourceId">ResourceId of the specific document</param>
        /// <param name="documentName">Name of the document.</param>
        /// <returns>The url of the opened document.</returns>
        public static string OpenSpecificDocument(string resourceId, string documentName, ref bool isDocumentAlreadyOpened)
        {
            // Opens by resource id and document name; it returns string.Empty when the connection
            // check fails or an exception is logged.
            try
            {
                if (!FilesManagementModuleConnectionManager.Instance.Check())
                {
                    return string.Empty;
                }
                EPMOpenSaveManager openSaveManager = new EPMOpenSaveManager();
                return openSaveManager.OpenSpecificDocumentOnServer(resourceId, documentName, ref isDocumentAlreadyOpened);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
            }
            return string.Empty;
        }

        #endregion

        #region Save My Reports and Save My Input Forms

        /// <summary>
        /// Saves the current report (and if exists, its top report) like a my report position. (Ribbon Action)
        /// </summary>
        /// <remarks>All data will be loaded before.</remarks>
        public static void SaveMyReports()
        {
            // The two personal saves show an error in a message box and swallow it, whereas the
            // shared-folder saves below log and rethrow.
            try
            {
                if (!FilesManagementModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                EPMOpenSaveManager openSaveManager = new EPMOpenSaveManager();
                // Personal report save uses MYREPORTS mode.
                openSaveManager.SaveOfficeDocument(FilesManagementMode.MYREPORTS);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                MessageBoxControler.Show(e);
            }
        }

        /// <summary>
        /// Saves the current report (and if exists, its top report) like a my input form position. (Ribbon Action)
        /// </summary>
        /// <remarks>All data will be loaded before.</remarks>
        public static void SaveMyInputForms()
        {
            try
            {
                if (!FilesManagementModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                EPMOpenSaveManager openSaveManager = new EPMOpenSaveManager();
                // Personal input form save uses MYINPUTSCHEDULES mode.
                openSaveManager.SaveOfficeDocument(FilesManagementMode.MYINPUTSCHEDULES);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                MessageBoxControler.Show(e);
            }
        }

        #endregion

        #region Save Reports and Save Input Schedules

        /// <summary>
        /// Save the current report (and its top report) in shared folder. (Ribbon Action)
        /// </summary>
        /// <remarks>All data will be loaded before.</remarks>
        public static void SaveReports()
        {
            // Shared report save uses REPORTS_ROOT mode; errors are logged and rethrown to the
            // caller.
            try
            {
                if (!FilesManagementModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                EPMOpenSaveManager openSaveManager = new EPMOpenSaveManager();
                openSaveManager.SaveOfficeDocument(FilesManagementMode.REPORTS_ROOT);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                throw;
            }
        }

        /// <summary>
        /// Saves the input schedules in shared folder. (Ribbon Action)
        /// </summary>
        public static void SaveInputSchedules()
        {
            // Input schedules save uses INPUTSCHEDULES_LIBRARY mode; errors are logged and
            // rethrown.
            try
            {
                if (!FilesManagementModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                EPMOpenSaveManager openSaveManager = new EPMOpenSaveManager();
                openSaveManager.SaveOfficeDocument(FilesManagementMode.INPUTSCHEDULES_LIBRARY);
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                throw;
            }
        }

        #endregion

        #endregion

        #region Insert Members. (Ribbon Actions).

        #region Multi-threaded calculation management

        /// <summary>
        /// Disables Excel Multi-Threaded Calculation setting (if it was set and the option in settings is set to false).
        /// </summary>
        /// <param name="excelApplication"></param>
        /// <returns>True if multi-threading calculation was disabled, false if nothing happened or an error occurred.</returns>
        public static bool DisableMultiThreadedCalculationIfNeeded(Microsoft.Office.Interop.Excel._Application excelApplication)
        {
            try
            {
                // Three conditions must all hold: an application is given, the
                // FPMXlGlobals.MultiThreadingCalculation setting is false, and Excel currently has
                // multi-threaded calculation enabled. A true result means the setting was changed
                // here.
                if (excelApplication != null && !FPMXlGlobals.MultiThreadingCalculation &&
                    excelApplication.MultiThreadedCalculation.Enabled)
                {
                    excelApplication.MultiThreadedCalculation.Enabled = false;
                    return true;
                }
            }
            catch (Exception ex)
            {
                // COM failures are logged as warnings, and the method returns false.
                LogTraceHelper.Warn(LoggingCategory.ReportManagement, ex, "An error occurred while trying to disable Excel multi-threaded calculation before member insertion.");
            }
            return false;
        }

        /// <summary>
        /// Enables Excel Multi-Threaded Calculation setting (if it was disabled).
        /// </summary>
        /// <param name="excelApplication"></param>
        public static void EnableMultiThreadedCalculationIfNeeded(Microsoft.Office.Interop.Excel._Application excelApplication)
        {
            try
            {
                if (excelApplication != null)
                {
                    // Sets the value to true for any non-null application without checking what it
                    // was before. Calling it only after DisableMultiThreadedCalculationIfNeeded
                    // returned true keeps a setting the user had turned off from being switched
                    // on.
                    excelApplication.MultiThreadedCalculation.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Warn(LoggingCategory.ReportManagement, ex, "An error occurred while trying to enable Excel multi-threaded calculation after member insertion.");
            }
        }

        #endregion

        /// <summary>
        /// Insert members. (Ribbon Action)
        /// </summary>
        public static void InsertMembers()
        {
            // Opens the insert-members dialog for the current selection of the active report. On
            // OK, it runs the VBA before-refresh hook, inserts members, then runs the
            // after-refresh hook. Early returns for no active report, no Range selection or a
            // required first refresh all pass through the inner finally; errors are logged, shown
            // in a message box and rethrown.
            EPMExcelLockHelper excelLockHelper = new EPMExcelLockHelper();
            try
            {
                // The screen blocker is created inside the outer try, so a failure while creating
                // or engaging it is logged and shown like any other error.
                BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication);
                // Subscribed before Block and removed in finally just before Unblock.
                blockScreenUpdate.AskToUnblock += blockScreenUpdate_AskUnblock;
                blockScreenUpdate.Block();

                // Unlocking happens before the inner try, but Lock is in the inner finally, so
                // locking is restored on every path after this line.
                excelLockHelper.Unlock();

                try
                {
                    EPMReportManager.LoadingUIShow += LoadBox.Show;
                    EPMReportManager.LoadingUIHide += LoadBox.Hide;

                    IOfficeConnectionContainer officeConnectionContainer =
                        OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                    EPMReportManager activeEpmReportManager =
                        EPMExcelReportManagerRepository.GetReportManager(officeConnectionContainer);

                    // Without an active report the command ends before the selection is read.
                    if (!activeEpmReportManager.HasAnActiveReport())
                    {
                        return;
                    }

                    Range activeRange = null;
                    // The selection is null without an Excel application or when the selection is
                    // not a Range, for example when a shape is selected; the command then ends.
                    if(OfficeApplicationManager.GetExcelApplication() != null)
                        activeRange = OfficeApplicationManager.GetExcelApplication().Selection as Range;
                    if (activeRange == null)
                    {
                        return;
                    }

                    using (InsertAxisMembers insertAxisMembers = new InsertAxisMembers())
                    {
                        bool noForceBasicWrite = false;
                        // Init reports through the ref flag. When it comes back true, the message
                        // that a first refresh is required under force basic write is shown, and
                        // nothing is inserted.
                        insertAxisMembers.Init(officeConnectionContainer, activeEpmReportManager, activeRange, ref noForceBasicWrite);
                        if (noForceBasicWrite)
                        {
                            MessageBoxControler.Show(
                                Common.Properties.Resources.Expand_AFirstRefreshRequiredWhenForceBasicWrite, null,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        if (UIHelper.ShowDialog(insertAxisMembers) == DialogResult.OK)
                        {
                            // A false result from the VBA BeforeRefresh hook cancels insertion.
                            // AfterRefresh runs only when the insertion returns normally.
                            if (!VbaEventCaller.BeforeRefresh())
                            {
                                return;
                            }

                            // The dialog's selection, replace choice and in-place choice are
                            // passed straight to the report manager for the active report.
                            activeEpmReportManager.InsertMembersOnActiveReport(
                                insertAxisMembers.SelectionResult,
                                insertAxisMembers.Replace,
                                insertAxisMembers.InsertInPlace);

                            VbaEventCaller.AfterRefresh();
                        }
                    }
                }
                finally
                {
                    EPMReportManager.LoadingUIShow -= LoadBox.Show;
                    EPMReportManager.LoadingUIHide -= LoadBox.Hide;

                    excelLockHelper.Lock();

                    blockScreenUpdate.AskToUnblock -= blockScreenUpdate_AskUnblock;
                    blockScreenUpdate.Unblock();
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                MessageBoxControler.Show(ex);
                throw;
            }
        }

        /// <summary>
        /// Unblocks the screen update when the blocker is asked to (e.g. before a dialog is shown).
        /// </summary>
        private static void blockScreenUpdate_AskUnblock(object sender, EventArgs e)
        {
            // Only a BlockScreenUpdate sender is unblocked; any other sender is ignored.
            BlockScreenUpdate blockScreenUpdate = sender as BlockScreenUpdate;
            if (blockScreenUpdate != null)
            {
                blockScreenUpdate.Unblock();
            }
        }

        #endregion

        #region Refresh Selected data

        /// <summary>
        /// Refreshes the selected data. (Ribbon Action)
        /// </summary>
        public static void ResfreshSelectedData()
        {
            // Refreshes the active range of the active Excel sheet with alerts off, screen
            // updating and events blocked and IsOnRefresh set; all of these are restored in the
            // inner finally. Errors are logged, shown in a message box and rethrown.
            using (PerformanceTrace traceMethod = PerformanceTrace.StartMethodTrace(LevelLog.INFO, "ResfreshSelectedData"))
            {
                EPMExcelLockHelper excelLockHelper = new EPMExcelLockHelper();
                try
                {
                    excelLockHelper.Unlock();

                    EPMExcelSheet connectionContainer =
                        OfficeApplicationManager.OfficeApplication.GetActiveContainer() as EPMExcelSheet;
                    // This early return skips the inner finally, so it relocks itself before
                    // leaving.
                    if (connectionContainer == null)
                    {
                        excelLockHelper.Lock();
                        return;
                    }

                    // Read before it is switched off, so that the original value is restored.
                    object currentDisplayAlert = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
                    BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());

                    BlockEvents blockEvents = new BlockEvents();
                    try
                    {
                        FPMXlGlobals.IsOnRefresh = true;
                        OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
                        blockScreenUpdate.Block();
                        blockEvents.Block();

                        // The Excel window handle is passed to SetActiveWindow before the range
                        // refresh.
                        SetActiveWindow(OfficeApplicationManager.GetExcelApplication().Hwnd);
                        connectionContainer.RefreshActiveRange();
                    }
                    finally
                    {
                        // Clean-up order: flag, events, screen updating, locking, then alerts.
                        FPMXlGlobals.IsOnRefresh = false;
                        blockEvents.Unblock();
                        blockScreenUpdate.Unblock();
                        excelLockHelper.Lock();
                        OfficeApplicationManager.OfficeApplication.SetDisplayAlert(currentDisplayAlert);
                    }
                }
                catch (Exception e)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                    MessageBoxControler.Show(e);
                    throw;
                }
            }
        }

        #endregion

        #region Refresh All Data

        /// <summary>
        /// Refresh all data. (Ribbon action)
        /// </summary>
        public static void RefreshBookWithScan()
        {
            // Refreshes every report of the active workbook with alerts off, the workbook
            // unlocked, screen updating blocked and the load box hooked up. There is no catch, so
            // errors go to the caller after the finally block has cleared the flag, run the cancel
            // restore over every open workbook, detached the handlers, relocked and restored
            // alerts.
            using (PerformanceTrace traceMethod = PerformanceTrace.StartMethodTrace(LevelLog.INFO, "RefreshBookWithScan"))
            {
                EPMExcelLockHelper excelLockHelper = new EPMExcelLockHelper();
                
                BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());
                // Captured before alerts are switched off and restored as the last step of
                // finally.
                object currentDisplayAlert = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
                try
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);

                    Microsoft.Office.Interop.Excel.Workbook activeWorkbook =
                        OfficeApplicationManager.GetExcelApplication().ActiveWorkbook;


                    // The parameterless helper is replaced by one bound to the active workbook
                    // before unlocking, so Lock in finally acts on that workbook.
                    excelLockHelper = new EPMExcelLockHelper(activeWorkbook);
                    excelLockHelper.Unlock();

                    blockScreenUpdate.Block();
                    EPMReportManager.LoadingUIShow += LoadBox.Show;
                    EPMReportManager.LoadingUIHide += LoadBox.Hide;
                    MessageManager.MessageRequested += MessageRequested;
                    LoadBox.Show(Common.Properties.Resources.IDS_PROCESS_PROGRESS, true);

                    // Set only after the setup above succeeded, and cleared first in finally
                    // before the cancel restore runs.
                    FPMXlGlobals.IsOnRefreshAction = true;

                    // Refreshes the whole active workbook through the workbook manager.
                    EPMExcelWorkBookManager.RefreshBook(activeWorkbook);
                }
                finally
                {
                    FPMXlGlobals.IsOnRefreshAction = false;
                    // Passes true and false, so reports on every worksheet of every open workbook
                    // are restored and no active-report notification is raised.
                    FinalizeCancelRequest(true, false);

                    LoadBox.Hide();
                    EPMReportManager.LoadingUIShow -= LoadBox.Show;
                    EPMReportManager.LoadingUIHide -= LoadBox.Hide;
                    MessageManager.MessageRequested -= MessageRequested;

                    blockScreenUpdate.Unblock();
                    if (excelLockHelper != null) excelLockHelper.Lock();

                    // Task pane locking is applied again after the workbook is relocked, then
                    // alerts are restored.
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().SetLocking();
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(currentDisplayAlert);
                }
            }
        }


        /// <summary>
        /// Refresh data (Ribbon Action)
        /// </summary>
        public static void RefreshSelectedSheetsWithScan(bool callToExpand)
        {
            // Same bracket as RefreshBookWithScan, but it refreshes only the sheets held in
            // SelectedSheets and passes callToExpand through to the workbook manager.
            using (PerformanceTrace traceMethod = PerformanceTrace.StartMethodTrace(LevelLog.INFO, "RefreshSelectedSheetsWithScan"))
            {
                EPMExcelLockHelper excelLockHelper = new EPMExcelLockHelper();

                BlockScreenUpdate blockScreenUpdate = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());
                object currentDisplayAlert = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
                try
                {
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);

                    Microsoft.Office.Interop.Excel.Workbook activeWorkbook =
                        OfficeApplicationManager.GetExcelApplication().ActiveWorkbook;

                    // As in RefreshBookWithScan, the helper is rebuilt for the active workbook
                    // before unlocking.
                    excelLockHelper = new EPMExcelLockHelper(activeWorkbook);
                    excelLockHelper.Unlock();

                    blockScreenUpdate.Block();
                    EPMReportManager.LoadingUIShow += LoadBox.Show;
                    EPMReportManager.LoadingUIHide += LoadBox.Hide;
                    MessageManager.MessageRequested += MessageRequested;
                    LoadBox.Show(Common.Properties.Resources.IDS_PROCESS_PROGRESS, true);

                    FPMXlGlobals.IsOnRefreshAction = true;

                    // SelectedSheets is a static member of this class, read here as the set of
                    // sheets to refresh.
                    EPMExcelWorkBookManager.RefreshSelectedSheets(activeWorkbook, callToExpand, SelectedSheets);
                }
                finally
                {
                    // Cleared first in finally, on success or failure, so a later call does not
                    // reuse this selection.
                    SelectedSheets = null;

                    FPMXlGlobals.IsOnRefreshAction = false;
                    // Restores reports across all open workbooks when a refresh cancel is pending,
                    // without the active-report notification.
                    FinalizeCancelRequest(true, false);

                    LoadBox.Hide();
                    EPMReportManager.LoadingUIShow -= LoadBox.Show;
                    EPMReportManager.LoadingUIHide -= LoadBox.Hide;
                    MessageManager.MessageRequested -= MessageRequested;

                    blockScreenUpdate.Unblock();
                    if (excelLockHelper != null) excelLockHelper.Lock();

                    // Task pane locking is reapplied, then the alert setting captured at entry is
                    // put back.
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().SetLocking();
                    OfficeApplicationManager.OfficeApplication.SetDisplayAlert(currentDisplayAlert);
                }
            }
        }
        #endregion //Refresh actions

    }
}
