/*
 * Runs an action link whose target is an Office file opened from the server. DoExecute runs the
 * base step, opens the file named by the link's parameters, then decides whether to re-run the
 * active target link or show the action panel. The opened file's bare name is kept in
 * _officeFileName. The active-file event handler uses it to make this link the active target when
 * that file becomes active, and Clean uses it to find and close the file. Both match nothing until
 * OpenFile has run.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.Common;
using FPMXLClient.Actions.Data;
using System.Windows;
using FPMXLClient.Applications;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Data;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.XLServices;
using FPMXLClient.OlapUtilities;
using ActionContextItem = FPMXLClient.Actions.Data.Proxy.ActionContextItem;

namespace FPMXLClient
{
    public class
        OfficeFileTargetActionLinkExecutor
            <TActionLink, TAction, TActionParameters, TActionContext, TActionContextItem, TPresentation>
        : BaseTargetActionLinkExecutor<TActionLink>
        where TActionLink :
            ActionLink<TAction, TActionParameters, TActionContext, TActionContextItem, TPresentation>
        where TAction : Actions.Data.Model.Action<TActionParameters>
        where TActionParameters : OpenServerFileActionParameters
        where TActionContext : ActionContext<TActionContextItem>
        where TActionContextItem : ActionContextItem
        where TPresentation : Presentation
    {
        /// <summary>
        /// Bare file name without a folder, set by OpenFile; while it is null, neither the handler
        /// nor Clean matches an open file.
        /// </summary>
        protected string _officeFileName;

        public OfficeFileTargetActionLinkExecutor(ActionsManager actionsManager,
                                                  TActionLink actionLink) :
                                                      base(actionsManager, actionLink)
        {
            // The handler stays attached until Clean runs. A new delegate for the same instance
            // method compares equal, so the removal in Clean finds this subscription.
            OfficeApplicationManager.OfficeApplication.ActiveOfficeFileChanged += new EventHandler(OfficeApplication_ActiveOfficeFileChanged);
        }

        public override void Clean()
        {
            base.Clean();
            OfficeApplicationManager.OfficeApplication.ActiveOfficeFileChanged -= new EventHandler(OfficeApplication_ActiveOfficeFileChanged);
            //get the close current office file

            OfficeApplicationManager.OfficeApplication.FillOfficeFiles();
            // The list of open files is refreshed first so that the lookup sees the current set.
            // If the user has already closed the file, nothing is closed.
            IOfficeFile officeFileToClose = OfficeApplicationManager.OfficeApplication.OfficeFiles.FirstOrDefault(of => of.Name == _officeFileName);
            if (officeFileToClose == null)
            {
                return;
            }
            officeFileToClose.Close();
        }

        protected override void DoExecute()
        {
            using (PerformanceTrace.StartMethodTrace("OfficeFileTargetActionLinkExecutor DoExecute"))
            {
                // The file must be open before CheckPaneVisibility runs, because its deferred
                // action may execute the active target link.
                base.DoExecute();
                OpenFile();
                CheckPaneVisibility();

            }
        }

        /// <summary>
        /// Runs finallyAction only when the relevant BPF panel exists and is hidden. Without a
        /// referral link, the action re-executes the active target link's executor; with one, it
        /// shows the UI action panel. Under Office 2003 the check uses the BPF dialog singleton and
        /// never reaches the task pane check.
        /// </summary>
        protected void CheckPaneVisibility()
        {
            Action finallyAction = () =>
            {
                if (ActionsManager.ReferralActionLink == null)
                {
                    ActionsManager.ActiveTargetActionLink.ActionLinkExecutor.Execute();
                }
                else
                {
                    // at this point : we execute the same action, we can display the UI Action panel

                    var uiActionManager = new Forms.Classes.UIActionManager(ActionsManager);
                    uiActionManager.Show();
                }
            };

            // BPF/BPC 5.2 UI
            // The goal of this code is to display the results of action analysis into BPF panel(BPC 5.2 UI) 
            // if this panel is already visible, it is not necessary to show it again.
            if (FPMXlGlobals.Office2003)
            {
                if (Forms.BPF.BPFActionPanelDialog.Instance == null)
                    return;

                if (Forms.BPF.BPFActionPanelDialog.Instance.BpfViewModel.IsVisible)
                    return;

                // The return after Invoke keeps the task pane path from running the action a
                // second time.
                Forms.BPF.BPFActionPanelDialog.Instance.Invoke(finallyAction);
                return;
            }


            // same behavior will displayed if the current and visible CTP is nonVSTO & BPF based.
            var verticalTaskPaneUserControl =
                OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneContentControl as
                Forms.VerticalTaskPaneUserControl;

            // Task pane content that is missing, or is not a VerticalTaskPaneUserControl, ends the
            // method without running the action.
            if (verticalTaskPaneUserControl == null)
            {
                return;
            }

            if (verticalTaskPaneUserControl.BpfViewModel.IsVisible)
            {
                return;
            }

            Forms.CurrentViewContainer.StaticCurrentView.Invoke(finallyAction);
        }

        protected virtual void OpenFile()
        {
            using (PerformanceTrace trace = PerformanceTrace.StartMethodTrace(LevelLog.Info, "OpenFile OfficeFileTargetActionLinkExecutor"))
            {
            CultureInfoHelper.CheckCulture();
            BPC10FilePath bpcFilePath = ActionLink.Parameters.BPC10FilePath;
            bool isNewlyOpen = false;
            // The files-management descriptor is copied from the active connection before
            // OpenSpecificDocument is called.
            ConnectionManager.FilesManagementConnectedServerDescriptor = ConnectionManager.ActiveConnectionDescriptor;
            _officeFileName = AddIn.OpenSpecificDocument(bpcFilePath.FileName, bpcFilePath.TeamId, bpcFilePath.SubFolder, bpcFilePath.SubModule.ToString(), ref isNewlyOpen);

            if (string.IsNullOrEmpty(_officeFileName))
            {
                LogTraceHelper.Error(LoggingCategory.FilesManagement, string.Format("Failed to open file: {0}.", bpcFilePath.UIPath));
                // An empty result is treated as a failed open: it is logged with the file's UI
                // path and then thrown as FPMXLClientException, so CheckPaneVisibility does not
                // run.
                throw new FPMXLClientException(string.Format(Resources.UnableToOpenFile, bpcFilePath.UIPath));
            }
            // Only the file name is kept because it is compared with IOfficeFile.Name; for
            // example, C:\Temp\Budget.xlsx becomes Budget.xlsx.
            _officeFileName = System.IO.Path.GetFileName(_officeFileName);

            // A file that was already open is not activated here.
            if (isNewlyOpen)
            {
                OfficeApplicationManager.OfficeApplication.ActivateOfficeFile(_officeFileName);
            }
        }
        }

        /// <summary>
        /// Makes this link the active target when the newly active file is the one it opened;
        /// activations of other files are ignored.
        /// </summary>
        void OfficeApplication_ActiveOfficeFileChanged(object sender, EventArgs e)
        {
            if (OfficeApplicationManager.OfficeApplication.ActiveOfficeFile.Name != _officeFileName)
                return;
            ActionsManager.ActiveTargetActionLink = ActionLink;
        }
    }
}
