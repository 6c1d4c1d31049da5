// Stand-in for FPMXLClient.Logging.LevelLog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Logging
{
    public partial class LevelLog
    {
        public static dynamic Debug { get; set; }
        public static dynamic DebugPlus { get; set; }
        public static dynamic DETAILED { get; set; }
        public static dynamic Details { get; set; }
        public static dynamic EPMTrace { get; set; }
        public static dynamic FUNCTIONAL { get; set; }
        public static dynamic Info { get; set; }
        public static dynamic INFO { get; set; }
        public static dynamic MethodTrace { get; set; }
        public static dynamic MoreDetailed { get; set; }
        public static dynamic Prof { get; set; }
        public static dynamic StartStop { get; set; }
        public static dynamic Verbose { get; set; }
    }
}
