// Stand-in for FPMXLClient.UILayer.Classes.BrowserFilter, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Classes
{
    public partial class BrowserFilter
    {
        public BrowserFilter(string arg0, object iDS_DM_FILE_FILTER_ALL) {  }
        public static string ArrayToStringFilters(object arg0) => default;
        public static string ArrayToStringFilters(object arg0, string arg1) => default;
        public static dynamic ConversionFilesBrowserFilters { get; set; }
        public static BrowserFilter doFilter { get; set; }
        public static dynamic GetBrowserListFromOfficeApplication() => default;
        public static BrowserFilter ppFilter { get; set; }
        public static dynamic TransformationFilesBrowserFilters { get; set; }
        public static BrowserFilter xlFilter { get; set; }
    }
}
