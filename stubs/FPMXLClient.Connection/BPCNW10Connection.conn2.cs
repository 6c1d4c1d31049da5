// Stand-in for FPMXLClient.Connection.BPCNW10Connection, part of a library of the product that the repository does not hold.
// This part gives the type the connection base (which implements IConnection) that src/ converts it to.
namespace FPMXLClient.Connection
{
    public partial class BPCNW10Connection : RESTConnection
    {
    }
}
