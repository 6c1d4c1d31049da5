// Stand-in for FPMXLClient.Logging.Logger, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Logging
{
    public partial class Logger
    {
        public static void Error(object connection, object message) { }
        public static string GetLogRelativeFilePath() => default;
        public static void Info(object analyzerOne, string arg1, string id) { }
        public static void Info(object logon, object arg1) { }
        public static void Verbose(object analyzerOneAutomation, string arg1) { }
        public static void Warn(object common, object arg1) { }
    }
}
