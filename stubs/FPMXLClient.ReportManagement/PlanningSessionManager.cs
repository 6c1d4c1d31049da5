// Stand-in for FPMXLClient.ReportManagement.PlanningSessionManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class PlanningSessionManager
    {
        public static void AbortChanges(global::FPMXLClient.Common.ConnectionDescriptor cd) { }
        public static void CloseAllPlanningSessions() { }
        public static void CommitChanges(global::FPMXLClient.Common.ConnectionDescriptor cd) { }
        public static bool HasOpenedSession(object arg0) => default;
        public static event EventHandler PlanningSessionStateChanged;
    }
}
