// Stand-in for FPMXLClient.Common.BPC10CommentConfig, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class BPC10CommentConfig
    {
        public bool Enabled { get; set; }
        public int MaxCommentValueLength { get; set; }
    }
}
