// Stand-in for FPMXLClient.Common.FILE_BROWSER_DIALOG_TYPE, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class FILE_BROWSER_DIALOG_TYPE
    {
        public static dynamic Open { get; set; }
        public static dynamic OPEN { get; set; }
        public static dynamic OPENSAVEFILE { get; set; }
        public static dynamic PREVIEW_ONLY { get; set; }
        public static dynamic Save { get; set; }
        public static dynamic SAVE { get; set; }
    }
}
