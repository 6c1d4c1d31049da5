// Stand-in for FPMXLClient.Office.UserConnectionManager, part of a library of the product that the repository does not hold.
// This part holds the store lookup: the manager hands out the store that persists a user connection (here itself),
// and the store keeps the persisted connections in the user's file (UserConnectionManager.server.cs).
using System;
using System.Collections.Generic;

namespace FPMXLClient.Office
{
    public partial class UserConnectionManager
    {
        private readonly List<global::FPMXLClient.Connection.IUserConnection> _persistedUserConnections = new List<global::FPMXLClient.Connection.IUserConnection>();

        public UserConnectionManager this[global::FPMXLClient.Connection.IUserConnection userConnection] => this;

        public void Update(global::FPMXLClient.Connection.IUserConnection userConnection)
        {
            if (userConnection == null) return;
            lock (_sync)
            {
                var index = Persisted.FindIndex(uc => uc.Id == userConnection.Id);
                if (userConnection is global::FPMXLClient.Connection.UserConnection kept)
                    kept.IsPersisted = true;
                if (index >= 0)
                    _persistedUserConnections[index] = userConnection;
                else
                    _persistedUserConnections.Add(userConnection);
                Save();
            }
        }

        public void Delete(global::FPMXLClient.Connection.IUserConnection userConnection)
        {
            if (userConnection == null) return;
            lock (_sync)
            {
                if (Persisted.RemoveAll(uc => uc.Id == userConnection.Id) > 0)
                    Save();
            }
        }
    }
}
