// Stand-in for FPMXLClient.Common.BPCMS10Connection, part of a library of the product that the repository does not hold.
// This part gives the type the connection base (which implements IConnection) that src/ converts it to.
namespace FPMXLClient.Common
{
    public partial class BPCMS10Connection : global::FPMXLClient.Connection.ConnectionImpl
    {
    }
}
