// Stand-in for FPMXLClient.Common.Credentials, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class Credentials
    {
        public Credentials(object arg0, object arg1, object arg2) { UserLogin = arg0 as string; UserPassword = arg1 as string; Language = arg2 as string; }
        public Credentials() {  }
        public Credentials(object arg0) { var other = arg0 as Credentials; if (other != null) { UserLogin = other.UserLogin; UserPassword = other.UserPassword; Language = other.Language; SAPLogonTicket = other.SAPLogonTicket; BOESession = other.BOESession; } }
        public string BOESession { get; set; }
        public string CustomData { get; set; }
        public string GetPasswordDecrypt() => UserPassword;
        public string GetUserDecrypt() => UserLogin;
        public string Language { get; set; }
        public string SAPLogonTicket { get; set; }
        public dynamic SapPassport { get; set; }
        public dynamic UserCUID { get; set; }
        public string UserLogin { get; set; }
        public string UserPassword { get; set; }
        public dynamic X509Certificate { get; set; }
    }
}
