/*
 * Declares a settable VariablesPromptViewModel for views that show prompt variables.
 */
using FPMXLClient.WPFUILayer.ViewModel.PromptVariables;

namespace FPMXLClient.ViewModel.Interface
{
    public interface IVariablesViewModel
    {
        VariablesPromptViewModel VariablesPromptViewModel { get; set; }
    }
}
