// Stand-in for FPMXLClient.OlapUtilities.FireflyOlapUtilityWrapper (product library): the IFireflyOlapUtility service that ObjectHelper registers.
namespace FPMXLClient.OlapUtilities
{
    public partial class FireflyOlapUtilityWrapper : IFireflyOlapUtility
    {
    }
}
