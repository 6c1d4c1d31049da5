// Stand-in for WPFUILayer.Helpers.WpfHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.Helpers
{
    public partial class WpfHelper
    {
        public static TItem FindAncestorOrSelf<TItem>(System.Windows.UIElement arg0) => default;
    }
}
