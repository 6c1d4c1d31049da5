// Stand-in for FPMXLClient.IeHelper, part of a library of the product that the repository does not hold:
// opens a web page in a new browser window (src/ calls it from namespace FPMXLClient; the name cannot live in
// FPMXLClient.Common, where IeHelper is a namespace). The system's default browser opens the address;
// request headers and post data cannot be handed to it and are left out.
using System.Diagnostics;

namespace FPMXLClient
{
    public static class IeHelper
    {
        public static void LaunchIeInNewWindow(string url, object targetFrame = null, object firefoxCompatibility = null, string headers = null, string postData = null)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
