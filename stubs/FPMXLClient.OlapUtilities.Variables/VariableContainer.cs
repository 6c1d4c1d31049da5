// Stand-in for FPMXLClient.OlapUtilities.Variables.VariableContainer, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class VariableContainer : global::FPMXLClient.OlapUtilities.Interface.IVariableContainer
    {
        public VariableContainer(string queryName, string queryDisplayName, string variableId, object varList, object connectionDescriptor) { Initialize(queryName, queryDisplayName, variableId, varList, connectionDescriptor); }
        public static string BuildSuffixFromOfficeFileName(object name) => default;
        public dynamic ConnectionDescriptor { get; set; }
        // The alias of a new instance of the query: its name, numbered when an opened instance has it already.
        public static string GetQueryAlias(object arg0, object arg1)
        {
            string name = arg0 as string;
            string alias = name;
            for (int n = 2; VariableContainerList.Instance.GetVariableContainerByQueryDisplayName(alias) != null; n++)
                alias = name + " (" + n + ")";
            return alias;
        }
        public bool HasResolvedVariable { get; set; }
        public string Id { get; set; }
        public string QueryDisplayName { get; set; }
        public System.Collections.Generic.List<IVariable> Variables { get; set; } = new System.Collections.Generic.List<IVariable>();
    }
}
