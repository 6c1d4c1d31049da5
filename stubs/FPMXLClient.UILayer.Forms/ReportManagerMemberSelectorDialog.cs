// Stand-in for FPMXLClient.UILayer.Forms.ReportManagerMemberSelectorDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Forms
{
    public partial class ReportManagerMemberSelectorDialog : System.Windows.Forms.Form
    {
        public ReportManagerMemberSelectorDialog(object arg0, object reportManagerRow, global::FPMXLClient.ReportManagement.ReportManagerElement elem, bool arg3) {  }
        public ReportManagerMemberSelectorDialog(object olapApplication, object page, global::FPMXLClient.ReportManagement.ReportManagerElement t, bool arg3, object count, object keyDate) {  }
        public event EventHandler<global::FPMXLClient.OlapUtilities.DisplayPropertyChangedEventArgs> DisplayPropertyChanged;
        public string FilteringRulesErrorMessage { get; set; }
        public dynamic InitialFilteringRules { get; set; }
        public global::FPMXLClient.Connection.MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.Forms.Annotation.IMemberSelectorResult> MembersSelected { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Forms.Annotation.IMemberSelectorResult>();
        public dynamic MetaDataSortingInfo { get; set; }
        public dynamic PropertyToDisplay { get; set; }
    }
}
