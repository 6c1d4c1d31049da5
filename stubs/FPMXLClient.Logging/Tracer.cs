// Stand-in for FPMXLClient.Logging.Tracer, part of a library of the product that the repository does not hold.
// Writes each message, under its category, to the add-in's log file and to System.Diagnostics.Trace (see LogWriter).
namespace FPMXLClient.Logging
{
    public partial class Tracer
    {
        public static void Error(LoggingCategory category, object message, params object[] args) { LogWriter.Write("Error", category, message, args); }
        public static void Warn(LoggingCategory category, object message, params object[] args) { LogWriter.Write("Warn", category, message, args); }
        public static void Info(LoggingCategory category, object message, params object[] args) { LogWriter.Write("Info", category, message, args); }
        public static void Verbose(LoggingCategory category, object message, params object[] args) { LogWriter.Write("Verbose", category, message, args); }
    }
}
