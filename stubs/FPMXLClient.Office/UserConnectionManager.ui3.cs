// Stand-in for FPMXLClient.Office.UserConnectionManager, part of a library of the product that the repository does not hold.
// This part holds the store lookup: the manager hands out the store that persists a user connection (here itself),
// and the store keeps the persisted connections in memory.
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
            _persistedUserConnections.Remove(userConnection);
            _persistedUserConnections.Add(userConnection);
        }

        public void Delete(global::FPMXLClient.Connection.IUserConnection userConnection)
        {
            _persistedUserConnections.Remove(userConnection);
        }
    }
}
