// Stand-in for FPMXLClient.Connection.AlreadyExistingCustomMemberException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class AlreadyExistingCustomMemberException : System.Exception
    {
        public AlreadyExistingCustomMemberException(string message) : base(message) { }
        public dynamic CustomMemberID { get; set; }
    }
}
