// Stand-in helper for the logging library of the product (FPMXLClient.Logging), which the repository does not hold:
// the one place where Logger, LogTraceHelper, Tracer and PerformanceTrace write. A line goes to
// System.Diagnostics.Trace and is appended to a log file under the user's application-data folder
// (FPMXlConst.ApplicationDataBaseFolderPath + "Logs"), one file a day: Log_yyyyMMdd.txt, and PerfTrace_yyyyMMdd.txt
// for the performance traces.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace FPMXLClient.Logging
{
    internal static class LogWriter
    {
        private static readonly object Sync = new object();

        internal static string LogFolder
        {
            get { return Path.Combine(global::FPMXLClient.Common.FPMXlConst.ApplicationDataBaseFolderPath, "Logs"); }
        }

        internal static string LogFilePath
        {
            get { return Path.Combine(LogFolder, "Log_" + DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".txt"); }
        }

        internal static string PerformanceFilePath
        {
            get { return LogFilePath.Replace("Log_", "PerfTrace_"); }
        }

        /// <summary>Builds the text of a message: a format with its arguments, an exception, or an exception with a text.</summary>
        internal static string Format(object message, object[] args)
        {
            args = args ?? new object[0];
            var exception = message as Exception;
            if (exception != null)
            {
                string text = args.Length == 0 ? null : string.Join(" ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture)));
                return string.IsNullOrEmpty(text) ? exception.ToString() : text + Environment.NewLine + exception;
            }

            string format = Convert.ToString(message, CultureInfo.InvariantCulture) ?? string.Empty;
            if (args.Length == 0)
            {
                return format;
            }

            try
            {
                string formatted = string.Format(CultureInfo.InvariantCulture, format, args);
                if (formatted != format)
                {
                    return formatted;
                }
            }
            catch (FormatException)
            {
            }

            // A text without placeholders: the arguments follow it.
            return format + " " + string.Join(" ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture)));
        }

        internal static void Write(string level, LoggingCategory category, object message, object[] args)
        {
            WriteLine(LogFilePath, level, category.ToString(), Format(message, args));
        }

        internal static void WritePerformance(LevelLog level, LoggingCategory category, string text)
        {
            WriteLine(PerformanceFilePath, "Perf:" + level, category.ToString(), text);
        }

        private static void WriteLine(string path, string level, string category, string text)
        {
            string line = string.Format(
                CultureInfo.InvariantCulture,
                "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}: {4}",
                DateTime.Now,
                Thread.CurrentThread.ManagedThreadId,
                level,
                category,
                text);
            try
            {
                Trace.WriteLine(line);
            }
            catch (Exception)
            {
                // A failing trace listener must not break the caller.
            }

            lock (Sync)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.AppendAllText(path, line + Environment.NewLine, Encoding.UTF8);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
