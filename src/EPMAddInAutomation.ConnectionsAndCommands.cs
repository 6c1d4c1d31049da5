/*
 * Exposes the add-in to VBA, other processes and embedded web pages as an automation object whose
 * calls hand their work to the static commands of AddIn. Most entry points first give the calling
 * thread the add-in's language through PreInitialize. The web-page calls instead take the caller's
 * locale, running under BpfLock so that setting the culture and running the action happen
 * together. Connection and quick-link calls log a failure and rethrow it as a new argument,
 * connection or add-in exception through ConnectionCallFailed. Command calls go through
 * ExecuteCommand, which logs a failure and rethrows it unchanged. Initialized and
 * WaitForInitialization report readiness once either _initEvent (set by InitializeBOEContext) or
 * the command manager's initialized event is signaled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FPMXLClient.AddInState;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Context.Model;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.RibbonUtilies;
using Microsoft.Office.Interop.Excel;
using Dimension = FPMXLClient.OlapUtilities.Dimension;
using Member = FPMXLClient.OlapUtilities.Member;
using CurrentViewUtilities = FPMXLClient.OlapUtilities.CurrentViewUtilities;

namespace FPMXLClient
{
    /// <summary>
    /// The start of every automation call, connection and logon calls, server folders, books and distribution
    /// templates, quick-link contexts and the calls that a web page (BPF, BOE) pushes to the add-in.
    /// </summary>
    public partial class EPMAddInAutomation : _EPMAddInAutomation, _EPMAddInAutomation_old, _EPMAddInAutomation_8001_SP10, IEPMAutomation, IEPMExecuteAPI, IEPMActiveX, System.Reflection.IReflect
    {
        #region Shared helpers

        /// <summary>
        /// Run first by every automation call: a call can come from VBA or from another process on any thread,
        /// so the thread gets the language the add-in speaks (the same choice as for the ribbon).
        /// </summary>
        [ComVisible(false)]
        public static void PreInitialize()
        {
            // The BI platform context takes precedence, then the BPF locale, then the user
            // preference; for example, with no valid BI reference and a BPF locale of "de-DE", the
            // thread gets "de-DE".
            string locale;
            if (BOEData.ReferenceIsValid)
            {
                locale = BOEData.ApplicationLanguage;
            }
            else if (FPMXlGlobals.BpfLocale != null)
            {
                locale = FPMXlGlobals.BpfLocale;
            }
            else
            {
                locale = UserPreferenceHelperBase.LanguageIsoCode;
            }

            // An empty language code from the preference leaves the thread's culture unchanged,
            // because UpdateCulture returns early.
            UpdateCulture(locale);
        }

        /// <summary>
        /// Sets the culture of the current thread and of the resources, so that the messages of the call are
        /// logged and shown in that language. An unknown locale leaves the culture as it is.
        /// </summary>
        [ComVisible(false)]
        public static void UpdateCulture(string locale)
        {
            // Null or empty means "keep the current culture", not an error.
            if (string.IsNullOrEmpty(locale))
            {
                return;
            }

            try
            {
                // Only this constructor can throw, so either all five assignments below take place
                // or none of them do.
                CultureInfo culture = new CultureInfo(locale);
                // Only the UI culture changes, so messages are localized while number and date
                // formatting of the thread stay as they were.
                Thread.CurrentThread.CurrentUICulture = culture;
                // The Culture properties of the resource classes are static, so they affect
                // resource lookups from these assemblies on every thread, not just this one.
                Common.Properties.Resources.Culture = culture;
                RibbonUtilies.Properties.Resources.Culture = culture;
                FPMXLClient.Properties.Resources.Culture = culture;
                FPMXLClient.BOEIntegration.Properties.Resources.Culture = culture;
            }
            catch (CultureNotFoundException e)
            {
                // An unknown locale is logged, not rethrown, so the automation call continues in
                // the previous culture.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
            }
        }

        /// <summary>
        /// Turns what a caller passes as connection (empty for the active connection, the alias of a query or
        /// the persisted name itself) into the persisted name from which a connection descriptor is built.
        /// The names of the user connections are resolved before this is called.
        /// </summary>
        [ComVisible(false)]
        public static string ConvertConnectionString(string connectionString)
        {
            // An empty argument resolves to the active connection's persisted name, or to an empty
            // string when no connection is active.
            if (string.IsNullOrEmpty(connectionString))
            {
                return ConnectionManager.HasActiveConnection() ? ConnectionManager.GetActiveConnection().GetConnectionDescriptor().GetPersistName() : string.Empty;
            }

            // Surrounding spaces are trimmed first, so " Sales " is matched the same way as
            // "Sales".
            string name = connectionString.Trim();
            // A name that is a query's display name is replaced by that query's connection name;
            // if that connection name is empty, the trimmed alias itself is returned as though it
            // were a persisted name.
            if (VariableContainerList.Instance.GetVariableContainerByQueryDisplayName(name) != null)
            {
                string queryConnection = FunctionUtils.GetQueryConnectionPersistedName(name);
                if (!string.IsNullOrEmpty(queryConnection))
                {
                    return queryConnection;
                }
            }

            return name;
        }

        /// <summary>
        /// Logs on to the connection with the given user and password; a silent logon shows no dialog.
        /// </summary>
        internal static void InternalConnect(string connectionString, string user, string password, bool isSilent)
        {
            // The third Credentials argument is passed as null.
            AddIn.SilentConnect(connectionString, new Credentials(user, password, null), isSilent);
        }

        /// <summary>
        /// Applies a context handed over by a quick link (members serialized as context items) to the current
        /// view of the connection, logging on first when the connection is not opened yet.
        /// </summary>
        /// <param name="sameApplication">True when the quick link opens in this Office instance: the context is then
        /// saved for the opened file only.</param>
        internal static void InternalOpenNewExcelInstanceWithContext(string user, string password, string contextItems, string connectionString, bool sameApplication)
        {
            ConnectionDescriptor connectionDescriptor = GetConnectionDescriptor(connectionString);
            // An already opened connection is reused as it is, and the given user and password are
            // then ignored.
            if (!ConnectionManager.IsConnectionOpened(connectionDescriptor))
            {
                InternalConnect(connectionString, user, password, true);
            }

            // Without context items the call ends here, with the connection opened.
            if (string.IsNullOrEmpty(contextItems))
            {
                return;
            }

            List<IContextItem> items;
            using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(contextItems)))
            {
                items = (List<IContextItem>)new BinaryFormatter().Deserialize(memoryStream);
            }

            OlapApplication application = EPMExcelClientHelper.GetApplication(connectionDescriptor);
            // Only dimension items are applied; other item kinds in the list are skipped. Each
            // item's member is looked up inside the dimension found for it and becomes that
            // dimension's Selected current-view member.
            foreach (DimensionContextItem item in items.OfType<DimensionContextItem>())
            {
                Dimension dimension = application.GetDimensionInfo(item.DimensionName);
                Member member = application.GetMemberInfo(item.MemberName, dimension);
                dimension.SetCurrentViewMemberId(CurrentViewUtilities.CurrentViewLevel.Selected, member.ID, application);
            }

            // The view is saved once, after all the members are set; it goes to the file-context
            // level for the same Office instance, and otherwise to the Selected level, keyed by
            // the connection's persisted current-view name.
            CurrentViewConteners.Save(sameApplication ? CurrentViewUtilities.CurrentViewLevel.ApplicationForFileContext : CurrentViewUtilities.CurrentViewLevel.Selected,
                connectionDescriptor.GetPersistNameForCurrentView(), application);
        }

        /// <summary>
        /// Runs one add-in command for an automation call, logging what fails before it reaches the caller.
        /// </summary>
        private static void ExecuteCommand(Action command)
        {
            // PreInitialize is inside the try block so that anything it raises is logged as well.
            try
            {
                PreInitialize();
                command();
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                // A bare throw keeps the original exception type and stack trace for the caller,
                // unlike the connection calls, which wrap the exception.
                throw;
            }
        }

        /// <summary>
        /// Logs a failed connection call and passes it on as an argument or add-in error.
        /// </summary>
        private static Exception ConnectionCallFailed(Exception e)
        {
            // The returned exception is new and carries only the message, not the original stack
            // or inner exception. The types are checked in order, and anything that is neither an
            // argument nor a connection exception becomes an FPMXLClientException.
            LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
            if (e is InvalidArgException)
            {
                return new InvalidArgException(e.Message);
            }
            if (e is InvalidConnectionException)
            {
                return new InvalidConnectionException(e.Message);
            }
            return new FPMXLClientException(e.Message);
        }

        #endregion

        #region Connections and logon

        public void Connect(string connectionString, [Optional] string login, [Optional] string password)
        {
            try
            {
                PreInitialize();
                // Not silent: the logon may show its dialog.
                InternalConnect(connectionString, login, password, false);
            }
            catch (Exception e)
            {
                throw ConnectionCallFailed(e);
            }
        }

        public void SilentConnect(string connectionString, string login, string password)
        {
            try
            {
                PreInitialize();
                // The global flag stays set only for the duration of this logon; the finally block
                // clears it even when the logon throws, so later calls are not silent.
                FPMXlGlobals.SilentConnect = true;
                InternalConnect(connectionString, login, password, true);
            }
            catch (Exception e)
            {
                throw ConnectionCallFailed(e);
            }
            finally
            {
                FPMXlGlobals.SilentConnect = false;
            }
        }

        /// <summary>
        /// Connects the reports of all the opened workbooks, with the given credentials.
        /// </summary>
        public void ConnectAllReports([Optional] string login, [Optional] string password)
        {
            try
            {
                PreInitialize();
                // The same credentials are used for the reports of every opened workbook.
                AddIn.ConnectAllSheets(new Credentials(login, password, null), true);
            }
            catch (Exception e)
            {
                throw ConnectionCallFailed(e);
            }
        }

        public void Logon()
        {
            // Logon and Logoff pass their add-in commands as method groups, so their failures
            // reach the caller unchanged.
            ExecuteCommand(AddIn.Logon);
        }

        public void Logoff()
        {
            ExecuteCommand(AddIn.Logoff);
        }

        /// <summary>
        /// Closes the connection (the last opened connection logs off).
        /// </summary>
        public void CloseConnection(string connectionString)
        {
            try
            {
                PreInitialize();
                AddIn.UnloadApplication(GetConnectionDescriptor(connectionString), true);
            }
            catch (Exception e)
            {
                throw ConnectionCallFailed(e);
            }
        }

        /// <summary>
        /// Returns 1 when the connection is opened, 0 otherwise.
        /// </summary>
        public int GetConnectionStatus(string connectionString)
        {
            try
            {
                PreInitialize();
                // The result is returned as an integer, 1 or 0, rather than a bool.
                return ConnectionManager.IsConnectionOpened(GetConnectionDescriptor(connectionString)) ? 1 : 0;
            }
            catch (Exception e)
            {
                throw ConnectionCallFailed(e);
            }
        }

        /// <summary>
        /// Returns the connection the sheet uses by default (the active connection when no sheet is given).
        /// </summary>
        public string GetActiveConnection(Worksheet sheet)
        {
            try
            {
                PreInitialize();
                // With no sheet, the active connection is used, or nothing if there is none; with
                // a sheet, the sheet's own default connection is used.
                ConnectionDescriptor connectionDescriptor = sheet == null
                    ? (ConnectionManager.HasActiveConnection() ? ConnectionManager.GetActiveConnection().GetConnectionDescriptor() : null)
                    : new EPMExcelSheet(sheet).GetDefaultConnectionDescriptor();
                // An empty string, rather than null, means that no connection applies.
                return connectionDescriptor == null ? string.Empty : connectionDescriptor.GetPersistName();
            }
            catch (Exception e)
            {
                throw ConnectionCallFailed(e);
            }
        }

        /// <summary>
        /// Returns the status of the connection the sheet uses: 1 when it is opened, 0 otherwise.
        /// </summary>
        public int GetStatus(Worksheet sheet, bool showInMessageBox)
        {
            // No PreInitialize call is needed here because GetActiveConnection makes it.
            string connectionName = GetActiveConnection(sheet);
            // An empty connection name gives 0 at once, without querying the connection status.
            int status = string.IsNullOrEmpty(connectionName) ? 0 : GetConnectionStatus(connectionName);
            if (showInMessageBox)
            {
                // The message text is fixed English, for example "Sales: connected", not a
                // localized resource.
                MessageBoxControler.Show(string.Format("{0}: {1}", connectionName, status == 1 ? "connected" : "not connected"), null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return status;
        }

        public void GoOffline()
        {
            // GoOffline and GoOnline share ChangeOnlineState, passing false and true respectively.
            ExecuteCommand(() => ChangeOnlineState(false));
        }

        public void GoOnline()
        {
            ExecuteCommand(() => ChangeOnlineState(true));
        }

        /// <summary>
        /// Does what the WorkOfflineButton toggle does and keeps the toggle showing the state.
        /// </summary>
        private static void ChangeOnlineState(bool setOnline)
        {
            AddIn.ChangeWorkBookOnlineState(setOnline);
            // The toggle is pressed when working offline, hence the negation. It is updated after
            // the state changes, so if the change throws, the toggle is left as it was.
            RibbonActionManager.SetPressed("WorkOfflineButton", !setOnline);
        }

        #endregion

        #region Analysis

        public void Expand()
        {
            ExecuteCommand(AddIn.ExpandToLower);
        }

        public void Collapse()
        {
            ExecuteCommand(AddIn.ContractToHigher);
        }

        #endregion

        #region Server folders and documents

        /// <summary>
        /// The folder and save calls take no arguments; each one runs a single add-in command, with
        /// the culture set and failures logged by ExecuteCommand.
        /// </summary>
        public void OpenServerRootFolder()
        {
            ExecuteCommand(AddIn.OpenRootFolder);
        }

        public void OpenServerReportFolder()
        {
            ExecuteCommand(AddIn.OpenReportsLibrary);
        }

        public void OpenServerInputFormFolder()
        {
            ExecuteCommand(AddIn.OpenInputSchedulesLibrary);
        }

        public void SaveMyReports()
        {
            ExecuteCommand(AddIn.SaveMyReports);
        }

        public void SaveMyInputForms()
        {
            ExecuteCommand(AddIn.SaveMyInputForms);
        }

        public void SaveToServerRootFolder()
        {
            ExecuteCommand(AddIn.SaveReports);
        }

        public void OpenSpecificDocument(string documentName, string teamId, string subFolderRequested, string subModule, [Optional] string connectionString)
        {
            ExecuteCommand(() =>
            {
                // The file management connection is switched before the open only when one is
                // given; otherwise the current one is kept.
                if (!string.IsNullOrEmpty(connectionString))
                {
                    SetActiveFileManagementConnection(connectionString);
                }
                // The already-opened flag filled in by the add-in is discarded, so the caller
                // cannot tell whether the document was already open.
                bool isDocumentAlreadyOpened = false;
                AddIn.OpenSpecificDocument(documentName, teamId, subFolderRequested, subModule, ref isDocumentAlreadyOpened);
            });
        }

        public void OpenSpecificDocumentByModule(string module, string subModule, string teamId, string subFolder, string documentName, string resourceId, [Optional] string connectionString)
        {
            ExecuteCommand(() =>
            {
                if (!string.IsNullOrEmpty(connectionString))
                {
                    SetActiveFileManagementConnection(connectionString);
                }
                bool isDocumentAlreadyOpened = false;
                // The arguments are rearranged into AddIn's order (subFolder, documentName,
                // teamId), which differs from the order of this method's parameters.
                AddIn.OpenSpecificDocumentByModule(module, subModule, subFolder, documentName, teamId, ref isDocumentAlreadyOpened, resourceId);
            });
        }

        /// <summary>
        /// Uploads local files to a Data Manager folder of the team (shared folder when no team is given).
        /// </summary>
        public void DataManagerFilesUpload(string teamId, string subFolder, ref string[] filesPath)
        {
            // The array is copied into a local because a lambda cannot capture a ref parameter; a
            // null array counts as empty, and the caller's array is never reassigned.
            string[] files = filesPath ?? new string[0];
            ExecuteCommand(() =>
            {
                // When the Data Manager check fails, nothing is uploaded and no error is raised.
                if (!DataManagerModuleConnectionManager.Instance.Check())
                {
                    return;
                }
                EPMAddInDMAutomation dataManager = new EPMAddInDMAutomation();
                // Null and empty paths are skipped. Each file is read whole into memory, and a
                // file that cannot be read throws, which stops the loop with the earlier files
                // already uploaded.
                foreach (string filePath in files.Where(p => !string.IsNullOrEmpty(p)))
                {
                    byte[] content = File.ReadAllBytes(filePath);
                    // Only the file name is sent, so C:\data\q1.csv is uploaded as q1.csv into the
                    // given subfolder.
                    dataManager.Upload(content, BPC10Module.DataManagement.ToString(), BPC10SubModule.DataManagementFile.ToString(), subFolder, Path.GetFileName(filePath), teamId);
                }
            });
        }

        #endregion

        #region Books and distribution

        public void CreateBookPublicationTemplate()
        {
            // The book template calls map one to one onto add-in commands that take no arguments.
            ExecuteCommand(AddIn.NewBookDefinition);
        }

        public void OpenBookPublicationTemplate()
        {
            ExecuteCommand(AddIn.EditBookDefinition);
        }

        public void SaveBookPublicationTemplate()
        {
            ExecuteCommand(AddIn.SaveBookDefinition);
        }

        public void SaveAsBookPublicationTemplate()
        {
            ExecuteCommand(AddIn.SaveBookDefinitionAs);
        }

        public void ValidateBookPublicationTemplate()
        {
            ExecuteCommand(AddIn.ValidateBookDefinition);
        }

        public void OpenBookPublicationWizard()
        {
            ExecuteCommand(AddIn.BookPublicationWizard);
        }

        public void OpenBookPublicationWizardOnSpecificTemplate(string fileName, string teamId)
        {
            ExecuteCommand(() => AddIn.SpecificBookPublicationWizard(fileName, teamId));
        }

        /// <summary>
        /// Generates the books of the given book template through the publication wizard.
        /// </summary>
        public void GenerateBooks(string xmlFile)
        {
            // This runs the same wizard as OpenBookPublicationWizardOnSpecificTemplate, with a
            // null team id.
            ExecuteCommand(() => AddIn.SpecificBookPublicationWizard(xmlFile, null));
        }

        public void CreateDistributionTemplate()
        {
            // The distribution template calls, like the book ones, each map to a single add-in
            // command.
            ExecuteCommand(AddIn.NewDistributionList);
        }

        public void OpenDistributionTemplate()
        {
            ExecuteCommand(AddIn.EditDistributionList);
        }

        public void SaveDistributionTemplate()
        {
            ExecuteCommand(AddIn.SaveDistributionList);
        }

        public void SaveAsDistributionTemplate()
        {
            ExecuteCommand(AddIn.SaveDistirbutionListAs);
        }

        public void ValidateDistributionTemplate()
        {
            ExecuteCommand(AddIn.ValidateDistributionList);
        }

        public void OpenDistributionWizard()
        {
            ExecuteCommand(AddIn.OfflineDstribWizardButton);
        }

        public void OpenDistributionWizardOnSpecificTemplate(string fileName)
        {
            // Only the file name is passed; unlike the book wizard, there is no team id.
            ExecuteCommand(() => AddIn.SpecificFileOfflineDstribWizardButton(fileName));
        }

        public void OpenCollectionWizard()
        {
            ExecuteCommand(AddIn.CollectionWizardButton);
        }

        #endregion

        #region Quick links and task panes

        public void OpenNewExcelInstanceWithContext(string user, string pwd, string contextItems, string connectionDescriptor)
        {
            // Calling this is the same as calling OpenNewInstanceWithContext with sameInstance
            // false, so the context is saved at the Selected level.
            OpenNewInstanceWithContext(user, pwd, contextItems, connectionDescriptor, false);
        }

        public void OpenNewInstanceWithContext(string user, string pwd, string serializedContext, string connectionDescriptor, bool sameInstance)
        {
            try
            {
                PreInitialize();
                // Failures here go through ConnectionCallFailed, so the caller receives a wrapped
                // exception, as with the connection calls.
                InternalOpenNewExcelInstanceWithContext(user, pwd, serializedContext, connectionDescriptor, sameInstance);
            }
            catch (Exception e)
            {
                throw ConnectionCallFailed(e);
            }
        }

        public void CreateCustomTaskPanes()
        {
            // The task panes are created by the task pane manager of the current Office
            // application.
            ExecuteCommand(() => OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().CreateCustomTaskPanes());
        }

        #endregion

        #region IEPMActiveX

        public string PushActionsByValue(string actionLinkSetXml, string locale, string ssoInfo)
        {
            try
            {
                // The lock keeps the culture switch and the actions of one push together, so a
                // concurrent push or open-report call cannot change the culture in between.
                lock (BpfLock)
                {
                    // The caller's locale is used here instead of PreInitialize; an empty or
                    // unknown locale keeps the current culture.
                    UpdateCulture(locale);
                    return AddIn.ExecuteActions(actionLinkSetXml, locale, ssoInfo);
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        /// <summary>
        /// Reads the action set where the reference (an address or a file) points, then pushes it.
        /// </summary>
        public string PushActionsByRef(string actionLinkSetRef, string locale, string ssoInfo)
        {
            string actionLinkSetXml;
            try
            {
                // The request is sent with the credentials of the logged-on Windows user, and the
                // response is decoded as UTF-8.
                using (var client = new System.Net.WebClient { Encoding = Encoding.UTF8, UseDefaultCredentials = true })
                {
                    actionLinkSetXml = client.DownloadString(actionLinkSetRef);
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
            // The push runs outside the download's try block, so its failures are logged by
            // PushActionsByValue rather than here.
            return PushActionsByValue(actionLinkSetXml, locale, ssoInfo);
        }

        /// <summary>
        /// Takes the server context of a document opened from the BI platform, then opens the document and logs on.
        /// </summary>
        public string InitializeBOEContext(string encryptedXmlContext)
        {
            try
            {
                // The context is stored first; the second stage runs only when that yields a valid
                // reference, and otherwise an empty string is returned.
                BOEData.SetContext(encryptedXmlContext);
                return BOEData.ReferenceIsValid ? InternalInitializeBOEContextPart2() : string.Empty;
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
            finally
            {
                // The event is set in the finally block, so callers of WaitForInitialization are
                // released even when taking the context fails.
                _initEvent.Set();
            }
        }

        public bool COMObjectIsValid()
        {
            // Returns false while the add-in is disconnecting.
            return !FPMXlGlobals.IsOnDisconnection;
        }

        /// <summary>
        /// True once the commands of the add-in are set up (ribbon or menus loaded) or a server context has been taken.
        /// </summary>
        public bool Initialized
        {
            // A timeout of 0 does not wait; it only checks whether either event is already
            // signaled.
            get { return WaitForInitialization(0); }
        }

        public bool WaitForInitialization(int timeout)
        {
            // Either event is enough; the call returns false only when neither is signaled within
            // the timeout, and Timeout.Infinite (-1) waits without limit.
            return WaitHandle.WaitAny(new WaitHandle[] { _initEvent, AddInCommandManager.InitializedEvent }, timeout) != WaitHandle.WaitTimeout;
        }

        public string OpenReport(string interfaceName, string locale, string reportName, string subFolder, string module, string subModule, string members, string ssoInfo, string appset, string application)
        {
            // OpenReport is OpenReportEx with an empty team id.
            return OpenReportEx(interfaceName, locale, reportName, string.Empty, subFolder, module, subModule, members, ssoInfo, appset, application);
        }

        public string OpenReportEx(string interfaceName, string locale, string reportName, string teamId, string subFolder, string module, string subModule, string members, string ssoInfo, string appset, string application)
        {
            try
            {
                // This runs under the same lock as the pushed actions, so open-report calls and
                // action pushes never interleave their culture changes.
                lock (BpfLock)
                {
                    UpdateCulture(locale);
                    return AddIn.ExecuteOpenReportAction(interfaceName, locale, reportName, teamId, subFolder, module, subModule, members, ssoInfo, appset, application);
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                throw;
            }
        }

        #endregion

        #region IReflect: the members are those of the automation object's own type

        /// <summary>
        /// Each IReflect member forwards to GetType(), the runtime type, so an instance of a
        /// derived type would report that type's members.
        /// </summary>
        public System.Reflection.FieldInfo GetField(string name, System.Reflection.BindingFlags bindingAttr)
        {
            return GetType().GetField(name, bindingAttr);
        }

        public System.Reflection.FieldInfo[] GetFields(System.Reflection.BindingFlags bindingAttr)
        {
            return GetType().GetFields(bindingAttr);
        }

        public System.Reflection.MemberInfo[] GetMember(string name, System.Reflection.BindingFlags bindingAttr)
        {
            return GetType().GetMember(name, bindingAttr);
        }

        public System.Reflection.MemberInfo[] GetMembers(System.Reflection.BindingFlags bindingAttr)
        {
            return GetType().GetMembers(bindingAttr);
        }

        public System.Reflection.MethodInfo GetMethod(string name, System.Reflection.BindingFlags bindingAttr)
        {
            return GetType().GetMethod(name, bindingAttr);
        }

        public System.Reflection.MethodInfo GetMethod(string name, System.Reflection.BindingFlags bindingAttr, System.Reflection.Binder binder, Type[] types, System.Reflection.ParameterModifier[] modifiers)
        {
            return GetType().GetMethod(name, bindingAttr, binder, types, modifiers);
        }

        public System.Reflection.MethodInfo[] GetMethods(System.Reflection.BindingFlags bindingAttr)
        {
            return GetType().GetMethods(bindingAttr);
        }

        public System.Reflection.PropertyInfo[] GetProperties(System.Reflection.BindingFlags bindingAttr)
        {
            return GetType().GetProperties(bindingAttr);
        }

        public System.Reflection.PropertyInfo GetProperty(string name, System.Reflection.BindingFlags bindingAttr)
        {
            return GetType().GetProperty(name, bindingAttr);
        }

        public System.Reflection.PropertyInfo GetProperty(string name, System.Reflection.BindingFlags bindingAttr, System.Reflection.Binder binder, Type returnType, Type[] types, System.Reflection.ParameterModifier[] modifiers)
        {
            return GetType().GetProperty(name, bindingAttr, binder, returnType, types, modifiers);
        }

        public object InvokeMember(string name, System.Reflection.BindingFlags invokeAttr, System.Reflection.Binder binder, object target, object[] args, System.Reflection.ParameterModifier[] modifiers, CultureInfo culture, string[] namedParameters)
        {
            // The invocation goes through the runtime type with the target, arguments and culture
            // exactly as passed in.
            return GetType().InvokeMember(name, invokeAttr, binder, target, args, modifiers, culture, namedParameters);
        }

        public Type UnderlyingSystemType
        {
            // Reports the underlying type of the runtime type, matching the forwarding of the
            // other IReflect members.
            get { return GetType().UnderlyingSystemType; }
        }

        #endregion
    }
}
