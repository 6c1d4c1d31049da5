// Stand-in for FPMXLClient.Forms.Annotation.IMemberSelectorResult, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Forms.Annotation
{
    public partial interface IMemberSelectorResult
    {
        global::FPMXLClient.ReportManagement.CellInfo CellInfo { get; }
    }
}
