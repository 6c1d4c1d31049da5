// Stand-in for FPMXLClient.Common.MemberExpandParameters, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class MemberExpandParameters
    {
        public MemberExpandParameters() {  }
        public dynamic FromLevel { get; set; }
        public dynamic ToLevel { get; set; }
        public bool TotalBefore { get; set; }
    }
}
