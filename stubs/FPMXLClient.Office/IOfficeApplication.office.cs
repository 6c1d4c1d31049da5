// Stand-in for FPMXLClient.Office.IOfficeApplication, part of a library of the product that the repository does not hold:
// the members that src/ calls through OfficeApplicationManager.OfficeApplication, typed as its call sites use them.
using System;
using System.Collections.Generic;
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient.Office
{
    public partial interface IOfficeApplication
    {
        event EventHandler ActiveConnectionContainerDefaultConnectionChanged;
        event EventHandler ActiveOfficeFileChanged;
        List<IOfficeFile> OfficeFiles { get; }
        IOfficeFile StartOfficeFile { get; set; }
        ConnectionDescriptor DefaultActiveContainerConnectionDescriptor { get; }
        void ActivateCurrentUserOptions();
        void ActivateOfficeFile(string name);
        bool CanExecuteCommand();
        void Clean();
        void CloseAllDocsBeforeCloseApp(bool promptUser);
        void CreateOfficeDocument();
        void CurrentViewChanged();
        void FillOfficeFiles();
        string GetActiveOfficeFileSaveName();
        IWordAndPptContainer GetActiveWdPptContainer();
        object GetApplication();
        IntPtr GetApplicationHwnd();
        ApplicationType GetApplicationType();
        Dictionary<ConnectionDescriptor, List<IOfficeConnectionContainer>> GetConnectionAndContainerNames(ConnectionState state);
        Dictionary<ConnectionDescriptor, List<IOfficeConnectionContainer>> GetConnectionAndContainerNames(ConnectionState state, bool arg1, bool arg2, bool arg3);
        List<IOfficeConnectionContainer> GetConnectionContainerList();
        List<IOfficeConnectionContainer> GetConnectionContainerList(bool arg0, bool arg1);
        Microsoft.Office.Core.CommandBarControls GetContextualMenuControls();
        string GetCurrentExclusiveConnectionUniqueId();
        string GetCustomUI();
        ConnectionDescriptor GetDefaultConnectionDescriptorForActiveContainer();
        object GetDisplayAlerts();
        ITaskPaneManager GetTaskPaneManager();
        int GetVersion();
        bool IsVisible();
        void OnActiveConnectionContainerDefaultConnectionChanged(bool arg0);
        void PerformAutomationRegistration();
        void Quit();
        void SetDisplayAlert(object displayAlerts);
        void SetDisplayAlertsOff();
        void SelectEpmTab();
    }

    // Stand-in for FPMXLClient.Office.IExcelApplication: what src/ asks of the Excel office application only.
    public partial interface IExcelApplication : IOfficeApplication
    {
        FPMXLClient.ReportManagement.SheetOptions GetActiveSheetOptionsOrDefault();
    }
}
