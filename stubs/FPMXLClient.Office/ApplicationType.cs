// Stand-in for FPMXLClient.Office.ApplicationType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class ApplicationType
    {
        public static dynamic AppType_Excel { get; set; }
        public static dynamic Excel { get; set; }
        public static dynamic EXCEL { get; set; }
        public static dynamic ExcelInstance { get; set; }
        public static dynamic POWER_POINT { get; set; }
        public static ApplicationType Powerpoint { get; set; }
        public static dynamic PowerPoint { get; set; }
        public static dynamic PowerPointInstance { get; set; }
        public dynamic ToExtensionAppType() => default;
        public dynamic ToString() => default;
        public static dynamic Word { get; set; }
        public static dynamic WORD { get; set; }
        public static dynamic WordInstance { get; set; }
        public static dynamic WorkSheet { get; set; }
    }
}
