/*
 * Declares the IDispatch COM interface on which an outside client receives an argument-less
 * ActiveReportChanged notification; its DispId must stay fixed for late-bound callers.
 */
namespace FPMXLClient.Automation
{
    [System.Runtime.InteropServices.GuidAttribute("D8076991-1307-4858-BE2D-13E22F9A1436")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IEPMOneOfficeCallbackInterface
    {
        [System.Runtime.InteropServices.DispId(0xa000)]
        void ActiveReportChanged();
    }
}
