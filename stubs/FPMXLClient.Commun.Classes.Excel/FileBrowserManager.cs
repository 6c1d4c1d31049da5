// Stand-in for FPMXLClient.Commun.Classes.Excel.FileBrowserManager, part of a library of the product that the repository does not hold:
// where the last choice of the file browser lies; the browser here browses the server only, so nothing is found locally.
using System;

namespace FPMXLClient.Commun.Classes.Excel
{
    public partial class FileBrowserManager
    {
        public static bool AssertElementLocation(object category, object elementType, object subFolder, object fileName) => false;
        public static global::FPMXLClient.DataManager.Common.FILE_BROWSER_CATEGORY FileBrowserCategory { get; set; }
    }
}
