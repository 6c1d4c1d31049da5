// Stand-in for FPMXLClient.Connection.Firefly.Variables.Variable, part of a library of the product that the repository does not hold.
// Members of IVariable that the variable providers use: the kind, the merge flag, copying the values of another variable.
using System.Collections.Generic;
using FPMXLClient.OlapUtilities.Variables;

namespace FPMXLClient.Connection.Firefly.Variables
{
    public partial class Variable
    {
        public global::EPMXLClient.Cli.VariableType VariableType { get; set; }

        public bool IsMerged { get; set; }

        public void CopyValues(IVariable source)
        {
            if (source == null)
            {
                return;
            }
            Value = source.Value;
            Values = source.Values is IEnumerable<IVariableMemberSelection>
                ? new List<IVariableMemberSelection>((IEnumerable<IVariableMemberSelection>)source.Values)
                : source.Values;
        }
    }
}
