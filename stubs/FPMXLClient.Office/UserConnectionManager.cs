// Stand-in for FPMXLClient.Office.UserConnectionManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class UserConnectionManager
    {
        public System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> LoadUserConnections(object eVDRE, object nOVA) => default;
        public static UserConnectionManager Instance { get; } = new UserConnectionManager();
    }
}
