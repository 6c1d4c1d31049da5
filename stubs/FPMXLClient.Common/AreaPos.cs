// Stand-in for FPMXLClient.Common.AreaPos, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class AreaPos
    {
        public AreaPos(int arg0, int column, int areaIndex, bool arg3) {  }
        public AreaPos(int row, int column, int arg2) {  }
        public dynamic AreaIndex { get; set; }
    }
}
