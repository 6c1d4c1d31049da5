// Stand-in for FPMXLClient.WPFUILayer.ViewModel.PromptVariables.VariablesPromptViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.WPFUILayer.ViewModel.PromptVariables
{
    public partial class VariablesPromptViewModel
    {
        public VariablesPromptViewModel(System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.IOlapApplication> applications) { _applications = applications ?? new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.IOlapApplication>(); }
        public bool ByPassPrompt { get; set; }
        public dynamic DefaultHeight { get; set; }
        public dynamic DefaultWidth { get; set; }
        public System.Windows.Forms.DialogResult DialogResult { get; set; }
        public bool ForceCheckedWhenLoaded { get; set; }
        public void InitializeConnections(System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.IOlapApplication> arg0) { }
        public void InitializeConnections(string queryName, object validationConnection, object arg2) { }
        public bool IsReconnect { get; set; }
        public bool IsVariablesMerged { get; set; }
        public System.Collections.Generic.List<global::FPMXLClient.Common.VariableViewModel> MergedVariablesVariableViewModels { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.Common.VariableViewModel>();
        public void Update(object olapApplication) { }
        public void UpdateLayout() { }
        public event EventHandler VariablesUpdated;
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<global::FPMXLClient.Common.VariableViewModel>> VariableViewModels { get; set; } = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<global::FPMXLClient.Common.VariableViewModel>>();
    }
}
