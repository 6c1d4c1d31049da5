// Stand-in for FPMXLClient.WPFUILayer.View.Factories.DimensionPickerFactory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.WPFUILayer.View.Factories
{
    public partial class DimensionPickerFactory
    {
        public static dynamic ShowDialog(object arg0, string empty, string empty2, string tooltip, object hierarchyUsage, string selectorDisplay) => default;
        public static System.Collections.Generic.List<global::WPFUILayer.View.MemberRecognition.DimensionPickerResult> ShowDialogMultiSelect(object connection, string empty, string empty2, object arg3, object all, object arg5) => new System.Collections.Generic.List<global::WPFUILayer.View.MemberRecognition.DimensionPickerResult>();
    }
}
