// Stand-in for FPMXLClient.RibbonUtilies.IEpmRibbonExtensibility, part of a library of the product that the repository does not hold:
// the ribbon texts, states and images that Connect asks a plug-in for, and the description by which automation finds a plug-in.
namespace FPMXLClient.RibbonUtilies
{
    public partial interface IEpmRibbonExtensibility
    {
        string GetExtensionDescription();
        string RibbonGetContent(global::Microsoft.Office.Core.IRibbonControl ribbonControl);
        string RibbonGetDescription(global::Microsoft.Office.Core.IRibbonControl ribbonControl);
        string RibbonGetKeyTip(global::Microsoft.Office.Core.IRibbonControl ribbonControl);
        string RibbonGetLabel(global::Microsoft.Office.Core.IRibbonControl ribbonControl);
        bool RibbonGetEnabled(global::Microsoft.Office.Core.IRibbonControl ribbonControl);
        bool RibbonGetPressed(global::Microsoft.Office.Core.IRibbonControl ribbonControl);
        bool RibbonGetVisible(global::Microsoft.Office.Core.IRibbonControl ribbonControl);
        global::stdole.IPictureDisp RibbonGetImage(global::Microsoft.Office.Core.IRibbonControl ribbonControl, bool horizontalFlip);
        global::stdole.IPictureDisp RibbonGetImageWithHorizontalFlip(global::Microsoft.Office.Core.IRibbonControl ribbonControl);
        global::stdole.IPictureDisp RibbOnGetImageWithNoHorizontalFlip(global::Microsoft.Office.Core.IRibbonControl ribbonControl);
    }
}
