// Stand-in for FPMXLClient.OlapUtilities.Variables.VariableManager (product library): the IVariableManager service that ObjectHelper registers.
// It keeps the variable containers that are added to it.
using System.Collections.Generic;
using FPMXLClient.OlapUtilities.Interface;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class VariableManager : IVariableManager
    {
        private readonly List<IVariableContainer> _containers = new List<IVariableContainer>();

        public void AddVariableContainers(object arg0)
        {
            if (arg0 is IVariableContainer container)
            {
                _containers.Add(container);
            }
            else if (arg0 is IEnumerable<IVariableContainer> containers)
            {
                _containers.AddRange(containers);
            }
        }

        // The variable values given through the automation API, by query, until the query is opened.
        public dynamic AutomationVariables { get; set; } = new Dictionary<string, List<IVariable>>();

        public dynamic GetVariables(string queryName)
        {
            IVariableContainer container = _containers.Find(c => c.QueryName == queryName);
            return container?.Variables;
        }

        public List<IVariableContainer> GetVariaboleContainers() => new List<IVariableContainer>(_containers);
    }
}
