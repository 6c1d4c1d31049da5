// Stand-in for the member selector factory as src/ reaches it through `using WPFUILayer.View.Factories;` (AddIn.OptionsDialogs.cs,
// ExcelEvents.cs, EPMAddInAutomation.EditorsAndSelectors.cs), part of a library of the product that the repository does not hold.
// Other files of src/ reach the same factory as FPMXLClient.WPFUILayer.View.Factories.MemberSelectorFactory: this one
// passes every call on to it, so that both names share one state.
using System;
using Target = FPMXLClient.WPFUILayer.View.Factories.MemberSelectorFactory;

namespace WPFUILayer.View.Factories
{
    public static class MemberSelectorFactory
    {
        public static event EventHandler<global::FPMXLClient.OlapUtilities.DisplayPropertyChangedEventArgs> DisplayPropertyChanged
        {
            add { Target.DisplayPropertyChanged += value; }
            remove { Target.DisplayPropertyChanged -= value; }
        }

        public static dynamic ShowDialog(object connection, object application, object elem, object arg3, object arg4, object arg5)
            => Target.ShowDialog(connection, application, elem, arg3, arg4, arg5);

        public static dynamic ShowDialog(object connection, global::FPMXLClient.OlapUtilities.IOlapApplication application, global::FPMXLClient.ReportManagement.ReportManagerElement sourceItem, object memberSelectorOptions)
            => Target.ShowDialog(connection, application, sourceItem, memberSelectorOptions);

        public static System.Collections.Generic.List<global::FPMXLClient.ReportManagement.CellInfo> ShowDialog(object connection, object olapApplication, object takedElement, object contextOptions, object arg4, object arg5, object arg6, string empty)
            => Target.ShowDialog(connection, olapApplication, takedElement, contextOptions, arg4, arg5, arg6, empty);
    }
}
