// Stand-in for FPMXLClient.OlapUtilities.Variables.VariableContainerList, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class VariableContainerList
    {
        public static VariableContainerList Instance { get; } = new VariableContainerList();
    }
}
