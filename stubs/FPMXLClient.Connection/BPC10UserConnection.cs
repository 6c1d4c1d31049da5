// Stand-in for FPMXLClient.Connection.BPC10UserConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class BPC10UserConnection : UserConnection
    {
        public BPC10UserConnection(global::FPMXLClient.Common.ConnectionDescriptor connDesc) { base.ConnectionDescriptor = connDesc; }
        public BPC10UserConnection() {  }
        public new global::FPMXLClient.Common.BPC10ConnectionDescriptor ConnectionDescriptor { get => base.ConnectionDescriptor as global::FPMXLClient.Common.BPC10ConnectionDescriptor; set => base.ConnectionDescriptor = value; }
        public string X509CertificateFullName { get; set; }
    }
}
