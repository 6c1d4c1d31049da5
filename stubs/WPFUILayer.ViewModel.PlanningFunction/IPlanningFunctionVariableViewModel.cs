// Stand-in for WPFUILayer.ViewModel.PlanningFunction.IPlanningFunctionVariableViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.PlanningFunction
{
    public partial interface IPlanningFunctionVariableViewModel
    {
        void UpdateDependances(System.Collections.Generic.List<global::FPMXLClient.Common.VariableViewModel> arg0);
    }
}
