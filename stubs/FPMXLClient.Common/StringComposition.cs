// Stand-in for FPMXLClient.Common.StringComposition, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them (the constructors: key, value, extendedValue).
using System;

namespace FPMXLClient.Common
{
    public partial class StringComposition
    {
        public StringComposition(string name, object arg1, string fullName) { key = name; value = arg1 as string; extendedValue = fullName; }
        public StringComposition(object dependentReportIdent, object dependentReportIdent2) { key = dependentReportIdent as string; value = dependentReportIdent2 as string; }
        public string extendedValue { get; set; }
        public string key { get; set; }
        public string value { get; set; }
    }
}
