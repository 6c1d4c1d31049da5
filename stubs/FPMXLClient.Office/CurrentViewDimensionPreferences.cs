// Stand-in for FPMXLClient.Office.CurrentViewDimensionPreferences, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class CurrentViewDimensionPreferences
    {
        public dynamic Dimension { get; set; }
        public dynamic DisplayProperty { get; set; }
        public dynamic LastSelectedMembers { get; set; }
        public int Order { get; set; }
        public dynamic SelectedMember { get; set; }
    }
}
