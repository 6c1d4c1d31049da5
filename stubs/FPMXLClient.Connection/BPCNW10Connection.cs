// Stand-in for FPMXLClient.Connection.BPCNW10Connection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class BPCNW10Connection
    {
        public BPCNW10Connection() {  }
        public bool TryGetSapLogonTicket(out string sapLogOnTicket) { sapLogOnTicket = default; return default; }
    }
}
