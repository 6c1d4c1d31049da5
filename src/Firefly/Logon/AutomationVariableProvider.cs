/*
 * Supplies query variables during FireFly logon from values stored in advance by automation.
 * GetVariables looks up the list kept under the query name in AutomationVariables and builds a new
 * variable container for the query. It then registers that container, records its id and copies
 * the stored values onto matching variables. Without a stored entry it throws NotFoundException,
 * so the automation path must store variables before this provider is asked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Firefly;
using FPMXLClient.Connection.Firefly.Variables;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.ReportManagement.Overload.MembersSelecParser;

namespace FPMXLClient.Firefly.Logon
{
    #region AutomationVariableProvider

    internal class AutomationVariableProvider : FireflyLogonVariableProvider
    {
        private IVariableManager _variableManager;
        private IEnumerable<IVariable> _variables;
        private IVariableContainer _queryVariables;

        protected internal IVariableManager VariableManager
        {
            get { return _variableManager ?? (_variableManager = ContextObject.Get<IVariableManager>()); }
            set { _variableManager = value; }
        }

        protected internal IEnumerable<IVariable> Variables
        {
            get { return _variables; }
            set { _variables = value; }
        }

        protected internal IVariableContainer QueryVariables
        {
            get { return _queryVariables; }
            set { _queryVariables = value; }
        }

        /// <summary>
        /// Function to get the variables for a given query.
        /// </summary>
        /// <param name="isFromCatalog"></param>
        /// <returns>The set of variables corresponding to a query</returns>
        public override IVariableContainer GetVariables(bool isFromCatalog)
        {
            // Both a connection and a query name are required; if either is missing,
            // ArgumentException is raised.
            if (FireflyConnection == null || string.IsNullOrEmpty(QueryName))
            {
                throw new ArgumentException("FireflyConnection");
            }

            IEnumerable<IVariable> queryVars;
            if (VariableManager.AutomationVariables.TryGetValue(QueryName, out queryVars) == false)
            {
                throw new NotFoundException();
            }

            // An IList is used as it is; any other sequence is materialized once so the join below
            // does not enumerate it repeatedly.
            var copyQueryVars = (queryVars as IList<IVariable>) ?? queryVars.ToList();
            Variables = copyQueryVars;

            var varList = VariableManager.GetVariables(QueryName);

            var vContainer = new VariableContainer(QueryName, QueryDisplayName, VariableId, varList, FireflyConnection.ConnectionDescriptor);

            VariableContainerList.Instance.Add(vContainer);

            // VariableId now holds the id of the container just registered, so a later call on
            // this instance passes it to the next container's constructor.
            VariableId = vContainer.Id;

            //copy copyQueryVars values to vContainer.Variables
            var joinList = copyQueryVars

                 .SelectMany(variableSrc => vContainer.Variables,
                            (variableSrc, variableDest) => new { variableSrc, variableDest })
                 .Where(pair => (pair.variableSrc.Name == pair.variableDest.Name && (pair.variableSrc.Values.Count > 0 || pair.variableSrc.Value != string.Empty)))
                 .Select(pair => new { source = pair.variableSrc, destination = pair.variableDest });

            // joinList pairs each stored variable with every container variable and keeps the
            // pairs whose names are equal case-sensitively, unlike the ToUpper matching elsewhere.
            // The source must also have at least one value or a Value other than the empty string,
            // so a stored variable with neither leaves the container variable unchanged.
            foreach (var v in joinList)
            {
                v.destination.Values = v.source.Values;
                v.destination.Value = v.source.Value;
                // A non-empty Value is also parsed with SelectionParser against the query's
                // default OLAP application and applied to the destination variable through
                // SetVariableValueFromString.
                if(!string.IsNullOrEmpty(v.destination.Value))
                    VariablesUtils.SetVariableValueFromString(v.destination.Value, v.destination, FireflyConnection.GetDefaultOlapApplication(QueryName), new SelectionParser());
            }
        
            return vContainer;
        }

    }

    #endregion
}
