// Stand-in for FPMXLClient.Office.IOfficeApplication, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial interface IOfficeApplication
    {
        IOfficeFile ActiveOfficeFile { get; }
        IOfficeConnectionContainer GetActiveContainer();
        IOfficeConnectionContainer GetContainer(object file);
        string GetDocumentGenericName();
        bool IsReportFormattingAvailable();
        IOfficeConnectionContainer TryGetActiveContainer();
    }
}
