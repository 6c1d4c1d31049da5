// Stand-in for FPMXLClient.Common.EPMWordAndPpt (part of a library of the product that the repository does not hold): a
// document's (a presentation's) wrapper is made anew for each call, so two wrappers of the same document are the same
// container (lists, dictionaries, Contains), as two of a worksheet are (EPMExcelSheet.equality.cs).
namespace FPMXLClient.Common
{
    public partial class EPMWordAndPpt
    {
        public override bool Equals(object obj) =>
            obj is EPMWordAndPpt other && (ReferenceEquals(this, other) || GetOfficeDocument() != null && ReferenceEquals(GetOfficeDocument(), other.GetOfficeDocument()));

        public override int GetHashCode() => GetOfficeDocument() == null ? base.GetHashCode() : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(GetOfficeDocument());
    }
}
