// Stand-in for FPMXLClient.WPFUILayer.View.Bapi.BapiVariablesPromptView, part of a library of the product that the
// repository does not hold. AddIn.DrillDownAndVariables.cs names the prompt view from inside namespace FPMXLClient (so under
// FPMXLClient.WPFUILayer), LocalLogon.cs through `using WPFUILayer.View.Bapi;`: this one is the same view as
// WPFUILayer.View.Bapi.BapiVariablesPromptView.
namespace FPMXLClient.WPFUILayer.View.Bapi
{
    public partial class BapiVariablesPromptView : global::WPFUILayer.View.Bapi.BapiVariablesPromptView
    {
    }
}
