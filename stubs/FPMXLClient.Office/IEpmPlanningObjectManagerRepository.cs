// Stand-in for FPMXLClient.Office.IEpmPlanningObjectManagerRepository, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial interface IEpmPlanningObjectManagerRepository
    {
        void CloseDoc(global::Microsoft.Office.Interop.Excel._Workbook workbook);
        dynamic GetPlanningObjectManager(object activeOfficeFile);
        void Persist(object workbook);
    }
}
