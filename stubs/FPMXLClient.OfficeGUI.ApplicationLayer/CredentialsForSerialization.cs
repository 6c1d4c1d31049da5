// Stand-in for FPMXLClient.OfficeGUI.ApplicationLayer.CredentialsForSerialization, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OfficeGUI.ApplicationLayer
{
    public partial class CredentialsForSerialization
    {
        public CredentialsForSerialization() {  }
        public global::FPMXLClient.Common.Credentials Credentials { get; set; }
    }
}
