// Stand-in for FPMXLClient.Connection.BPCNW10Connection, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ converts it to: the planning server's connection (BPC10Connection), which the
// update check takes for both kinds of the server.
namespace FPMXLClient.Connection
{
    public partial class BPCNW10Connection : BPC10Connection
    {
    }
}
