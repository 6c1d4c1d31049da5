// Stand-in for FPMXLClient.Connection.BPC10Connection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class BPC10Connection
    {
        public void BuildSsoConnectionInfo(ref string headers, ref string postData) { }
        public void DoReferalAction(object absoluteUri, object useGetMethod, string actionLinkSetXml, global::FPMXLClient.Common.ConnectionDescriptor connectionDescriptor) { }
        public dynamic FirefoxCompatibility { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.ReportManagement.DocumentInfo> GetAllDocument() => default;
        public dynamic GetAllDrillThroughsToUrl(object appId) => default;
        public global::FPMXLClient.Common.MaintenancePackage[] GetAvailableUpdates(string addInVersion) => default;
        public global::FPMXLClient.BPCProxy.DrillThrough.ToPage.ExcelData GetDrillThroughPageForExcel(string applicationId, string drillKey, global::FPMXLClient.Common.EpmTuple tuple) => default;
        public string GetDrillThroughPageForURL(string applicationId, string drillKey, global::FPMXLClient.Common.EpmTuple pageAxisTuple) => default;
        public string GetDrillThroughUrl(string applicationId, string drillThroughToURLId, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> members, out bool isReverseMode) { isReverseMode = default; return default; }
        public string GetReetranceInfo() => default;
        public global::FPMXLClient.Common.MaintenancePackageChunk GetUpdateChunk(object version, int arg1) => default;
    }
}
