// Stand-in for FPMXLClient.RibbonUtilies.ContextualMenuButton, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.RibbonUtilies
{
    public partial class ContextualMenuButton : ContextualMenuItem
    {
        public ContextualMenuButton() {  }
        public dynamic Action { get; set; }
        public bool BeginGroup { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
    }
}
