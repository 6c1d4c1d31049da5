// Stand-in for FPMXLClient.Common.SAPPassportHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class SAPPassportHelper
    {
        public SAPPassportHelper() {  }
        public static string CORRELATION_HEADER { get; set; }
        public void GetPassport(out string correlationId, out string passport) { correlationId = default; passport = default; }
        public static string PASSPORT_HEADER { get; set; }
    }
}
