// Stand-in for FPMXLClient.Logging.Logger, part of a library of the product that the repository does not hold.
// Writes each message, under its category, to the add-in's log file and to System.Diagnostics.Trace (see LogWriter).
// A message is a format with its arguments, an exception, or an exception followed by a text.
namespace FPMXLClient.Logging
{
    public partial class Logger
    {
        public static void Error(LoggingCategory category, object message, params object[] args) { LogWriter.Write("Error", category, message, args); }
        public static void Warn(LoggingCategory category, object message, params object[] args) { LogWriter.Write("Warn", category, message, args); }
        public static void Info(LoggingCategory category, object message, params object[] args) { LogWriter.Write("Info", category, message, args); }
        public static void Verbose(LoggingCategory category, object message, params object[] args) { LogWriter.Write("Verbose", category, message, args); }

        /// <summary>The path of today's log file.</summary>
        public static string GetLogRelativeFilePath() => LogWriter.LogFilePath;
    }
}
