// Stand-in for FPMXLClient.OlapUtilities.Repositories.WdPptDataEditorViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Repositories
{
    public partial class WdPptDataEditorViewModel
    {
        public WdPptDataEditorViewModel() {  }
        public void InitializeSelectedContextMember(object dimension, global::FPMXLClient.OlapUtilities.Property property, string variant, object application) { }
        public bool IsComment { get; set; }
        public void SetFavoriteName(string favoriteName) { }
        public void UpdateSelectedMembers(System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> arg0, global::FPMXLClient.OlapUtilities.OlapApplication arg1) { }
    }
}
