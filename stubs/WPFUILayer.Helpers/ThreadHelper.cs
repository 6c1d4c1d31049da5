// Stand-in for WPFUILayer.Helpers.ThreadHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.Helpers
{
    public partial class ThreadHelper
    {
        public static void DelayExecute(System.Action arg0, System.TimeSpan arg1) { }
        public static dynamic ExecuteOnUIThread(System.Action arg0) => default;
        public static void ExecuteOnUIThreadNonBlocking(System.Action arg0) { }
        public static void InputDelayedActionCancel(string arg0) { }
        public static void InputDelayedActionStart(string arg0, string searchTerm, System.Action<dynamic> arg2, System.Action<dynamic> arg3, System.Action<dynamic> arg4, bool startNow) { }
        public static void ScheduleOnUIThread(System.Delegate delayedHandleActiveReportChangedEvent, bool arg1, System.Action arg2) { }
        public static void ScheduleOnUIThread(System.Action arg0) { }
        public static void TryEnsureDispatcherIsNotBlocked(string arg0) { }
        public static dynamic Dispatcher { get; set; }
    }
}
