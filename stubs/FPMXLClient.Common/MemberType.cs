// Stand-in for FPMXLClient.Common.MemberType, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class MemberType
    {
        public static dynamic CustomizedMember { get; set; }
        public static dynamic Member { get; set; }
        public static dynamic PageHeaderMember { get; set; }
    }
}
