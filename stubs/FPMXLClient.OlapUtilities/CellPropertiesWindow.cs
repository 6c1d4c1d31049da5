// Stand-in for FPMXLClient.OlapUtilities.CellPropertiesWindow, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class CellPropertiesWindow : global::WPFUILayer.View.Base.IView
    {
        public CellPropertiesWindow(IPropertiesCell arg0) {  }
        public System.Windows.Forms.DialogResult ShowDialog(bool arg0) => System.Windows.Forms.DialogResult.None;
    }
}
