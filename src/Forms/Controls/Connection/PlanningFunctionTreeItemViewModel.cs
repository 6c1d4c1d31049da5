/*
 * Wraps a planning object as a connection-tree node whose caption reads "Name (Alias)", and gives
 * each node run, run-and-reload and remove commands. Each command forwards to a command passed in
 * by the owner and uses this node as the parameter, so the owner decides what runs and when it is
 * enabled.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.ViewModel.TaskPane.Connections;
using GalaSoft.MvvmLight.Command;
using WPFUILayer.View.Controls;
using WPFUILayer.ViewModel.PlanningFunction;

namespace FPMXLClient.Forms.Controls.Connection
{
    public class PlanningFunctionTreeItemViewModel : ConnectionManagerTreeItemViewModel
    {
        #region Fields
        private IPlanningObject _planningObject;
        #endregion Fields

        #region Constructor
        public PlanningFunctionTreeItemViewModel(object token, IPlanningObject planningObject, ICommand executePlanningFunctionCommand, ICommand executePlanningFunctionAndReloadMetaDataCommand, ICommand removePlanningFunctionCommand) : base(token)
        {
            this.PlanningObject = planningObject;

            // Each RelayCommand hands this node to the shared command, so one owner command serves
            // every node, and its CanExecute is asked about that same node.
            this.ExecutePlanningObjectCommand = new RelayCommand(() => executePlanningFunctionCommand.Execute(this),
                    () => executePlanningFunctionCommand.CanExecute(this));
            this.ExecuteAndReloadPlanningObjectCommand = new RelayCommand(() => executePlanningFunctionAndReloadMetaDataCommand.Execute(this),
                    () => executePlanningFunctionAndReloadMetaDataCommand.CanExecute(this));
            this.RemovePlanningObjectCommand = new RelayCommand(() => removePlanningFunctionCommand.Execute(this),
                    () => removePlanningFunctionCommand.CanExecute(this));
        }
        #endregion Constructor

        #region Properties
        public override ItemType ItemType => ItemType.PlanningFunction;
        
        public IPlanningObject PlanningObject
        {
            get { return this._planningObject; }
            // The caption is rebuilt before the change notification, so listeners already see the
            // new Text when they react. A null value throws here because Name is read at once.
            // Example: Name "PF1" and Alias "Copy" give "PF1 (Copy)".
            set
            {
                this._planningObject = value;
                Text = string.Format("{0} ({1})", _planningObject.Name, _planningObject.Alias);
                this.RaisePropertyChanged(() => this.PlanningObject);
            }
        }

        /// <summary>
        /// True for a planning sequence; false for a single planning function and when no object is
        /// held.
        /// </summary>
        public bool IsPlanningSequence => this._planningObject is IPlanningSequence;

        public List<DropDownItemViewModel> PlanningExecuteActions { get; private set; }

        public ICommand ExecutePlanningObjectCommand { get; private set; }

        public ICommand ExecuteAndReloadPlanningObjectCommand { get; private set; }
        public ICommand RemovePlanningObjectCommand { get; private set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Reacts only to Alias changes raised by a details view model. It rebuilds the caption
        /// from the held planning object, not from the sender, so that object must already carry
        /// the new alias.
        /// </summary>
        public void OnAliasChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertyHelper.GetPropertyName<PlanningFunctionDetailsViewModel>(x => x.Alias))
            {
                var planningFunctionViewModel = (PlanningFunctionDetailsViewModel)sender;
                Text = string.Format("{0} ({1})", _planningObject.Name, _planningObject.Alias);
            }
        }
        #endregion Methods

    }
}
