// Stand-in for FPMXLClient.Common.BPCMS10Connection, part of a library of the product that the repository does not hold.
// This part gives the type its base: a planning server connection (BPC10Connection, over the connection base that implements
// IConnection), which src/ tests the active connection for (journals, content library, web actions).
namespace FPMXLClient.Common
{
    public partial class BPCMS10Connection : global::FPMXLClient.Connection.BPC10Connection
    {
    }
}
