// Stand-in for FPMXLClient.DataManager.Data.BPC10.Package, a Data Manager package of the planning server as
// the Data Manager library names it (not in the repository): the same package as FPMXLClient.Package.
namespace FPMXLClient.DataManager.Data.BPC10
{
    public partial class Package : FPMXLClient.Package
    {
    }
}
