// Stand-in for WPFUILayer.View.Factories.MultiDimensionMemberSelectorFactory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.Factories
{
    public partial class MultiDimensionMemberSelectorFactory
    {
        public static TItem ShowDialog<TItem>(object connection, object options, object arg2, object arg3) => default;
    }
}
