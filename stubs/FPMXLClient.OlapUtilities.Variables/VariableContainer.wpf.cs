// Stand-in for FPMXLClient.OlapUtilities.Variables.VariableContainer, part of a library of the product that the repository does not hold.
// The variables of one query instance (IVariableContainer): it keeps them and the names it was built with.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class VariableContainer
    {
        public string QueryName { get; set; }

        /// <summary>The query display name without the suffix of the office file it was made for.</summary>
        public string BaseQueryDisplayName { get; set; }

        public string ApplicationName => QueryName;

        public bool IsEmpty => Variables.Count == 0;

        public dynamic NeedUpdateAxis { get; set; } = false;

        private void Initialize(string queryName, string queryDisplayName, string variableId, object varList, object connectionDescriptor)
        {
            QueryName = queryName;
            QueryDisplayName = queryDisplayName;
            BaseQueryDisplayName = queryDisplayName;
            Id = variableId ?? Guid.NewGuid().ToString();
            ConnectionDescriptor = connectionDescriptor;
            Add(varList);
        }

        public void Add(object variables)
        {
            IVariable variable = variables as IVariable;
            if (variable != null)
            {
                Variables.Add(variable);
                return;
            }
            IEnumerable<IVariable> list = variables as IEnumerable<IVariable>;
            if (list != null)
            {
                Variables.AddRange(list.ToList());
            }
        }

        public void AddVariables(object variables)
        {
            Add(variables);
        }

        public IVariable GetVariable(object name)
        {
            string text = Convert.ToString(name);
            return Variables.FirstOrDefault(v => string.Equals(Convert.ToString(v.Name), text, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Empties the value of the variable of that name.</summary>
        public void CleanVariable(object name)
        {
            IVariable variable = GetVariable(name);
            if (variable != null)
            {
                variable.Value = string.Empty;
            }
        }

        public void Clear()
        {
            Variables.Clear();
        }

        /// <summary>A container with the same names that holds the same variables.</summary>
        public dynamic Copy()
        {
            VariableContainer copy = new VariableContainer(QueryName, QueryDisplayName, Id, Variables, ConnectionDescriptor);
            copy.BaseQueryDisplayName = BaseQueryDisplayName;
            copy.HasResolvedVariable = HasResolvedVariable;
            return copy;
        }

        /// <summary>True when both containers hold variables of the same names with the same values.</summary>
        public bool EqualsVariables(global::FPMXLClient.OlapUtilities.Interface.IVariableContainer other)
        {
            if (other == null || other.Variables.Count != Variables.Count)
            {
                return false;
            }
            return Variables.All(v =>
            {
                IVariable match = other.GetVariable(v.Name);
                return match != null && string.Equals(match.Value, v.Value);
            });
        }

        public void UpdateVariable(BPFVariable bpfVariable)
        {
            IVariable variable = bpfVariable == null ? null : GetVariable(bpfVariable.Name);
            if (variable != null)
            {
                variable.Value = Convert.ToString(bpfVariable.Value);
            }
        }

        public bool IsSuffixedFromOfficeFileName(string officeFileName)
        {
            string suffix = BuildSuffixFromOfficeFileName(officeFileName);
            return !string.IsNullOrEmpty(suffix) && QueryDisplayName != null && QueryDisplayName.EndsWith(suffix, StringComparison.OrdinalIgnoreCase);
        }
    }
}
