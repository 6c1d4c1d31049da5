// Stand-in for WPFUILayer.ViewModel.PromptVariables.Bapi.BapiVariablesPromptViewModel, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.PromptVariables.Bapi
{
    public partial class BapiVariablesPromptViewModel
    {
        public BapiVariablesPromptViewModel(System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.IOlapApplication> applications) {  }
        public BapiVariablesPromptViewModel(object arg0, object conn, object container, global::FPMXLClient.OlapUtilities.IOlapApplication application) {  }
        public dynamic DefaultHeight { get; set; }
        public dynamic DefaultWidth { get; set; }
        public System.Windows.Forms.DialogResult DialogResult { get; set; }
        public bool ForceCheckedWhenLoaded { get; set; }
        public dynamic GetVariables() => default;
    }
}
