// Stand-in for FPMXLClient.Office.OfficeApplication, part of a library of the product that the repository does not hold:
// the base of the office-application classes (Excel, Word, PowerPoint) that OfficeApplicationManager creates around the
// host application. It keeps the host and the state that src/ sets; the host-specific parts are in each subclass.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient.Office
{
    public abstract partial class OfficeApplication : IOfficeApplication
    {
        // The connection id that src/ compares with to tell that no exclusive connection is in use.
        public const string NonExclusiveConnectionId = "NonExclusiveConnectionId";

        // The Office object model the host stand-ins follow (the 2009/07 ribbon schema is served from Office 2010 on).
        public const int HostVersion = 16;

        // Name of the embedded ribbon XML (see FPMXLClient.UILayer.csproj).
        public const string RibbonResourceName = "FPMXLClient.Office.Ribbon.xml";

        private readonly List<IOfficeFile> _officeFiles = new List<IOfficeFile>();

        protected OfficeApplication(object host) { Host = host; }

        protected object Host { get; }

        public event EventHandler ActiveConnectionContainerDefaultConnectionChanged;
        public event EventHandler ActiveOfficeFileChanged;

        public List<IOfficeFile> OfficeFiles => _officeFiles;
        public IOfficeFile StartOfficeFile { get; set; }
        public ITaskPaneManager TaskPaneManager { get; set; } = new TaskPaneManager();

        public object GetApplication() => Host;
        public ITaskPaneManager GetTaskPaneManager() => TaskPaneManager;
        public virtual int GetVersion() => HostVersion;
        public abstract ApplicationType GetApplicationType();
        public abstract string GetDocumentGenericName();
        public abstract IOfficeFile ActiveOfficeFile { get; }
        public abstract IOfficeConnectionContainer TryGetActiveContainer();
        public abstract IOfficeConnectionContainer GetContainer(object file);
        public abstract void ActivateOfficeFile(string name);
        public abstract void CreateOfficeDocument();
        public abstract string GetActiveOfficeFileSaveName();
        public abstract IntPtr GetApplicationHwnd();
        public abstract bool IsVisible();
        public abstract void Quit();
        public abstract object GetDisplayAlerts();
        public abstract void SetDisplayAlert(object displayAlerts);
        public abstract void SetDisplayAlertsOff();
        public abstract void CloseAllDocsBeforeCloseApp(bool promptUser);
        public abstract Microsoft.Office.Core.CommandBarControls GetContextualMenuControls();
        protected abstract IEnumerable<IOfficeFile> EnumerateOfficeFiles();
        protected abstract IEnumerable<IOfficeConnectionContainer> EnumerateContainers(bool allFiles);

        public virtual bool IsReportFormattingAvailable() => false;
        public virtual bool IsPageHeaderAvailable() => false;
        public virtual IWordAndPptContainer GetActiveWdPptContainer() => TryGetActiveContainer() as IWordAndPptContainer;

        public IOfficeConnectionContainer GetActiveContainer() => TryGetActiveContainer();

        // Lets go the context members that the active workbook and its sheet, or the active document, locked, for each open
        // connection (the file activated next locks its own again).
        protected static void ReleaseContextLocks()
        {
            foreach (var connection in ConnectionManager.GetAllInitializedConnections().Values)
                CurrentViewConteners.Release(connection.GetActiveApplication());
        }

        // The host runs no modal edit of its own: a command can run while there is a host (Excel's answer is in ExcelApplication).
        public virtual bool CanExecuteCommand() => Host != null;

        public void FillOfficeFiles()
        {
            _officeFiles.Clear();
            _officeFiles.AddRange(EnumerateOfficeFiles().Where(f => f != null));
        }

        public void Clean()
        {
            _officeFiles.Clear();
            StartOfficeFile = null;
        }

        public List<IOfficeConnectionContainer> GetConnectionContainerList() => GetConnectionContainerList(false, false);

        public List<IOfficeConnectionContainer> GetConnectionContainerList(bool arg0, bool arg1) =>
            EnumerateContainers(arg0).Where(c => c != null).ToList();

        public Dictionary<ConnectionDescriptor, List<IOfficeConnectionContainer>> GetConnectionAndContainerNames(ConnectionState state) =>
            GetConnectionAndContainerNames(state, false, false, false);

        // The containers grouped by the connections each one uses: the one it is set to use and those of its reports; a
        // container that uses none is left out.
        public Dictionary<ConnectionDescriptor, List<IOfficeConnectionContainer>> GetConnectionAndContainerNames(ConnectionState state, bool arg1, bool arg2, bool arg3)
        {
            var map = new Dictionary<ConnectionDescriptor, List<IOfficeConnectionContainer>>();
            foreach (var container in GetConnectionContainerList(arg1, arg2))
            {
                var descriptors = (EPMExcelReportManagerRepository.GetReportManager(container)?.ConnectedReports.Select(r => r.ConnectionDescriptor) ?? Enumerable.Empty<ConnectionDescriptor>())
                    .Prepend(container.GetDefaultConnectionDescriptor() as ConnectionDescriptor).Where(d => d != null).Distinct();
                foreach (var descriptor in descriptors)
                {
                    if (!map.TryGetValue(descriptor, out var list)) map[descriptor] = list = new List<IOfficeConnectionContainer>();
                    list.Add(container);
                }
            }
            return map;
        }

        public ConnectionDescriptor GetDefaultConnectionDescriptorForActiveContainer() =>
            TryGetActiveContainer()?.GetDefaultConnectionDescriptor() as ConnectionDescriptor;

        public ConnectionDescriptor DefaultActiveContainerConnectionDescriptor => GetDefaultConnectionDescriptorForActiveContainer();

        public string GetCurrentExclusiveConnectionUniqueId() => NonExclusiveConnectionId;

        public void OnActiveConnectionContainerDefaultConnectionChanged(bool arg0) =>
            ActiveConnectionContainerDefaultConnectionChanged?.Invoke(this, EventArgs.Empty);

        protected void OnActiveOfficeFileChanged() => ActiveOfficeFileChanged?.Invoke(this, EventArgs.Empty);

        // The ribbon XML ships with the code as an embedded resource; the ribbon's extension XML adds its groups to the add-in's tab.
        public string GetCustomUI()
        {
            using (var stream = typeof(OfficeApplication).Assembly.GetManifestResourceStream(RibbonResourceName))
            {
                if (stream == null) return string.Empty;
                using (var reader = new StreamReader(stream)) return global::FPMXLClient.RibbonExtension.EpmRibbonXmlExtensibility.Extend(reader.ReadToEnd(), RibbonTabId);
            }
        }

        // Id of the add-in's tab in Ribbon.xml.
        public const string RibbonTabId = "ADDIN_MENU";

        // Brings the add-in's tab to the front through the ribbon kept at RibbonOnLoad.
        public void SelectEpmTab() => global::FPMXLClient.RibbonUtilies.RibbonActionManager.RibbonUI?.ActivateTab(RibbonTabId);

        // The user options, the current view and the automation API live in src/; the host stand-ins keep no per-user
        // option, no view state and no running-object table of their own, so these have nothing to do on the host.
        public void ActivateCurrentUserOptions() { }
        public void PerformAutomationRegistration() { }
        public void CurrentViewChanged() { }
    }
}
