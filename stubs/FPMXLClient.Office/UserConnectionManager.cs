// Stand-in for FPMXLClient.Office.UserConnectionManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class UserConnectionManager
    {
        public System.Collections.Generic.List<global::FPMXLClient.Connection.IUserConnection> LoadUserConnections(params global::FPMXLClient.Common.ConnectionClass[] connectionClasses) => LoadAllUserConnections().FindAll(uc => uc.ConnectionDescriptor is global::FPMXLClient.Common.ConnectionDescriptor d && System.Array.IndexOf(connectionClasses ?? new global::FPMXLClient.Common.ConnectionClass[0], d.ConnClass) >= 0);
        public static UserConnectionManager Instance { get; } = new UserConnectionManager();
    }
}
