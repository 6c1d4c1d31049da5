// Stand-in for WPFUILayer.ViewModel.PlanningFunction.PlanningObjectsFactory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.PlanningFunction
{
    public partial class PlanningObjectsFactory
    {
        public PlanningObjectsFactory(global::FPMXLClient.Office.IOfficeFile officeFile, global::FPMXLClient.ReportManagement.Overload.MembersSelecParser.SelectionParser arg1, object alias) {  }
    }
}
