// Stand-in for FPMXLClient.Office.ExcelReportInformationToFormat, part of a library of the product that the repository does not hold:
// what a report's formatting needs to know (its intelligent formatting settings).
namespace FPMXLClient.Office
{
    public partial class ExcelReportInformationToFormat
    {
        public dynamic IntelligentFormatting { get; set; }
    }
}
