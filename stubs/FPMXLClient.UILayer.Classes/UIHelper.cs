// Stand-in for FPMXLClient.UILayer.Classes.UIHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.Classes
{
    public partial class UIHelper
    {
        public static void DoOperation(System.Action arg0) { }
        public static TItem FindVisualParent<TItem>(object textBlock) => default;
        public static bool IsInDesignMode { get; set; }
        public static void ResumeLayout(object arg0) { }
        public static void SetButtonImage(System.Windows.Forms.Button buttonSwitchVersioningDisplay, object switchVersioningDisplayHV) { }
        public static System.Windows.Forms.DialogResult ShowDialog(object frmManager) => default;
        public static System.Windows.Forms.DialogResult ShowDialog(object frm, object arg1, bool arg2) => default;
        public static System.Windows.Forms.DialogResult ShowDialog(object dlg, object arg1) => default;
        public static void StopLayout(object arg0) { }
        public static System.Windows.Media.ImageSource ToImageSource(object highlightReport) => default;
        public static dynamic TopMostDialog { get; set; }
        public static void ZeroDelayOperation(System.Action arg0) { }
    }
}
