// Stand-in for FPMXLClient.WPFUILayer.ViewModel.PromptVariables.VariablesPromptViewModel, part of a library of the product that the repository does not hold.
// Members src/ uses besides those of the generated part: the empty constructor, the flags it sets, and the check of the mandatory variables.
using System.Linq;

namespace FPMXLClient.WPFUILayer.ViewModel.PromptVariables
{
    public partial class VariablesPromptViewModel
    {
        public VariablesPromptViewModel() { }
        public bool IsFromCatalog { get; set; }
        public bool IsInPane { get; set; }

        /// <summary>True when every mandatory variable has a value.</summary>
        public bool IsOkActionValid()
        {
            return VariableViewModels.Values.SelectMany(list => list)
                .All(v => !v.IsMandatory || !string.IsNullOrEmpty(v.DisplayedValue));
        }
    }
}
