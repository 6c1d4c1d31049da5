// Stand-in for WPFUILayer.ViewModel.Options.MultiDimensionMemberSelectorOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.Options
{
    public partial class MultiDimensionMemberSelectorOptions
    {
        public static MultiDimensionMemberSelectorOptions GetMemberCaptionCustomizationMode(global::FPMXLClient.Connection.IConnection connection) => default;
        public static dynamic GetOpenDimensionAndMemberSelectorApiMode(object connection) => default;
        public static MultiDimensionMemberSelectorOptions GetWordMode(object connection) => default;
    }
}
