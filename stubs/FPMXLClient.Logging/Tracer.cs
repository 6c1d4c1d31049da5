// Stand-in for FPMXLClient.Logging.Tracer, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Logging
{
    public partial class Tracer
    {
        public static void Error(object analyzerOne, string arg1, object[] arg2) { }
        public static void Info(object logon, string arg1) { }
        public static void Info(object connection, string arg1, System.DateTime now) { }
        public static void Info(object analyzerOne, string arg1, string productVersionInString, string productBuildInString) { }
        public static dynamic Verbose(object analyzerOne, string arg1) => default;
    }
}
