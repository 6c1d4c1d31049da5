using System.Collections.ObjectModel;
using System;
using FPMXLClient.Logging;
using System.Linq;
using FPMXLClient.Interfaces.Bpf;
using FPMXLClient.Actions.Data.Proxy;
using FPMXLClient.Actions.Data.Model;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using FPMXLClient.ViewModel.TaskPane;
using FPMXLClient.Common.Properties;
using FPMXLClient.Persistence;
using FPMXLClient.Common;

namespace FPMXLClient.TaskPane
{
    /// <summary>
    /// BPF View Model used to hold actions and other BPF related UI view model content.
    /// </summary>
    public class BpfViewModel : PaneTabItemViewModelBase, IBpfViewModel
    {
        private ActionsManager _actionsManager;

        #region Constructor

        public BpfViewModel()
        {
            try
            {
                this.TargetActions = new ObservableCollection<IActionLinkViewModel>();
                this.RelatedActions = new ObservableCollection<IActionLinkViewModel>();
                this.Properties = new ObservableCollection<string>();
                this.ReturnToWorkspaceCommand = new RelayCommand(() => this.ReturnToWorkspaceAction());
                this.IsVisible = false;
            }
            catch (Exception e)
            {
                Logger.Error(LoggingCategory.AnalyzerOne, e);
            }

        }
        #endregion

        #region Properties

        #region public

        /// <summary>
        /// Gets the BPF Home tab Title
        /// </summary>
        public override string Title
        {
            get
            {
                return Resources.BpfPageTabTitle;
            }
        }

        /// <summary>
        /// Gets the collection of target actions
        /// </summary>
        public ObservableCollection<IActionLinkViewModel> TargetActions { get; private set; }

        /// <summary>
        /// Gets the collection of related actions of the target actions
        /// </summary>
        public ObservableCollection<IActionLinkViewModel> RelatedActions { get; private set; }

        /// <summary>
        /// Gets the Collection of Display properties retrieved from the Action XMl based on "Type = Display"
        /// </summary>
        public ObservableCollection<string> Properties { get; private set; }

        #region Title, Messages and Command Names


        /// <summary>
        /// Gets the Title for the Actions Section
        /// </summary>
        private string _actionsSectionTitle;
        public string ActionsSectionTitle
        {
            get
            {
                return _actionsSectionTitle;
            }

            private set
            {
                this._actionsSectionTitle = value;
                this.RaisePropertyChanged(() => ActionsSectionTitle);
            }
        }

        /// <summary>
        /// Gets the Title for the related actions section
        /// </summary>
        private string _relatedActionsSectionTitle;
        public string RelatedActionsSectionTitle
        {
            get
            {
                return _relatedActionsSectionTitle;
            }

            private set
            {
                this._relatedActionsSectionTitle = value;
                this.RaisePropertyChanged(() => RelatedActionsSectionTitle);
            }
        }

        /// <summary>
        /// Get the text for return to workspace       
        /// </summary>
        private string _returnToWorkspaceMessage;
        public string ReturnToWorkspaceMessage
        {
            get
            {
                return _returnToWorkspaceMessage;
            }

            private set
            {
                this._returnToWorkspaceMessage = value;
                this.RaisePropertyChanged(() => ReturnToWorkspaceMessage);
            }
        }

        /// <summary>
        /// Gets the Command name for return to workspace.
        /// </summary>
        private string _returnToWorkspaceCommandText;
        public string ReturnToWorkspaceCommandText
        {
            get
            {
                return _returnToWorkspaceCommandText;
            }

            private set
            {
                this._returnToWorkspaceCommandText = value;
                this.RaisePropertyChanged(() => ReturnToWorkspaceCommandText);
            }
        }

        /// <summary>
        /// Gets the return to workspace action which will fire the referral ActionLinkExecutor to be executed
        /// </summary>
        public ICommand ReturnToWorkspaceCommand { get; private set; }

        #endregion

        #endregion

        #endregion

        #region public methods

