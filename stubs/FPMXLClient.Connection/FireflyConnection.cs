// Stand-in for FPMXLClient.Connection.FireflyConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class FireflyConnection
    {
        public FireflyConnection(bool arg0) {  }
        public void DoReferalAction(object absoluteUri, object useGetMethod, string actionLinkSetXml, global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor) { }
        public global::FPMXLClient.OlapUtilities.IOlapApplication GetApplication(string applicationName) => default;
        public string GetQueryDisplayName(string query) => default;
        public static bool HasQueryInstanciated() => default;
        public string InitializeOlapApplication(string fileName, string tempQueryTechnicalName, bool arg2) => default;
        public static bool InstanceCreated { get; set; }
        public bool IsForHana { get; set; }
        public void LoadApplication(object applicationName, bool arg1) { }
        public static dynamic VariableManager { get; set; }
    }
}
