// Stand-in for FPMXLClient.OlapUtilities.Variables.IVariableManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial interface IVariableManager
    {
        void AddVariableContainers(object arg0);
        dynamic AutomationVariables { get; }
        dynamic GetVariables(string queryName);
        System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Interface.IVariableContainer> GetVariaboleContainers();
    }
}
