// Stand-in for FPMXLClient.UILayer.UI.Forms.DrillThrough.SelectDrillThroughKeyDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.UI.Forms.DrillThrough
{
    public partial class SelectDrillThroughKeyDialog : System.Windows.Forms.Form
    {
        public SelectDrillThroughKeyDialog(System.Collections.Generic.List<string> drillkeys) {  }
        public string SelectedKey { get; set; }
    }
}
