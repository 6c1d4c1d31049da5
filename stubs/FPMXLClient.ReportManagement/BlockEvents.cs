// Stand-in for FPMXLClient.ReportManagement.BlockEvents, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class BlockEvents
    {
        public BlockEvents() {  }
        public void Block() { }
        public static bool Blocked { get; set; }
        public void Unblock() { }
        public void Unblock(bool arg0) { }
    }
}
