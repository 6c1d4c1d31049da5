// Stand-in for FPMXLClient.Persistence.BlockScreenUpdate, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence
{
    public partial class BlockScreenUpdate
    {
        public BlockScreenUpdate(object arg0) {  }
        public event EventHandler AskToUnblock;
        public void Block() { }
        public void Unblock() { }
        public void Unblock(bool arg0) { }
    }
}
