// Stand-in for FPMXLClient.Migration.Entities.HierarchyMappingDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Migration.Entities
{
    public partial class HierarchyMappingDialog : System.Windows.Forms.Form
    {
        public HierarchyMappingDialog(global::FPMXLClient.OlapUtilities.OlapApplication application, object hierarchiesToMap) {  }
        public System.Collections.Generic.List<dynamic> MappingDictionnary { get; set; } = new System.Collections.Generic.List<dynamic>();
    }
}
