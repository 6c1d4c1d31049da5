// Stand-in for FPMXLClient.RibbonReader.Helpers.DuplicatedIdMemberException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.RibbonReader.Helpers
{
    public partial class DuplicatedIdMemberException : System.Exception
    {
        public DuplicatedIdMemberException(string message) : base(message) { }
        public dynamic DuplicatedId { get; set; }
    }
}
