// Stand-in for WPFUILayer.ViewModel.MemberRecognition.UnrecognizedMembersSummaryViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.MemberRecognition
{
    public partial class UnrecognizedMembersSummaryViewModel
    {
        public UnrecognizedMembersSummaryViewModel() {  }
        public void Initialize(System.Collections.Generic.Dictionary<string, string> cellToLabel, global::FPMXLClient.OlapUtilities.Hierarchy hierarchy) { }
    }
}
