// Stand-in for FPMXLClient.Common.IEPMExcelHelper, part of a library of the product that the repository does not hold:
// the service form of EPMExcelHelper that ObjectHelper registers (src/ calls no member of it).
namespace FPMXLClient.Common
{
    public interface IEPMExcelHelper
    {
    }
}
