// Stand-in for FPMXLClient.Logging.LogTraceHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Logging
{
    public partial class LogTraceHelper
    {
        public static void Error(object analyzerOne, object ex) { }
        public static void Error(object logon, object arg1, object ex) { }
        public static void Error(object connection_FIREFLY, object arg1, object arg2, object authenticationMethod) { }
        public static void Info(object analyzerOneExcelEvents, object message) { }
        public static void Info(object analyzerOne, string arg1, object arg2, string newLine, object unknownError, object message) { }
        public static void Info(object analyzerOneAutomation, string arg1, object[] arg2) { }
        public static void Verbose(object analyzerOne, string arg1) { }
        public static void Warn(object analyzerOne, object arg1) { }
        public static void Warn(object reportManagement, object ex, object arg2) { }
    }
}
