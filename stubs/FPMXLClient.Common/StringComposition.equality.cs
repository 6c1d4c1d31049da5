// Stand-in for FPMXLClient.Common.StringComposition, part of a library of the product that the repository does not hold:
// two compositions of the same parts are the same key (the locations of cells, by which src/ keeps values).
namespace FPMXLClient.Common
{
    public partial class StringComposition
    {
        public override bool Equals(object obj) => obj is StringComposition other && other.key == key && other.value == value && other.extendedValue == extendedValue;

        public override int GetHashCode() => ((key ?? string.Empty) + "|" + (value ?? string.Empty) + "|" + (extendedValue ?? string.Empty)).GetHashCode();
    }
}
