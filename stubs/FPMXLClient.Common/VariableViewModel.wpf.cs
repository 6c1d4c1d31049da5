// Stand-in for FPMXLClient.Common.VariableViewModel, part of a library of the product that the repository does not hold.
// Members the variable prompt and the planning-function pane use: the mandatory flag and the value history.
using System.Collections.Generic;

namespace FPMXLClient.Common
{
    public partial class VariableViewModel
    {
        public bool IsMandatory { get; set; }

        /// <summary>The values this variable was given, latest last.</summary>
        public List<string> ValuesHistory { get; } = new List<string>();

        public void UpdateVariableViewModelsHistoryValue(bool keepValue)
        {
            if (keepValue && !string.IsNullOrEmpty(DisplayedValue) && !ValuesHistory.Contains(DisplayedValue))
            {
                ValuesHistory.Add(DisplayedValue);
            }
        }
    }
}
