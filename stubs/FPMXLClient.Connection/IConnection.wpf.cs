// Stand-in for FPMXLClient.Connection.IConnection, part of a library of the product that the repository does not hold.
// What the planning-function pane asks a connection: whether its provider can do something.
namespace FPMXLClient.Connection
{
    public partial interface IConnection
    {
        bool HasCapability(global::FPMXLClient.Common.ProviderCapability capability);
    }
}
