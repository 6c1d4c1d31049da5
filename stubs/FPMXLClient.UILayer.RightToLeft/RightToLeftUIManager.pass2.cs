// Stand-in for FPMXLClient.UILayer.RightToLeft.RightToLeftUIManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.RightToLeft
{
    public partial class RightToLeftUIManager
    {
        public void RightToLeft(object arg0) { }
    }
}
