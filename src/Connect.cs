using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Extensibility;
using FPMXLClient.AddInState;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.EvdreManagement;
using FPMXLClient.Forms.BPF;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Forms;

namespace FPMXLClient
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual), ProgId("FPMXLClient.Connect")]
    [Guid("E3BC40D4-7032-493E-8CB8-85521BA9CDE3")]
    public partial class Connect : IDTExtensibility2, Microsoft.Office.Core.IRibbonExtensibility, Microsoft.Office.Core.ICustomTaskPaneConsumer
    {
        private EPMAddInOOAutomation _epmClientInstance;

        #region Atributes

        /// <summary>
        /// Fake control only used to fix incompatibilities with microsoft VSTO4 implementation of
        /// TaskPane object. This control is initialized on Connect and released when the Excel instance
        /// is closed.
        /// </summary>
        /// <strong>This is an internal flag that should not be used by external components </strong>
        private Control _mainThreadProxy = new Control();

        /// <summary>
        /// Fake control only used to fix incompatibilities with microsoft VSTO4 implementation of
        /// TaskPane object. This control is initialized on Connect and released when the Excel instance
        /// is closed.
        /// </summary>
        /// <strong>This is an internal flag that should not be used by external components </strong>
        [ComVisible(false)] public Control MainThreadProxy => _mainThreadProxy;

        /// <summary>
        /// The version of the assembly
        /// </summary>
        private string _currentVersion = string.Empty;

        /// <summary>
        /// List of Excel events
        /// </summary>
        private RawXLEvents _xlAppEvents;
        #region initialize control of excel events at startup of client add-in
        private volatile bool _initialized;
        #endregion
        private ResourceManagerImageCache _invariantResourcesImageCache;
        private PerformanceTrace _performanceTraceEpmLoading = null;

        #endregion

        /// <summary>
        /// Constructor for the Connect class.
        /// </summary>
        public Connect()
        {
            Logger.Info(LoggingCategory.AnalyzerOne, "Add-in created");
            AppDomain.CurrentDomain.AssemblyResolve += ForceLoadCurrentAssembly;
            FPMXlGlobals.Connect = this;
            AboutBox.LogProductInformation();
            DrillThroughFileManager.ReadDrillThroughFileFromXsd();
        }

        /// <summary>
        /// Implements IDExtensibility2::OnConnection. Called when the add-in is initialized, e.g. when a host application starts up.
        /// </summary>
        /// <param name="Application">The host application that did the initialization.</param>
        /// <param name="ConnectMode">How did we connect...manual or automatic.</param>
        /// <param name="AddInInst">A reference to this COM add-in object.</param>
        /// <param name="custom">currently not used.</param>
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            // Custom parameter
            KeyValueConfigurationElement performanceSetting = ConfigurationHelper.Configuration.AppSettings.Settings["BlockPerformanceTrace"];
            if (performanceSetting != null)
            {
                bool blockPerformanceTrace;
                if (bool.TryParse(performanceSetting.Value, out blockPerformanceTrace))
                    PerformanceTrace.BlockPerformanceTrace = blockPerformanceTrace;
            }
            this._performanceTraceEpmLoading = PerformanceTrace.StartTrace("EpmLoading");

            using (var trace = PerformanceTrace.StartMethodTrace("OnConnection"))
            {

                FPMXlGlobals.IsOnDisconnection = false;

                IntPtr handle = _mainThreadProxy.Handle;

                Logger.Info(LoggingCategory.AnalyzerOne, "Initializing add-in");
                using (var subTrace = PerformanceTrace.StartTrace("Initialize automation API"))
                {
                    // This is quite special. We are creating an COMAddin object here that we setup on the client
                    // side for remote calling.
                    System.Diagnostics.Debug.Assert(addInInst is Microsoft.Office.Core.COMAddIn);  // This should be true
                    var comAddIn = (Microsoft.Office.Core.COMAddIn)addInInst;

                    this._epmClientInstance = new EPMAddInOOAutomation();
                    if (comAddIn != null)
                        comAddIn.Object = this._epmClientInstance;
                }
                try
                {
                    using (var subTrace = PerformanceTrace.StartTrace("Set global parameters"))
                    {
                        WPFUILayer.AppManager.EnsureApplicationResources();
                        System.Windows.Forms.Application.EnableVisualStyles();

                        AddInConfiguration.RunningEmbedded = false;
                        AddInConfiguration.LaunchedFromExternalComponent = false;
                        AddInConfiguration.IsEditingUDF = false;
                        if (custom != null &&
                            custom.Length > 0)
                        {
                            object obj = custom.GetValue(1);
                            int customParameter = (Convert.ToInt32(obj));

                            if (customParameter == 2)
                            {
                                LogTraceHelper.Info(LoggingCategory.AnalyzerOneAddIns, "OnConnection custom parameter equals to 2, that means that the EPMAddin will be loaded in Embeded Mode.");
                                AddInConfiguration.RunningEmbedded = true;

                                // NOTE : it seems that for now, the EPM Addin cannot be load in an embedded excel such as the BPF.
                                // To fix this problem with the automatic loading of the EA, we have added this boolean on the test.
                                if (SkipLoadingWhenEmbedded())
                                {
                                    return;
                                }

                                Logger.Error(LoggingCategory.AnalyzerOne, "Running in Embedded Mode");
                            }
                            else if (customParameter == 3) // It means that we load or start the EPM Addin from an External Content.
                            {
                                LogTraceHelper.Info(LoggingCategory.AnalyzerOneAddIns, "OnConnection custom parameter equals to 3, that means that the EPMAddin is launched from External Content.");
                                AddInConfiguration.LaunchedFromExternalComponent = true;
                            }
                        }

                        // Store of Excel instance
                        GlobalItems.SetOfficeApplication(application);
                        try
                        {
                            using (PerformanceTrace.StartTrace(LevelLog.Verbose, "ConnectionManager.LoadExtensions"))
                            {
                                ConnectionManager.LoadExtensions(OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.Excel);
                            }
                        }
                        catch (Exception localException)
                        {
                            LogTraceHelper.Error(LoggingCategory.Connection, localException);
                        }

                        UserPreferenceHelperBase.Init();
                        OfficeApplicationManager.OfficeApplication.ActivateCurrentUserOptions();
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(UserPreferenceHelperBase.LanguageIsoCode);
                        SetResourcesCulture(UserPreferenceHelperBase.LanguageIsoCode);
                        UIHelper.TopMostDialog = UserPreferenceHelperBase.TopMostDialog;
                    }
                    Initialize();
                }
                catch (NotAValidOfficeApplicationException notAValidApplicationEx)
                {
                    LogTraceHelper.Error(LoggingCategory.Connection, notAValidApplicationEx);
                    LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Common.Properties.Resources.NotAValidOfficeApplication, notAValidApplicationEx.Message);
                }
                catch (Exception localException)
                {
                    LogTraceHelper.Error(LoggingCategory.Connection, localException);
                }
            }
        }

        /// <summary>
        /// Sets the resources culture.
        /// </summary>
        /// <param name="locale">The locale to use when generating resources.</param>
        private void SetResourcesCulture(string locale)
        {
            try
            {
                Common.Properties.Resources.Culture = new CultureInfo(locale);
                RibbonUtilies.Properties.Resources.Culture = Common.Properties.Resources.Culture;
                FPMXLClient.Properties.Resources.Culture = Common.Properties.Resources.Culture;
                FPMXLClient.BOEIntegration.Properties.Resources.Culture = Common.Properties.Resources.Culture;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Implements IDExtensibility2::OnDisconnection. Called when the add-in is being unloaded.
        /// </summary>
        /// <param name="disconnectMode">Why are we being disconnected...user or Excel.</param>
        /// <param name="custom">currently not used.</param>
        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
        {
            AddIn.CloseApplication();
        }

        /// <summary>
        /// Implements IDExtensibility2::OnAddInsUpdate. Called every time one or more add-ins are updated.
        /// </summary>
        /// <param name="custom">Currently not used.</param>
        public void OnAddInsUpdate(ref Array custom)
        {
        }

        /// <summary>
        /// Implements IDExtensibility2::OnStartupComplete. Called when the host application has completed loading after a manual connection.
        /// </summary>
        /// <param name="custom">Currently not used.</param>
        public void OnStartupComplete(ref Array custom)
        {
            // if the perf trace is still active we close it here
            if (_performanceTraceEpmLoading != null)
            {
                _performanceTraceEpmLoading.Dispose();
                _performanceTraceEpmLoading = null;
            }
            // COPA-4000: Some Excel files path wrong event's Path (as Worbook From or Open_From)
            // Depending on some rare file saved in the BPC database and Excel options.
            // Control if the Excel Events are deactivated when the EPM Addin is loaded.
            Microsoft.Office.Interop.Excel._Application application = OfficeApplicationManager.TryGetExcelApplication();
            if (FPMXlGlobals.CheckActivationOfExcelEventsWhenLoaded && application != null)
            {
                try
                {
                    if (!application.EnableEvents)
                    {
                        LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "The Excel Events are deactivated.");
                        application.EnableEvents = true;
                        if (application.EnableEvents)
                        {
                            LogTraceHelper.Info(LoggingCategory.AnalyzerOne, "The Excel Events have been activated by the EPM Addin OnStartupComplete.");
                        }
                        else
                        {
                            LogTraceHelper.Error(LoggingCategory.AnalyzerOne, "The Excel Events have not been set to true as they should do.");
                        }
                    }
                }
                catch (Exception)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, "An error occurs during the checking or the activation of the Excel Events.");
                }
            }
        }

        /// <summary>
        /// Called at the start of host application shutdown.
        /// </summary>
        public void OnBeginShutdown(ref Array custom)
        {
            try
            {
                if (_xlAppEvents != null)
                    _xlAppEvents.RemoveConnection();

                // Clean all references to excel objects
                OfficeApplicationManager.OfficeApplication.Clean();

                // No access to the Excel object here !
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Calls the function to load the Addin ribbon UI.
        /// </summary>
        /// <param name="ribbonName">Name of the ribbon.</param>
        /// <returns>The function to load the Addin ribbon UI or String.empty if erroes happens on running.</returns>
        public string GetCustomUI(string ribbonName)
        {
            using (var trace = PerformanceTrace.StartMethodTrace("GetCustomUI"))
            {
                if (AddInConfiguration.RunningEmbedded && SkipLoadingWhenEmbedded())
                    return string.Empty;

                Logger.Info(LoggingCategory.AnalyzerOne, "Getting the ribbon");
                // COPA-5011 Excel crashes across different regions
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

                Thread.CurrentThread.CurrentUICulture = new CultureInfo(locale);

                SetResourcesCulture(locale);

                try
                {
                    if (ConfigurationHelper.Configuration.AppSettings.Settings["EA_ExternalAddin"] != null)
                    {
                        var v = ConfigurationHelper.Configuration.AppSettings.Settings["EA_ExternalAddin"].Value;
                        if (string.Compare(v, "True", true) == 0)
                            return string.Empty;
                    }

                    return OfficeApplicationManager.OfficeApplication.GetCustomUI();

                }
                catch (Exception localException)
                {
                    LogTraceHelper.Error(LoggingCategory.Connection, localException);
                }

                return string.Empty;
            }
        }

        public void CTPFactoryAvailable(Microsoft.Office.Core.ICTPFactory ctpFactoryInst)
        {
            using (var trace = PerformanceTrace.StartMethodTrace("CTPFactoryAvailable"))
            {
                try
                {
                    if (AddInConfiguration.LaunchedFromExternalComponent)
                    {
                        OfficeApplicationManager.CTPFactory = ctpFactoryInst;
                    }

                    // do not initialize custom taskpanes when the EA is embedded
                    if (!AddInConfiguration.RunningEmbedded)
                    {
                        // Save a reference to this.CTPFactory for later use
                        OfficeApplicationManager.CTPFactory = ctpFactoryInst;

                        if (!FPMXlGlobals.IsSinglePaneInstanciation)
                        {
                            // Check/Initialize ribbon and custom task pane only if the application has not been shut down
                            ITaskPaneManager taskPaneMgr = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager();
                            taskPaneMgr.CreateCustomTaskPanes();
                        }
                    }
                }
                catch (Exception localException)
                {
                    LogTraceHelper.Error(LoggingCategory.Connection, localException);
                }
            }
        }

        #region private methods
        private Assembly ForceLoadCurrentAssembly(object sender, ResolveEventArgs args)
        {
            string assemblyName = string.Empty;
            try
            {
                Assembly currentAssembly = Assembly.GetExecutingAssembly();
                // initialize the current version
                if (this._currentVersion == string.Empty)
                    this._currentVersion = currentAssembly.GetName().Version.ToString();

                int pos = args.Name.IndexOf(",");
                // initialize the assembly name
                assemblyName = (pos == -1) ? args.Name : args.Name.Substring(0, pos);

                pos = args.Name.IndexOf("=");
                string otherProjectVersion = (pos == -1) ? string.Empty : args.Name.Substring(pos + 1);
                pos = otherProjectVersion.IndexOf(",");
                string otherVersion = (pos == -1) ? string.Empty : otherProjectVersion.Substring(0, pos);

                bool isAddinAssembly = assemblyName.StartsWith("FPMXLClient");
                bool isResourceAssembly = assemblyName.EndsWith(".resources");
                bool isXmlSerializerAssembly = assemblyName.EndsWith(".XmlSerializers");

                string appFolder = Path.GetDirectoryName(currentAssembly.CodeBase.Replace("file:///", ""));

                if (isAddinAssembly)
                {
                    if (isXmlSerializerAssembly || (!isResourceAssembly && otherVersion != this._currentVersion))
                    {
                        return LoadAssembly(appFolder, assemblyName);
                    }
                }

                return HandleAdomdClientAssemblies(appFolder, assemblyName, otherVersion);
            }
            catch (Exception)
            {
                throw new Exception(String.Format("[EPM-Addin/Connect] Could not load Assembly \"{0}\".", assemblyName));
            }
        }

        private static Assembly LoadAssembly(string appFolder, string assemblyName)
        {
            return Assembly.LoadFrom(String.Format("{0}{1}{2}.dll", appFolder,
                Path.DirectorySeparatorChar, assemblyName));
        }

        private Assembly HandleAdomdClientAssemblies(string appFolder, string assemblyName, string version)
        {
            if (assemblyName != "Microsoft.AnalysisServices.AdomdClient")
            {
                return null;
            }
            string additionalPath = appFolder;
            if (version == "10.0.0.0")
            {
                additionalPath = String.Format("{0}{1}AdomdClient{1}{2}", appFolder,
                    Path.DirectorySeparatorChar, "10.0.1600.60");
            }

            return LoadAssembly(additionalPath, assemblyName);
        }

        private void Initialize()
        {
            BackgroundInitialize();
        }

        private void InitialeWorkbookOpenedByDoubleClick()
        {
            if (OfficeApplicationManager.GetExcelApplication() == null)
                return;

            // Cannot remove this control, because InitialeWorkbookOpenedByDoubleClick is called too early
            bool isConnectInitialized = ((AddInStateManager.CurrentState & AddInState.AddInState.WINDOW_INITIALIZED) ==
                                   AddInState.AddInState.WINDOW_INITIALIZED);

            // This condition can only be satisfyed when the the Addin user interface is prepared to do
            // a requested operation. For example when opening a workbook with the Excel UI.
            if (isConnectInitialized)
                return;

            Microsoft.Office.Interop.Excel._Workbook workbook = OfficeApplicationManager.GetExcelActiveWorkbook();
            if (workbook == null)
                return;

            if (string.IsNullOrEmpty(workbook.Path))// Not saved
                return;

            ExcelEvents.xlAppEvents_WorkbookActivate(workbook);
        }

        private void SubscribeToExcelEvents()
        {
            _xlAppEvents = new RawXLEvents();
            _xlAppEvents.DisableEventsIfEmbedded = true;
            _xlAppEvents.SetupConnection(OfficeApplicationManager.GetExcelApplication());
            ExcelEvents.RegisterExcelEvents(_xlAppEvents);
        }

        private void Office2003Init()
        {
            ClassicalMenu.CommandAction += RibbonOnAction;
            ClassicalMenu.DrillThrough += ExecuteDrillThrough;
            ClassicalMenu.GetCommandInfo += GetCommandInfo;
            ClassicalMenu.CommandActionToggle += RibbonOnActionToggle;
            ClassicalMenu.CommandPressed += RibbonGetPressed;

            if (OfficeApplicationManager.GetExcelApplication() != null)
            {
                ClassicalMenu.CreateClassicalMenu(OfficeApplicationManager.GetExcelApplication());
            }
            else if (OfficeApplicationManager.GetWordApplication() != null)
            {
                ClassicalMenu.CreateClassicalMenu(OfficeApplicationManager.GetWordApplication());
            }
            else if (OfficeApplicationManager.GetPowerPointApplication() != null)
            {
                ClassicalMenu.CreateClassicalMenu(OfficeApplicationManager.GetPowerPointApplication());
            }
            BPFActionPanelDialog.Create();
        }

        /// <summary>
        /// Subscribes to internal events.
        /// </summary>
        private void SubscribeToInternalEvents()
        {
            DynamicReport.HierarchyMappingRequested += HierarchyMappingRequested;
            MessageManager.MessageRequested += MessageRequested;
            CustomMemberHelper.HierarchyMappingRequested += HierarchyMappingRequested;
            OlapApplication.ReportsFolderNameRequested += OlapApplication_ReportsFolderNameRequested;
            OlapApplication.InputFolderNameRequested += OlapApplication_InputFolderNameRequested;
            ODBOConnection.ApplicationLoaded += ApplicationLoaded;
            OpenSaveExcelManager.LaunchOpenExcelEventRequested += OpenSaveExcelManager_LaunchOpenExcelEventRequested;
            OpenSavePowerPointManager.LaunchOpenPptEventRequested += OpenSavePowerPointManager_LaunchOpenPptEventRequested;
            OpenSaveWordManager.LaunchOpenWordEventRequested += OpenSaveWordManager_LaunchOpenWordEventRequested;
            EvdreManager.VbaCallerRequested += EvdreManager_VbaCallerRequested;
            OfficeApplication.ConnectAllSheetsRequested += ConnectAllSheetsRequested;
            ConnectionManager.ActiveConnectionChanged += ConnectionManager_ActiveConnectionChanged;
            BAPIODBOConnection.PasswordChangeRequested += BAPIODBOConnection_PasswordChangeRequested;
            ADONET_ODBOConnection.NeedSecurityTokenEventHandler += ADONET_ODBOConnection_NeedSecurityTokenEventHandler;
            ErrorMessageHelper.SessionTimeout += SessionTiemeoutEvent;
            MessageBoxControler.SessionTimeout += SessionTiemeoutEvent;
        }

        private void SessionTiemeoutEvent(object sender, EventArgs e)
        {
            ConnectionDescriptor connectionInfo = sender as ConnectionDescriptor;

            if (connectionInfo == null)
                return;

            AddIn.UnloadApplication(connectionInfo, true);
        }
        #endregion
    }
}
