// Stand-in for FPMXLClient.Common.ResolveAmbiguousNameDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ResolveAmbiguousNameDialog : System.Windows.Forms.Form
    {
        public ResolveAmbiguousNameDialog(object applicationLanguage, string cellContent, System.Collections.Generic.List<object> candidateMembers, global::FPMXLClient.OlapUtilities.OlapApplication application, object sheetOfficeDocument) {  }
        public dynamic selectedItem { get; set; }
    }
}
