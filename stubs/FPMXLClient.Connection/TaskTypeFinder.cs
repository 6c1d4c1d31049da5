// Stand-in for FPMXLClient.Connection.TaskTypeFinder, part of a library of the product that the repository does not hold:
// the part of the add-in each task of the server belongs to (the documents' folders, the Data Manager, the rest of the add-in).
using FPMXLClient.AddInState;

namespace FPMXLClient.Connection
{
    public partial class TaskTypeFinder
    {
        public static TaskType GetTaskType(BpcTasks task)
        {
            switch (task)
            {
                case BpcTasks.Undefined:
                    return TaskType.Undefined;
                case BpcTasks.ReportsUpdate:
                case BpcTasks.InputScheduleUpdate:
                    return TaskType.FileManagement;
                case BpcTasks.AdminDeltaInitialization:
                case BpcTasks.CancelAdminPackage:
                case BpcTasks.CancelPackageAnyUser:
                case BpcTasks.DataManagementValidate:
                case BpcTasks.DeleteAnyUserPackage:
                case BpcTasks.ManageMapping:
                case BpcTasks.OrganizePackageList:
                case BpcTasks.PackageListDownloadCapability:
                case BpcTasks.PackageListUploadCapability:
                case BpcTasks.PackageManagement:
                case BpcTasks.SaveValidResponsiblilty:
                    return TaskType.DataManager;
                default:
                    return TaskType.Analyze;
            }
        }
    }
}
