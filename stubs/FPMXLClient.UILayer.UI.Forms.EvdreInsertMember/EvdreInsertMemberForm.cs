// Stand-in for FPMXLClient.UILayer.UI.Forms.EvdreInsertMember.EvdreInsertMemberForm, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.UI.Forms.EvdreInsertMember
{
    public partial class EvdreInsertMemberForm : System.Windows.Forms.Form
    {
        public EvdreInsertMemberForm() {  }
        public void Initialize(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>> dimList) { }
        public bool InsertBefore { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> SelectedMember { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>();
        public System.Collections.Generic.Dictionary<string, string> SourceMembers { get; set; }
    }
}
