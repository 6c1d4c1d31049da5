// ReSharper disable once CheckNamespace
namespace FPMXLClient
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dual COM interface holding sorting settings: an array of ISortingCriteria and a Use flag,
    /// the same shape as IFiltering minus its ordering flag.
    /// </summary>
    [ComVisible(true)]
    [GuidAttribute("F11FEFC8-0364-4089-AF82-BCA6F73BCDFD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISorting
    {
        [DispId(0x60020000)]
        ISortingCriteria[] Criterias
        {
            get;
            set;
        }

        [DispId(0x60020002)]
        bool Use
        {
            get;
            set;
        }
    }
}
