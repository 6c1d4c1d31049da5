// Stand-in for FPMXLClient.Office.EpmExcelSheetFactory, part of a library of the product that the repository does not hold:
// it wraps a worksheet into an EPMExcelSheet.
namespace FPMXLClient.Office
{
    public partial class EpmExcelSheetFactory : IEpmExcelSheetFactory
    {
        public global::FPMXLClient.Common.IEPMExcelSheet CreateSheet(object sheet) => new EPMExcelSheet(sheet) as global::FPMXLClient.Common.IEPMExcelSheet;
    }
}
