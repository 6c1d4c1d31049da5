// Stand-in for FPMXLClient.Office.IEpmExcelSheetFactory, part of a library of the product that the repository does not hold:
// the service (registered by ObjectHelper) that wraps an Excel worksheet into the add-in's sheet object.
namespace FPMXLClient.Office
{
    public interface IEpmExcelSheetFactory
    {
        global::FPMXLClient.Common.IEPMExcelSheet CreateSheet(object sheet);
    }
}
