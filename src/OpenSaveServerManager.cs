/*
 * Moves Office documents between the local machine and a server-side file store through a file
 * browser dialog. SaveOfficeDocument picks a sub-module and a team list from the document kind and
 * the user's task rights, has the open/save container write the active file locally, and, when the
 * browser is in server mode, uploads a temporary copy as a new or updated file. GetOfficeDocument
 * shows an open dialog and passes the chosen files to DownloadedFileFromServer, which writes
 * server bytes under a local root. The GetNamedOfficeDocument overloads fetch one file by path
 * parts or resource id into the local temp root. FileBrowserManager.FileBrowserCategory is shared
 * static state read after each dialog closes, and every download target path is checked with
 * IsInsideFolder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using FPMXLClient.AddInState;
using FPMXLClient.Commun.Classes.Excel;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.DataManager.Common;
using FPMXLClient.DataManager.UI.Forms;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.XLServices.Data.Files.Model;
using FileInfo = FPMXLClient.XLServices.Data.Files.Model.FileInfo;

namespace FPMXLClient
{
    /// <summary>
    /// Class used to handle Open, save of Office Documents for the server side.
    /// Implements <see cref="FPMXLClient.IOfficeOpenSave"/>
    /// </summary>
    public class OpenSaveServerManager : IOfficeOpenSave
    {
        /// <summary>
        /// Saves the office document.
        /// </summary>
        /// <param name="officeDocumentKind">Kind of the office document.</param>
        /// <returns></returns>
        public bool SaveOfficeDocument(FilesManagementMode officeDocumentKind)
        {
            // Defaults used for any kind the switch does not handle, REPORTS_LIBRARY included: the
            // Reports sub-module and a team list holding only the local team.
            BPC10SubModule bpcSubModule = BPC10SubModule.Reports;
            List<BPC10Team> teams = new List<BPC10Team>();
            teams.Add(FilesManagementBusinessContext.Instance.GetLocalTeam());
            bool isFireFly = ConnectionManager.IsFireFly(FilesManagementBusinessContext.Instance.Connection);
            switch (officeDocumentKind)
            {
                case FilesManagementMode.INPUTSCHEDULES_LIBRARY:                    
                    bpcSubModule = BPC10SubModule.InputSchedules;
                    // Only users holding the matching update task get the teams from
                    // GetCurrentTeams; everyone else can save only under the local team. The
                    // fourth argument is true here, while the open path passes false.
                    if (AddInBpcSecurityManager.TaskList.Contains(BpcTasks.InputScheduleUpdate))
                        teams = FilesManagementBusinessContext.Instance.GetCurrentTeams(true, isFireFly,true, true);
                    break;
                case FilesManagementMode.REPORTS_ROOT:
                    bpcSubModule = EPMOpenSaveOfficeContainerProvider.OpenSaveContainer.TemplateLibrarySubModule;
                    if (AddInBpcSecurityManager.TaskList.Contains(BpcTasks.ReportsUpdate))
                        teams = FilesManagementBusinessContext.Instance.GetCurrentTeams(true, isFireFly, true, true);
                    break;
            }
            // The loop runs until returnValue is true, which both the OK and the cancel branch
            // set, so the method also returns true when the user cancels. Exceptions are logged
            // and rethrown, which leaves the loop.
            bool returnValue = false;
            // The using block disposes the dialog on every exit, including rethrown exceptions.
            using (FileBrowserDialog fileBrowserDialog = new FileBrowserDialog(teams, BPC10Module.Outlook, bpcSubModule, ConnectionManager.GetFileManagementApplication(), true))
            {
                fileBrowserDialog.FileName = OfficeApplicationManager.OfficeApplication.GetActiveOfficeFileSaveName();
                fileBrowserDialog.DialogType = FILE_BROWSER_DIALOG_TYPE.Save;
                fileBrowserDialog.AddFilters( BrowserFilter.GetBrowserListFromOfficeApplication());
                while (!returnValue)
                {
                    try
                    {
                        if (UIHelper.ShowDialog(fileBrowserDialog) == DialogResult.OK)
                        {
                            string filename = fileBrowserDialog.FilePath.FileName;
                            string localTemp;
                            // The category is read after the dialog closes, so it reflects where
                            // the user browsed. Local saves go to LocalAppInfoRootPath, the
                            // sub-module folder and SubFolder; server saves go to
                            // LocalTempRootPath and the sub-module folder only, because the
                            // subfolder reaches the server through FolderPath. If GetPathName
                            // returns "Reports" and SubFolder is "Q1", a local save under C:\A
                            // lands in C:\A\Reports\Q1.
                            if (FileBrowserManager.FileBrowserCategory == FILE_BROWSER_CATEGORY.LOCAL)
                            {
                                localTemp = Path.Combine(FilesManagementHelper.LocalAppInfoRootPath, FilesManagementHelper.GetPathName(fileBrowserDialog.FolderPath.SubModule, ConnectionManager.GetFileManagementApplication()));
                                localTemp = Path.Combine(localTemp, fileBrowserDialog.FolderPath.SubFolder);
                            }
                            else
                            {
                                localTemp = Path.Combine(FilesManagementHelper.LocalTempRootPath, FilesManagementHelper.GetPathName(fileBrowserDialog.FolderPath.SubModule, ConnectionManager.GetFileManagementApplication()));

                            }
                            // CreateDirectory also creates missing parent folders, and the folder
                            // has to exist before SaveFileLocally writes into it.
                            if (!Directory.Exists(localTemp))
                            {
                                Directory.CreateDirectory(localTemp);
                            }

                            filename = Path.Combine(localTemp, filename);
                            // filename is passed by ref, so the copy name, the server file name
                            // and the upload below all use whatever path the container leaves in
                            // it.
                            EPMOpenSaveOfficeContainerProvider.OpenSaveContainer.SaveFileLocally(ref filename);
                            // Set before any upload: if the upload throws, the exception still
                            // leaves the method, but the local save has already happened.
                            returnValue = true;

                            if (FileBrowserManager.FileBrowserCategory == FILE_BROWSER_CATEGORY.SERVER)
                            {
                                // The upload reads a sibling copy, for example Plan.xlsx.copy next
                                // to Plan.xlsx. A leftover copy is deleted first because File.Copy
                                // without overwrite throws when the target exists, and the finally
                                // block removes the copy whether the upload succeeds or fails.
                                string tempFileUploadCopyName = filename + ".copy";
                                try
                                {
                                    if (File.Exists(tempFileUploadCopyName))
                                        File.Delete(tempFileUploadCopyName);
                                    File.Copy(filename, tempFileUploadCopyName);
                                    BPC10FilePath filePath = new BPC10FilePath(fileBrowserDialog.FolderPath, Path.GetFileName(filename));
                                    
                                    // The provider is chosen from the connected server descriptor.
                                    // A null provider or an empty string leaves ExtraInformation
                                    // unset on the file path.
                                    IOfficeFileExtraInformation officeFileExtraInformation = OfficeFileExtraInformationFactory.BuildOfficeFileExtraInformationProvider(ConnectionManager.FilesManagementConnectedServerDescriptor);
                                    if (officeFileExtraInformation != null)
                                    {
                                        String extraInformation = officeFileExtraInformation.GetOfficeFileExtraInformation(OfficeApplicationManager.OfficeApplication.ActiveOfficeFile);
                                        if (!string.IsNullOrEmpty(extraInformation))
                                        {
                                            filePath.ExtraInformation = extraInformation;
                                        }
                                    }

                                    // An update needs both a file the user picked in the dialog
                                    // and update permission in the context; the picked file's
                                    // ResourceID names the server file to replace. In every other
                                    // case a new file is created.
                                    if (fileBrowserDialog.FileToUpdate != null && FilesManagementBusinessContext.Instance.CanUpdateFile)
                                    {
                                        filePath.ResourceID = fileBrowserDialog.FileToUpdate.ResourceID;

                                        FilesManagementBusinessContext.Instance.UpdateFile(filePath, tempFileUploadCopyName, ConnectionManager.GetFileManagementApplication());
                                    }
                                    else
                                    {
                        	            FilesManagementBusinessContext.Instance.CreateFile(filePath, tempFileUploadCopyName, ConnectionManager.GetFileManagementApplication());
                                    }
                                }
                                catch (IOException ioEx)
                                {
                                    // IO and access errors are logged under the Temp category and
                                    // rethrown. The outer catch then logs them again under
                                    // FilesManagement.
                                    Logger.Error(LoggingCategory.Temp, ioEx);
                                    throw;
                                }
                                catch (UnauthorizedAccessException excep)
                                {
                                    Logger.Error(LoggingCategory.Temp, excep);
                                    throw;
                                }
                                finally
                                {
                                    if (File.Exists(tempFileUploadCopyName))
                                        File.Delete(tempFileUploadCopyName);
                                }

                            }
                        }
                        else
                        {
                            // Cancelling ends the loop without saving anything.
                            returnValue = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(LoggingCategory.FilesManagement, ex);
                        throw;
                    }

                }
            }
            return returnValue;

        }

        /// <summary>
        /// Gets the office document.
        /// </summary>
        /// <param name="officeDocumentKind">Kind of the office document.</param>
        /// <returns></returns>
        public string[] GetOfficeDocument(FilesManagementMode officeDocumentKind)
        {
            // Kinds not listed below keep the default sub-module value and only the local team.
            BPC10SubModule bpcSubModule = default(BPC10SubModule);
            List<BPC10Team> teams = new List<BPC10Team>();
            teams.Add(FilesManagementBusinessContext.Instance.GetLocalTeam());
            bool isFireFly = ConnectionManager.IsFireFly(FilesManagementBusinessContext.Instance.Connection);
            switch (officeDocumentKind)
            {
                // Unlike the save path, opening from the reports library always loads the current
                // teams, whatever the user's rights.
                case FilesManagementMode.REPORTS_LIBRARY:
                    bpcSubModule = BPC10SubModule.Reports;
                    teams = FilesManagementBusinessContext.Instance.GetCurrentTeams(true, isFireFly,true, false);
                    break;
                case FilesManagementMode.INPUTSCHEDULES_LIBRARY:
                    bpcSubModule = BPC10SubModule.InputSchedules;
                    if (AddInBpcSecurityManager.TaskList.Contains(BpcTasks.InputScheduleUpdate))
                        teams = FilesManagementBusinessContext.Instance.GetCurrentTeams(true, isFireFly, true, false);
                    break;
                case FilesManagementMode.REPORTS_ROOT:
                    bpcSubModule = EPMOpenSaveOfficeContainerProvider.OpenSaveContainer.TemplateLibrarySubModule;
                    // For the template root, the current teams are loaded if the user can update
                    // reports, or if the host is not Excel and the user can update input
                    // schedules.
                    if(AddInBpcSecurityManager.TaskList.Contains(BpcTasks.ReportsUpdate) ||
                        (OfficeApplicationManager.OfficeApplication.GetApplicationType() != ApplicationType.EXCEL && AddInBpcSecurityManager.TaskList.Contains(BpcTasks.InputScheduleUpdate)))
                        teams = FilesManagementBusinessContext.Instance.GetCurrentTeams(true, isFireFly, true, false);
                    break;
            }
            FileBrowserDialog fileBrowserDialog = new FileBrowserDialog(teams, BPC10Module.Outlook, bpcSubModule, ConnectionManager.GetFileManagementApplication(), true);
            
            fileBrowserDialog.AddFilters( BrowserFilter.GetBrowserListFromOfficeApplication());
            fileBrowserDialog.DialogType = FILE_BROWSER_DIALOG_TYPE.Open;
          
            // Stays null when the user cancels or when none of the three location branches below
            // matches.
            string[] returnValue = null;
            bool correctFile = false;
            while (!correctFile)
            {
                // The first matching branch wins. A server-category browse passes false for
                // isFileLocatedOnServer. Otherwise AssertElementLocation is asked about the LOCAL
                // and then the SERVER category for the chosen file, and only the SERVER match
                // passes true, which forces a download.
                if (UIHelper.ShowDialog(fileBrowserDialog) == DialogResult.OK)
                {
                    if (FileBrowserManager.FileBrowserCategory == FILE_BROWSER_CATEGORY.SERVER)
                        returnValue = DownloadedFileFromServer(fileBrowserDialog.SelectedFiles, fileBrowserDialog.FolderPath, officeDocumentKind, false);
                    else if (FileBrowserManager.AssertElementLocation(FILE_BROWSER_CATEGORY.LOCAL, FILE_BROWSER_ELEMENT_TYPE.FILE, fileBrowserDialog.FolderPath.SubFolder, fileBrowserDialog.FileName))
                        returnValue = DownloadedFileFromServer(fileBrowserDialog.SelectedFiles, fileBrowserDialog.FolderPath, officeDocumentKind, false);
                    else if (FileBrowserManager.AssertElementLocation(FILE_BROWSER_CATEGORY.SERVER, FILE_BROWSER_ELEMENT_TYPE.FILE, fileBrowserDialog.FolderPath.SubFolder, fileBrowserDialog.FileName))
                        returnValue = DownloadedFileFromServer(fileBrowserDialog.SelectedFiles, fileBrowserDialog.FolderPath, officeDocumentKind, true);
                    // One accepted dialog ends the loop whatever branch ran, so the loop makes a
                    // single pass.
                    correctFile = true;

                }
                else
                {
                    correctFile = true;
                }
            }
            fileBrowserDialog.Dispose();
            return returnValue;

        }

        /// <summary>
        /// Gets the named office document.
        /// </summary>
        /// <param name="documentName">Name of the document.</param>
        /// <param name="teamId">The team id.</param>
        /// <param name="subFolder">The sub folder.</param>
        /// <param name="newSubModule">The new sub module.</param>
        /// <param name="isDocument">if set to <c>true</c> [is document].</param>
        /// <returns></returns>
        public string GetNamedOfficeDocument(string documentName, string teamId, string subFolder, string newSubModule, ref bool isDocument)
        {
            // An empty resource id makes the full overload build the server path from the name,
            // team, sub-module and subfolder.
            return GetNamedOfficeDocument(documentName, teamId, subFolder, newSubModule, ref isDocument, string.Empty);
        }

        /// <summary>
        /// Gets the named office document.
        /// </summary>
        /// <param name="documentName">Name of the document.</param>
        /// <param name="teamId">The team id.</param>
        /// <param name="subFolder">The sub folder.</param>
        /// <param name="newSubModule">The new sub module.</param>
        /// <param name="isDocument">if set to <c>true</c> [is document].</param>
        /// <param name="resourceId">The resource id.</param>
        /// <returns></returns>
        public string GetNamedOfficeDocument(string documentName, string teamId, string subFolder, string newSubModule, ref bool isDocument, string resourceId)
        {
            // An empty module string is passed on to AddIn.getBPC10Module when the path is built.
            return GetNamedOfficeDocument(documentName, teamId, subFolder, newSubModule, ref isDocument, resourceId, string.Empty);
        }

        /// <summary>
        /// Gets the named office document.
        /// </summary>
        /// <param name="documentName">Name of the document.</param>
        /// <param name="teamId">The team id.</param>
        /// <param name="subFolder">The sub folder.</param>
        /// <param name="newSubModule">The new sub module.</param>
        /// <param name="isDocument">if set to <c>true</c> [is document].</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="module">The module.</param>
        /// <returns></returns>
        public string GetNamedOfficeDocument(string documentName, string teamId, string subFolder, string newSubModule, ref bool isDocument, string resourceId,string module)
        {
            using (PerformanceTrace trace = PerformanceTrace.StartMethodTrace("GetNamedOfficeDocument"))
            {
                BPC10FilePath filePath;

                // With a resource id, the server lookup uses only the id; team, sub-module and
                // module are ignored, but subFolder and documentName still decide the local file
                // name.
                if (string.IsNullOrEmpty(resourceId))
                {
                    BPC10Team team = null;

                    BPC10SubModule subModule;
                    // Resolution order: an exact enum name, then a name containing the
                    // application's reports folder name, then one containing its input schedule
                    // folder name, and otherwise the container's template library sub-module.
                    // Reports is tested first, so a name containing both folder names resolves to
                    // Reports. Enum.IsDefined throws on null, so newSubModule must not be null
                    // here.
                    if (Enum.IsDefined(typeof(BPC10SubModule), newSubModule))
                    {
                        subModule = (BPC10SubModule)Enum.Parse(typeof(BPC10SubModule), newSubModule);
                    }
                    else if (newSubModule.Contains(ConnectionManager.GetFileManagementApplication().ReportsFolderName))
                    {
                        subModule = BPC10SubModule.Reports;
                    }
                    else if (newSubModule.Contains(ConnectionManager.GetFileManagementApplication().InputScheduleFolderName))
                    {
                        subModule = BPC10SubModule.InputSchedules;
                    }
                    else
                    {
                        subModule = EPMOpenSaveOfficeContainerProvider.OpenSaveContainer.TemplateLibrarySubModule;
                    }
                    // An empty teamId leaves team null, and that null goes into the file path.
                    if (!string.IsNullOrEmpty(teamId))
                    {
                        team = FilesManagementBusinessContext.Instance.GetTeamFromId(teamId, true, false, false);
                        // If the desired team is not present in the teams obtained from the server,
                        // it means that the user doesn't have the right to access the team.
                        if (team == null)
                        {
                            throw new FPMXLClientException(string.Format(Resources.UnauthorizedTeam, teamId));
                        }
                    }
                    // Module, sub-module and team together locate the file on the server.
                    filePath = new BPC10FilePath(team, AddIn.getBPC10Module(module), subModule, subFolder, documentName);
                }
                else
                {
                    filePath = new BPC10FilePath();
                    filePath.ResourceID = resourceId;
                }
                FileInfoContent fileInfoContent = new FileInfoContent();
                var application = ConnectionManager.GetFileManagementApplication();
                // The empty FileInfoContent created above is replaced by the server result.
                fileInfoContent = FilesManagementBusinessContext.Instance.GetFile(
                    filePath, application);
                
                byte[] content = fileInfoContent.FilesBytes;
                // A null subFolder puts the file straight in the temp root. With root C:\Tmp,
                // subFolder Q1 and name a.xlsx the result is C:\Tmp\Q1\a.xlsx.
                string localTemp = Path.Combine(FilesManagementHelper.LocalTempRootPath, subFolder??string.Empty);
                string filename = Path.Combine(localTemp, documentName);
                // The name and subfolder come from the caller, so a value such as ..\..\x.xlsx or
                // a rooted name, which Path.Combine returns unchanged, resolves outside the temp
                // root. Such paths are rejected before anything is written.
                if (!IsInsideFolder(FilesManagementHelper.LocalTempRootPath, filename))
                    throw new UnauthorizedAccessException("The document path is outside the local folder.");
                try
                {
                    // The old file is deleted because File.OpenWrite does not truncate: a shorter
                    // download written over a longer file would keep the old trailing bytes.
                    if (File.Exists(filename))
                        File.Delete(filename);
                    if (!Directory.Exists(Path.GetDirectoryName(filename)))
                        Directory.CreateDirectory(Path.GetDirectoryName(filename));
                    FileStream stream = File.OpenWrite(filename);
                    stream.Write(content, 0, content.Length);
                    stream.Close();
                }
                catch (Exception ex)
                {
                    // Logged and rethrown, so the file on disk may be partly written.
                    LogTraceHelper.Error(LoggingCategory.Temp, ex);
                    throw;
                }
                return filename;
            }
        }

        /// <summary>
        /// Gets the named office document.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="documentName">Name of the document.</param>
        /// <returns></returns>
        public string GetNamedOfficeDocument(string resourceId,string documentName)
        {
            // Fetches by resource id and name, then stores the file in a folder named after the
            // resource id under the temp root, so equal names with different ids do not overwrite
            // each other. Path.Combine throws on a null resourceId.
            using (PerformanceTrace trace = PerformanceTrace.StartMethodTrace("GetNamedOfficeDocument"))
            {
                BPC10FilePath filePath;

                filePath = new BPC10FilePath();
                filePath.ResourceID = resourceId;
                filePath.FileName = documentName;

                FileInfoContent fileInfoContent = new FileInfoContent();
                var application = ConnectionManager.GetFileManagementApplication();
                fileInfoContent = FilesManagementBusinessContext.Instance.GetFile(
                    filePath, application);

                byte[] content = fileInfoContent.FilesBytes;
                string localTemp = Path.Combine(FilesManagementHelper.LocalTempRootPath, resourceId);
                string filename = Path.Combine(localTemp, documentName);
                // A resource id or name with parent-folder parts could escape the temp root; such
                // paths are rejected here.
                if (!IsInsideFolder(FilesManagementHelper.LocalTempRootPath, filename))
                    throw new UnauthorizedAccessException("The document path is outside the local folder.");
                try
                {
                    // Deleted first for the same reason as above: OpenWrite keeps bytes beyond the
                    // new length.
                    if (File.Exists(filename))
                        File.Delete(filename);
                    if (!Directory.Exists(Path.GetDirectoryName(filename)))
                        Directory.CreateDirectory(Path.GetDirectoryName(filename));
                    FileStream stream = File.OpenWrite(filename);
                    stream.Write(content, 0, content.Length);
                    stream.Close();
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.Temp, ex);
                    throw;
                }
                return filename;
            }
        }

        /// <summary>
        /// Downloadeds the file from server.
        /// </summary>
        /// <param name="files">The files.</param>
        /// <param name="folderPath">The folder path.</param>
        /// <param name="officeDocumentKind">Kind of the office document.</param>
        /// <param name="isFileLocatedOnServer">if set to <c>true</c> [is file located on server].</param>
        /// <returns></returns>
        public static string[] DownloadedFileFromServer(FileInfo[] files, BPC10FolderPath folderPath, FilesManagementMode officeDocumentKind, bool isFileLocatedOnServer)
        {
            // Local paths in the order of the input files. Files whose paths fail the containment
            // check are skipped, so the result can be shorter than files.
            List<string> returnValue = new List<string>();
            try
            {
                foreach (FileInfo fileInfo in files)
                {
                    // Each file gets its own clone of the folder path before its name and resource
                    // id are attached.
                    BPC10FilePath filePath = new BPC10FilePath(folderPath.Clone(), fileInfo.Name);
                    filePath.ResourceID = fileInfo.ResourceID;
                    string fileName = filePath.FileName;

                    // Stays empty when there is no application or the kind is not one of the two
                    // libraries, REPORTS_ROOT included, so those files go straight into the root
                    // or the subfolder.
                    string subDirectory = string.Empty;
                    IOlapApplication application = ConnectionManager.GetFileManagementApplication();
                    if(application != null)
                    {
                    switch (officeDocumentKind)
                    {
                        case FilesManagementMode.REPORTS_LIBRARY:
                            subDirectory = application.ReportsFolderName;
                            break;
                        case FilesManagementMode.INPUTSCHEDULES_LIBRARY:
                            subDirectory = application.InputScheduleFolderName;
                            break;
                    }
                    }


                    string localTemp =string.Empty; 
                    string rootPath;
                    // A server browse of a file not marked as on the server goes to the temp root
                    // plus the library folder. Every other case uses the app-info root plus the
                    // library folder and the subfolder, for example C:\A\Reports\Q1\Plan.xlsx.
                    if (!isFileLocatedOnServer && FileBrowserManager.FileBrowserCategory == FILE_BROWSER_CATEGORY.SERVER) 
                    {
                        rootPath = FilesManagementHelper.LocalTempRootPath;
                        localTemp = Path.Combine(FilesManagementHelper.LocalTempRootPath, subDirectory);
                    }
                    else
                    {
                        rootPath = FilesManagementHelper.LocalAppInfoRootPath;
                        localTemp = Path.Combine(FilesManagementHelper.LocalAppInfoRootPath, subDirectory);
                        localTemp = Path.Combine(localTemp, folderPath.SubFolder);
                    }


                    string iniName = Path.Combine(localTemp, fileName);
                    // Unlike GetNamedOfficeDocument, a path outside its root is skipped without
                    // error and left out of the result.
                    if (!IsInsideFolder(rootPath, iniName))
                        continue;
                    // Only the temp-root case deletes the old file first; File.Create below
                    // truncates in any case.
                    if (File.Exists(iniName) && !isFileLocatedOnServer && FileBrowserManager.FileBrowserCategory == FILE_BROWSER_CATEGORY.SERVER)
                        File.Delete(iniName);

                    if (!Directory.Exists(localTemp))
                        Directory.CreateDirectory(localTemp);

                    // Bytes are fetched only for server browses or files marked as on the server.
                    // A local file in a local browse is not rewritten, and its existing path is
                    // returned.
                    if (isFileLocatedOnServer || FileBrowserManager.FileBrowserCategory == FILE_BROWSER_CATEGORY.SERVER)
                    {
                        FileInfoContent fileInfoContent = new FileInfoContent();
                        fileInfoContent = FilesManagementBusinessContext.Instance.GetFile(filePath, ConnectionManager.GetFileManagementApplication());

                        byte[] content = fileInfoContent.FilesBytes;
                        FileStream stream = File.Create(iniName);
                        stream.Write(content, 0, content.Length);
                        stream.Close();
                    }

                    // Added whether or not a download happened.
                    returnValue.Add(iniName);
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown; files already written for earlier entries stay on disk.
                LogTraceHelper.Error(LoggingCategory.FilesManagement, ex);
                throw;
            }
            return returnValue.ToArray();
        }

        /// <summary>
        /// Resolves both paths to full form and appends a separator to the root, so a root C:\Temp
        /// does not accept C:\Temp2\x. The comparison ignores case, and an empty base folder means
        /// the current directory. The root itself without a trailing file name returns false.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? Directory.GetCurrentDirectory() : baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

    }
}
