// Stand-in for FPMXLClient.Common.Filters.CantChangeTableSize, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Filters
{
    public partial class CantChangeTableSize : System.Exception
    {
        public CantChangeTableSize(string message) : base(message) { }
        public dynamic InnerException { get; set; }
    }
}
