/*
 * Runs the Data Manager commands: building a conversion sheet for a chosen dimension, opening a
 * transformation file picked from the server, and creating a new conversion or transformation
 * workbook from a server template. Each command first sets the module override to "DataManager"
 * and then checks the Data Manager connection. A finally block clears the override, so it lasts
 * only for that command, including when the connection check fails and the command returns early.
 * The two "new file" commands share one helper. It downloads the template bytes, writes them to a
 * local folder, opens a workbook from that copy and flags its active sheet as not an EPM sheet.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using FPMXLClient.Connection;
using FPMXLClient.DataManager;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Logging;
using FPMXLClient.DataManager.Conversion;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using System.IO;
using FPMXLClient.BPCProxy.Common.Wcf;
using FPMXLClient.XLServices.Data.Files.Model;
using FPMXLClient.DataManager.Business;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.XLServices.Files;
using FPMXLClient.DataManager.UI.Forms;
using FPMXLClient.Context;

namespace FPMXLClient
{
    public static class Addin_DataManager
    {
        #region DataManager
 
        /// <summary>
        /// Asks the user for a dimension and builds a conversion sheet for it in the running Excel
        /// application. A cancelled dialog or an empty dimension name leaves everything unchanged.
        /// Unlike the other commands, errors are logged and swallowed here, not rethrown.
        /// </summary>
        public static void NewConversionSheet()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                // A failed connection check ends the command quietly, and the finally block still
                // resets the override.
                if (DataManagerModuleConnectionManager.Instance.Check() == false)
                {
                    return;
                }

                Excel._Workbook wb2 = OfficeApplicationManager.GetExcelActiveWorkbook();
                // A conversion sheet needs an open workbook, so without one the user is warned and
                // nothing is created.
                if (wb2 == null)
                {
                    FPMXLClient.Common.MessageBoxControler.Show(FPMXLClient.Common.Properties.Resources.NoActiveWorkbook, FPMXLClient.Common.Properties.Resources.IDSE_ERR_TITLE_WARNING,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }

                Excel._Application application = OfficeApplicationManager.GetExcelApplication();
                using (NewConversionSheet newConversionSheet = new NewConversionSheet())
                {
                    if (UIHelper.ShowDialog(newConversionSheet) == System.Windows.Forms.DialogResult.OK && !String.IsNullOrEmpty(newConversionSheet.DimensionName))
                    {
                        ConversionManager.newConversionSheet(newConversionSheet.DimensionName, application);
                    }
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
        /// Lets the user pick a file in the server file browser, limited to transformation filters
        /// and the current teams. The choice is then handed to DataManagerHelper with the selected
        /// sub-folder and team. Exceptions are logged and then rethrown to the caller.
        /// </summary>
        public static void ManageTransformationFiles()
        {
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                if (DataManagerModuleConnectionManager.Instance.Check() == false)
                {
                    return;
                }

                using (var dialog = new FileBrowserDialog(ConnectionManager.DataManagerConnection, DataManagerFilesBusinessContext.Instance.GetCurrentTeams(true, true, false, false),
                    BPC10Module.DataManager, BPC10SubModule.Transformation, ConnectionManager.DataManagerApplication))
                {
                    dialog.DialogType = FILE_BROWSER_DIALOG_TYPE.OPEN;

                    dialog.AddFilters(BrowserFilter.TransformationFilesBrowserFilters);
                    if (UIHelper.ShowDialog(dialog) == DialogResult.OK)
                    {
                        bool isOfficeDocument;
                        DataManagerHelper.OpenDataManagerFile(dialog.FileName, dialog.FolderPath.SubFolder, dialog.SelectedTeam, BPC10SubModule.Transformation, out isOfficeDocument);
                    }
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

        public static void NewConversionFile()
        {
            LoadTransformationOrConversionFile(BPC10SubModule.Conversion);
        }

        public static void NewTransformationFile()
        {
            LoadTransformationOrConversionFile(BPC10SubModule.Transformation);
        }

        /// <summary>
        /// moduleType selects both the template file name and the local root folder that receives
        /// the copy. Any value other than Conversion or Transformation throws before any file is
        /// fetched or written.
        /// </summary>
        private static void LoadTransformationOrConversionFile(BPC10SubModule moduleType)
        {
            try
            {
                string filename;
                // Captured before any Data Manager call, so it can be put back once the workbook
                // has been added below.
                ConnectionDescriptor tmpConnectionDescriptor = ConnectionManager.DataManagerConnectionDescriptor;

                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                if (DataManagerModuleConnectionManager.Instance.Check() == false)
                {
                    return;
                }

                switch (moduleType)
                {
                    case BPC10SubModule.Conversion:
                        filename = DataManagerHelper.NewConversionFileName;
                        break;
                    case BPC10SubModule.Transformation:
                        filename = DataManagerHelper.NewTransformationFileName;
                        break;
                    default:
                        throw new FPMXLClientException("BPC10SubModule not handled here");
                }

                // The template is addressed by file name alone in the Data Manager module, with
                // empty team and folder and sub-module None.
                BPC10FilePath bpc10FilePath = new BPC10FilePath(string.Empty, BPC10Module.DataManager, BPC10SubModule.None, string.Empty, filename);
                FileInfoContent fileInfoContent = DataManagerFilesBusinessContext.Instance.GetFile(bpc10FilePath, ConnectionManager.DataManagerApplication);
                // File.Create overwrites any earlier copy with the same name in that local folder.
                string fileFullPath = Path.Combine(DataManagerHelper.GetFileRootFolder(string.Empty, moduleType), filename);
                using (FileStream fs = File.Create(fileFullPath))
                {
                    fs.Write(fileInfoContent.FilesBytes, 0, fileInfoContent.FilesBytes.Length);
                    fs.Close();
                }

                Excel._Application application = OfficeApplicationManager.GetExcelApplication();

                // Workbooks.Add with a path opens a new workbook based on the downloaded file.
                // Setting Saved to false makes Excel treat it as having unsaved changes.
                application.Workbooks.Add(fileFullPath).Saved = false;

                //Open opens connects to data manager and change the SAP login module to DataManager
                //As the document is just virtual, we need to point back to FPM module
                ConnectionManager.DataManagerConnectionDescriptor = tmpConnectionDescriptor;

                // Hide the task pane not to create "Show task pane" custom ribbon
                OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(false);
                // The flag is set and saved only when the active container is an EPMExcelSheet;
                // any other container is left unchanged.
                EPMExcelSheet sheet = OfficeApplicationManager.OfficeApplication.GetActiveContainer() as EPMExcelSheet;
                if (sheet != null)
                {
                    sheet.GetSheetOptions().IsNotAnEPMSheet = true;
                    sheet.GetSheetOptions().Save();
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                // Only a failed transformation file shows a message box; a failed conversion file
                // is just logged before the rethrow.
                if (moduleType == BPC10SubModule.Transformation)
                {
                    MessageBoxControler.Show(ex, FPMXLClient.Common.Properties.Resources.Transformation_NewFileFailed, FPMXLClient.Common.Properties.Resources.IDSE_ERR_TITLE_GENERAL,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error); ;
                }
                throw;
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = string.Empty;
            }
        }

        #endregion DataManager

    }

}
