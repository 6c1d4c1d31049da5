// Stand-in for FPMXLClient.OlapUtilities.Variables.VariableContainer, part of a library of the product that the repository does not hold.
// This part: whether one of the kept variables is mandatory.
using System.Linq;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class VariableContainer
    {
        public bool HasMandatoryVariables => Variables != null && Variables.Any(v => v != null && v.IsMandatory);
    }
}
