// Stand-in for FPMXLClient.Common.Exception.MustChangePasswordException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Exception
{
    public partial class MustChangePasswordException : System.Exception
    {
        public MustChangePasswordException(string message) : base(message) { }
        public string ChangePasswordUrl { get; set; }
        public string Message { get; set; }
    }
}
