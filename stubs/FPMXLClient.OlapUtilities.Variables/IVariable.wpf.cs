// Stand-in for FPMXLClient.OlapUtilities.Variables.IVariable, part of a library of the product that the repository does not hold.
// Members the variable providers use: the kind, the merge flag, the value as text, and copying the values of another variable.
namespace FPMXLClient.OlapUtilities.Variables
{
    public partial interface IVariable
    {
        global::EPMXLClient.Cli.VariableType VariableType { get; }
        bool IsMerged { get; set; }
        string Value { get; set; }
        void CopyValues(IVariable source);
    }
}
