// Stand-in for FPMXLClient.Common.BPCCredentials, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class BPCCredentials : Credentials
    {
        public BPCCredentials(object httpCustomClientCredentialType, Credentials credentials)
        {
            CredentialsType = httpCustomClientCredentialType;
            if (credentials != null) { UserLogin = credentials.UserLogin; UserPassword = credentials.UserPassword; Language = credentials.Language; BOESession = credentials.BOESession; CustomData = credentials.CustomData; SAPLogonTicket = credentials.SAPLogonTicket; SapPassport = credentials.SapPassport; UserCUID = credentials.UserCUID; X509Certificate = credentials.X509Certificate; }
        }
        public BPCCredentials(object clientCertificate, object arg1, object arg2, object arg3) { CredentialsType = clientCertificate; }
        public BPCCredentials(object sAML) { CredentialsType = sAML; }
        public BPCCredentials() {  }
        // Credentials of the kind a web (SAML) sign-in fills in later.
        public static Credentials CreateWithWebCredentialsType() => new BPCCredentials(global::FPMXLClient.Common.Connection.HttpCustomClientCredentialType.SAML);
        // The signed-in Windows user, without a password (seamless sign-in).
        public static Credentials CreateWithWindowsAndCurrentIdentity() => new BPCCredentials(global::FPMXLClient.Common.Connection.HttpCustomClientCredentialType.Seamless, new Credentials(System.Environment.UserName, null, null));
        public dynamic CredentialsType { get; set; }
        public dynamic SAMLInformation { get; set; }
        public dynamic SSOInformation { get; set; }
    }
}
