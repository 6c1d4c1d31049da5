// Stand-in for FPMXLClient.Connection.BAPIODBOConnection, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ converts it to.
using System;

namespace FPMXLClient.Connection
{
    public partial class BAPIODBOConnection : ODBOConnection
    {
    }
}
