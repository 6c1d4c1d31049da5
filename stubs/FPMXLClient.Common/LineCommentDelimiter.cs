// Stand-in for FPMXLClient.Common.LineCommentDelimiter, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class LineCommentDelimiter
    {
        public static int CompareTo(string arg0) => default;
    }
}
