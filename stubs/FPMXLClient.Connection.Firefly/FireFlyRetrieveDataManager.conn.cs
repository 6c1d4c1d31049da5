// Stand-in for FPMXLClient.Connection.Firefly.FireFlyRetrieveDataManager (product library): the IFireFlyRetrieveDataManager service that ObjectHelper registers.
namespace FPMXLClient.Connection.Firefly
{
    public partial class FireFlyRetrieveDataManager : IFireFlyRetrieveDataManager
    {
    }
}
