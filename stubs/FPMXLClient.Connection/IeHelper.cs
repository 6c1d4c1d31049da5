// Stand-in for IeHelper, a helper of a library of the product that the repository does not hold: it opens a URL in
// a new browser window. Here the system's default browser opens it (Process.Start); the extra request headers and
// post data of the call cannot be handed to that browser and are left aside.
using System.Diagnostics;

namespace FPMXLClient.Connection
{
    public static class IeHelper
    {
        public static void LaunchIeInNewWindow(string url) => LaunchIeInNewWindow(url, null, null, null, null);

        public static void LaunchIeInNewWindow(string url, object targetFrame, object firefoxCompatibility, string headers) => LaunchIeInNewWindow(url, targetFrame, firefoxCompatibility, headers, null);

        public static void LaunchIeInNewWindow(string url, object targetFrame, object firefoxCompatibility, string headers, string postData)
        {
            if (string.IsNullOrEmpty(url)) return;
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
