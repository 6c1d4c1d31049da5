/*
 * Drives the BPF action panel for an ActionsManager. InitPane locates a BpfViewModel once, from
 * the Office 2003 dialog or from the vertical task pane, and initializes it with the manager. Show
 * and Hide then toggle its visibility, and two methods act on the first launched action link. A
 * static slot holds one active instance that other code sets, reads and releases.
 */
using System;
using System.Windows.Forms;
using FPMXLClient;
using FPMXLClient.Actions.Data;
using FPMXLClient.Actions.Data.Model;
using FPMXLClient.Common;
using FPMXLClient.Common.Interfaces;
using FPMXLClient.Forms.BPF;
using FPMXLClient.Office;
using System.Linq;
using FPMXLClient.TaskPane;

#pragma warning disable 1591 // Missing XML comment warnings

namespace FPMXLClient.Forms.Classes
{
    public class UIActionManager : IUIActionManager
    {
        /// <summary>
        /// Stays null until InitPane finds a panel, and stays null on the task pane path when the
        /// content control is null, so Show and Hide test it before use.
        /// </summary>
        private BpfViewModel _bpfViewModel = null;
        private ActionsManager m_manager;
        private bool m_isShown;
        /// <summary>
        /// Set before the lookup, so a lookup that finds no panel is not retried until ForceShow
        /// clears this flag.
        /// </summary>
        private bool m_paneInitialized;

        /// <summary>
        /// Process-wide active instance; SetActiveInstance returns its argument so a caller can
        /// assign and use it in one expression.
        /// </summary>
        private static UIActionManager _uiActionManager;

        /// <summary>
        /// UI Action Manager
        /// </summary>
        /// <param name="manager">Actions Manager</param>
        public UIActionManager(ActionsManager manager)
        {
            m_manager = manager;
            m_paneInitialized = false;
        }

        public static UIActionManager GetActiveInstance()
        {
            return _uiActionManager;
        }

        public static UIActionManager SetActiveInstance(UIActionManager uiActionManager)
        {
            return _uiActionManager = uiActionManager;
        }

        public static void ReleaseActiveInstance()
        {
            if (_uiActionManager != null)
            {
                _uiActionManager = null;
            }
        }


        private void InitPane()
        {
            if (!m_paneInitialized)
            {
                m_paneInitialized = true;

                if (FPMXlGlobals.Office2003)
                {
                    BPFActionPanelDialog.Instance.Initialize();
                    _bpfViewModel = BPFActionPanelDialog.Instance.BpfViewModel;
                    DisplayAll();
                }
                else
                {
                    ITaskPaneManager taskPaneManager = FPMXLClient.Office.OfficeApplicationManager.OfficeApplication.GetTaskPaneManager();

                    // The direct cast throws if the content control is another type; a null
                    // control passes the cast and is skipped below.
                    VerticalTaskPaneUserControl bpfActionPanel =
                        (VerticalTaskPaneUserControl) taskPaneManager.VerticalTaskPaneContentControl;

                    if (bpfActionPanel != null)
                    {
                        // The forced option is raised only around ShowBothTaskPane and lowered
                        // right after, so only this call runs with it.
                        taskPaneManager.ByForceUserOption = true;
                        taskPaneManager.ShowBothTaskPane(true);
                        taskPaneManager.ByForceUserOption = false;

                        _bpfViewModel = bpfActionPanel.BpfViewModel;
                        
                        DisplayAll();
                    }
                }
            }
        }

        private void DisplayAll()
        {
            _bpfViewModel.Initialize(m_manager);
        }


        /// <summary>
        /// Show Actions Control
        /// </summary>
        public void Show()
        {
            InitPane();

            // Repeated Show calls set IsVisible and IsSelected only once, until Hide or ForceShow
            // clears m_isShown.
            if (!m_isShown)
            {
                m_isShown = true;

                if (_bpfViewModel != null)
                {
                    _bpfViewModel.IsVisible = true;
                    _bpfViewModel.IsSelected = true;
                }
            }
        }


        /// <summary>
        /// Clearing both flags makes InitPane look up the panel and call Initialize again, and lets
        /// Show mark it visible and selected anew.
        /// </summary>
        public void ForceShow()
        {
            m_paneInitialized = false;
            m_isShown = false;
            Show();
        }
        /// <summary>
        /// Hide Actions Control
        /// </summary>
        public void Hide()
        {
            InitPane();

            m_isShown = false;
            if (_bpfViewModel != null)
            {
                _bpfViewModel.IsVisible = false;
            }
        }

        /// <summary>
        /// Execute first launched action in the list
        /// </summary>
        public void ExecuteFirstAction()
        {
            // Only the first link with IsLaunched set is used; if none is launched, or it has no
            // executor, nothing happens.
            IActionLink actionLink = m_manager.TargetActionLinks.FirstOrDefault(p => p.IsLaunched);
            if (actionLink != null && actionLink.ActionLinkExecutor != null)
            {
                actionLink.ActionLinkExecutor.Execute();
            }
        }

        /// <summary>
        /// When Context view is changed in Budget Book , we call this method
        /// </summary>
        public void OverrideContextView()
        {
            // Same lookup as ExecuteFirstAction, but the executor overrides its context instead of
            // executing.
            IActionLink actionLink = m_manager.TargetActionLinks.FirstOrDefault(p => p.IsLaunched);
            if (actionLink != null && actionLink.ActionLinkExecutor != null)
            {
                actionLink.ActionLinkExecutor.OverrideContext();
            }
        }
    }
}
