// Stand-in for FPMXLClient.OlapUtilities.Variables.VariableManager (product library): the IVariableManager service that ObjectHelper registers.
// It keeps the variable containers that are added to it; the variables of a query it keeps none for are the query's as
// the system of an open connection defines them (FireflyConnection.bw.cs).
using System.Collections.Generic;
using System.Linq;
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
        public dynamic AutomationVariables { get; set; } = new Dictionary<string, IEnumerable<IVariable>>();

        public dynamic GetVariables(string queryName)
        {
            IVariableContainer container = _containers.Find(c => c.QueryName == queryName);
            if (container != null)
                return container.Variables;
            return global::FPMXLClient.Connection.ConnectionManager.GetAllInitializedConnections().Values
                .OfType<global::FPMXLClient.Connection.FireflyConnection>().Select(c => c.QueryVariables(queryName)).FirstOrDefault(v => v != null);
        }

        public List<IVariableContainer> GetVariaboleContainers() => new List<IVariableContainer>(_containers);
    }
}
