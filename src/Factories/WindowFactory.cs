/*
 * Builds a view for the window kind named by a WindowType value, reading the caller's extra
 * arguments by position. The parameter and connection-selector windows wrap the first argument
 * cast to the view-model interface they expect. The variables prompt is built by a helper that
 * uses the argument count to decide how to wire a VariablesPromptViewModel into the view. Callers
 * must pass arguments in the order each case reads them, because the `as` casts give null for a
 * wrong type rather than failing.
 */
using System;
using System.Collections.Generic;
using WPFUILayer.Interfaces;
using WPFUILayer.View;
using WPFUILayer.View.Base;
using FPMXLClient.Common.Interfaces;
using FPMXLClient.Views.QuerySelector;
using FPMXLClient.ViewModel.Interface;
using WPFUILayer.ViewModel.PromptVariables;
using FPMXLClient.WPFUILayer.ViewModel.PromptVariables;
using FPMXLClient.WPFUILayer.View;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Interface;

namespace FPMXLClient.Factories
{
    public class WindowFactory : IWindowFactory
    {
        #region IWindowFactory Members

        /// <summary>
        /// Both the ParameterWindow and ConnectionSelector kinds index param[0] directly, so they
        /// need at least one argument. A wrong-typed argument reaches the view constructor as null.
        /// </summary>
        public IView CreateView(WindowType type, params object[] param)
        {
            switch (type)
            {
                case WindowType.ParameterWindow:
                    return new CellPropertiesWindow(param[0] as IPropertiesCell);
                case WindowType.ConnectionSelector:
                    return new CatalogView(param[0] as ICatalogViewModel);
                case WindowType.Variables:
                    return CreatePromptView(param);
            }

            // Reached for any WindowType without a case above.
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The view is always created first, and the argument count then selects how its
        /// DataContext and connections are set. For any count the switch does not list, the bare
        /// view is returned.
        /// </summary>
        private IView CreatePromptView(object[] param)
        {
            VariablesPromptView view = new VariablesPromptView();

            switch (param.Length)
            {
                // With zero or one argument, the view is returned with no DataContext, and a
                // single argument is ignored.
                case 1:
                case 0:
                    break;
                case 2:
                    {
                        // Connection Case
                        if (param[0] == null)
                        {
                            throw new ArgumentNullException("first parameter is null");
                        }
                        VariablesPromptViewModel viewModel = param[1] as VariablesPromptViewModel;
                        if (viewModel == null)
                        {
                            throw new ArgumentNullException("viewModel is null");
                        }
                        // The first argument's runtime type picks the setup. An IOlapApplication
                        // is passed on in a one-element list, and anything else is treated as a
                        // query name.
                        if (param[0] is IOlapApplication)
                        {
                            view.DataContext = viewModel;
                            viewModel.InitializeConnections(new List<IOlapApplication>(1) { param[0] as IOlapApplication });
                        }
                        else
                        {
                            
                            // If param[0] is not a string, queryName is null here.
                            // validationConnection is cast from the same second argument as the
                            // view model, so it is non-null only when that object also implements
                            // IVariableManagement. The container is passed as null.
                            string queryName = param[0] as string;
                            IVariableManagement validationConnection = param[1] as IVariableManagement; 

                            view.DataContext = viewModel;
                            viewModel.InitializeConnections(queryName, validationConnection, null);
                        }
                        break;
                    }
                // Three arguments are read as query name, view model and validation connection,
                // and each must cast to a non-null value. No container is supplied.
                case 3:
                    {
                        string queryName = param[0] as string;
                        if (queryName == null)
                        {
                            throw new ArgumentNullException("queryName is null");
                        }
                        VariablesPromptViewModel viewModel = param[1] as VariablesPromptViewModel;
                        if (viewModel == null)
                        {
                            throw new ArgumentNullException("viewModel is null");
                        }
                        IVariableManagement validationConnection = param[2] as IVariableManagement;
                        if (validationConnection == null)
                        {
                            throw new ArgumentNullException("connection is null");
                        }

                        view.DataContext = viewModel;
                        viewModel.InitializeConnections(queryName, validationConnection, null);
                        break;
                    }
                // Four arguments match the three-argument case plus an IVariableContainer, which
                // is required and handed on to InitializeConnections.
                case 4:
                    {
                        string queryName = param[0] as string;
                        if (queryName == null)
                        {
                            throw new ArgumentNullException("queryName is null");
                        }
                        VariablesPromptViewModel viewModel = param[1] as VariablesPromptViewModel;
                        if (viewModel == null)
                        {
                            throw new ArgumentNullException("viewModel is null");
                        }
                        IVariableManagement validationConnection = param[2] as IVariableManagement;
                        if (validationConnection == null)
                        {
                            throw new ArgumentNullException("connection is null");
                        }
                        IVariableContainer container = param[3] as IVariableContainer;
                        if (container == null)
                        {
                            throw new ArgumentNullException("container is null");
                        }

                        view.DataContext = viewModel;
                        viewModel.InitializeConnections(queryName, validationConnection, container);
                        break;
                    }
            }
            return view;
        }

        #endregion
    }
}
