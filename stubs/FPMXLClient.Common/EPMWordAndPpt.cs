// Stand-in for FPMXLClient.Common.EPMWordAndPpt, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. A Word document or a
// PowerPoint presentation is a container of connections and reports, as a worksheet is (OfficeConnectionContainer),
// with a persist helper for its document.
using System;

namespace FPMXLClient.Common
{
    public partial class EPMWordAndPpt : global::FPMXLClient.Connection.OfficeConnectionContainer
    {
        public IPersistHelper GetPersistHelper() => GetPersistHelper(null);
    }
}
