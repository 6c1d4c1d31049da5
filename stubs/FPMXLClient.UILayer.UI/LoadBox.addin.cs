// Stand-in for FPMXLClient.UILayer.UI.LoadBox (part of a library of the product that the repository does not hold):
// the handlers that src/ hooks to the LoadingUIShow / LoadingUIHide events of the report and data managers.
using System;
using FPMXLClient.Common.CustomEventArgs;

namespace FPMXLClient.UILayer.UI
{
    public partial class LoadBox
    {
        public static void Show(object sender, LoadBoxEventArgs e) { Show(e); }
        public static void Hide(object sender, LoadBoxEventArgs e) { Hide(); }
    }
}
