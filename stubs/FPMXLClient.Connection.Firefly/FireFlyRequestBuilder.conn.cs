// Stand-in for FPMXLClient.Connection.Firefly.FireFlyRequestBuilder (product library): the IFireFlyRequestBuilder service that ObjectHelper registers.
namespace FPMXLClient.Connection.Firefly
{
    public partial class FireFlyRequestBuilder : IFireFlyRequestBuilder
    {
    }
}
