// Stand-in for FPMXLClient.ReportManagement.HiddenOfflineSheetManager (product library): the IHiddenOfflineSheetManager service that ObjectHelper registers.
namespace FPMXLClient.ReportManagement
{
    public partial class HiddenOfflineSheetManager : IHiddenOfflineSheetManager
    {
    }
}
