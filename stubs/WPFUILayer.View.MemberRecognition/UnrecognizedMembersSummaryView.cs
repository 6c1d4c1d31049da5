// Stand-in for WPFUILayer.View.MemberRecognition.UnrecognizedMembersSummaryView, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.MemberRecognition
{
    public partial class UnrecognizedMembersSummaryView
    {
        public UnrecognizedMembersSummaryView() {  }
        public void Initialize(global::WPFUILayer.ViewModel.MemberRecognition.UnrecognizedMembersSummaryViewModel viewModel) { }
        public void ShowDialog(bool arg0) { }
    }
}
