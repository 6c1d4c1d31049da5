// Stand-in for FPMXLClient.UILayer.UI.LoadBox, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.UILayer.UI
{
    public partial class LoadBox
    {
        public static void Hide() { }
        public static void Hide(bool arg0) { }
        public static bool IsActive() => default;
        public static dynamic LoadingForm { get; set; }
        public static void Show(object applyVariablesChanges) { }
        public static void Show(object recognizingMembersText, bool arg1) { }
        public static void Show(object iDS_PROCESS_PROGRESS, object refresh, bool arg2) { }
        public static void UnblockScreenUpdate() { }
    }
}
