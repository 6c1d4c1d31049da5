// Stand-in for FPMXLClient.Connection.FireflyConnection (product library): the planning session of a connection to a BW
// system of the local server. Values sent to an input-ready query (a transfer, or the first step of a save) are kept in
// the session and read back through it; committing the session writes them to the server (LocalServer.Values.cs),
// resetting it (abort, rollback) drops them; opening and resetting it raise PlanningSessionStateChanged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.Connection
{
    public partial class FireflyConnection
    {
        private sealed class SessionValue
        {
            public string Environment;
            public string Model;
            public IDictionary<string, string> Members;
            public decimal? Value;
        }

        private readonly Dictionary<string, SessionValue> _session = new Dictionary<string, SessionValue>(StringComparer.OrdinalIgnoreCase);

        private static string KeyOf(string model, IDictionary<string, string> members) =>
            model + "|" + string.Join(";", members.OrderBy(m => m.Key, StringComparer.OrdinalIgnoreCase).Select(m => m.Key + "=" + m.Value));

        // Whether values were sent to the session and not yet committed or reset.
        public bool HasSessionChanges => _session.Count > 0;

        internal void SetSessionValue(string environment, string model, IDictionary<string, string> members, decimal? value)
        {
            bool opens = _session.Count == 0;
            _session[KeyOf(model, members)] = new SessionValue { Environment = environment, Model = model, Members = members, Value = value };
            if (opens)
                global::FPMXLClient.ReportManagement.PlanningSessionManager.OnSessionStateChanged(GetConnectionDescriptor() as global::FPMXLClient.Common.ConnectionDescriptor);
        }

        internal bool TryGetSessionValue(string model, IDictionary<string, string> members, out decimal? value)
        {
            value = null;
            if (!_session.TryGetValue(KeyOf(model, members), out var kept))
                return false;
            value = kept.Value;
            return true;
        }

        // Writes the values of the session to the server and closes it.
        public void CommitSession()
        {
            foreach (var kept in _session.Values)
                LocalServer.Instance.SetValue(kept.Environment, kept.Model, kept.Members, kept.Value);
            _session.Clear();
        }

        // Drops the values of the session (a rollback, an abort): the queries read the server's values again. A session that
        // held values is closed, and says so as a commit does.
        public void ResetData()
        {
            if (_session.Count == 0)
                return;
            _session.Clear();
            global::FPMXLClient.ReportManagement.PlanningSessionManager.OnSessionStateChanged(GetConnectionDescriptor() as global::FPMXLClient.Common.ConnectionDescriptor);
        }
    }
}
