// Stand-in for FPMXLClient.WPFUILayer.ViewModel.PromptVariables.VariablesPromptViewModel, part of a library of the product that the repository does not hold.
// This part prompts the variables of the queries it is given: a view model per variable and query (and one per name when
// the variables are merged), checked and written back to the queries' variables on OK. A variable that names a dimension
// takes members of that dimension of its query (codes, ';' between several).
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.WPFUILayer.ViewModel.PromptVariables
{
    public partial class VariablesPromptViewModel
    {
        private List<IOlapApplication> _applications = new List<IOlapApplication>();


        public void LoadVariables()
        {
            VariableViewModels.Clear();
            MergedVariablesVariableViewModels.Clear();
            foreach (var application in _applications.Where(a => a?.VariableContainer != null))
            {
                VariableViewModels[application.ApplicationName] = application.VariableContainer.Variables
                    .Select(v => new VariableViewModel { Name = v.Name, DisplayedValue = v.DisplayedValue, IsMandatory = v.IsMandatory, IsVariableMerged = v.IsMerged })
                    .ToList();
            }
            if (IsVariablesMerged)
            {
                MergedVariablesVariableViewModels.AddRange(VariableViewModels.Values.SelectMany(l => l)
                    .GroupBy(v => ((string)v.Name).ToUpperInvariant())
                    .Select(g => new VariableViewModel { Name = g.First().Name, DisplayedValue = g.First().DisplayedValue, IsMandatory = g.Any(v => v.IsMandatory), IsVariableMerged = true }));
            }
        }

        public void OkAction()
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            var values = new List<KeyValuePair<IOlapApplication, VariableViewModel>>();
            foreach (var application in _applications.Where(a => a != null && VariableViewModels.ContainsKey(a.ApplicationName)))
            {
                foreach (var viewModel in VariableViewModels[application.ApplicationName])
                {
                    var merged = MergedVariablesVariableViewModels.FirstOrDefault(m => string.Equals((string)m.Name, (string)viewModel.Name, System.StringComparison.OrdinalIgnoreCase));
                    values.Add(new KeyValuePair<IOlapApplication, VariableViewModel>(application, merged ?? viewModel));
                }
            }
            if (!values.All(p => (!p.Value.IsMandatory || !string.IsNullOrEmpty(p.Value.DisplayedValue)) && IsAllowed(p.Key, p.Value)))
                return;
            foreach (var pair in values)
            {
                var variable = pair.Key.VariableContainer.GetVariable(pair.Value.Name);
                variable.DisplayedValue = pair.Value.DisplayedValue;
                variable.IsMerged = pair.Value.IsVariableMerged;
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
            VariablesUpdated?.Invoke(this, System.EventArgs.Empty);
        }

        // The variables of the queries, as the prompt holds them.
        public dynamic GetVariables() => _applications.Where(a => a?.VariableContainer != null).SelectMany(a => a.VariableContainer.Variables).ToList();

        private static bool IsAllowed(IOlapApplication application, VariableViewModel viewModel)
        {
            var dimensionName = (application.VariableContainer.GetVariable(viewModel.Name) as global::FPMXLClient.Connection.Firefly.Variables.Variable)?.Dimension;
            if (string.IsNullOrEmpty(dimensionName) || string.IsNullOrEmpty(viewModel.DisplayedValue))
                return true;
            var members = (application as OlapApplication)?.GetAllHierarchyInfo().Where(h => string.Equals(h.Parent?.ID as string, dimensionName, System.StringComparison.OrdinalIgnoreCase))
                .SelectMany(h => h.Members).Select(m => m.Code).ToList() ?? new List<string>();
            return viewModel.DisplayedValue.Split(';').All(code => members.Contains(code.Trim(), System.StringComparer.OrdinalIgnoreCase));
        }
    }
}
