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
        public static Credentials CreateWithWebCredentialsType() => default;
        public static Credentials CreateWithWindowsAndCurrentIdentity() => default;
        public dynamic CredentialsType { get; set; }
        public dynamic SAMLInformation { get; set; }
        public dynamic SSOInformation { get; set; }
    }
}
