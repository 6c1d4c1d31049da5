// Stand-in for FPMXLClient.Connection.BPC10Connection, part of a library of the product that the repository does not hold.
// This part makes the planning server's connection the file service of the documents' folders: the tasks of the connected
// user on those folders (from the server, see LocalServer.Users.cs) and where the formatting templates the add-in's
// configuration names are kept (the reports and input forms libraries, outside any team).
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.AddInState;
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public partial class BPC10Connection : IFileServiceConnection
    {
        public IEnumerable<BpcTasks> FileManagementTasks =>
            ((GetActiveApplication() as global::FPMXLClient.OlapUtilities.OlapApplication)?.Parent as BPC10Appset)?.User is BPC10User user
                ? user.Tasks.Select(t => TaskIdConverter.Convert((object)t.Id)).Where(t => TaskTypeFinder.GetTaskType(t) == TaskType.FileManagement).ToList()
                : new List<BpcTasks>();

        public BPC10FilePath ReportFormattingFilePath =>
            new BPC10FilePath(string.Empty, BPC10Module.Outlook, BPC10SubModule.Reports, string.Empty, FPMXlGlobals.ReportFormattingTemplateFileName);

        public BPC10FilePath ScheduleFormattingFilePath =>
            new BPC10FilePath(string.Empty, BPC10Module.Outlook, BPC10SubModule.InputSchedules, string.Empty, FPMXlGlobals.InputFormattingTemplateFileName);
    }
}
