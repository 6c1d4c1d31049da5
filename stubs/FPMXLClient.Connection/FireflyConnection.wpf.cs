// Stand-in for FPMXLClient.Connection.FireflyConnection, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ converts it to.
namespace FPMXLClient.Connection
{
    public partial class FireflyConnection : ConnectionImpl
    {
    }
}
