// Stand-in for FPMXLClient.Connection.FireflyConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
// The connection to a BW system is in FireflyConnection.bw.cs.
using System;

namespace FPMXLClient.Connection
{
    public partial class FireflyConnection
    {
        public FireflyConnection(bool arg0) { IsForHana = arg0; }
        public void DoReferalAction(object absoluteUri, object useGetMethod, string actionLinkSetXml, global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor) { }
        public new global::FPMXLClient.OlapUtilities.IOlapApplication GetApplication(string applicationName) => GetApplication((object)applicationName);
        public string GetQueryDisplayName(string query) => GetApplication((object)query)?.VariableContainer?.QueryDisplayName;
        public static bool HasQueryInstanciated() => global::FPMXLClient.OlapUtilities.Variables.VariableContainerList.Instance.GetVariableContainerList().Count > 0;
        public static bool InstanceCreated { get; set; }
        public bool IsForHana { get; set; }
        public static dynamic VariableManager { get; set; }
    }
}
