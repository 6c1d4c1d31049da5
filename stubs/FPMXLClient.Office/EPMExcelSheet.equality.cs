// Stand-in for FPMXLClient.Office.EPMExcelSheet (the product's Office library, not in the repository): a sheet wrapper is
// made anew for each call, so two wrappers of the same worksheet are the same container (lists, dictionaries, Contains).
namespace FPMXLClient.Office
{
    public partial class EPMExcelSheet
    {
        public override bool Equals(object obj) => obj is EPMExcelSheet other && (ReferenceEquals(this, other) || _sheet != null && ReferenceEquals(_sheet, other._sheet));

        public override int GetHashCode() => _sheet == null ? base.GetHashCode() : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(_sheet);
    }
}
