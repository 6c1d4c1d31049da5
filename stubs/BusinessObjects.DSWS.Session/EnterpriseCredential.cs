// Stand-in for BusinessObjects.DSWS.Session.EnterpriseCredential, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace BusinessObjects.DSWS.Session
{
    public partial class EnterpriseCredential : Credential
    {
        public EnterpriseCredential() {  }
        public string AuthType { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
    }
}
