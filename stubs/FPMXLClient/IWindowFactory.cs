// Stand-in for FPMXLClient.IWindowFactory, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient
{
    public partial interface IWindowFactory
    {
        WPFUILayer.View.Base.IView CreateView(object catalog, object catalogViewModel);
        WPFUILayer.View.Base.IView CreateView(object variablesPromptView, string queryName, WPFUILayer.ViewModel.PromptVariables.VariablesPromptViewModel variablesPromptViewModel, global::WPFUILayer.ViewModel.PromptVariables.IVariableManagement connection);
        WPFUILayer.View.Base.IView CreateView(object variablesPromptView, string queryName, WPFUILayer.ViewModel.PromptVariables.VariablesPromptViewModel variablesPromptViewModel, global::WPFUILayer.ViewModel.PromptVariables.IVariableManagement connection, OlapUtilities.Interface.IVariableContainer queryVariables);
    }
}
