// Stand-in for the Range extension of a library of the product that the repository does not hold: FilterRange, called
// on a range (AddIn.MemberCommands.cs). It answers RangeUtil.FilterRange's range, or the range itself when that gives none.
namespace FPMXLClient.Common
{
    public static class RangeExtensions
    {
        public static global::Microsoft.Office.Interop.Excel.Range FilterRange(this global::Microsoft.Office.Interop.Excel.Range target, bool arg1, bool arg2)
            => RangeUtil.FilterRange(target, arg1, arg2) ?? target;
    }
}
