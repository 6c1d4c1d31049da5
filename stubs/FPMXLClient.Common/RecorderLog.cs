// Stand-in for FPMXLClient.Common.RecorderLog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class RecorderLog
    {
        public static void ActivateLog(string sRecordingPackagePath) { }
        public static void DeactivateLog() { }
        public static dynamic GetActionsCount() => default;
        public static void Information(string arg0, object arg1) { }
        public static void Separator() { }
        public static void UserAction(string id) { }
    }
}
