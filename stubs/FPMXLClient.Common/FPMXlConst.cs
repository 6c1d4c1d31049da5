// Stand-in for FPMXLClient.Common.FPMXlConst, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
// ApplicationDataBaseFolderPath is the add-in's folder under the user's application-data folder (logs, preferences,
// metadata...); it ends with a directory separator, as its callers expect.
using System;
using System.IO;

namespace FPMXLClient.Common
{
    public partial class FPMXlConst
    {
        private static string _applicationDataBaseFolderPath;

        public static string ApplicationDataBaseFolderPath
        {
            get
            {
                return _applicationDataBaseFolderPath ?? (_applicationDataBaseFolderPath =
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FPMXLClient") + Path.DirectorySeparatorChar);
            }
            set { _applicationDataBaseFolderPath = value; }
        }
        public static bool UseMicrosoftWorkaroundForXL10TextBoxes { get; set; }
    }
}
