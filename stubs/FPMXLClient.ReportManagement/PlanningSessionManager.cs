// Stand-in for FPMXLClient.ReportManagement.PlanningSessionManager, part of a library of the product that the repository does not hold.
// The planning sessions of the connections (FireflyConnection.session.cs): committing one writes what was sent to it to
// the server, aborting one drops it; either closes the session and says so through PlanningSessionStateChanged, as
// does the first value sent to a connection (a transfer), which opens its session, and a rollback, which resets it.
using System;
using System.Linq;

namespace FPMXLClient.ReportManagement
{
    public partial class PlanningSessionManager
    {
        private static global::FPMXLClient.Connection.FireflyConnection SessionOf(object descriptor) =>
            global::FPMXLClient.Connection.ConnectionManager.TryGetConnection(descriptor) as global::FPMXLClient.Connection.FireflyConnection;

        public static void AbortChanges(global::FPMXLClient.Common.ConnectionDescriptor cd)
        {
            SessionOf(cd)?.ResetData();
            PlanningSessionStateChanged?.Invoke(null, EventArgs.Empty);
        }

        public static void CloseAllPlanningSessions()
        {
            foreach (var connection in global::FPMXLClient.Connection.ConnectionManager.GetAllInitializedConnections().Values.OfType<global::FPMXLClient.Connection.FireflyConnection>())
                connection.ResetData();
            PlanningSessionStateChanged?.Invoke(null, EventArgs.Empty);
        }

        public static void CommitChanges(global::FPMXLClient.Common.ConnectionDescriptor cd)
        {
            SessionOf(cd)?.CommitSession();
            PlanningSessionStateChanged?.Invoke(null, EventArgs.Empty);
        }

        internal static void OnSessionStateChanged(global::FPMXLClient.Common.ConnectionDescriptor cd) => PlanningSessionStateChanged?.Invoke(cd, EventArgs.Empty);

        public static bool HasOpenedSession(object arg0) => SessionOf(arg0)?.HasSessionChanges == true;
        public static event EventHandler PlanningSessionStateChanged;
    }
}
