// Stand-in for FPMXLClient.Authentication.PasswordChangeEventArgs, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Authentication
{
    public partial class PasswordChangeEventArgs
    {
        public dynamic NewPassword { get; set; }
        public dynamic OldPassword { get; set; }
        public dynamic User { get; set; }
    }
}
