// Stand-in for FPMXLClient.RibbonUtilies.ContextualMenuItem, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.RibbonUtilies
{
    public partial class ContextualMenuItem
    {
        public bool Enabled() => default;
        public int Id { get; set; }
        public System.Nullable<NativeContextualMenuItemId> NextId { get; set; }
        public dynamic Visible() => default;
    }
}
