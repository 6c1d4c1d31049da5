// Stand-in for FPMXLClient.Connection.ConnectionImpl, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ConnectionImpl
    {
        public global::FPMXLClient.OlapUtilities.IOlapApplication GetActiveApplication() => null;
        public object GetApplication(string queryTechnicalName) => default;
        public object GetApplicationDescription(object applicationName) => default;
        public object GetAppSetDescription() => default;
        public object GetAppSetName() => default;
        public dynamic GetConnectionDescriptor() => _connectionDescriptor;
        public void LoadApplication(object param) { }
        public global::FPMXLClient.XLServices.Data.ObjectsToLoadOnDemand ObjectsToLoadOnDemand { get; set; }
    }
}
