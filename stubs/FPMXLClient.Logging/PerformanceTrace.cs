// Stand-in for FPMXLClient.Logging.PerformanceTrace, part of a library of the product that the repository does not hold.
// A started trace writes a start line; disposing it writes the elapsed time. Lines go to the performance trace file
// (PerfTrace_yyyyMMdd.txt next to the log file) and to System.Diagnostics.Trace. BlockPerformanceTrace turns the
// traces off. StopMethodTrace ends the latest method trace that the current thread started and did not end.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace FPMXLClient.Logging
{
    public partial class PerformanceTrace : IDisposable
    {
        [ThreadStatic]
        private static List<PerformanceTrace> _openMethodTraces;

        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        private readonly LevelLog _level;
        private readonly LoggingCategory _category;
        private readonly string _name;
        private readonly bool _written;
        private bool _disposed;

        private PerformanceTrace(LevelLog level, LoggingCategory category, string name)
        {
            _level = level;
            _category = category;
            _name = name ?? string.Empty;
            _written = !BlockPerformanceTrace;
            if (_written)
            {
                LogWriter.WritePerformance(_level, _category, "Start " + _name);
            }
        }

        public static bool BlockPerformanceTrace { get; set; }

        /// <summary>The time since the trace started.</summary>
        public TimeSpan Elapsed => _stopwatch.Elapsed;

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            _stopwatch.Stop();
            _openMethodTraces?.Remove(this);
            if (_written)
            {
                LogWriter.WritePerformance(_level, _category, string.Format(CultureInfo.InvariantCulture, "End {0} ({1:0.###} ms)", _name, _stopwatch.Elapsed.TotalMilliseconds));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PerformanceTrace StartMethodTrace() => StartMethod(LevelLog.MethodTrace, null, CallerName(), null);

        public static PerformanceTrace StartMethodTrace(string methodName, params object[] parameters) => StartMethod(LevelLog.MethodTrace, null, methodName, parameters);

        public static PerformanceTrace StartMethodTrace(LevelLog level, string methodName, params object[] parameters) => StartMethod(level, null, methodName, parameters);

        /// <summary>A trace of the calling method, under a category, with the method's parameters.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PerformanceTrace StartMethodTrace(LoggingCategory category, params object[] parameters) => StartMethod(LevelLog.MethodTrace, category, CallerName(), parameters);

        public static PerformanceTrace StartTrace(string name) => new PerformanceTrace(LevelLog.Info, LoggingCategory.AnalyzerOne, name);

        public static PerformanceTrace StartTrace(LevelLog level, string name) => new PerformanceTrace(level, LoggingCategory.AnalyzerOne, name);

        public static void StopMethodTrace()
        {
            var open = _openMethodTraces;
            if (open != null && open.Count > 0)
            {
                open[open.Count - 1].Dispose();
            }
        }

        private static PerformanceTrace StartMethod(LevelLog level, LoggingCategory? category, string methodName, object[] parameters)
        {
            parameters = parameters ?? new object[0];

            // A category may come among the parameters.
            LoggingCategory traceCategory = category ?? parameters.OfType<LoggingCategory>().DefaultIfEmpty(LoggingCategory.AnalyzerOne).First();
            var shown = parameters.Where(p => !(p is LoggingCategory)).Select(p => Convert.ToString(p, CultureInfo.InvariantCulture)).ToArray();
            string name = shown.Length == 0 ? methodName : methodName + "(" + string.Join(", ", shown) + ")";

            var trace = new PerformanceTrace(level, traceCategory, name);
            (_openMethodTraces ?? (_openMethodTraces = new List<PerformanceTrace>())).Add(trace);
            return trace;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string CallerName()
        {
            // Frame 0 is this method, frame 1 the StartMethodTrace overload, frame 2 its caller.
            var method = new StackFrame(2, false).GetMethod();
            return method == null ? "Method" : (method.DeclaringType != null ? method.DeclaringType.Name + "." : string.Empty) + method.Name;
        }
    }
}
