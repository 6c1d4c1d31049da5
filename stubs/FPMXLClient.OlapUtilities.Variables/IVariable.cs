// Stand-in for FPMXLClient.OlapUtilities.Variables.IVariable, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial interface IVariable
    {
        string DisplayedValue { get; set; }
        bool IsMandatory { get; }
        string Name { get; }
        dynamic Values { get; set; }
    }
}
