// Stand-in for FPMXLClient.ExceptionsHandling.Value, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ExceptionsHandling
{
    public partial class Value
    {
        public dynamic Text { get; set; }
    }
}
