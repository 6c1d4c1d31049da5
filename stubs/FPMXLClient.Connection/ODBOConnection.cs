// Stand-in for FPMXLClient.Connection.ODBOConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. ApplicationLoaded is raised, with
// the model as sender, when a connection (of any kind) builds a model (ConnectionImpl.GetApplication).
using System;

namespace FPMXLClient.Connection
{
    public partial class ODBOConnection
    {
        public ODBOConnection() {  }
        public static event EventHandler ApplicationLoaded;
        internal static void RaiseApplicationLoaded(global::FPMXLClient.OlapUtilities.OlapApplication application, IConnection connection) =>
            ApplicationLoaded?.Invoke(application, new global::FPMXLClient.BOEIntegration.Providers.Interfaces.ApplicationLoadedEventArg { Connection = connection });
        public bool Connect(object conn, object cred) => default;
        public void Disconnect() { }
        public dynamic GetCubeNames() => default;
        public dynamic GetCubeProperties() => default;
        public System.Collections.Generic.List<dynamic> GetDatabaseNames() => default;
        public dynamic GetServerName() => default;
        public bool IsConnectionValid() => default;
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> LoadChildrenFromMember(global::FPMXLClient.OlapUtilities.Member member, object arg1, int from, int to, bool arg4, global::FPMXLClient.OlapUtilities.OlapApplication application) => default;
        public void LoadMemberProperties(global::FPMXLClient.OlapUtilities.IOlapApplication sourceApplication, global::FPMXLClient.OlapUtilities.Member sourceMember) { }
        public void LoadPropertyForMembers(System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> membersSource, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Property> propertiesSource, object hierarchy, global::FPMXLClient.OlapUtilities.IOlapApplication sourceApplication) { }
        public System.Collections.Generic.Dictionary<string, global::FPMXLClient.OlapUtilities.Member> QueryMembers(System.Collections.Generic.List<string> arg0, object beginWith, string propForSearch, global::FPMXLClient.OlapUtilities.Dimension dimension, global::FPMXLClient.OlapUtilities.Hierarchy hierarchy, object arg5, bool tryOnKeyIfNotFound, int from, int to, global::FPMXLClient.OlapUtilities.OlapApplication application, bool arg10) => default;
        public void SetDatabase(string id) { }
    }
}
