// Stand-in for FPMXLClient.Connection.ProviderSupport, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ProviderSupport
    {
        public static dynamic GetDefaultUrl(global::FPMXLClient.Common.ConnectionClass arg0) => default;
        public static System.Collections.Generic.List<global::FPMXLClient.Common.EPMProviderAuthenticationMethod> GetEPMProviderAuthenticationMethods(string providerName) => default;
        public static bool HasCapability(object conDesc, object accurateHierarchySiblings) => LocalServerHas(conDesc, accurateHierarchySiblings);
        public static bool IsGenericXmlaProvider(string providerName) => default;
        public static bool IsHanaODBOProvider(string providerName) => default;
        public static bool UseExtendedPtiesForConnection(object providerName) => default;
    }
}
