// Stand-in for FPMXLClient.Context.TextRange, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Context
{
    public partial class TextRange
    {
        public TextRange(object startOffset, object arg1) {  }
        public static dynamic Deleted { get; set; }
    }
}
