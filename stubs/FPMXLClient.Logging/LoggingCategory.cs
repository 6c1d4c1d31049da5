// Stand-in for FPMXLClient.Logging.LoggingCategory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Logging
{
    public partial class LoggingCategory
    {
        public static dynamic AnalyzerOne { get; set; }
        public static dynamic AnalyzerOneAddIns { get; set; }
        public static dynamic AnalyzerOneAutomation { get; set; }
        public static dynamic AnalyzerOneDMAutomation { get; set; }
        public static dynamic AnalyzerOneEVFunctions { get; set; }
        public static dynamic AnalyzerOneExcelClientUIMacro { get; set; }
        public static dynamic AnalyzerOneExcelEvents { get; set; }
        public static dynamic AutoUpdate { get; set; }
        public static dynamic BPF { get; set; }
        public static dynamic Charts { get; set; }
        public static dynamic Common { get; set; }
        public static dynamic Connection { get; set; }
        public static dynamic Connection_FIREFLY { get; set; }
        public static dynamic DataManager { get; set; }
        public static dynamic EVDRE { get; set; }
        public static dynamic FilesManagement { get; set; }
        public static dynamic Logon { get; set; }
        public static dynamic OfficeWrappers { get; set; }
        public static dynamic OfficeWrappersPowerPoint { get; set; }
        public static dynamic OfficeWrappersWord { get; set; }
        public static dynamic OlapUtilities { get; set; }
        public static dynamic ReportManagement { get; set; }
        public static dynamic RibbonUtilities { get; set; }
        public static dynamic Temp { get; set; }
        public static dynamic UILayer { get; set; }
        public static dynamic WPFUILayer { get; set; }
    }
}
