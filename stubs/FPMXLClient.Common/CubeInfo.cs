// Stand-in for FPMXLClient.Common.CubeInfo, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class CubeInfo
    {
        public CubeInfo() {  }
        public dynamic ConnectionName { get; set; }
        public dynamic ConnectionString { get; set; }
        public string CubeName { get; set; }
        public EPMProviderAuthenticationMethod EPMProviderAuthenticationMethod { get; set; }
        public dynamic GetProviderName() => default;
        public string HierarchiesForMembersToLoad { get; set; }
        public string HierarchiesForPropertiesAndMemberToLoad { get; set; }
        public dynamic SapPortalString { get; set; }
        public void SetConnectionStringValue(string arg0) { }
        public dynamic UseNavigationAttribute { get; set; }
        public dynamic XMLATargetApplication { get; set; }
    }
}
