/*
 * Fills the BPF pane's bindable properties with fixed texts and fixed action lists, all built in
 * the constructor. A view bound to IBpfViewModel therefore shows populated titles, properties and
 * action links without an ActionsManager being supplied. Every title is read from the Resources
 * strings, and Initialize adds nothing.
 */
using System.Collections.ObjectModel;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Interfaces.Bpf;
using WPFUILayer.ViewModel;


namespace FPMXLClient.Design.TaskPane.Bpf
{
    public class DesignTimeBpfViewModel : EPMViewModelBase, IBpfViewModel
    {

        public string Title
        {
            get { return Resources.BpfPageTabTitle; }            
        }


        public bool IsSelected { get; set; }

        /// <summary>
        /// The setter is private and nothing in this class assigns it, so OverflowMode keeps the
        /// enum's default value, and ReturnToWorkspaceCommand likewise stays null.
        /// </summary>
        public System.Windows.Controls.OverflowMode OverflowMode { get; private set; }

        public bool IsVisible { get; set; }


        public ObservableCollection<IActionLinkViewModel> TargetActions { get; private set; }


        public ObservableCollection<IActionLinkViewModel> RelatedActions { get; private set; }

        public ObservableCollection<string> Properties { get; private set; }


        public string ActionsSectionTitle
        {
            get
            {
                return Resources.PerformActivity;
            }
        }


        public string RelatedActionsSectionTitle
        {
            get
            {
                // The inserted text matches the caption of the third target action, the only one
                // built with true as its second argument, so the section title refers to that
                // action.
                return string.Format(Resources.RelatedActions, "Open specific input form");
            }
        }

        public string ReturnToWorkspaceMessage
        {
            get
            {
                return Resources.ReturnToWorkspace;
            }
        }

        public string ReturnToWorkspaceCommandText
        {
            get
            {
                return Resources.ButtonTextReturnToWorkspace;
            }
        }


        public System.Windows.Input.ICommand ReturnToWorkspaceCommand
        {
            get; private set;
        }


        public DesignTimeBpfViewModel()
        {
            // Each entry formats the display resource with a label and a value, for example
            // "Process" with "BPF Test"; the final wording depends on that resource's format.
            Properties = new ObservableCollection<string>
                            {
                                                                    string.Format(Resources.ActionLinkSePropertyDisplay,"Process", "BPF Test"),
                                                                    string.Format(Resources.ActionLinkSePropertyDisplay,"Activity", "Input planning data")
                            };


            // The four targets cover the DataManager, PackageRunner, Report and Unknown document
            // types, and only the Report entry passes true.
            TargetActions = new ObservableCollection<IActionLinkViewModel>
            {
                    DesignTimeActionLinkViewModel.BuildTarget("Open Datamanager", false, ActionLinkDocumentType.DataManager),

                    DesignTimeActionLinkViewModel.BuildTarget("Run package", false, ActionLinkDocumentType.PackageRunner),

                    DesignTimeActionLinkViewModel.BuildTarget("Open specific input form", true, ActionLinkDocumentType.Report),

                    DesignTimeActionLinkViewModel.BuildTarget("Refresh", false, ActionLinkDocumentType.Unknown),
            };


            RelatedActions = new ObservableCollection<IActionLinkViewModel>
                             {
                                 DesignTimeActionLinkViewModel.BuildRelated("Refresh active report"),
                                 DesignTimeActionLinkViewModel.BuildRelated("Drill through to URL"),
                                 DesignTimeActionLinkViewModel.BuildRelated("Open specific word document")
                             };

        }

        /// <summary>
        /// The actionsManager argument is ignored, because all content already exists once the
        /// constructor has run.
        /// </summary>
        public void Initialize(ActionsManager actionsManager)
        {

        }
    }
}
