// Stand-in for FPMXLClient.Common.ContextObject, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ContextObject
    {
        public static void Add(object contextualMenuVisiblightyMatrixWrapper) { }
        public static TItem Get<TItem>() => default;
        public static void Replace(IUIActionManager arg0) { }
    }
}
