// Stand-in for FPMXLClient.Connection.IFileServiceConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial interface IFileServiceConnection
    {
        System.Collections.Generic.IEnumerable<global::FPMXLClient.AddInState.BpcTasks> FileManagementTasks { get; }
        global::FPMXLClient.Common.BPC10FilePath ReportFormattingFilePath { get; }
        global::FPMXLClient.Common.BPC10FilePath ScheduleFormattingFilePath { get; }
    }
}
