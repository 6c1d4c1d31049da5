// Stand-in for FPMXLClient.Connection.BPC10UserConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class BPC10UserConnection : UserConnection
    {
        public BPC10UserConnection(global::FPMXLClient.Common.ConnectionDescriptor connDesc) {  }
        public BPC10UserConnection() {  }
        public object ConnectionDescriptor { get; set; }
        public string X509CertificateFullName { get; set; }
    }
}
