// Stand-in for FPMXLClient.RibbonCollections.LevelSelectionDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.RibbonCollections
{
    public partial class LevelSelectionDialog : System.Windows.Forms.Form
    {
        public LevelSelectionDialog(global::FPMXLClient.DataManager.Core.CustomExpandPreferences ui) {  }
    }
}
