// Stand-in for FPMXLClient.OlapUtilities.Interface.IVariableContainer, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Interface
{
    public partial interface IVariableContainer
    {
        void Add(object arg0);
        void AddVariables(object arg0);
        string ApplicationName { get; }
        void CleanVariable(object name);
        void Clear();
        dynamic Copy();
        global::FPMXLClient.OlapUtilities.Variables.IVariable GetVariable(object name);
        string Id { get; }
        bool IsEmpty { get; }
        dynamic NeedUpdateAxis { get; set; }
        string QueryDisplayName { get; }
        string QueryName { get; }
        void UpdateVariable(global::FPMXLClient.OlapUtilities.Variables.BPFVariable bpfVariable);
        System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Variables.IVariable> Variables { get; }
    }
}
