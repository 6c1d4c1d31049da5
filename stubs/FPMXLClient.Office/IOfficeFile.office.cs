// Stand-in for FPMXLClient.Office.IOfficeFile, part of a library of the product that the repository does not hold:
// the members that src/ calls through IOfficeApplication.ActiveOfficeFile / OfficeFiles, typed as its call sites use them.
using System;

namespace FPMXLClient.Office
{
    public partial interface IOfficeFile
    {
        string Name { get; }
        bool IsLocked();
        TItem LoadPersisted<TItem>(string key);
    }
}
