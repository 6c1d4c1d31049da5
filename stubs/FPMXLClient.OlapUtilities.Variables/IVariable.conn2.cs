// Stand-in for FPMXLClient.OlapUtilities.Variables.IVariable, part of a library of the product that the repository does not hold.
// This part: the text (caption) of a variable, which src/ lists next to its name.
namespace FPMXLClient.OlapUtilities.Variables
{
    public partial interface IVariable
    {
        string Text { get; }
    }
}
