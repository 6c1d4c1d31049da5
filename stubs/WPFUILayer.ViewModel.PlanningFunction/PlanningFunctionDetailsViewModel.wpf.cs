// Stand-in for WPFUILayer.ViewModel.PlanningFunction.PlanningFunctionDetailsViewModel, part of a library of the product that the repository does not hold.
// The details of a planning function that the pane shows: its variables and their prompt.
using System.Collections.Generic;

namespace WPFUILayer.ViewModel.PlanningFunction
{
    public partial class PlanningFunctionDetailsViewModel : global::FPMXLClient.Office.PlanningFunctions.IPlanningFunctionDetailsViewModel
    {
        public List<IPlanningFunctionVariableViewModel> Variables { get; } = new List<IPlanningFunctionVariableViewModel>();

        public global::FPMXLClient.WPFUILayer.ViewModel.PromptVariables.VariablesPromptViewModel VariablesPromptViewModel { get; set; }

        public void Cleanup()
        {
            Variables.Clear();
            VariablesPromptViewModel = null;
        }
    }
}
