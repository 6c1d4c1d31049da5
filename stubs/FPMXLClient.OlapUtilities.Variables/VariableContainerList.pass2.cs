// Stand-in for FPMXLClient.OlapUtilities.Variables.VariableContainerList, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class VariableContainerList
    {
        private readonly System.Collections.Generic.List<VariableContainer> _containers = new System.Collections.Generic.List<VariableContainer>();

        /// <summary>Keeps the container, in place of one with the same id.</summary>
        public void Add(object variableContainer)
        {
            VariableContainer container = variableContainer as VariableContainer;
            if (container == null)
            {
                return;
            }
            _containers.RemoveAll(c => c == container || (c.Id != null && c.Id == container.Id));
            _containers.Add(container);
        }
        public void Clean() { _containers.Clear(); }
        public dynamic GetFirstVariableContainerByQueryName(object technicalQueryName) => _containers.Find(c => string.Equals(c.QueryName, technicalQueryName as string, System.StringComparison.OrdinalIgnoreCase));
        public System.Collections.Generic.List<IVariable> GetGlobalMergeContainer(string id) => new System.Collections.Generic.List<IVariable>();
        public string GetQueryAlias(object applicationName) => GetFirstVariableContainerByQueryName(applicationName)?.QueryDisplayName;
        public global::FPMXLClient.OlapUtilities.Interface.IVariableContainer GetVariableContainer(object id) => _containers.Find(c => c.Id != null && c.Id.Equals(id));
        public global::FPMXLClient.OlapUtilities.Interface.IVariableContainer GetVariableContainerByQueryDisplayName(object name) => _containers.Find(c => string.Equals(c.QueryDisplayName, name as string, System.StringComparison.OrdinalIgnoreCase));
        public System.Collections.Generic.List<VariableContainer> GetVariableContainerList() => _containers;
        public bool HasVariableContainer(object technicalQueryName) => GetFirstVariableContainerByQueryName(technicalQueryName) != null;
        public bool HasVariables() => _containers.Exists(c => c.Variables.Count > 0);
        public void Remove(object oldVarContainer) { _containers.Remove(oldVarContainer as VariableContainer); }
    }
}
