// Stand-in for FPMXLClient.AddInState.BpcTasks, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.AddInState
{
    public enum BpcTasks
    {
        AdminDeltaInitialization,
        CancelAdminPackage,
        CancelPackageAnyUser,
        ConvertModelMode,
        DataManagementValidate,
        DeleteAnyUserPackage,
        EpmTask_AdministrationTools,
        ExecutingDrills,
        InputScheduleUpdate,
        ManageCompanyFolder,
        ManageMapping,
        OrganizePackageList,
        PackageListDownloadCapability,
        PackageListUploadCapability,
        PackageManagement,
        ReportsUpdate,
        SaveValidResponsiblilty,
        TaskSetListOrSelectDataTransfer,
        Undefined,
        UseAddinInExcel,
    }
}
