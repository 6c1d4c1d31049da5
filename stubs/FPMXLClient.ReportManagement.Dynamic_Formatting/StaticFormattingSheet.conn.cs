// Stand-in for FPMXLClient.ReportManagement.Dynamic_Formatting.StaticFormattingSheet (product library): the IStaticFormattingSheet service that ObjectHelper registers.
namespace FPMXLClient.ReportManagement.Dynamic_Formatting
{
    public partial class StaticFormattingSheet : IStaticFormattingSheet
    {
    }
}
