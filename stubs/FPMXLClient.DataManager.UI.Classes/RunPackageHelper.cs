// Stand-in for FPMXLClient.DataManager.UI.Classes.RunPackageHelper, part of a library of the product that the repository does not hold:
// runs a package: asks its prompts (the run wizard), then runs it on the server, which keeps the run's status.
using System;
using FPMXLClient.DataManager.Business;

namespace FPMXLClient.DataManager.UI.Classes
{
    public partial class RunPackageHelper
    {
        // Answers the run's status; null when the user cancels the prompts.
        public static string RunPackage(global::FPMXLClient.Package packageToRun)
        {
            var configuration = new global::FPMXLClient.Connection.Configuration();
            V10_BusinessContext.Instance.V10_GetPackagePrompt(packageToRun, configuration);
            var wizard = new global::FPMXLClient.Common.V10_WizzardManager("Run package", packageToRun.PackageId, configuration);
            if (configuration.Prompts.Count > 0 && !wizard.RunWizzard())
                return null;
            return V10_BusinessContext.Instance.V10_RunPackage(packageToRun, configuration.Prompts);
        }
    }
}
