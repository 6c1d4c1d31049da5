// Stand-in for FPMXLClient.XLServices.Data.DuplicatedIdMemberException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.XLServices.Data
{
    public partial class DuplicatedIdMemberException : System.Exception
    {
        public DuplicatedIdMemberException(string message) : base(message) { }
        public dynamic DuplicatedId { get; set; }
    }
}
