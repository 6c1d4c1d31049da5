// Stand-in for FPMXLClient.OlapUtilities.Variables.VariableContainerList, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class VariableContainerList
    {
        public void Add(object variableContainer) { }
        public void Clean() { }
        public dynamic GetFirstVariableContainerByQueryName(object technicalQueryName) => default;
        public dynamic GetGlobalMergeContainer(string id) => default;
        public string GetQueryAlias(object applicationName) => default;
        public global::FPMXLClient.OlapUtilities.Interface.IVariableContainer GetVariableContainer(object id) => default;
        public global::FPMXLClient.OlapUtilities.Interface.IVariableContainer GetVariableContainerByQueryDisplayName(object name) => default;
        public dynamic GetVariableContainerList() => default;
        public bool HasVariableContainer(object technicalQueryName) => default;
        public bool HasVariables() => default;
        public void Remove(object oldVarContainer) { }
    }
}
