// Stand-in for FPMXLClient.RibbonUtilies.Migration.PasswordExpireException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.RibbonUtilies.Migration
{
    public partial class PasswordExpireException : System.Exception
    {
        public PasswordExpireException(string message) : base(message) { }
    }
}
