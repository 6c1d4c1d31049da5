// Stand-in for FPMXLClient.WPFUILayer.ViewModel.PromptVariables.Bapi.BapiVariablesPromptViewModel, part of a library of the
// product that the repository does not hold. AddIn.DrillDownAndVariables.cs names the prompt view model from inside namespace FPMXLClient
// (so under FPMXLClient.WPFUILayer), LocalLogon.cs through `using WPFUILayer.ViewModel.PromptVariables.Bapi;`: this one is
// the same view model as WPFUILayer.ViewModel.PromptVariables.Bapi.BapiVariablesPromptViewModel.
using System.Collections.Generic;

namespace FPMXLClient.WPFUILayer.ViewModel.PromptVariables.Bapi
{
    public partial class BapiVariablesPromptViewModel : global::WPFUILayer.ViewModel.PromptVariables.Bapi.BapiVariablesPromptViewModel
    {
        public BapiVariablesPromptViewModel(List<global::FPMXLClient.OlapUtilities.IOlapApplication> applications) : base(applications) { }
    }
}
