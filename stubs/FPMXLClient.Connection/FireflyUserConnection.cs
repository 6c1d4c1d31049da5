// Stand-in for FPMXLClient.Connection.FireflyUserConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class FireflyUserConnection : UserConnection
    {
        public FireflyUserConnection() {  }
        public FireflyUserConnection(FireflyConnectionDescriptor arg0) { base.ConnectionDescriptor = arg0; }
        public new FireflyConnectionDescriptor ConnectionDescriptor { get => base.ConnectionDescriptor as FireflyConnectionDescriptor; set => base.ConnectionDescriptor = value; }
        public static System.Collections.Generic.IEqualityComparer<global::FPMXLClient.Utils.Extensions.IFireflyUserConnection> GetApplicationIndependantComparer() => System.Collections.Generic.EqualityComparer<global::FPMXLClient.Utils.Extensions.IFireflyUserConnection>.Default;
        public void SetVisible(bool arg0) { }
        public string X509CertificateFullName { get; set; }
    }
}
