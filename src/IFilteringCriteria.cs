/*
 * One filtering criterion exposed to COM: member names, two int-coded operators and a value.
 */
namespace FPMXLClient
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [GuidAttribute("68E56E55-44AA-49b3-A528-4A398DB7F6C4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFilteringCriteria
    {
        [DispId(0x60020000)]
        int ConditionnalOperator
        {
            get;
            set;
        }

        [DispId(0x60020002)]
        int LogicalOperator
        {
            get;
            set;
        }

        [DispId(0x60020004)]
        string[] MemberNames
        {
            get;
            set;
        }

        /// <summary>
        /// DispId(0) makes Value the default member, so late-bound callers that use the object
        /// without naming a member get Value.
        /// </summary>
        [DispId(0)]
        object Value
        {
            get;
            set;
        }
    }
}
