/*
 * Backs one action link entry in the task pane, exposing its display text, help text and enabled
 * state for binding, plus a command that runs the link. One of two initializers must run first.
 * InitializeRelated also stores a second, target link and turns icons off, while InitializeTarget
 * takes its active flag and document type from the caller and the link. Both then call Initialize,
 * which fills text from the link's Presentation, mirrors the executor's CanExecute into IsEnabled
 * and subscribes to CanExecuteChanged. Cleanup removes that subscription.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.Connection;
using FPMXLClient.Interfaces.Bpf;
using FPMXLClient.UILayer.Classes;
using GalaSoft.MvvmLight.Command;
using WPFUILayer.ViewModel;

namespace FPMXLClient.ViewModel.TaskPane
{
    public class ActionLinkViewModel : EPMViewModelBase, IActionLinkViewModel
    {
        private bool _isEnabled;
        private bool _isHelpVisible;
        private bool _isActive;
        private ActionLinkDocumentType _documentType;
        private bool _allowIcons;
        private string _text;
        private string _helpText;
        private bool _isHelpTextHtml;
        private IActionLink _actionLink;
        /// <summary>
        /// This is set only by InitializeRelated and stays null after InitializeTarget, which makes
        /// ExecuteAction skip its connection switch.
        /// </summary>
        private IActionLink _targetActionLink;

        #region Properties

        /// <summary>
        /// Mirrors the executor's CanExecute. It is refreshed by
        /// OnActionLinkExecutorOnCanExecuteChanged, and the private setter raises the change
        /// notification for bindings.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            private set
            {
                _isEnabled = value;

                RaisePropertyChanged(() => IsEnabled);
            }
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            private set
            {
                _isActive = value;

                RaisePropertyChanged(() => IsActive);
            }
        }

        public bool IsHelpVisible
        {
            get
            {
                return _isHelpVisible;
            }
            private set
            {
                _isHelpVisible = value;

                RaisePropertyChanged(() => IsHelpVisible);
            }
        }

        public ActionLinkDocumentType DocumentType
        {
            get
            {
                return _documentType;
            }
            private set
            {
                _documentType = value;

                RaisePropertyChanged(() => DocumentType);
            }
        }

        public bool AllowIcons
        {
            get
            {
                return _allowIcons;
            }
            private set
            {
                _allowIcons = value;

                RaisePropertyChanged(() => AllowIcons);
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
            private set
            {
                _text = value;

                RaisePropertyChanged(() => Text);
            }
        }

        public string HelpText
        {
            get
            {
                return _helpText;
            }
            private set
            {
                _helpText = value;

                RaisePropertyChanged(() => HelpText);
            }
        }

        public bool IsHelpTextHtml
        {
            get
            {
                return _isHelpTextHtml;
            }
            private set
            {
                _isHelpTextHtml = value;

                RaisePropertyChanged(() => IsHelpTextHtml);
            }
        }
        
        public ICommand ExecuteCommand { get; private set; }
        #endregion

        #region Construction and Initialization
        public ActionLinkViewModel()
        {
            // The command has no can-execute predicate, so the enabled state reaches the view only
            // through IsEnabled.
            ExecuteCommand = new RelayCommand(() => ExecuteAction());
        }

        /// <summary>
        /// For a link shown with a target. It forces inactive, no document type and no icons, and
        /// it keeps targetActionLink for ExecuteAction.
        /// </summary>
        public void InitializeRelated(IActionLink actionLink, IActionLink targetActionLink)
        {
            _actionLink = actionLink;
            _targetActionLink = targetActionLink;

            IsActive = false;
            DocumentType = ActionLinkDocumentType.none;
            AllowIcons = false;

            Initialize();
        }

        /// <summary>
        /// For the target link itself. The document type comes from the link and icons are allowed,
        /// and no target link is stored.
        /// </summary>
        public void InitializeTarget(IActionLink actionLink, bool isActive)
        {
            _actionLink = actionLink;

            IsActive = isActive;
            DocumentType = actionLink.DocumentType;
            AllowIcons = true;

            Initialize();
        }
        #endregion

        #region Methods and Messages

        public override void Cleanup()
        {
            base.Cleanup();
            // This relies on _actionLink being set, so one of the initializers must have run
            // before Cleanup.
            _actionLink.ActionLinkExecutor.CanExecuteChanged -= OnActionLinkExecutorOnCanExecuteChanged;
        }
        #endregion

        #region Helper Methods
        private void Initialize()
        {
            InitializeTextAndHelp();
            // The current value is read before subscribing, so IsEnabled is correct even if
            // CanExecute never changes afterwards.
            IsEnabled = _actionLink.ActionLinkExecutor.CanExecute;
            _actionLink.ActionLinkExecutor.CanExecuteChanged += OnActionLinkExecutorOnCanExecuteChanged;
        }

        private void InitializeTextAndHelp()
        {
            // With no Presentation, Text, HelpText and the help flags keep their earlier values,
            // which are null and false on a fresh instance.
            if (_actionLink.Presentation == null)
            {
                return;
            }

            // Only the first name entry is shown. A null or empty Name array gives the bracketed
            // placeholder instead.
            if (_actionLink.Presentation.Name != null && _actionLink.Presentation.Name.Length > 0)
            {
                Text = _actionLink.Presentation.Name[0];
            }
            else
            {
                Text = "[Missing Action Link Name]";
            }

            if (_actionLink.Presentation.Description != null && 
                _actionLink.Presentation.Description.Text != null && 
                _actionLink.Presentation.Description.Text.Length > 0)
            {
                // The match is exact and case-sensitive. Any content type other than these two
                // leaves the help hidden and HelpText unset, even when text exists.
                switch (_actionLink.Presentation.Description.ContentType)
                {
                    case "text/plain":
                        IsHelpTextHtml = false;
                        IsHelpVisible = true;
                        HelpText = _actionLink.Presentation.Description.Text[0];
                        break;

                    case "text/html":
                        IsHelpTextHtml = true;
                        IsHelpVisible = true;
                        HelpText = _actionLink.Presentation.Description.Text[0];
                        break;
                }
            }
        }

        private void ExecuteAction()
        {
            // A connection switch is considered only for a subsequentAssignment link that has a
            // target and whose context names a cube.
            if (_actionLink.ActionLinkType == ActionLinkType.subsequentAssignment && _targetActionLink != null)
            {
                if (_actionLink.ActionContext != null && 
                    !string.IsNullOrEmpty(_actionLink.ActionContext.Cube))
                {
                    var connection = ConnectionManager.GetActiveConnection();
                    var applicationName = connection.GetActiveApplicationName();

                    // The names are compared ignoring case, so an active application "Finance" and
                    // cube "FINANCE" count as equal and nothing is switched. Only on a mismatch
                    // does the target's executor set the active connection and application before
                    // this link runs.
                    if (string.Compare(applicationName, _actionLink.ActionContext.Cube, true) != 0)
                    {
                        var aExecutor = _targetActionLink.ActionLinkExecutor as ActionLinkExecutor;
                        aExecutor.DoSetActiveConnectionAndApplication();
                    }
                }
            }

            // Execution always happens, whether or not the switch above ran.
            UIHelper.DoOperation(() => _actionLink.ActionLinkExecutor.Execute());
        }

        private void OnActionLinkExecutorOnCanExecuteChanged(object s, EventArgs e)
        {
            // Re-reads CanExecute instead of using the event arguments, which carry no value here.
            IsEnabled = _actionLink.ActionLinkExecutor.CanExecute;
        }
        #endregion
    }
}
