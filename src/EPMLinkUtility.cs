/*
 * Opens the report named by an EPM link and applies the link's members to the current view.
 * Process clones the parameters, resolves the named connection and its application, and then
 * GetFileFullPath either checks a local path or, for server links, downloads the file through
 * FilesManagementBusinessContext into a local cache folder laid out by BuildFileFullPath. Path
 * lookup reports failure through two values, an empty string for an error while downloading or
 * writing and the text No_Exist for a missing file, and Process turns each into a different
 * exception. After the file opens, SetCurrentView writes the members, or a single favorite, into
 * the application-level current view of every initialized connection before the workbook is
 * expanded.
 */
using System.Collections.Generic;
using System.IO;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.ConnectionExtensions.SessionLib.Utilities;
using FPMXLClient.Forms;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.XLServices.Data.Files.Model;
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient
{
    public static class EPMLinkUtility
    {
        /// <summary>
        /// A null parameter set is ignored without error; everything after this works on the clone.
        /// </summary>
        public static void Process(EPMLinkParameter epmLinkParameters)
        {
            if (epmLinkParameters == null)
                return;
            var copiedEpmLinkParameters = (EPMLinkParameter)epmLinkParameters.Clone();
            OlapApplication olapApplication = null;
            _Worksheet sheet = null;
            // GetConnection fills olapApplication and sheet by ref; a null connection means no
            // connection with that name could be resolved.
            var connection = FunctionUtils.GetConnection(copiedEpmLinkParameters.ConnectionName, ref olapApplication, ref sheet);
            if (connection == null)
            {
                throw new FPMXLClientException(string.Format(Resources.EPMLinkNotFoundApplication, copiedEpmLinkParameters.ConnectionName));
            }

            string fileFullPath = GetFileFullPath(copiedEpmLinkParameters, connection, olapApplication);
            if (string.IsNullOrEmpty(fileFullPath))
            {
                // The path is rebuilt here only for the message, because GetFileFullPath returns
                // no path when it fails.
                string fileName = BuildFileFullPath(connection, olapApplication, copiedEpmLinkParameters);
                throw new FPMXLClientException(string.Format(Resources.EPMLinkAlreadyOpenReportName, fileName));
            }
            else if (fileFullPath == "No_Exist")
            {
                string fileName = BuildFileFullPath(connection, olapApplication, copiedEpmLinkParameters);
                throw new FPMXLClientException(string.Format(Resources.EPMLinkNotFoundReportName, fileName));
            }

            var officeDoc = EPMOpenSaveOfficeContainerProvider.OpenSaveContainer.OpenLocalFile(fileFullPath, false);
            // The current view is set after the file opens, so the save at the end of
            // SetCurrentView targets the document that is now active.
            SetCurrentView(copiedEpmLinkParameters);



            AddIn.ExpandEvdreCurrentWorkbook();

            // A null result skips only the display step; the view and expansion steps above have
            // already run.
            if (officeDoc != null)
            {
                officeDoc.TryEnsureCorrectlyDisplayed();
            }
        }

        private static string GetFileFullPath(EPMLinkParameter epmLinkParameters, IConnection currConnection, OlapApplication olapApplication)
        {
            // With local links, ReportName is itself the file path and nothing is downloaded.
            if (UserPreferenceHelperBase.LinkIsLocal)
            {
                if (!File.Exists(epmLinkParameters.ReportName))
                {
                    return "No_Exist";
                }
                else
                {
                    return epmLinkParameters.ReportName;
                }
            }
            else
            {
                return GetFileFullPathFromServer(epmLinkParameters, currConnection, olapApplication);
            }
        }

        private static string GetFileFullPathFromServer(EPMLinkParameter epmLinkParameters, IConnection currConnection, OlapApplication olapApplication)
        {
            // Only BPC or Firefly applications are accepted; this throw sits outside the try
            // below, so it reaches the caller of Process.
            if (!olapApplication.IsBpcApplication && !olapApplication.IsFireflyApplication)
            {
                throw new FPMXLClientException(Resources.EPMLinkNotApplication);
            }

            try
            {
                string fullPath = BuildFileFullPath(currConnection, olapApplication, epmLinkParameters);
                BPC10SubModule bpc10SubModule;

                string subFolder;
                string fileName = GetFileName(epmLinkParameters, olapApplication, out bpc10SubModule, out subFolder);
                // Files are always requested from the MGMT module; the submodule and folder come
                // from GetFileName.
                var filePath = new BPC10FilePath(null, BPC10Module.MGMT, bpc10SubModule, subFolder, fileName);
                FileInfoContent fileInfoContent;
                try
                {
                    fileInfoContent = FilesManagementBusinessContext.Instance.GetFile(filePath, (IOlapApplication)olapApplication);
                }
                catch (System.Exception ex)
                {
                    // When the server request fails, a copy already downloaded to the local cache
                    // path is opened instead.
                    if (File.Exists(fullPath))
                    {
                        return fullPath;
                    }

                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
                    return "No_Exist";
                }

                var buffer = fileInfoContent.FilesBytes;

                string parentFolder = Path.GetDirectoryName(fullPath);
                if (!Directory.Exists(parentFolder))
                {
                    Directory.CreateDirectory(parentFolder);
                }

                // The old cached file is deleted first because File.Open with OpenOrCreate would
                // keep its trailing bytes whenever the new content is shorter.
                if (File.Exists(fullPath))
                {
                    File.Delete(fullPath);
                }

                using (FileStream stream = File.Open(fullPath, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    stream.Write(buffer, 0, buffer.Length);
                    stream.Close();
                }

                return fullPath;
            }
            catch (System.Exception ex)
            {
                // Errors while building the path, creating the folder or writing the file are
                // logged and end in an empty string.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
            }

            return string.Empty;
        }

        private static string GetFileName(EPMLinkParameter epmLinkParameters, OlapApplication application, out BPC10SubModule bpc10SubModule, out string subFolder)
        {
            string tempFolder;
            string tempFile;
            epmLinkParameters.GetFileName(out tempFolder, out tempFile);

            // Report links use the Report submodule, and Firefly folders get a Root\Public prefix,
            // so folder Sales becomes Root\Public\Sales; other links use DataManager under Wizard,
            // so Sales becomes Wizard\Sales.
            if (epmLinkParameters.IsEPMPathLink)
            {
                if (application.IsFireflyApplication)
                {
                    subFolder = "Root\\Public\\" + tempFolder;
                }
                else
                {
                    subFolder = tempFolder;
                }

                bpc10SubModule = BPC10SubModule.Report;
            }
            else
            {
                subFolder = Path.Combine("Wizard", tempFolder);
                bpc10SubModule = BPC10SubModule.DataManager;
            }

            return tempFile;
        }

        private static string BuildFileFullPath(IConnection currConnection, OlapApplication olapApplication, EPMLinkParameter epmLinkParameters)
        {
            if (UserPreferenceHelperBase.LinkIsLocal)
            {
                return epmLinkParameters.ReportName;
            }
            else
            {
                BPC10SubModule bpc10SubModule;
                string subFolder;
                string tempFile = GetFileName(epmLinkParameters, olapApplication, out bpc10SubModule, out subFolder);
                string localReportslRootPath = FilesManagementHelper.GetLocalAppInfoRootPath(currConnection, olapApplication);
                // DataManager files are cached under an extra Reports folder: with root C:\Cache,
                // subfolder Wizard\Sales and file a.xlsx the result is
                // C:\Cache\Reports\Wizard\Sales\a.xlsx, while a report link gives C:\Cache plus
                // its subfolder and file.
                string tempPath = bpc10SubModule == BPC10SubModule.DataManager ? Path.Combine(localReportslRootPath, "Reports") : localReportslRootPath;
                tempPath = Path.Combine(tempPath, subFolder);
                tempPath = Path.Combine(tempPath, tempFile);
                return tempPath;
            }
        }

        private static void SetCurrentView(EPMLinkParameter epmLinkParameters)
        {
            // Runs for every initialized connection, not only the one the link named, so the
            // member names are resolved against each connection's application.
            foreach (KeyValuePair<ConnectionDescriptor, IConnection> conn in ConnectionManager.GetAllInitializedConnections())
            {
                OlapApplication application = EPMExcelClientHelper.GetApplication(conn.Key);
                List<Member> members = GetMember(epmLinkParameters, application);
                foreach (Member member in members)
                {
                    Dimension dim = member.Dimension;
                    if (dim != null)
                    {
                        dim.SetCurrentViewMemberId(CurrentViewLevel.Application, member.ID, application);
                    }
                }

                CurrentViewContainer.InitializeStaticCurrentView();
                // The static current view is reset before each save, and each connection's view is
                // saved into the active document in turn.
                CurrentViewConteners.Save(CurrentViewLevel.Application, conn.Value.GetConnectionNameForActiveApplication(), application, OfficeApplicationManager.OfficeApplication.GetActiveContainer().GetOfficeDocument());
            }
        }

        /// <summary>
        /// A MemberNames value with exactly one entry is first tried as a favorite name: a single
        /// name matching a favorite yields that favorite's members, while A;B or an unknown single
        /// name is resolved member by member, with unknown names logged and skipped.
        /// </summary>
        private static List<Member> GetMember(EPMLinkParameter epmLinkParameters, OlapApplication olapApplication)
        {
            var members = new List<Member>();

            // Empty entries are dropped, so A;;B gives two names and an empty string gives none,
            // which leaves the member list empty.
            var tempFavorites = epmLinkParameters.MemberNames.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (tempFavorites != null && tempFavorites.Length == 1)
            {
                var favorite = tempFavorites[0];
                EpmCurrentViewFavorite epmCurrentViewFavorite;
                if (!string.IsNullOrEmpty(favorite) &&
                 olapApplication.CurrentViewFavoriteManager.TryGetCurrentViewFavorite(favorite, out epmCurrentViewFavorite))
                {
                    members.AddRange(epmCurrentViewFavorite.Members);
                }
            }

            if (members.Count == 0)
            {
                foreach (string memberName in tempFavorites)
                {
                    if (!string.IsNullOrEmpty(memberName))
                    {
                        Member member = olapApplication.GetMemberInfo(memberName);
                        if (member != null)
                        {
                            members.Add(member);
                        }
                        else
                        {
                            LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, memberName + "is not recognized on application " + olapApplication.ApplicationName);
                        }
                    }
                }
            }

            return members;
        }
    }
}
