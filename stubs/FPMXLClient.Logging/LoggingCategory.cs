// Stand-in for FPMXLClient.Logging.LoggingCategory, part of a library of the product that the repository does not hold.
// The categories src/ logs under; each log line names its category.
namespace FPMXLClient.Logging
{
    public enum LoggingCategory
    {
        AnalyzerOne,
        AnalyzerOneAddIns,
        AnalyzerOneAutomation,
        AnalyzerOneDMAutomation,
        AnalyzerOneEVFunctions,
        AnalyzerOneExcelClientUIMacro,
        AnalyzerOneExcelEvents,
        AutoUpdate,
        BPF,
        Charts,
        Common,
        Connection,
        Connection_FIREFLY,
        DataManager,
        EVDRE,
        FilesManagement,
        Logon,
        OfficeWrappers,
        OfficeWrappersPowerPoint,
        OfficeWrappersWord,
        OlapUtilities,
        ReportManagement,
        RibbonUtilities,
        Temp,
        UILayer,
        WPFUILayer,
    }
}
