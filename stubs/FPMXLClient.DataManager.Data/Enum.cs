// Stand-in for FPMXLClient.DataManager.Data.Enum, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.Data
{
    public partial class Enum
    {
        public enum CopyMoveMode { Copy, Move }
    }
}
