// Stand-in for FPMXLClient.Office.IOfficeFile, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial interface IOfficeFile
    {
        void ClearReportsData();
        void Close();
        dynamic GetAllContainers();
        object OfficeObject { get; }
        void SaveAs(string pathToTemporarySave);
        void SetAsActiveDocument();
        void SetDefaultConnectionDescriptor(object arg0, bool arg1);
        void TryEnsureCorrectlyDisplayed();
    }
}