        /// <summary>
        /// Initializes the viewmodel with the specified action manager
        /// </summary>
        /// <param name="actionsManager">The action manager</param>
        public void Initialize(ActionsManager actionsManager)
        {
            this.Clear();

            this._actionsManager = actionsManager;
            this._actionsManager.ActiveTargetActionLinkChanged += this.ActionsManagerActiveTargetActionLinkChanged;

            ActionLinkSet actionLinkSet = Persistence.SerializeHelper.GetObjectFromXML<ActionLinkSet>(actionsManager.ActionLinkSetXml);

            this.InitalizeProperties(actionLinkSet.Properties);
            this.InitializeActions();
            this.InitializeCompleteActivity();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Initializes the viewmodel with the action details
        /// </summary>
        private void InitializeActions()
        {
            this.ActionsSectionTitle = this._actionsManager.IsMs ? Resources.PerformActivityMs : Resources.PerformActivity;

            // initialize target actions
            if (!this._actionsManager.TargetActionLinks.IsNullOrEmpty())
            {
                foreach (IActionLink targetActionLink in this._actionsManager.TargetActionLinks.Where((ta) => ta != null))
                {
                    bool isActive = (this._actionsManager.ActiveTargetActionLink == targetActionLink);

                    ActionLinkViewModel action = new ActionLinkViewModel();
                    action.InitializeTarget(targetActionLink, isActive);

                    this.TargetActions.Add(action);
                }
            }

            // initialize related actions
            if (this._actionsManager.ActiveTargetActionLink != null
                && this._actionsManager.ActiveTargetActionLink.RelatedActionLinks != null)
            {
                string targetActionName = "[Missing Action Link Name]";
                if (this._actionsManager.ActiveTargetActionLink.Presentation != null
                    && this._actionsManager.ActiveTargetActionLink.Presentation.Name != null
                    && this._actionsManager.ActiveTargetActionLink.Presentation.Name.Length > 0)
                {
                    targetActionName = this._actionsManager.ActiveTargetActionLink.Presentation.Name[0];
                }

                this.RelatedActionsSectionTitle = string.Format(Resources.RelatedActions, targetActionName);
                foreach (IActionLink relatedActionLink in this._actionsManager.ActiveTargetActionLink.RelatedActionLinks)
                {
                    ActionLinkViewModel action = new ActionLinkViewModel();
                    action.InitializeRelated(relatedActionLink, this._actionsManager.ActiveTargetActionLink);

                    this.RelatedActions.Add(action);
                }
            }
        }

        /// <summary>
        /// Initializes the BPF properties which are retrieved from the BPF Action Xml where property Type = "Display"
        /// </summary>
        /// <param name="properties">Properties retrieved from Action Xml</param>
        private void InitalizeProperties(Property[] properties)
        {
            if (properties.IsNullOrEmpty())
            {
                return;
            }

            foreach (Property property in properties)
            {
                if (property.Type.Equals("display", StringComparison.InvariantCultureIgnoreCase))
                {
                    string formattedProperty = string.Format(Resources.ActionLinkSePropertyDisplay, property.Name, property.Value);
                    this.Properties.Add(formattedProperty);
                }
            }
        }

        /// <summary>
        /// Initializes the property related to the Complete Activity action
        /// </summary>
        private void InitializeCompleteActivity()
        {
            this.ReturnToWorkspaceMessage = this._actionsManager.IsMs ? Resources.ReturnToWorkspaceMs : Resources.ReturnToWorkspace;
            this.ReturnToWorkspaceCommandText = this._actionsManager.IsMs ? Resources.ButtonTextReturnToWorkspaceMs : Resources.ButtonTextReturnToWorkspace;
        }

        /// <summary>
        /// Clears the viewmodel of any custom properties
        /// </summary>
        private void Clear()
        {
            if (!this.TargetActions.IsNullOrEmpty())
            {
                this.TargetActions.ForEach((action) => action.Cleanup());
            }

            this.TargetActions.Clear();

            if (!this.RelatedActions.IsNullOrEmpty())
            {
                this.RelatedActions.ForEach((action) => action.Cleanup());
            }

            this.RelatedActions.Clear();
            this.Properties.Clear();

            this.ReturnToWorkspaceCommandText = null;
            this.ReturnToWorkspaceMessage = null;

            if (_actionsManager != null)
            {
                this._actionsManager.ActiveTargetActionLinkChanged -= this.ActionsManagerActiveTargetActionLinkChanged;
            }

            this._actionsManager = null;
        }

        /// <summary>
        /// Executes the return to workspace action link.
        /// </summary>
        private void ReturnToWorkspaceAction()
        {
            try
            {
                this._actionsManager.ReferralActionLink.ActionLinkExecutor.Execute();
            }
            catch (Exception e)
            {
                Logger.Error(LoggingCategory.AnalyzerOne, e);
            }

        }

        private void ActionsManagerActiveTargetActionLinkChanged(object sender, EventArgs e)
        {
            this.Initialize(this._actionsManager);
        }
        #endregion
    }
}
