// Stand-in for FPMXLClient.WPFUILayer.View.Factories.MemberSelectorFactory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.WPFUILayer.View.Factories
{
    public partial class MemberSelectorFactory
    {
        public static event EventHandler<global::FPMXLClient.OlapUtilities.DisplayPropertyChangedEventArgs> DisplayPropertyChanged;
        public static dynamic ShowDialog(object connection, object application, object elem, object arg3, object arg4, object arg5) => default;
        public static System.Collections.Generic.List<global::FPMXLClient.ReportManagement.CellInfo> ShowDialog(object connection, object olapApplication, object takedElement, object contextOptions, object arg4, object arg5, object arg6, string empty) => null;
        public static dynamic ShowDialog(object connection, global::FPMXLClient.OlapUtilities.IOlapApplication application, global::FPMXLClient.ReportManagement.ReportManagerElement sourceItem, object memberSelectorOptions) => default;
        public static void ShowPropertiesListDialog(object arg0, object olapApplication, global::FPMXLClient.OlapUtilities.Member member, object isBigVolume) { }
    }
}
