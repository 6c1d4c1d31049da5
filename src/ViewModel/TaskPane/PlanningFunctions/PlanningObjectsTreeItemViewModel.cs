/*
 * Tree item for a connection in the planning functions task pane; its icon shows the connection
 * state, and its command forwards to a shared add command with this item as the parameter.
 */
using System.Windows.Input;
using FPMXLClient.Forms.Classes;
using FPMXLClient.ViewModel.TaskPane.Connections;
using GalaSoft.MvvmLight.Command;

namespace FPMXLClient.ViewModel.TaskPane.PlanningFunctions
{
    public class PlanningObjectsTreeItemViewModel : ConnectionTreeItemViewModel 
    {
        #region Properties

        public ICommand AddPlanningObjectCommand { get; private set; }

        #endregion Properties

        #region Constructors
        public PlanningObjectsTreeItemViewModel(object token, ConnectionUIWrapper connectionUiWrapper, ICommand addPlanningFunctionCommand)
            : base(token, connectionUiWrapper)
        {           
            //Check the connection status
            if (connectionUiWrapper.ConnectionIsMissing)
            {
                ImageKey = ItemState.Missing;
            }
            else if (connectionUiWrapper.ConnectionIsMade)
            {
                ImageKey = ItemState.Active;
            }
            else
            {
                ImageKey = ItemState.Inactive;
            }

            // Both the execute call and the availability check pass this item, so the shared
            // command receives the tree item it was invoked from.
            AddPlanningObjectCommand = new RelayCommand(() => addPlanningFunctionCommand.Execute(this), () => addPlanningFunctionCommand.CanExecute(this));

            Text = connectionUiWrapper.ConnectionUIWrapperription;
        } 
        #endregion Constructors
    }
}
