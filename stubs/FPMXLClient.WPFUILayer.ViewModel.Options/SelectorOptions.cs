// Stand-in for the member-selector options of FPMXLClient.WPFUILayer.ViewModel.Options, the name under which
// code inside namespace FPMXLClient reaches the options of WPFUILayer.ViewModel.Options (the product's WPF UI
// library, not in the repository): the same options.
namespace FPMXLClient.WPFUILayer.ViewModel.Options
{
    public class MultiDimensionMemberSelectorOptions : global::WPFUILayer.ViewModel.Options.MultiDimensionMemberSelectorOptions
    {
        public static new MultiDimensionMemberSelectorOptions GetWordMode(object connection)
        {
            return new MultiDimensionMemberSelectorOptions();
        }
    }

    public class MemberSelectorOptions : global::WPFUILayer.ViewModel.Options.MemberSelectorOptions
    {
    }
}
