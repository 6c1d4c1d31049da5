// Stand-in for FPMXLClient.Common.Extensions.SubmitResult, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Extensions
{
    public partial class SubmitResult
    {
        public dynamic HasErrors { get; set; }
        public int RejectCount { get; set; }
    }
}
