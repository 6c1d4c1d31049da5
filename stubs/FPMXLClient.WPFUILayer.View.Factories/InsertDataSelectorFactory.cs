// Stand-in for FPMXLClient.WPFUILayer.View.Factories.InsertDataSelectorFactory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.WPFUILayer.View.Factories
{
    public partial class InsertDataSelectorFactory
    {
        public static TItem ShowDialog<TItem>(object connection, object app, object arg2, ref string errorMessage) => default;
    }
}
