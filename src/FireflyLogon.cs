/*
 * Chooses how to authenticate to a Firefly connection, then decides which query or server file
 * that connection is bound to. InitializeLogonState picks the first logon state object, either
 * from SSO credentials or from the authentication method stored on the connection descriptor.
 * DoFullConnect creates the default connection and passes SelectQueryAndVariables to it as a
 * delegate. That method finds a query in the open Office container, or shows the catalog until a
 * query or files are chosen. It then initializes the OLAP application and records the resulting
 * application name in ConnectionManager. The work runs through static state shared across calls,
 * mainly FPMXlGlobals, ConnectionManager and EPMOpenSaveOfficeContainerProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Firefly.Exceptions;
using FPMXLClient.Context;
using FPMXLClient.Firefly.Logon;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using FPMXLClient.WPFUILayer.View.Base;
using FPMXLClient.View.ReportsPane;
using FPMXLClient.ViewModel;
using FPMXLClient.ViewModel.Interface;
using FPMXLClient.Views.TaskPane;
using FPMXLClient.Windows;
using FPMXLClient.WPFUILayer;
using FPMXLClient.WPFUILayer.Interfaces;
using FPMXLClient.XLServices.Data.Files.Model;

namespace FPMXLClient
{
    /// <summary>
    /// Manage the process to authenticate to a Firefly instance
    /// </summary>
    internal class FireflyLogon : Logon<FireflyUserConnection>, ISSOLogon
    {
        /// <summary>
        /// An application name equal to this value is treated the same as an empty one, so
        /// SelectQueryAndVariables goes on to look for a query or show the catalog.
        /// </summary>
        private const string EmptyQuery = "query:[]";

        /// <summary>
        /// Backing field for WindowFactory. It is filled from ContextObject on first read, and the
        /// internal setter can replace it.
        /// </summary>
        private static IWindowFactory _windowFactory;

        /// <summary>
        /// When this is set and carries SSOInformation, InitializeLogonState picks the SSO state.
        /// That state sets it back to null on an UnauthorizedException before calling
        /// InitializeLogonState again, so the second pass falls through to the descriptor's
        /// authentication method.
        /// </summary>
        public BPCCredentials SSOCredentials { get; set; }

        public FireflyLogon(FireflyUserConnection userConnection, ICredentialsService credentialsService)
            : base(userConnection, credentialsService)
        {
        }

        /// <summary>
        /// SSO credentials take priority; otherwise the state comes from the descriptor property. A
        /// missing or unparsable property falls back to Basic.
        /// </summary>
        internal override void InitializeLogonState()
        {
            if (SSOCredentials != null && SSOCredentials.SSOInformation != null)
            {
                LogonState = new FireflyInitialSSOLogonState(this);
            }
            else
            {
                string authenticationMethod = UserConnection.ConnectionDescriptor.GetProperty(ConnectionDescriptor.ConnProperties.ConnFireFlyAuthenticationMethod);
                FireflyAuthenticationMethodEnum authenticationMethodEnum = FireflyAuthenticationMethodEnum.Basic;

                try
                {
                    if (authenticationMethod != null)
                    {
                        // Enum.Parse with this overload is case-sensitive, and a non-matching name
                        // throws into the catch below. A numeric string also parses, even one
                        // outside the defined members, and such a value ends in the default
                        // branch.
                        authenticationMethodEnum = (FireflyAuthenticationMethodEnum)Enum.Parse(typeof(FireflyAuthenticationMethodEnum), authenticationMethod);
                    }
                    else
                    {
                        LogTraceHelper.Error(LoggingCategory.Connection_FIREFLY, "Value cannot be null.\r\nParameter name: value", "Unknown authentication method '{0}'. 'Basic' authentication will be used.", authenticationMethod);
                        authenticationMethodEnum = FireflyAuthenticationMethodEnum.Basic;
                    }
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.Connection_FIREFLY, ex, "Unknown authentication method '{0}'. 'Basic' authentication will be used.", authenticationMethod);
                    authenticationMethodEnum = FireflyAuthenticationMethodEnum.Basic;
                }

                switch(authenticationMethodEnum)
                {
                    // Certificate logon needs a certificate name; with an empty name the plain
                    // FireflyLogonState is used instead.
                    case FireflyAuthenticationMethodEnum.ClientCertificate:
                        if (!string.IsNullOrEmpty(UserConnection.X509CertificateFullName))
                        {
                            LogonState = new FireflyInitialX509LogonState(this);
                        }
                        else
                        {
                            LogTraceHelper.Error(LoggingCategory.Connection_FIREFLY, "A Client Certificate authentication is configured, but the Certificate name is empty. 'Basic' authentication will be used.", authenticationMethod);
                            LogonState = new FireflyLogonState(this);
                        }
                        break;
                    case FireflyAuthenticationMethodEnum.Kerberos:
                        LogonState = new FireflyInitialKerberosLogonState(this);
                        break;
                    case FireflyAuthenticationMethodEnum.SapEnterprise:
                        LogonState = new FireflyInitialSapEnterpriseLogonState(this);
                        break;
                    // Basic, and any parsed value without its own case, uses FireflyLogonState.
                    // That state asks for user credentials unless a Firefly connection to the same
                    // server is already initialized.
                    default:
                        LogonState = new FireflyLogonState(this);
                        break;

                }
            }
        }

        /// <summary>
        /// The connection is created first and then read back from ConnectionManager by descriptor.
        /// Variables are prompted only when FireflyLogonVariableProvider reports they are needed
        /// and neither silent flag is set.
        /// </summary>
        protected override void DoFullConnect(Common.Credentials credentials)
        {
            ConnectionManager.CreateDefaultConnection(UserConnection.ConnectionDescriptor, credentials, true, _autoUpdateController, SelectQueryAndVariables);
            
            Connection = ConnectionManager.GetConnection(UserConnection.ConnectionDescriptor);

            //Check if we need to prompt variable
            if (FireflyLogonVariableProvider.IsPromptVariablesNeeded() && !FPMXlGlobals.SilentConnect && !FPMXlGlobals.IsOnSilentMode)
            {
                AddIn.PromptVariables(PrompVariableMode.Mandatory);
            }
        }

        /// <summary>
        /// Returns the given descriptor untouched for non-Firefly or partial connections. Otherwise
        /// it loops until a query is initialized or the user cancels, then returns the descriptor
        /// that now carries the final application name. Cancel in the catalog, or silent mode when
        /// a catalog would be needed, ends the method with CancelException.
        /// </summary>
        public static IConnectionDescriptor SelectQueryAndVariables(IConnection connection, IConnectionDescriptor connDescriptor)
        {
            var fireflyConnection = connection as IFireFlyConnection;

            // Nothing to do with connection other than FireFly
            if (fireflyConnection == null || FPMXlGlobals.PartialConnection)
            {
                return connDescriptor;
            }

            // The start file is recorded only once. It is used further down when the saved flag is
            // reset after a downloaded file is opened.
            if (OfficeApplicationManager.OfficeApplication.StartOfficeFile == null)
            {
                OfficeApplicationManager.OfficeApplication.StartOfficeFile = OfficeApplicationManager.OfficeApplication.ActiveOfficeFile;
            }

            // Both of these are reset before any selection happens, so values from an earlier
            // connect do not carry over.
            EPMOpenSaveOfficeContainerProvider.HasSavedchanged = false;

            var currentConnDescriptor = connDescriptor as ConnectionDescriptor;
            var defaultApplicationName = connDescriptor.GetApplicationName();
            string technicalQueryName = null;
            string queryDisplayName = null;

            EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile = null;

            string selectedModel = null;

            CatalogViewModel catViewModel = null;

            // Each pass picks a query and initializes it. A FireFlyExecutionException raised while
            // a catalog view model exists sends control back here, so the catalog opens again with
            // the same view model and its error text.
            while (true)
            {
                if (string.IsNullOrEmpty(defaultApplicationName) || defaultApplicationName.Equals(EmptyQuery))
                {
                    // Later SetApplicationName and SetProperty calls act on the object returned by
                    // Clone, not on connDescriptor itself.
                    currentConnDescriptor = currentConnDescriptor.Clone() as ConnectionDescriptor;

                    // In case of changing connection, no need to retrieve the query name from the opened workbooks 
                    if (!FPMXlGlobals.IschangingConnection)
                    {
                        // Only the active container is searched. Under a BPF action this can also
                        // return a model through selectedModel.
                        defaultApplicationName = SearchForQueryOnSameSystem(connDescriptor, true, out selectedModel);
                    }

                    if (string.IsNullOrEmpty(defaultApplicationName))
                    {
                        // Display catalog browser
                        do
                        {
                            FileInfo[] fileInfo;
                            BPC10FolderPath folderPath;
                            catViewModel = SelectQuery(connection as ICatalogConnection, catViewModel, out technicalQueryName, out fileInfo, out folderPath, out queryDisplayName);
                            if (catViewModel == null)
                            {
                                // Silent mode: no catalog can be shown, so no query can be selected
                                throw new CancelException();
                            }

                            // FromSelectedFiles is set here and read again after the loop to
                            // decide between container initialization and single-query
                            // initialization.
                            FromSelectedFiles = !fileInfo.IsNullOrEmpty();

                            if (FromSelectedFiles)
                            {
                                // These globals exist only for the download. The finally block
                                // clears them, and IsOpeningItemFromServer too, even when the
                                // download or open throws.
                                ConnectionManager.FilesManagementConnection = connection;
                                ConnectionManager.FilesManagementConnectedServerDescriptor = connDescriptor as ConnectionDescriptor;

                                try
                                {
                                    FPMXlGlobals.IsOpeningItemFromServer = true;
                                    var downloadedFiles =
                                        OpenSaveServerManager.DownloadedFileFromServer(fileInfo, folderPath,
                                                                                       FilesManagementMode.
                                                                                           REPORTS_LIBRARY, true);

                                    // For Office version 15 and later, when the container provider
                                    // has not opened a document, SetSavedActiveDocument is called
                                    // on the start file with false, and its result is kept in
                                    // HasSavedchanged.
                                    if (OfficeApplicationManager.OfficeApplication.GetVersion() >= 15 &&
                                        !EPMOpenSaveOfficeContainerProvider.OfficeDocumentOpened)
                                    {
                                        EPMOpenSaveOfficeContainerProvider.HasSavedchanged =
                                            OfficeApplicationManager.SetSavedActiveDocument(
                                                OfficeApplicationManager.OfficeApplication.StartOfficeFile, false);
                                    }

                                    var warnings = new List<string>();
                                    // Only the first downloaded file is opened. Any warnings
                                    // collected by reference are shown together in one dialog.
                                    EPMOpenSaveOfficeContainerProvider.LastOpenedOfficeFile =
                                        EPMOpenSaveOfficeContainerProvider.OpenSaveContainer.OpenLocalFile(downloadedFiles[0], true, false,
                                                                                                           ref warnings);

                                    if (warnings.Count != 0)
                                    {
                                        FireFlyLogView.ShowWarnings(Resources.Warning, warnings);
                                    }
                                }
                                finally
                                {
                                    ConnectionManager.FilesManagementConnection = null;
                                    ConnectionManager.FilesManagementConnectedServerDescriptor = null;
                                    FPMXlGlobals.IsOpeningItemFromServer = false;
                                }
                            }
                        } while (String.IsNullOrEmpty(technicalQueryName) && !FromSelectedFiles);
                    }
                }

                //If the query (and sometime variables) is retrieved in the opened excel workbook, OfficeApplication.VariableContainerListProvider is not initialized, so we need to force the load
                if (!VariableContainerList.Instance.GetVariableContainerList().Any())
                {
                    VariablePersistHelper.LoadAllOfficeVariableContainers();
                }

                // && binds tighter than ||, so this reads as: files selected, or (BPF action and
                // not quick launch), or (name present and carrying a variables id). Any of these
                // initializes every query used by the active workbook instead of one query.
                if (FromSelectedFiles || ((FPMXlGlobals.RunBPFAction && !FPMXlGlobals.RunQuickLaunchAction) || !String.IsNullOrEmpty(defaultApplicationName) && !string.IsNullOrEmpty(defaultApplicationName.GetVariablesIdFromFullyQualifiedQueryName())))
                {
                    // selectedModel is only non-null when the container search matched the system
                    // under a BPF action. It is applied to the connection and stored as
                    // PlanningSequence.
                    if (!String.IsNullOrEmpty(selectedModel))
                    {
                        fireflyConnection.SetModel(selectedModel);

                        if (currentConnDescriptor != null)
                        {
                            currentConnDescriptor.SetProperty(ConnectionDescriptor.ConnProperties.PlanningSequence, selectedModel);
                        }
                    }

                    // defaultApplicationName is replaced by the application name of the first
                    // container that initializes, or left as it was if none does.
                    InitialiazeOlapApplicationsAndAvariableContainers(fireflyConnection, ref defaultApplicationName);
                    break;
                }

                try
                {
                    using (PerformanceTrace.StartTrace(String.Format("Global LoadMetaData")))
                    {
                        // When the query came from the container search rather than the catalog,
                        // the technical name is the found application name. The display name is
                        // then derived as an alias using the descriptor's HANA flag.
                        if (String.IsNullOrEmpty(technicalQueryName))
                        {
                            technicalQueryName = defaultApplicationName;
                        }
                        if (String.IsNullOrEmpty(queryDisplayName))
                        {
                            queryDisplayName = VariableContainer.GetQueryAlias(technicalQueryName.GetQueryNameFromTechnicalName(connDescriptor.IsHana()), connDescriptor.IsHana());
                        }

                        // On success the returned application name becomes defaultApplicationName,
                        // and the break after the try ends the loop.
                        defaultApplicationName = fireflyConnection.InitializeOlapApplication(
                             technicalQueryName,
                             queryDisplayName,
                            true);
                    }
                }
                catch (Exception ex)
                {
                    // Recovery only happens for FireFlyExecutionException when the catalog was
                    // shown. The stale variable container for that display name is removed, the
                    // message goes onto the catalog, and the loop repeats. Every other case is
                    // rethrown.
                    if (ex is FireFlyExecutionException)
                    {
                        var oldVarContainer = VariableContainerList.Instance.GetVariableContainerByQueryDisplayName(queryDisplayName);
                        if (oldVarContainer != null)
                        {
                            VariableContainerList.Instance.Remove(oldVarContainer);
                        }
                        if (catViewModel != null)
                        {
                            catViewModel.ExecutionResult = ex.Message;
                            Logger.Error(LoggingCategory.Connection, ex.Message);

                            //Popup not displayed if this is a sub connection (called from outer method)
                            if (!FPMXlGlobals.IsOnSilentMode && !FPMXlGlobals.SilentConnect)
                            {
                                MessageBox.Show(Resources.INVALID_QUERY_ERROR, Resources.Error_General, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            throw;
                        }
                        continue;
                    }
                    else throw;
                }
                break;
            }

            // currentConnDescriptor is the clone when the name was empty, otherwise the descriptor
            // that was passed in, cast.
            currentConnDescriptor.SetApplicationName(defaultApplicationName);
            
            // The first connected descriptor under this key is set to this one if none exists yet.
            // An existing Firefly one with no application name inherits the name, and under a BPF
            // action also the PlanningSequence when it has none.
            var connDesc = ConnectionManager.GetFirstConnectedConnectionDescriptor("NonExclusiveConnectionId");
            if (connDesc == null)
            {
                connDesc = currentConnDescriptor;
                ConnectionManager.SetFirstConnectedConnectionDescriptor(connDesc, "NonExclusiveConnectionId");
            }
            else if (String.IsNullOrEmpty(connDesc.GetApplicationName()) && connDesc.IsFireFly())
            {
                connDesc.SetApplicationName(defaultApplicationName);
                if (FPMXlGlobals.RunBPFAction && string.IsNullOrEmpty(connDesc.GetProperty(ConnectionDescriptor.ConnProperties.PlanningSequence)))
                {
                    connDesc.SetProperty(ConnectionDescriptor.ConnProperties.PlanningSequence, currentConnDescriptor.GetProperty(ConnectionDescriptor.ConnProperties.PlanningSequence));
                }
            }

            ConnectionManager.SetActiveConnectionDescriptor(currentConnDescriptor);
            // This records whether a variable prompt is still pending, so it can be acted on after
            // the callback returns.
            FPMXlGlobals.NeedApplyVariablesChange = FireflyLogonVariableProvider.IsPromptVariablesNeeded();

            return currentConnDescriptor;
        }

        //Initialize application and connected the opened container active workbook
        private static void InitialiazeOlapApplicationsAndAvariableContainers(IFireFlyConnection fireFlyConnection, ref string defaultApplicationName)
        { 
            // This stays true until the first successful initialization, so a failing container
            // never takes the active role.
            bool activeApp = true; //Point to the first connected query (usefull in case the first one is already initialized

            using (PerformanceTrace.StartTrace(String.Format("Global LoadMetaData")))
            {
                //*** In order to retrieve also active query when connecting using query sheet command 
                List<VariableContainer> variableContainerList = null;

                if (OfficeApplicationManager.OfficeApplication.ActiveOfficeFile != null)
                {
                    //Retrieve list of variable container associated with the opened workbook (retrieve the previously used query, the not prefixed ones)
                    var pakVariablesrContainers = OfficeApplicationManager.OfficeApplication.ActiveOfficeFile.LoadPersisted<List<VariableContainer>>("PakVariableContainer");
                    if (!pakVariablesrContainers.IsNullOrEmpty())
                    {
                        // The Where result is deferred, so it is evaluated again inside each All
                        // check and once more by AddRange.
                        var suffixedVariableContainersFromActiveOfficeFile =
                            VariableContainerList.Instance.GetVariableContainerList().Where(vc => vc.IsSuffixedFromOfficeFileName(OfficeApplicationManager.OfficeApplication.ActiveOfficeFile.Name));
                        variableContainerList =
                            VariableContainerList.Instance.GetVariableContainerList().
                            Where(vc =>
                                pakVariablesrContainers.Any(pvc =>
                                    String.Compare(vc.QueryDisplayName,
                                                   pvc.QueryDisplayName, StringComparison.InvariantCultureIgnoreCase) == 0 &&
                                    suffixedVariableContainersFromActiveOfficeFile.All(sc => !(String.Compare(vc.QueryDisplayName, sc.BaseQueryDisplayName, StringComparison.InvariantCultureIgnoreCase) == 0)))).ToList();

                        variableContainerList.AddRange(suffixedVariableContainersFromActiveOfficeFile);
                    }
                }

                //No query is used in the opened containers
                if (variableContainerList.IsNullOrEmpty())
                {
                    // Returning here skips UpdateChangedReports and leaves defaultApplicationName
                    // as the caller passed it.
                    return;
                }

                foreach (var variableContainer in variableContainerList)
                {
                    try
                    {
                        var applicationName = fireFlyConnection.InitializeOlapApplication(variableContainer,
                            activeApp);
                        if (activeApp)
                        {
                            defaultApplicationName = applicationName;
                        }
                        activeApp = false;
                        // Only containers that initialized without throwing get the connection's
                        // descriptor.
                        variableContainer.ConnectionDescriptor = fireFlyConnection.ConnectionDescriptor;
                    }
                    catch (Exception)
                    {
                        //Can not instantiate one of the query - no query rasuterisation 
                        LogTraceHelper.Warn(LoggingCategory.Connection_FIREFLY, "Can't initialize " + variableContainer.QueryDisplayName);
                    }
                }

                // Runs once, after every container has been tried.
                EPMExcelReportManagerRepository.UpdateChangedReports();
            }
        }


        /// <summary>
        /// Search query in Office file which is using the same system of the passed connection descriptor 
        /// </summary>
        /// <param name="connDescriptor"></param>
        /// <param name="searchInActivecontainerOnly"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string SearchForQueryOnSameSystem(IConnectionDescriptor connDescriptor, bool searchInActivecontainerOnly, out string model)
        {
            // model is overwritten by each container searched. With several containers it ends up
            // as the value from the container that returned a name, or from the last one searched
            // when none did.
            model = null;

            if (connDescriptor == null)
            {
                return null;
            }

            var officeApp = OfficeApplicationManager.OfficeApplication;
            if (searchInActivecontainerOnly)
            {
                var currContainer = officeApp.TryGetActiveContainer();
                return SearchForQueryOnSameSystemInSingleContainer(connDescriptor, currContainer, out model);
            }

            // The containers are tried in list order, and the first non-empty name wins.
            List<IOfficeConnectionContainer> connectionsContainers = officeApp.GetConnectionContainerList(false, true);
            if (connectionsContainers != null && connectionsContainers.Count > 0)
            {
                foreach (var currContainer in connectionsContainers)
                {
                    string appName = SearchForQueryOnSameSystemInSingleContainer(connDescriptor, currContainer, out model);
                    if (!string.IsNullOrEmpty(appName))
                    {
                        return appName;
                    }
                }
            }

            return null; // No query was found
        }

        /// <summary>
        /// Search query in Office container which is using the same system of the passed connection descriptor 
        /// </summary>
        /// <param name="connDescriptor"></param>
        /// <param name="currContainer"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        internal static string SearchForQueryOnSameSystemInSingleContainer(IConnectionDescriptor connDescriptor, IOfficeConnectionContainer currContainer, out string model)
        {
            // A connection is skipped when it is already opened and equal to the descriptor at
            // application level. Among the remaining Firefly connections on the same server, the
            // first one with a non-empty query property is returned. model can stay set from a
            // matching connection that has no query, even when null is returned.
            model = null;

            if (currContainer == null)
            {
                return null;
            }

            var conns = currContainer.FillConnectionsList(ConnectionState.Active, false);
            // Despite its name, this holds the descriptor's Firefly system property, which is
            // compared with each connection's system before the planning sequence is taken as the
            // model.
            var currModel = connDescriptor.GetProperty(Common.ConnectionDescriptor.ConnProperties.ConnFireFlySystem);
            foreach (var conn in conns)
            {
                //Search in all container connections
                if (conn.IsFireFly()
                    && !(ConnectionManager.IsConnectionOpened(conn)
                         && ConnectionDescriptor.AreEqualAtApplicationLevel(conn, (ConnectionDescriptor)connDescriptor)))
                {
                    //If system is the same
                    if (conn.IsOnSameServer(connDescriptor))
                    {
                        if (FPMXlGlobals.RunBPFAction && string.Compare(conn.GetProperty(ConnectionDescriptor.ConnProperties.ConnFireFlySystem), currModel, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            model = conn.GetProperty(ConnectionDescriptor.ConnProperties.PlanningSequence);
                        }

                        //Retrieve queryName from connection Descriptor
                        var queryName = conn.GetProperty(ConnectionDescriptor.ConnProperties.ConnFireFlyQuery);
                        if (!string.IsNullOrEmpty(queryName))
                        {
                            var technicalQueryName = queryName.GetTechnicalQueryNameFromFullyQualifiedQueryName();

                            //Override fullQueryName with associated variable containerApplicationName - so that the the query is opened and variables are reinitialized with last used values
                            var variablesId = queryName.GetVariablesIdFromFullyQualifiedQueryName();
                            // A name without a variables id is swapped for the ApplicationName of
                            // the first variable container for that technical name. The query then
                            // reopens with that container's variables.
                            if (string.IsNullOrEmpty(variablesId) && VariableContainerList.Instance.HasVariableContainer(technicalQueryName))
                            {
                                var varCon = VariableContainerList.Instance.GetFirstVariableContainerByQueryName(technicalQueryName);
                                queryName = varCon.ApplicationName;                        
                            }
                            
                            // Side effect: the container's connection descriptor also receives the
                            // chosen name.
                            conn.SetApplicationName(queryName);
                            return queryName;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the single-query search, this does not skip connections that are already opened.
        /// It collects every non-empty query property in container order, duplicates included. A
        /// null container gives null, while no matches gives an empty list.
        /// </summary>
        internal static List<string> SearchForQueriesOnSameSystemInSingleContainer(ConnectionDescriptor connDescriptor, IOfficeConnectionContainer currContainer)
        {
            if (currContainer == null)
            {
                return null;
            }

            var conns = currContainer.FillConnectionsList(ConnectionState.Active, false);
            var queriesList = new List<string>();
            foreach (var conn in conns)
            {
                //Search in all container connections
                if (conn.IsFireFly() && conn.IsOnSameServer(connDescriptor))
                {
                    //Retrieve queryName from connection Descriptor
                    var queryName = conn.GetProperty(ConnectionDescriptor.ConnProperties.ConnFireFlyQuery);
                    if (!string.IsNullOrEmpty(queryName))
                    {
                        queriesList.Add(queryName);
                    }
                }
            }

            return queriesList;
        }


        /// <summary>
        /// Instanciate Catalog viewModel and view
        /// </summary>
        /// <param name="catalogViewModel"></param>
        /// <returns></returns>
        private static IView CreateCatalogView(ICatalogViewModel catalogViewModel)
        {
            return WindowFactory.CreateView(WindowType.Catalog, catalogViewModel);
        }

        /// <summary>
        /// Provides a windows factory instance for UI use
        /// </summary>
        public static IWindowFactory WindowFactory
        {
            get { return _windowFactory ?? (_windowFactory = ContextObject.Get<IWindowFactory>()); }
            internal set { _windowFactory = value; }
        }

        /// <summary>
        /// Open Catalog window and return the fileinfo or querryname selected
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="catalogViewModel"></param>
        /// <param name="queryDisplayName"> </param>
        /// <param name="queryName"></param>
        /// <param name="fileInfo"></param>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        internal static CatalogViewModel SelectQuery(ICatalogConnection connection, CatalogViewModel catalogViewModel, out string queryName, out FileInfo[] fileInfo, out BPC10FolderPath folderPath, out string queryDisplayName)
        {
            folderPath = null;
            fileInfo = null;
            queryName = String.Empty;
            queryDisplayName = String.Empty;

            // Silent mode prevents popup
            if (FPMXlGlobals.IsOnSilentMode)
            {
                return null;
            }

            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (catalogViewModel == null)
            {
                catalogViewModel = new CatalogViewModel(connection, true);
            }
            IView catalog = CreateCatalogView(catalogViewModel);
            var openCatalogDialog = catalog.ShowDialog(true);

            if (openCatalogDialog == DialogResult.OK)
            {
                if (catalogViewModel.IsQuerySelection)
                {
                    queryName = catalogViewModel.SelectedQueryKey;
                    queryDisplayName = catalogViewModel.SelectedQueryName;
                }
                else
                {
                    fileInfo = catalogViewModel.SelectedFiles;
                    folderPath = catalogViewModel.FolderPath;
                }
            }
            else
            {
                throw new CancelException();
            }

            return catalogViewModel;
        }
    }
}
