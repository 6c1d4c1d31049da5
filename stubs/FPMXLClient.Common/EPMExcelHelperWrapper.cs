// Stand-in for FPMXLClient.Common.EPMExcelHelperWrapper, part of a library of the product that the repository does not hold:
// the IEPMExcelHelper service that ObjectHelper registers.
namespace FPMXLClient.Common
{
    public partial class EPMExcelHelperWrapper : IEPMExcelHelper
    {
    }
}
