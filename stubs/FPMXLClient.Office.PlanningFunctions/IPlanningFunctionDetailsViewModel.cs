// Stand-in for FPMXLClient.Office.PlanningFunctions.IPlanningFunctionDetailsViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office.PlanningFunctions
{
    public partial interface IPlanningFunctionDetailsViewModel
    {
        void Cleanup();
        System.Collections.Generic.List<global::WPFUILayer.ViewModel.PlanningFunction.IPlanningFunctionVariableViewModel> Variables { get; }
        global::FPMXLClient.WPFUILayer.ViewModel.PromptVariables.VariablesPromptViewModel VariablesPromptViewModel { get; }
    }
}
