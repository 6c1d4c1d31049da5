// ReSharper disable once CheckNamespace
namespace FPMXLClient
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// One sorting criterion exposed to COM: the member names to sort by and an int Mode whose code
    /// values this interface does not define.
    /// </summary>
    [GuidAttribute("079CFFB6-B2F3-425e-AEB0-ABD3A6E16594")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ISortingCriteria
    {
        [DispId(0x60020000)]
        string[] MemberNames
        {
            get;
            set;
        }

        [DispId(0x60020002)]
        int Mode
        {
            get;
            set;
        }
    }
}
