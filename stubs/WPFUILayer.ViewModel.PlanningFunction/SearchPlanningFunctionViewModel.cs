// Stand-in for WPFUILayer.ViewModel.PlanningFunction.SearchPlanningFunctionViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.PlanningFunction
{
    public partial class SearchPlanningFunctionViewModel : global::WPFUILayer.View.SearchObject.SearchObjectTabViewModel
    {
        public SearchPlanningFunctionViewModel(global::FPMXLClient.Connection.Interface.IPlanningFunctionConnection planningFunctionConnection) {  }
    }
}
