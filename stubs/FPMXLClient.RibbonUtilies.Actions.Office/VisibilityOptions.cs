// Stand-in for FPMXLClient.RibbonUtilies.Actions.Office.VisibilityOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.RibbonUtilies.Actions.Office
{
    public partial class VisibilityOptions
    {
        public VisibilityOptions() {  }
    }
}
