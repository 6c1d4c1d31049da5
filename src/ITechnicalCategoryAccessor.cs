/*
 * Dual COM interface that hands out an IEPMUserDefinedFunctions object through the read-only
 * Accessor property.
 */
namespace FPMXLClient
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [GuidAttribute("D93D64DC-CA7A-408B-83F4-330815B3CF7C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITechnicalCategoryAccessor
    {
        [DispId(0x60020001)]
        IEPMUserDefinedFunctions Accessor
        {
            get;
        }
    }
}
