// Stand-in for FPMXLClient.Common.RecorderLog, part of a library of the product that the repository does not hold.
// The log of a recording: while a recording is on (ActivateLog), each information and each user action is a line
// "[key, value]" of Information.log in the recording's folder, lines ending in \r\n, as the player reads them back;
// the user actions are keyed Action1, Action2 ... Nothing is written while no recording is on.
using System;
using System.Globalization;
using System.IO;

namespace FPMXLClient.Common
{
    public partial class RecorderLog
    {
        private static string _logPath;
        private static int _actionsCount;

        public static void ActivateLog(string sRecordingPackagePath)
        {
            _logPath = Path.Combine(sRecordingPackagePath, "Information.log");
            _actionsCount = 0;
        }
        public static void DeactivateLog() { _logPath = null; }
        public static int GetActionsCount() => _actionsCount;
        public static void Information(string arg0, object arg1) => Write("[" + arg0 + ", " + Convert.ToString(arg1, CultureInfo.InvariantCulture) + "]");
        public static void Separator() => Write(new string('-', 40));
        public static void UserAction(string id)
        {
            if (_logPath != null)
                Information("Action" + ++_actionsCount, id);
        }

        private static void Write(string line)
        {
            if (_logPath != null)
                File.AppendAllText(_logPath, line + "\r\n");
        }
    }
}
