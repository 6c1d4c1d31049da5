// Stand-in for FPMXLClient.Connection.ConnectionImpl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ConnectionImpl
    {
        public global::FPMXLClient.OlapUtilities.IOlapApplication GetActiveApplication() => GetApplication((object)_activeApplicationName);
        public object GetApplication(string queryTechnicalName) => GetApplication((object)queryTechnicalName);
        // The descriptions the server gives the connected environment and its models; null when not connected (a session that
        // the server ended still answers them).
        public object GetApplicationDescription(object applicationName) => GetCredentials() == null ? null : (string)LocalServer.Instance.GetModel(EnvironmentName, applicationName as string)?.Attribute("Description");
        public object GetAppSetDescription() => GetCredentials() == null ? null : (string)LocalServer.Instance.GetEnvironment(EnvironmentName).Attribute("Description");
        public object GetAppSetName() => GetCredentials() == null ? null : (string)LocalServer.Instance.GetEnvironment(EnvironmentName).Attribute("Name");
        // The environment of a live session only: the server's stores and work status refuse a session that it ended.
        internal string LiveAppSetName => _credentials == null ? null : (string)GetAppSetName();
        public dynamic GetConnectionDescriptor() => _connectionDescriptor;
        public void LoadApplication(object param) => LoadApplication(param as string);
        public global::FPMXLClient.XLServices.Data.ObjectsToLoadOnDemand ObjectsToLoadOnDemand { get; set; }
        // The environment of the connection's models, with the connected user and the tasks the server grants that user.
        private BPC10Appset BuildAppset()
        {
            var user = new BPC10User { Name = _credentials?.GetUserDecrypt() };
            foreach (var id in LocalServer.Instance.GetUserTasks(user.Name))
                user.Tasks.Add(new BPC10Task { Id = id });
            return new BPC10Appset { Name = (string)GetAppSetName(), User = user };
        }
    }
}
