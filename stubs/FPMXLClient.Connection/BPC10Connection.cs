// Stand-in for FPMXLClient.Connection.BPC10Connection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values; the documents kept for cells'
// contexts are the local server's.
using System;

namespace FPMXLClient.Connection
{
    public partial class BPC10Connection
    {
        public void BuildSsoConnectionInfo(ref string headers, ref string postData) { }
        public void DoReferalAction(object absoluteUri, object useGetMethod, string actionLinkSetXml, global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor) { }
        public dynamic FirefoxCompatibility { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.ReportManagement.DocumentInfo> GetAllDocument() => LocalServer.Through(this).GetContextDocuments();
        public global::FPMXLClient.Common.MaintenancePackage[] GetAvailableUpdates(string addInVersion) => default;
        public string GetReetranceInfo() => default;
        public global::FPMXLClient.Common.MaintenancePackageChunk GetUpdateChunk(object version, int arg1) => default;
    }
}
