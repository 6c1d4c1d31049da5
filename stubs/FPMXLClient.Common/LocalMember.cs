// Stand-in for FPMXLClient.Common.LocalMember, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class LocalMember
    {
        public bool Activate { get; set; }
        public bool IsAGroupingLocalMember { get; set; }
    }
}
