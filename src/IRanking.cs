// ReSharper disable once CheckNamespace
namespace FPMXLClient
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dual COM interface holding ranking settings: an item count, member names and three flags.
    /// One of them, PerformBeforeFiltering, has a counterpart named PerformBeforeRanking on
    /// IFiltering.
    /// </summary>
    [ComVisible(true)]
    [GuidAttribute("F806E2E8-DC0B-4589-9F36-269BAD6C4139")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRanking
    {
        /// <summary>
        /// ItemsCount is a plain int; this declaration enforces no range on it.
        /// </summary>
        [DispId(0x60020000)]
        int ItemsCount
        {
            get;
            set;
        }

        [DispId(0x60020002)]
        string[] MemberNames
        {
            get;
            set;
        }

        [DispId(0x60020004)]
        bool PerformBeforeFiltering
        {
            get;
            set;
        }

        [DispId(0x60020006)]
        bool Top
        {
            get;
            set;
        }

        [DispId(0x60020008)]
        bool Use
        {
            get;
            set;
        }
    }
}
