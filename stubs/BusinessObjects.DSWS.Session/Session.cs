// Stand-in for BusinessObjects.DSWS.Session.Session, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace BusinessObjects.DSWS.Session
{
    public partial class Session
    {
        public void ChangePassword(string oldPassword, string newPassword) { }
        public SessionInfo Login(EnterpriseCredential credential) => default;
        public void loginWithSerializedSession(string boeSerializedSession, object arg1) { }
        public void Logout() { }
        public void ResetSessionTimeOut() { }
    }
}
