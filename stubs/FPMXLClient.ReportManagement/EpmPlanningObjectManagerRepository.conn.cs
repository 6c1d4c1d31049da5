// Stand-in for FPMXLClient.ReportManagement.EpmPlanningObjectManagerRepository (product library): the IEpmPlanningObjectManagerRepository service that ObjectHelper registers.
namespace FPMXLClient.ReportManagement
{
    public partial class EpmPlanningObjectManagerRepository : global::FPMXLClient.Office.IEpmPlanningObjectManagerRepository
    {
        public void CloseDoc(global::Microsoft.Office.Interop.Excel._Workbook workbook) { }
        // No planning objects are kept for a document in the stand-in.
        public dynamic GetPlanningObjectManager(object activeOfficeFile) => null;
        public void Persist(object workbook) { }
    }
}
