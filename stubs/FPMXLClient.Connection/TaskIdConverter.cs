// Stand-in for FPMXLClient.Connection.TaskIdConverter, part of a library of the product that the repository does not hold:
// the add-in's task for a task id of the server (the local server names its tasks as the add-in does); Undefined for any other.
using System;
using FPMXLClient.AddInState;

namespace FPMXLClient.Connection
{
    public partial class TaskIdConverter
    {
        public static BpcTasks Convert(object id) =>
            Enum.TryParse(id as string, true, out BpcTasks task) && Enum.IsDefined(typeof(BpcTasks), task) ? task : BpcTasks.Undefined;
    }
}
