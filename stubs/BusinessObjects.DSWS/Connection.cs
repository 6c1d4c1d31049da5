// Stand-in for BusinessObjects.DSWS.Connection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace BusinessObjects.DSWS
{
    public partial class Connection
    {
        public Connection(string boeSessionWebServicesUrl) {  }
        public System.Net.ICredentials Credentials { get; set; }
        public bool IsKerberosAuthenticationEnabled { get; set; }
    }
}
