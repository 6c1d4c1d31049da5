// Stand-in for FPMXLClient.Connection.TaskType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class TaskType
    {
        public static dynamic Analyze { get; set; }
        public static dynamic Books { get; set; }
        public static dynamic DataManager { get; set; }
        public static dynamic FileManagement { get; set; }
    }
}
