// Stand-in for FPMXLClient.BOEIntegration.BOEUtil, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. A BOE server is valid when the
// BI platform that the local server plays answers at its name.
using System;

namespace FPMXLClient.BOEIntegration
{
    public partial class BOEUtil
    {
        public static bool CheckBOEServer(string bOEServerName) => global::FPMXLClient.Connection.LocalServer.Instance.HasBIPlatform(bOEServerName);
        public static string[] GetBOEAuthenticationMethods(object bOEServer) => default;
        public static string GetBOESessionWebServicesUrl(string boeServerName) => default;
    }
}
