// Stand-in for FPMXLClient.Office.DocumentConnectionDesc, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class DocumentConnectionDesc
    {
        public DocumentConnectionDesc(global::FPMXLClient.Common.ConnectionDescriptor reportConnectionDesc, object ePMExcelSheet) {  }
        public DocumentConnectionDesc(IOfficeConnectionContainer container) {  }
        public dynamic ConnectionDescriptor { get; set; }
        public dynamic GetOfficeDocumentContainer() => default;
    }
}
