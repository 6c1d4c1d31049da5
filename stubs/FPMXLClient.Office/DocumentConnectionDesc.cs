// Stand-in for FPMXLClient.Office.DocumentConnectionDesc, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class DocumentConnectionDesc
    {
        public DocumentConnectionDesc(global::FPMXLClient.Common.ConnectionDescriptor reportConnectionDesc, object ePMExcelSheet) { ConnectionDescriptor = reportConnectionDesc; _container = ePMExcelSheet; }
        public DocumentConnectionDesc(IOfficeConnectionContainer container) { _container = container; }
        private readonly object _container;
        public global::FPMXLClient.Common.ConnectionDescriptor ConnectionDescriptor { get; set; }
        public dynamic GetOfficeDocumentContainer() => _container;
    }
}
