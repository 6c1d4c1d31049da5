// Stand-in for FPMXLClient.Common.StringComposition, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class StringComposition
    {
        public StringComposition(object name, object arg1, object fullName) {  }
        public StringComposition(object dependentReportIdent, object dependentReportIdent2) {  }
        public dynamic extendedValue { get; set; }
        public string key { get; set; }
        public string value { get; set; }
    }
}
