// Stand-in for FPMXLClient.ReportManagement.CellInfo (second part): the constructor its subclasses
// (NamedSetCellInfo, PropertyCellInfo, AllCellInfo) start from.
namespace FPMXLClient.ReportManagement
{
    public partial class CellInfo
    {
        protected CellInfo() { }
    }
}
