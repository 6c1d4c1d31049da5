// Stand-in for FPMXLClient.UILayer.CustomMembers.CustomMemberImportExportManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.CustomMembers
{
    public partial class CustomMemberImportExportManager
    {
        public CustomMemberImportExportManager() {  }
        public bool AllowUpdates { get; set; }
        public dynamic ConnectionInfoDictionary { get; set; }
        public bool ContainsKey(object key) => default;
        public System.Collections.Generic.List<dynamic> CustomMemberList { get; set; } = new System.Collections.Generic.List<dynamic>();
        public int GetNbInvalidCustomMembers() => default;
        public int GetNbValidCustomMembers() => default;
        public void Import() { }
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<global::FPMXLClient.Common.ConnectionDescriptor, global::FPMXLClient.Office.IOfficeConnectionContainer>> ImportDestinations { get; set; } = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<global::FPMXLClient.Common.ConnectionDescriptor, global::FPMXLClient.Office.IOfficeConnectionContainer>>();
        public bool IsFileValid() => default;
        public void Load(string text) { }
        public void TagForImport(int arg0) { }
        public void UntagForImport(int arg0) { }
    }
}
