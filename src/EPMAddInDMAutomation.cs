/*
 * Exposes DataManager operations to COM automation callers: connecting, listing teams, package
 * groups, package links and packages, downloading and uploading files, running macros and
 * packages, and creating, renaming, copying, moving and removing packages and groups. Each public
 * method other than Connect sets ModuleOverride to "DataManager" before it calls the shared
 * business contexts, and clears it in a finally block, so the override lasts only for that call.
 * Results are copied from business types into ADM* types for the caller. Caught failures are
 * logged twice and rethrown carrying only the original message. In methods with nested try blocks,
 * argument checks placed ahead of the inner try reach the caller as InvalidArgException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using FPMXLClient.DataManager.Data.BPC10.Prompts;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using FPMXLClient.XLServices;
using FPMXLClient.Logging;
using FPMXLClient.DataManager.Core;
using FPMXLClient.DataManager.UI.Classes;
using FPMXLClient.Common.Properties;
using FPMXLClient.DataManager.Business;
using FPMXLClient.BPCProxy.Common.Wcf;

namespace FPMXLClient
{
    /// <summary>
    /// Class that represents object EPMAddInDMAutomation.
    /// This object is used for automated operations on the DataManager module.
    /// </summary>
    [ProgId("FPMXLClient.EPMAddInDMAutomation")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("8CB8469A-70B6-489b-857E-4BD74E004B6E")]
    [ComVisible(true)]
    [AutomationProxy(true)]
    public class EPMAddInDMAutomation : IEPMDataManagerAutomation
    {
        /// <summary>
        /// Cached files context, created lazily by FilesBusiness and then reused by every later
        /// Download and Upload on this instance.
        /// </summary>
        private FPMXLClient.XLServices.Files.FilesBusinessContext _fileBusiness;

        /// <summary>
        /// Connect to DataManager using the given connection string and optional credentials.
        /// </summary>
        /// <param name="connectionString">Connection string.</param>
        /// <param name="login">Login (optional parameter).</param>
        /// <param name="password">Password (optional parameter).</param>
        public void Connect(string connectionString, [Optional]string login, [Optional]string password)
        {
            // Login and password are passed on as received; the third Credentials argument is null
            // here.
            Credentials _auth = new Credentials(login, password, null);
            // Connect has no catch and does not set ModuleOverride, so anything ConnectDM throws
            // is neither logged nor wrapped by this method.
            AddIn.ConnectDM(connectionString, _auth);
        }

        /// <summary>
        /// Returns the list of the accessible teams.
        /// </summary>
        /// <returns>List of teams.</returns>
        public IADMTeam[] GetPackageTeamsList()
        {
            // Every exception, whether from arguments or from the service, is logged and rethrown
            // as FPMXLClientException; the finally block clears the override even on failure.
            try
            {
                // The override is set before any service call so that it is in force for every
                // business call below; each later method repeats this because finally clears it.
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                // Teams come from the files business context singleton; the three flags are passed
                // as fixed values.
                List<BPC10Team> teams = DataManagerFilesBusinessContext.Instance.GetCurrentTeams(true, false, false);
                List<ADMTeam> admTeams = new List<ADMTeam>();
                // Only Id and Description are copied; an empty team list yields an empty array,
                // not null.
                teams.ForEach(g => admTeams.Add(new ADMTeam(){ Id = g.Id, Description = g.Description }));
                return admTeams.ToArray();
            }
            catch (Exception _exc)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                // The Info entry reads "Error", a line break, the UnknownError resource text,
                // another line break and the exception message; the same two-entry pattern recurs
                // in every catch below.
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                // Only the message carries over to the caller; the original type and stack trace
                // remain only in the Error log entry.
                throw new FPMXLClientException(_exc.Message);
            }
            finally
            {
                // Resetting to an empty string after every call, on success or failure, keeps the
                // override from staying set for later calls made outside this class.
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// On first use by Download or Upload, this builds the context from whatever DataManager
        /// connection ConnectionManager holds at that moment; later calls reuse that context even
        /// if the connection has changed since.
        /// </summary>
        private FPMXLClient.XLServices.Files.FilesBusinessContext FilesBusiness
        {
            get
            {
                if (_fileBusiness == null)
                {
                    _fileBusiness = new FPMXLClient.XLServices.Files.FilesBusinessContext(ConnectionManager.DataManagerConnection);
                }
                return _fileBusiness;
            }
        }

        /// <summary>
        /// Builds a file path from string names. Both module and subModule must match an enum
        /// member name exactly, because Enum.IsDefined on a string compares names case-sensitively;
        /// a differently cased name or a numeric string fails. SubModule is checked first, so when
        /// both are invalid the message is "Invalid SubModule".
        /// </summary>
        private BPC10FilePath GetPath(string module, string subModule, string subFolder, string fileName, string teamID)
        {
            BPC10FolderPath baseFolderPath = new BPC10FolderPath();


            if (Enum.IsDefined(typeof(BPC10SubModule), subModule))
                baseFolderPath.SubModule = (BPC10SubModule)Enum.Parse(typeof(BPC10SubModule), subModule);
            else
                throw new InvalidArgException("Invalid SubModule");

            if (Enum.IsDefined(typeof(BPC10Module), module))
                baseFolderPath.Module = (BPC10Module)Enum.Parse(typeof(BPC10Module), module);
            else
                throw new InvalidArgException("Invalid Module");

            // Subfolder and team id are stored exactly as given, with no checks.
            baseFolderPath.SubFolder = subFolder;
            baseFolderPath.TeamId = teamID;

            // The file name is attached as given, with no check here.
            return new BPC10FilePath(baseFolderPath, fileName);


        }

        /// <summary>
        /// Downloads the specified report.
        /// </summary>
        /// <param name="module">Module QuickCode.</param>
        /// <param name="subModule">Submodule QuickCode.</param>
        /// <param name="subFolder">Subfolder full path.</param>
        /// <param name="fileName">FileName.</param>
        /// <param name="teamID">Team Key. Leave empty for shared templates.</param>
        /// <returns>A Byte array with the content of the excel template.</returns>
        public byte[] Download(string module, string subModule, string subFolder, string fileName, [Optional] string teamID)
        {
            // The flow is: set the override, resolve the path, fetch the file bytes, then clear
            // the override. An InvalidArgException from GetPath is rethrown as InvalidArgException
            // with the same message; every other failure becomes FPMXLClientException.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";
                BPC10FilePath excelFile = GetPath(module, subModule, subFolder, fileName, teamID);

                // FilesBusiness creates its context here on first use; the returned content is the
                // FilesBytes of the file fetched for the current DataManager application.
                return FilesBusiness.GetFile(excelFile, ConnectionManager.DataManagerApplication).FilesBytes;
            }
            catch (Exception _exc)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                // Recreating InvalidArgException keeps the exception type, so callers can tell bad
                // module or submodule names apart from service failures; only the message is kept.
                if (_exc is InvalidArgException) throw new InvalidArgException(_exc.Message);
                throw new FPMXLClientException(_exc.Message);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Uploads a file to a shared or private DataManager folder.
        /// </summary>
        /// <param name="file">A Byte array with the content of the excel template.</param>
        /// <param name="module">Module QuickCode.</param>
        /// <param name="subModule">Submodule QuickCode</param>
        /// <param name="subFolder">Subfolder.</param>
        /// <param name="fileName">FileName.</param>
        /// <param name="teamID">Team Key. Leave empty for shared templates.</param>
        public void Upload(byte[] file, string module, string subModule, string subFolder, string fileName, [Optional] string teamID)
        {
            // Same flow and error mapping as Download, except that bytes are sent instead of
            // fetched.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                BPC10FilePath excelFile = GetPath(module, subModule, subFolder, fileName, teamID);
                // The byte array is passed by ref; any reassignment made through it changes only
                // this method's parameter, not the caller's variable.
                FilesBusiness.CreateFile(excelFile, ref file, ConnectionManager.DataManagerApplication);
            }
            catch (Exception _exc)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                if (_exc is InvalidArgException) throw new InvalidArgException(_exc.Message);
                throw new FPMXLClientException(_exc.Message);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Returns the list of package groups in the selected team.
        /// </summary>
        /// <param name="team">Team whose package groups need to be retrieved. This parameter is optional. 
        /// Leaving it blank will fetch all packages in the accessible teams.</param>
        /// <returns>Array of package groups.</returns>
        public IADMPackageGroup[] GetPackageGroupList([Optional] IADMTeam team)
        {
            // Lists distinct (group, team) pairs taken from the package list. If a team is given,
            // it is validated and used as a filter. Because CheckParameters runs inside the try, a
            // bad team reaches the caller as FPMXLClientException.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                if (team != null) team.CheckParameters();
                // GetPackageList uses the same call with the same fixed "0011" argument, so both
                // methods filter the result of one kind of request.
                List<Package> packages = V10_BusinessContext.Instance.V10_GetPackageList("0011");
                // Each package becomes a two-element array {GroupId, TeamId}, and Distinct with
                // StringArray2Comparer drops repeats. For example, packages in (G1,T1), (G1,T1)
                // and (G1,T2) give two groups, G1/T1 and G1/T2; with team T1 passed in, only G1/T1
                // remains.
                var groups = (from p in packages.Cast<Package>()
                              where (team == null || team.Id == p.TeamId)
                              select new string[] { p.GroupId, p.TeamId }).
                              Distinct(new StringArray2Comparer()).ToList();
                List<ADMPackageGroup> admGroups = new List<ADMPackageGroup>();
                // Index 0 holds the group id and index 1 the team id, matching the order in which
                // each array is built above.
                groups.ForEach(g => admGroups.Add(new ADMPackageGroup() { GroupId = g[0], TeamId = g[1] }));

                return admGroups.ToArray();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, ex);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, ex.Message);
                throw new FPMXLClientException(ex.Message);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Gets the Dimensions used as User definition in DataManager
        /// </summary>
        /// <returns>A list containing the User dimension description in the current connection's locale</returns>
        public IADMPackageLink[] GetPackageLinkList()
        {
            // Maps each package link to an ADMPackageLink carrying Description, Id and Name. All
            // errors are wrapped as FPMXLClientException.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                List<PackageLink> packageLinks = V10_BusinessContext.Instance.V10_GetPackageLinkList();
                List<ADMPackageLink> admPackageLinks = new List<ADMPackageLink>();
                foreach (PackageLink pLink in packageLinks)
                {
                    ADMPackageLink admPackageLink = new ADMPackageLink();
                    admPackageLink.Description = pLink.Description;
                    admPackageLink.Id = pLink.Id;
                    admPackageLink.Name = pLink.Name;
                    admPackageLinks.Add(admPackageLink);
                }
                return admPackageLinks.ToArray();
            }
            catch (Exception _exc)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                throw new FPMXLClientException(_exc.Message);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        
        /// <summary>
        /// Returns a list of packages.
        /// </summary>
        /// <param name="pckTeam">Team whose packages need to be retrieved. Leave empty to obtain the list for all accessible teams.</param>
        /// <param name="pckGroup">Package group whose packages need to be retrieved.</param>
        /// <returns>List of packages in the selected group.</returns>
        public IADMPackage[] GetPackageList([Optional] IADMTeam pckTeam, [Optional] IADMPackageGroup pckGroup)
        {
            // Returns packages, optionally filtered by team and by group.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                // The group is checked only when a team is also given; the group filter below
                // still applies when the team is omitted.
                if (pckTeam != null)
                {
                    pckTeam.CheckParameters();
                    if (pckGroup != null) pckGroup.CheckParameters();
                }
                // Same call and argument as GetPackageGroupList, so the groups listed there come
                // from these same packages.
                List<Package> packages = V10_BusinessContext.Instance.V10_GetPackageList("0011");

                // Three filters apply in order. Packages with a null or "" PackageId are dropped.
                // Then, if a team is given, packages must match its TeamId. Then, if a group is
                // given, they must match its GroupId only. For example, with team T1 and a group
                // G1 whose own TeamId is T2, packages in T1/G1 come back, because the group's
                // TeamId is never compared.
                var filteredPackages = (
                                        from p in packages.Cast<Package>()
                                        where p.PackageId != null && p.PackageId != ""
                                        where (pckTeam == null || pckTeam.Id == p.TeamId)
                                        where (pckGroup == null || pckGroup.GroupId == p.GroupId)
                                        select p
                                       ).ToList();

                List<IADMPackage> admPackages = new List<IADMPackage>();
                // All seven fields are copied one to one; CreatePackage does the reverse mapping
                // when packages come back in.
                filteredPackages.ForEach(g => admPackages.Add(new ADMPackage()
                {
                    FileName = g.FileName, PackageDesc = g.PackageDesc, GroupId = g.GroupId, PackageId = g.PackageId, PackageType = g.PackageType, TeamId = g.TeamId, UserGroup = g.UserGroup
                }));

                return admPackages.ToArray();
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, ex);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, ex.Message);
                throw new FPMXLClientException(ex.Message);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Executes a macro file.
        /// </summary>
        /// <param name="subFolder">Subfolder.</param>
        /// <param name="fileName">File name.</param>
        public void RunMacro(string subFolder, string fileName)
        {
            // Builds a path holding only the subfolder and file name, with no module, submodule or
            // team set. It looks the macro up and then runs it. Nothing is validated here, and
            // every failure becomes FPMXLClientException.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                BPC10FilePath path = new BPC10FilePath();
                path.SubFolder = subFolder;
                path.FileName = fileName;
                Macro macro = V10_BusinessContext.Instance.V10_GetMacro(path);
                // The macro is fetched first because V10_RunMacro takes a Macro object, not a
                // path.
                V10_BusinessContext.Instance.V10_RunMacro(macro);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, ex);
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, ex.Message);
                throw new FPMXLClientException(ex.Message);
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Executes a package based on user editing, using the stored prompt values in the response XML file.
        /// </summary>
        /// <param name="package">Package to be run.</param>
        /// <param name="filename">File name of the package response XML file.</param>
        public void RunPackage(IADMPackage package, string filename)
        {
            // Runs a package using answers read from a response file of the kind CreatePackage's
            // sibling CreateLocalResponseFile writes. Checks before the inner try throw
            // InvalidArgException straight to the caller; from the file-existence check onward,
            // errors become FPMXLClientException.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                // A null package, a null filename, or a filename that is empty or only whitespace
                // is rejected before any file access.
                if (package == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "package"));
                }
                package.CheckParameters();
                if (filename == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "filename"));
                }
                if (filename.Trim() == "")
                {
                    // The message names this class via GetType, together with the property name
                    // "filename".
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionPropertyOfObjectIsAnEmptyString, this.GetType().ToString(), "filename"));
                }
                try
                {
                    System.IO.FileInfo fileToOpen = new System.IO.FileInfo(filename);

                    // This InvalidArgException sits inside the inner try, so the caller receives
                    // it as FPMXLClientException with the same message.
                    if (!fileToOpen.Exists)
                    {
                        throw new InvalidArgException("File doesn't exists");
                    }

                    // The whole file is read as text with StreamReader's default encoding
                    // detection; closing the reader also closes the underlying stream.
                    System.IO.FileStream sr = fileToOpen.OpenRead();
                    System.IO.StreamReader reader = new System.IO.StreamReader(sr);
                    string content = reader.ReadToEnd();
                    reader.Close();

                    //Read prompt answers
                    List<AnswerPrompt> answers = FileManager.DeserializeAnswers(content);

                    // The package is rebuilt from the COM object so that the business layer
                    // receives its own Package type; CreatePackage validates it again.
                    Package _package = CreatePackage(package);

                    Configuration config = new Configuration();
                    // Order matters here: config is filled with the package's prompts before any
                    // answers are applied and before config.Prompts is handed to the run.
                    V10_BusinessContext.Instance.V10_GetPackagePrompt(_package, config);

                    // If the answer file yields no answers, the package still runs, using the
                    // prompts exactly as loaded.
                    if (answers.Count > 0)
                    {
                        config.SetUpAnswers(answers);
                    }

                    // The run receives config.Prompts, not the raw answer list.
                    V10_BusinessContext.Instance.V10_RunPackage(_package, config.Prompts);
                }
                catch (Exception _exc)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Resources.UnknownError, _exc.Message);
                    throw new FPMXLClientException(_exc.Message);
                }
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Opens the package prompt form and, if successful, creates a response XML file.
        /// </summary>
        /// <param name="package">Package for which to create the prompt file.</param>
        /// <param name="filename">Name of the file to be created.</param>
        /// <returns>True upon success. False otherwise.</returns>
        public bool CreateLocalResponseFile(IADMPackage package, string filename)
        {
            // Opens the prompt wizard for a package and, if it completes, writes the answers to
            // filename. Returns true after writing and false when RunWizzard returns false.
            // Argument checks throw InvalidArgException; later errors become FPMXLClientException.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                if (package == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "package"));
                }
                package.CheckParameters();
                if (filename == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "filename"));
                }
                // Same null and whitespace checks as RunPackage, with the same messages.
                if (filename.Trim() == "")
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionPropertyOfObjectIsAnEmptyString, this.GetType().ToString(), "filename"));
                }
                try
                {
                    Package _package = CreatePackage(package);
                    Configuration config = new Configuration();

                    // Prompts are loaded into config before the wizard is built, so the wizard
                    // starts from the package's prompt definitions.
                    V10_BusinessContext.Instance.V10_GetPackagePrompt(_package, config);

                    // The wizard receives the WizardTitle_RunPackage resource as its title, the
                    // package id and the prompt-filled config.
                    V10_WizzardManager wm = new V10_WizzardManager(Resources.WizardTitle_RunPackage, _package.PackageId, config);
                    // The wizard is shown here. A false result skips the file step and leads to
                    // the false return below, leaving any existing file untouched.
                    if (wm.RunWizzard())
                    {
                        System.IO.FileInfo fileToOpen = new System.IO.FileInfo(filename);
                        if (fileToOpen.Exists)
                        {
                            // The old file is deleted first because OpenWrite does not truncate;
                            // writing shorter content over a longer file would otherwise leave its
                            // trailing bytes in place.
                            fileToOpen.Delete();
                        }
                        // Answers are built from wm.Config, the wizard's configuration after
                        // editing, and serialized together with the package id.
                        string serializedAnswers = FileManager.SerializeAnswers(_package.PackageId, wm.Config.BuildAnswers());


                        // The FileInfo still refers to the path after Delete, and OpenWrite
                        // creates the file again.
                        System.IO.FileStream fs = fileToOpen.OpenWrite();
                        System.IO.StreamWriter wr = new System.IO.StreamWriter(fs);
                        wr.Write(serializedAnswers);
                        // Closing the writer flushes the text and closes the stream; the fs.Close
                        // that follows has no further effect.
                        wr.Close();
                        fs.Close();

                        return true;
                    }
                }
                catch (Exception _exc)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                    throw new FPMXLClientException(_exc.Message);
                }

                // Reached only when the wizard returns false; every other path either returns true
                // or throws.
                return false;
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Copies the seven fields of a caller's package into a new business Package. Each call
        /// returns a separate object, which CopyPackage and MovePackage rely on to change the
        /// destination without touching the origin. Null is rejected, and CheckParameters runs
        /// again even when the caller already ran it.
        /// </summary>
        private Package CreatePackage(IADMPackage package)
        {
            if (package == null)
            {
                throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "package"));
            }

            package.CheckParameters();
            return new Package()
            {
                FileName = package.FileName,
                GroupId = package.GroupId,
                PackageDesc = package.PackageDesc,
                PackageId = package.PackageId,
                PackageType = package.PackageType,
                TeamId = package.TeamId,
                UserGroup = package.UserGroup
            };

        }

        /// <summary>
        /// Creates a new package group.
        /// </summary>
        /// <param name="newGroup">Existing package group in which to create a new group.</param>
        public void AddPackageGroup(IADMPackageGroup newGroup)
        {
            // Adds a group by its GroupId and TeamId. A null or invalid argument throws
            // InvalidArgException outward; service failures become FPMXLClientException.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                if (newGroup == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "newGroup"));
                }
                newGroup.CheckParameters();
                try
                {
                    V10_BusinessContext.Instance.V10_AddPackageGroup(newGroup.GroupId, newGroup.TeamId);
                }
                catch (Exception _exc)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                    throw new FPMXLClientException(_exc.Message);
                }
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Renames the specified package group.
        /// </summary>
        /// <param name="oldGroup">Old name of the package group.</param>
        /// <param name="newGroupName">New name of the package group.</param>
        public void ModifyPackageGroup(IADMPackageGroup oldGroup, string newGroupName)
        {
            // Renames a group within its own team. The new name is checked but passed untrimmed,
            // so " New " reaches the service with its spaces.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                if (oldGroup == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "oldGroup"));
                }
                oldGroup.CheckParameters();
                if (newGroupName == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "newGroupName"));
                }
                // A name made only of spaces, such as "   ", trims to "" and is rejected.
                if (newGroupName.Trim() == "")
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionPropertyOfObjectIsAnEmptyString, this.GetType().ToString(), "newGroupName"));
                }
                try
                {
                    V10_BusinessContext.Instance.V10_ModifyPackageGroup(oldGroup.GroupId, newGroupName, oldGroup.TeamId);
                }
                catch (Exception _exc)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                    throw new FPMXLClientException(_exc.Message);
                }
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Removes the specified package group.
        /// </summary>
        /// <param name="packageGroup">Package group to be removed.</param>
        public void RemovePackageGroup(IADMPackageGroup packageGroup)
        {
            // Removes a group identified by its GroupId and TeamId. Validation errors escape as
            // InvalidArgException; service errors become FPMXLClientException.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                if (packageGroup == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "packageGroup"));
                }
                packageGroup.CheckParameters();
                try
                {
                    V10_BusinessContext.Instance.V10_DeletePackageGroup(packageGroup.GroupId, packageGroup.TeamId);
                }
                catch (Exception _exc)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                    throw new FPMXLClientException(_exc.Message);
                }
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Add a new package.
        /// </summary>
        /// <param name="package">New package that needs to be uploaded.</param>
        public void AddPackage(IADMPackage package)
        {
            // Validates the package. For BPC07NW connections it then requires the file name to
            // contain the package id, compared case-insensitively. For example, PackageId "Load"
            // with FileName "DailyLOAD" passes, while FileName "Daily" fails.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                if (package == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "package"));
                }
                package.CheckParameters();
                try
                {
                    // The name check sits inside the inner try, so a WrongNameException reaches
                    // the caller as FPMXLClientException. Other connection classes skip this
                    // check.
                    if (ConnectionManager.DataManagerConnectionDescriptor.ConnClass == ConnectionClass.BPC07NW && !package.FileName.ToLower().Contains(package.PackageId.ToLower()))
                    {
                        throw new DataManager.Exceptions.WrongNameException();
                    }
                    // CreatePackage validates the package a second time before the business
                    // Package is sent.
                    V10_BusinessContext.Instance.V10_AddPackage(CreatePackage(package));
                }
                catch (Exception _exc)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                    throw new FPMXLClientException(_exc.Message);
                }
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Renames the selected packages.
        /// </summary>
        /// <param name="oldPackage">Package to be modified.</param>
        /// <param name="newPackage">New name of the package.</param>
        public void MofifyPackage(IADMPackage oldPackage, IADMPackage newPackage)
        {
            // Replaces oldPackage with newPackage. Both are validated, the team must stay the
            // same, and the BPC07NW name rule is applied to the new package only.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                if (oldPackage == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "oldPackage"));
                }
                oldPackage.CheckParameters();
                if (newPackage == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "newPackage"));
                }
                newPackage.CheckParameters();
                try
                {
                    // The team is compared first, so a team change fails with
                    // TeamCannotBeChangedException even when the name is also wrong; both
                    // exceptions are wrapped as FPMXLClientException. Team ids are compared with
                    // case-sensitive string equality.
                    if (oldPackage.TeamId != newPackage.TeamId)
                    {
                        throw new DataManager.Exceptions.TeamCannotBeChangedException();
                    }
                    if (ConnectionManager.DataManagerConnectionDescriptor.ConnClass == ConnectionClass.BPC07NW && !newPackage.FileName.ToLower().Contains(newPackage.PackageId.ToLower()))
                    {
                        throw new DataManager.Exceptions.WrongNameException();
                    }
                    // Old and new packages are mapped into separate Package objects and passed
                    // with the old one first.
                    V10_BusinessContext.Instance.V10_ModifyPackage(CreatePackage(oldPackage), CreatePackage(newPackage));
                }
                catch (Exception _exc)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                    throw new FPMXLClientException(_exc.Message);
                }
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Removes the selected package.
        /// </summary>
        /// <param name="package">Package to be removed.</param>
        public void RemovePackage(IADMPackage package)
        {
            // Removes a package. Only validation errors escape as InvalidArgException; service
            // errors become FPMXLClientException.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                if (package == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "package"));
                }
                package.CheckParameters();
                try
                {
                    // The whole mapped Package is sent, not only its id.
                    V10_BusinessContext.Instance.V10_DeletePackage(CreatePackage(package));
                }
                catch (Exception _exc)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                    throw new FPMXLClientException(_exc.Message);
                }
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Copies the specified package to another group.
        /// </summary>
        /// <param name="package">Package that needs to be copied.</param>
        /// <param name="destinationTeam">Team that is the destination of the package.</param>
        /// <param name="destinationGroup">Group that is the destination of the package.</param>
        public void CopyPackage(IADMPackage package, IADMTeam destinationTeam, IADMPackageGroup destinationGroup)
        {
            // Copies a package into another team and group. All three arguments must be non-null
            // and pass CheckParameters, checked in the order package, team, group.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                if (package == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "package"));
                }
                package.CheckParameters();
                if (destinationTeam == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "destinationTeam"));
                }
                destinationTeam.CheckParameters();
                if (destinationGroup == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "destinationGroup"));
                }
                destinationGroup.CheckParameters();
                try
                {

                    // Origin and destination start as equal copies, and only the destination's
                    // GroupId and TeamId change. For example, package P in G1/T1 copied to team
                    // T2, group G3 sends origin G1/T1 and destination G3/T2, with the file name
                    // and all other fields unchanged.
                    Package origin = CreatePackage(package);
                    Package destination = CreatePackage(package);
                    // The destination team comes from destinationTeam.Id, not from
                    // destinationGroup.TeamId, so the group argument supplies only its GroupId.
                    destination.GroupId = destinationGroup.GroupId;
                    destination.TeamId = destinationTeam.Id;
                    // The same call handles both operations; the Copy mode is what separates this
                    // method from MovePackage.
                    V10_BusinessContext.Instance.V10_CopyMovePackage(origin, destination, DataManager.Data.Enum.CopyMoveMode.Copy);
                }
                catch (Exception _exc)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                    throw new FPMXLClientException(_exc.Message);
                }
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Moves the specified package to another group.
        /// </summary>
        /// <param name="package">Package that needs to be moved.</param>
        /// <param name="destinationTeam">Team that is the destination of the package.</param>
        /// <param name="destinationGroup">Group that is the destination of the package.</param>
        public void MovePackage(IADMPackage package, IADMTeam destinationTeam, IADMPackageGroup destinationGroup)
        {
            // Same as CopyPackage but using CopyMoveMode.Move; arguments are checked in the same
            // order and errors are mapped the same way.
            try
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = "DataManager";

                if (package == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "package"));
                }
                package.CheckParameters();
                if (destinationTeam == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "destinationTeam"));
                }
                destinationTeam.CheckParameters();
                if (destinationGroup == null)
                {
                    throw new InvalidArgException(string.Format(Common.Properties.Resources.ExceptionParameterIsNull, "destinationGroup"));
                }
                destinationGroup.CheckParameters();
                try
                {
                    // As in CopyPackage, the destination differs from the origin only in GroupId
                    // and TeamId, taken from the group's GroupId and the team's Id.
                    Package origin = CreatePackage(package);
                    Package destination = CreatePackage(package);
                    destination.GroupId = destinationGroup.GroupId;
                    destination.TeamId = destinationTeam.Id;
                    V10_BusinessContext.Instance.V10_CopyMovePackage(origin, destination, DataManager.Data.Enum.CopyMoveMode.Move);
                }
                catch (Exception _exc)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneDMAutomation, _exc);
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.UnknownError, _exc.Message);
                    throw new FPMXLClientException(_exc.Message);
                }
            }
            finally
            {
                SAPModuleNameInspectorBehavior.ModuleOverride = String.Empty;
            }
        }

        /// <summary>
        /// Compares strings arrays by comparing the first two elements.
        /// </summary>
        class StringArray2Comparer : IEqualityComparer<string[]>
        {
            #region IEqualityComparer<string[]> Members

            /// <summary>
            /// Equality for {GroupId, TeamId} pairs, used by Distinct in GetPackageGroupList. Two
            /// arrays match when both have exactly two elements and the elements at each position
            /// are equal strings.
            /// </summary>
            public bool Equals(string[] x, string[] y)
            {
                // A null array, or one whose length is not two, never compares equal, not even to
                // itself; GetPackageGroupList always builds arrays of length two.
                if (x == null || y == null || x.Length != 2 || y.Length != 2)
                {
                    return false;
                }

                // String == compares by value and ordinally, so "g1" and "G1" count as different
                // groups.
                return x[0] == y[0] && x[1] == y[1];
            }

            public int GetHashCode(string[] obj)
            {
                // Hashing only the first element keeps equal pairs in the same bucket; pairs that
                // share a group id but differ in team collide there and are told apart by Equals.
                return obj[0].GetHashCode();
            }

            #endregion
        }

    }
}
