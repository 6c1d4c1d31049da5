// Stand-in for FPMXLClient.Common.ConnectionDescriptor, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ConnectionDescriptor
    {
        public static bool AreEqual(object dataManagerConnectionDescriptor, object arg1) => default;
        public static bool AreEqualAtApplicationLevel(object conn, object arg1) => default;
        public static bool AreOnSameServer(object arg0, object connectionDescriptor) => default;
        public static dynamic Build(object localhost) => default;
        public static ConnectionDescriptor BuildFromName(object convertedrspString) => default;
        public object Clone() => default;
        public ConnectionClass ConnClass { get; set; }
        public object Environment { get; set; }
        public bool Equals(object activeConnDesc) => default;
        public static dynamic GetApplicationLevelEqualityComparer() => default;
        public string GetApplicationName() => default;
        public string GetDisplayName() => default;
        public string GetPersistName() => default;
        public dynamic GetPersistNameForCurrentView() => default;
        public string GetProperty(object url) => default;
        public bool HasCapability(object scenarioWorkflow) => default;
        public bool IsBpc() => default;
        public bool IsBpcMs() => default;
        public bool IsFireFly() => default;
        public bool IsLocal() => default;
        public dynamic ReportedModelLink { get; set; }
        public void SetApplicationName(object application) { }
        public void SetProperty(object applicationSet, object appset) { }
        public enum ConnProperties { ConnFireFlyAuthenticationMethod, ConnFireFlyQuery, ConnFireFlySystem, PlanningSequence }
    }
}
