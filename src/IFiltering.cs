/*
 * Dual COM interface holding filtering settings: an array of criteria plus two flags.
 */
namespace FPMXLClient
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [GuidAttribute("59E7172C-8287-47c7-AB60-DDA7813F8E39")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFiltering
    {
        /// <summary>
        /// The criteria array crosses COM as a SAFEARRAY of interface pointers.
        /// </summary>
        [DispId(0x60020000)]
        IFilteringCriteria[] Criterias
        {
            get;
            set;
        }

        [DispId(0x60020002)]
        bool PerformBeforeRanking
        {
            get;
            set;
        }

        [DispId(0x60020004)]
        bool Use
        {
            get;
            set;
        }
    }
}
