/*
 * Shows Windows Forms save and open dialogs that start in a per-kind local folder, either for
 * reports or for input schedules, under the local root path. Both methods do the same steps in
 * order. They pick the folder name and the dialog title from the document kind, create the folder
 * if it is absent, and then show the dialog. A confirmed save passes the chosen path to the
 * open/save container provider, and a confirmed open returns the selected paths to the caller.
 */
using System.Windows.Forms;
using FPMXLClient.Office;
using FPMXLClient.UILayer.Classes;

namespace FPMXLClient
{
    /// <summary>
    /// Open and save in My Folders
    /// </summary>
    public class OpenSaveMyFolderManager : IOfficeOpenSave
    {
        /// <summary>
        /// Saves the office document.
        /// </summary>
        /// <param name="officeDocumentKind">Kind of the office document.</param>
        /// <returns></returns>
        public bool SaveOfficeDocument(FilesManagementMode officeDocumentKind)
        {
            // The using block disposes the dialog on every exit path, including the early return
            // inside the OK branch.
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = BrowserFilter.ArrayToStringFilters(BrowserFilter.GetBrowserListFromOfficeApplication());
                string localFilesFolderName = string.Empty;
                string filesDescription = string.Empty;

                //Set the file base name
                switch (officeDocumentKind)
                {
                    // For any kind other than these two, both strings stay empty. Path.Combine
                    // then returns the local root itself and the dialog title is empty.
                    case FilesManagementMode.MYREPORTS:
                        localFilesFolderName = Connection.ConnectionManager.GetFileManagementApplication().ReportsFolderName;
                        filesDescription = Common.Properties.Resources.IDS_ADDIN_OPENSAVE_SAVE_REPORT;
                        break;
                    case FilesManagementMode.MYINPUTSCHEDULES:
                        localFilesFolderName = Connection.ConnectionManager.GetFileManagementApplication().InputScheduleFolderName;
                        filesDescription = Common.Properties.Resources.IDS_ADDIN_OPENSAVE_SAVE_INPUTSCHEDULE;
                        break;
                }
                // For example, a root of D:\Root and a reports folder name of Reports give
                // D:\Root\Reports. CreateDirectory also creates any missing parent folders, so the
                // dialog always opens in an existing folder.
                string localFilesFolder = System.IO.Path.Combine(FilesManagementHelper.LocalRootPath, localFilesFolderName);
                if (!System.IO.Directory.Exists(localFilesFolder))
                {
                    System.IO.Directory.CreateDirectory(localFilesFolder);
                }

                //Set dialog fields
                saveFileDialog.OverwritePrompt = false;
                saveFileDialog.InitialDirectory = localFilesFolder;
                saveFileDialog.Title = filesDescription;
                saveFileDialog.AddExtension = true;
                // The suggested file name comes from the active Office document, so the user
                // starts from that document's save name.
                saveFileDialog.FileName = OfficeApplicationManager.OfficeApplication.GetActiveOfficeFileSaveName();

                if (UIHelper.ShowDialog(saveFileDialog) == DialogResult.OK)
                {
                    string filePath = saveFileDialog.FileName;
                    // GetFullPath turns a relative or dotted path into an absolute one before the
                    // path is passed by ref, so the provider receives and may rewrite a normalized
                    // path. The method returns true whenever the save call returns without
                    // throwing.
                    string fullPath = System.IO.Path.GetFullPath(filePath);
                    //Save the file locally
                    EPMOpenSaveOfficeContainerProvider.OpenSaveContainer.SaveFileLocally(ref fullPath);
                    return true;
                }
            }

            // Reaching here means the dialog was cancelled or closed, so nothing was saved.
            return false;
        }

        /// <summary>
        /// Gets the filename and path of office document.
        /// </summary>
        /// <param name="officeDocumentKind">Kind of the office document.</param>
        /// <returns></returns>
        public string[] GetOfficeDocument(FilesManagementMode officeDocumentKind)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // The filter list is built from the same Office application list as the save
                // dialog, with "|" passed as the separator argument.
                openFileDialog.Filter = BrowserFilter.ArrayToStringFilters(BrowserFilter.GetBrowserListFromOfficeApplication(), "|");

                string localFilesFolderName = string.Empty;
                string filesDescription = string.Empty;

                //Set the file base name
                switch (officeDocumentKind)
                {
                    case FilesManagementMode.MYREPORTS:
                        localFilesFolderName = Connection.ConnectionManager.GetFileManagementApplication().ReportsFolderName;
                        filesDescription = Common.Properties.Resources.IDS_ADDIN_OPENSAVE_SELECT_REPORT;
                        break;
                    case FilesManagementMode.MYINPUTSCHEDULES:
                        localFilesFolderName = Connection.ConnectionManager.GetFileManagementApplication().InputScheduleFolderName;
                        filesDescription = Common.Properties.Resources.IDS_ADDIN_OPENSAVE_SELECT_INPUTSCHEDULE;
                        break;
                }
                string localFilesFolder = System.IO.Path.Combine(FilesManagementHelper.LocalRootPath, localFilesFolderName);
                if (!System.IO.Directory.Exists(localFilesFolder))
                {
                    System.IO.Directory.CreateDirectory(localFilesFolder);
                }

                //Set dialog fields
                openFileDialog.InitialDirectory = localFilesFolder;
                openFileDialog.Title = filesDescription;
                // With multiselect on, FileNames can hold several full paths, one for each
                // selected file.
                openFileDialog.Multiselect = true;
                openFileDialog.AddExtension = true;

                if (UIHelper.ShowDialog(openFileDialog) == DialogResult.OK)
                {
                    return openFileDialog.FileNames;
                }
            }

            // Null, not an empty array, signals a cancelled dialog, so callers must test for null
            // before using the result.
            return null;
        }
    }
}
