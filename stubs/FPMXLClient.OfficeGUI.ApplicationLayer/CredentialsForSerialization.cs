// Stand-in for FPMXLClient.OfficeGUI.ApplicationLayer.CredentialsForSerialization, part of a library of the product that the repository does not hold.
// The credentials of a connection as the special copy serializes them (XML): the user, the password and the language;
// read back, they make the credentials again.
using System;
using System.Xml.Serialization;

namespace FPMXLClient.OfficeGUI.ApplicationLayer
{
    public partial class CredentialsForSerialization
    {
        public CredentialsForSerialization() {  }

        [XmlIgnore]
        public global::FPMXLClient.Common.Credentials Credentials { get; set; }

        private global::FPMXLClient.Common.Credentials Kept => Credentials ?? (Credentials = new global::FPMXLClient.Common.Credentials());

        public string UserLogin { get => Credentials?.UserLogin; set => Kept.UserLogin = value; }
        public string UserPassword { get => Credentials?.UserPassword; set => Kept.UserPassword = value; }
        public string Language { get => Credentials?.Language; set => Kept.Language = value; }
    }
}
