// Stand-in for FPMXLClient.Common.OfficeDocumentBasicImpl, part of a library of the product that the repository does not hold.
// This part: the plain office document around a sheet (or other office object) that src/ hands where an IOfficeDocument is expected.
namespace FPMXLClient.Common
{
    public partial class OfficeDocumentBasicImpl : IOfficeDocument
    {
        private object _officeDocument;

        public object GetOfficeDocument() => _officeDocument;
    }
}
