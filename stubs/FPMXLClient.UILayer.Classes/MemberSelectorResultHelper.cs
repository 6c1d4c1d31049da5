// Stand-in for FPMXLClient.UILayer.Classes.MemberSelectorResultHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Classes
{
    public partial class MemberSelectorResultHelper
    {
        public static dynamic Build(object arg0, object application) => default;
        public static dynamic Build(object arg0, object arg1, object displayProperty, object olapApplication) => default;
    }
}
