/*
 * Hosts one shared DragDropCurrentView panel and moves it between the vertical and horizontal
 * task-pane containers. StaticCurrentView creates the panel lazily and picks its Owner from the
 * orientation preference. A move starts either when the panel is dropped on a container or when
 * the task-pane manager sends a move request. Both paths go through MoveCurrentViewTo, which takes
 * the panel out of its old owner, adds it to the destination, sets Owner, updates the layout and
 * can refresh pane visibility. When the panel's container changes, its flow direction is switched;
 * with an active connection, the orientation preference is also stored and the current view saved.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using FPMXLClient.UILayer.Classes;
using FPMXLClient.Connection;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.RightToLeft;
using FPMXLClient.Office.TaskPanes;
using FPMXLClient.Office;
using FPMXLClient.Common;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.Logging;
using FPMXLClient.Persistence;

namespace FPMXLClient.Forms
{
    [ComVisible(true)]
    [ProgId("FPMXLClient.Forms.CurrentViewContainer")]
    [Guid("0869C871-D883-408b-9F05-EDD5A332FAA5")]
    public class CurrentViewContainer : UserControl
    {
        /// <summary>
        /// Static, so one flag is shared by every container. InitializeEventXl2010 sets it, and
        /// CleanUp and Clean reset it.
        /// </summary>
        static bool _isEventInit = false;
        private Control _parentCurrentViewContainer;
        /// <summary>
        /// Backing field for StaticCurrentView. Every container shares this one panel, and the
        /// getter rebuilds it when the field is null or the panel is disposed.
        /// </summary>
        private static DragDropCurrentView _staticCurrentView;
        /// <summary>
        /// Runs once, before the type is first used, and needs the task-pane manager to exist at
        /// that point; if it throws, the whole type becomes unusable. Both subscriptions last for
        /// the process because nothing shown removes them. Each handler passes its work to
        /// ThreadHelper.ExecuteOnUIThreadNonBlocking instead of touching controls on the thread
        /// that raised the event.
        /// </summary>
        static CurrentViewContainer()
        {
            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().MoveCurrentViewRequest += 
                (s, e) => {
                    WPFUILayer.Helpers.ThreadHelper.ExecuteOnUIThreadNonBlocking(
                        () => TaskPaneManager_MoveCurrentViewRequest(s, e)
                        );
                };

            OlapApplication.UpdateVisibilityOfCurrentView +=
                (s, e) => {
                    WPFUILayer.Helpers.ThreadHelper.ExecuteOnUIThreadNonBlocking(
                        () => InitializeStaticCurrentView()
                        ); 
                };

        }

        /// <summary>
        /// Add, Remove and ShowNeededPanes put the panel into this control and show or hide it. A
        /// derived container can override this to redirect the panel into an inner control.
        /// </summary>
        public virtual Control CurrentViewControlContainer
        {
            get { return this; }
        }

        /// <summary>
        /// When non-null, this control is shown and hidden together with the content container in
        /// Add, Remove, ShowContainer and ShowNeededPanes.
        /// </summary>
        public virtual Control ParentCurrentViewContainer
        {
            get { return _parentCurrentViewContainer; }
        }

        /// <summary>
        /// Reads the preference on every call. CurrentView_CurrentViewContainerChanged writes it
        /// after a move, so later move requests follow the last placement.
        /// </summary>
        public static bool IsCurrentViewVertical
        {
            get
            {
                return UserPreferenceHelperBase.ShowCurrentViewVertical;
            }
        }

        #region Static Members

        /// <summary>
        /// Never returns null, because a missing or disposed panel is rebuilt here. Owner is set
        /// from the preference only when the panel is created, and the panel is not yet added to
        /// that owner's Controls; that happens on the first MoveCurrentViewTo. If the matching
        /// content control is not a CurrentViewContainer, Owner starts as null.
        /// </summary>
        public static DragDropCurrentView StaticCurrentView
        {
            get
            {
                if (_staticCurrentView == null
                    || _staticCurrentView.IsDisposed)
                {
                    _staticCurrentView = new DragDropCurrentView();
                    _staticCurrentView.Dock = DockStyle.Fill;
                    if (IsCurrentViewVertical)
                    {
                        _staticCurrentView.Owner = VerticalCurrentViewContainer;
                    }
                    else
                    {
                        _staticCurrentView.Owner = HorizontalCurrentViewContainer;
                    }

                    // Attached only to a newly built panel, so each panel instance gets the
                    // handler once. Clean detaches it.
                    _staticCurrentView.CurrentViewContainerChanged += new EventHandler(CurrentView_CurrentViewContainerChanged);
                }
                return _staticCurrentView;
            }
        }

        /// <summary>
        /// The as cast yields null when the vertical content control is missing or of another type.
        /// Add, Remove and ShowNeededPanes check for null.
        /// </summary>
        public static CurrentViewContainer VerticalCurrentViewContainer
        {
            get
            {
                return OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneContentControl as CurrentViewContainer;
            }
        }

        public static CurrentViewContainer HorizontalCurrentViewContainer
        {
            get
            {
                return OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().HorizontalTaskPaneContentControl as CurrentViewContainer;
            }
        }
        #endregion
        #region Private MLMembers
        /// <summary>
        /// Per instance, so the Contains check in InitializeEventXl2013 only prevents the same
        /// handle from being recorded twice within one container.
        /// </summary>
        System.Collections.Generic.HashSet<IntPtr> mapWorkbookWindow = new System.Collections.Generic.HashSet<IntPtr>();
        #endregion
        /// <summary>
        /// AllowDrop makes the container a drop target for OnDragOver and OnDragDrop. The Xl2010
        /// path is taken in single-pane mode, or when the manager does not keep one task pane per
        /// document.
        /// </summary>
        public CurrentViewContainer()
        {

            InitializeComponent();
            if (AddInConfiguration.IsApplicationLanguageRightToLeft)
            {
                RightToLeft = RightToLeft.Yes;
                RightToLeftUIManager.Instance.RightToLeft(this);
            }
            AllowDrop = true;
            if (FPMXlGlobals.IsSinglePaneInstanciation
                || !OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().OneTaskPanePerDocument)
            {
                InitializeEventXl2010();
            }
            else
            {
                InitializeEventXl2013();
            }

        }

        private void InitializeEventXl2013()
        {
            // The handle WinApi.GetTopWindow returns for IntPtr.Zero is added at most once to this
            // container's set.
            var hwnd = WinApi.GetTopWindow(IntPtr.Zero);
            if (mapWorkbookWindow.Contains(hwnd))
            {
                return;
            }
            
            mapWorkbookWindow.Add(hwnd);
       
        }

        private void InitializeEventXl2010()
        {
            _isEventInit = true;
        }

        /// <summary>
        /// Only visibility changes here. The panel stays where it is, and a null parent is skipped.
        /// </summary>
        public void ShowContainer()
        {
            if (this.CurrentViewControlContainer != null)
            {
                this.CurrentViewControlContainer.Visible = true;
            }

            if (this.ParentCurrentViewContainer != null)
            {
                this.ParentCurrentViewContainer.Visible = true;
            }
        }

        #region Static Init/Clean
        /// <summary>
        /// The null test always passes because the getter builds the panel when needed, so this
        /// call also creates the panel if none exists. The static constructor runs this whenever
        /// OlapApplication raises UpdateVisibilityOfCurrentView.
        /// </summary>
        public static void InitializeStaticCurrentView()
        {
            if (StaticCurrentView != null)
            {
                StaticCurrentView.Initialize();
                // The typing mode is refreshed only when direct typing is turned on in the user
                // preferences.
                if (UserPreferenceHelperBase.ContextDirectTyping)
                {
                    StaticCurrentView.UpdateTypingMode();
                }
            }
        }

        public static void UpdateCurrentViewDisplayInfo(CurrentViewDimensionPreferences dimensionPreferences)
        {
            if (StaticCurrentView != null)
            {
                StaticCurrentView.UpdateSpecificCombobox(dimensionPreferences, true);
            }
        }

        public static void InitStaticCurrentViewEvents()
        {
            if (StaticCurrentView != null)
            {
                StaticCurrentView.InitEvents();
            }
        }

        public static void ClearStaticCurrentViewEvents()
        {
            if (StaticCurrentView != null)
            {
                StaticCurrentView.ClearEvents();
            }
        }

        /// <summary>
        /// An instance method, but it resets the static flag for all containers.
        /// </summary>
        public virtual void CleanUp()
        {
            _isEventInit = false;
        }

        /// <summary>
        /// Reads the field rather than the property, so no panel is created just to be cleaned. The
        /// handler is detached before the panel's own Clean runs.
        /// </summary>
        public static void Clean()
        {
            if (_staticCurrentView != null)
            {
                _staticCurrentView.CurrentViewContainerChanged -= CurrentView_CurrentViewContainerChanged;
                _staticCurrentView.Clean();
                _isEventInit = false;
            }
        }
        #endregion

        public static void RefreshStaticCurrentViewOptions()
        {
            if (StaticCurrentView != null)
            {
                StaticCurrentView.RefreshOptions();
            }
        }

        /// <summary>
        /// Worked case: with the task pane visible, a connection, and Owner equal to the horizontal
        /// container, both panes are shown, the horizontal content is visible and the vertical
        /// content and its parent are hidden. With Owner vertical, the horizontal pane is hidden
        /// and the vertical content is visible. Without a connection, or with the task pane hidden,
        /// both panes are hidden. The vertical pane itself shows regardless of owner; only its
        /// inner containers follow the owner.
        /// </summary>
        public static void ShowNeededPanes()
        {
            if (StaticCurrentView != null)
            {
                bool hasConnection = ConnectionManager.HasActiveConnection();
                bool taskPaneVisible = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().TaskPaneVisible;

                bool horizontalPaneVisibility = taskPaneVisible && hasConnection && StaticCurrentView.Owner == HorizontalCurrentViewContainer;
                bool verticalPaneVisibility = taskPaneVisible && hasConnection;

                OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowHorizontalTaskPane(horizontalPaneVisibility);
                OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowVerticalTaskPane(verticalPaneVisibility);

                var horizontal = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().HorizontalTaskPaneContentControl as CurrentViewContainer;
                var vertical = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneContentControl as CurrentViewContainer;

                if (horizontal != null)
                {
                    // Compares references. If the horizontal content control is not a
                    // CurrentViewContainer, the cast above is null and this branch is skipped.
                    horizontal.CurrentViewControlContainer.Visible = StaticCurrentView.Owner == HorizontalCurrentViewContainer;
                }

                if (vertical != null)
                {
                    bool isCurrentViewOwner = (StaticCurrentView.Owner == VerticalCurrentViewContainer);

                    // Is CV the owner ?
                    vertical.CurrentViewControlContainer.Visible = isCurrentViewOwner;

                    // Hide container
                    if (vertical.ParentCurrentViewContainer != null)
                    {
                        vertical.ParentCurrentViewContainer.Visible = isCurrentViewOwner;
                    }
                }
            }
        }
        #region WinForm events

        /// <summary>
        /// OnDragOver accepts only panel data, so a drop normally carries the panel. The panel
        /// moves into this container, and pane visibility is recomputed.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);

            MoveCurrentViewTo(this, true);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);

            // GetData returns null for any other payload, which sets the effect to None and
            // rejects the drop.
            var currentView = drgevent.Data.GetData(typeof(DragDropCurrentView)) as DragDropCurrentView;
            drgevent.Effect = 
                currentView == null ? 
                DragDropEffects.None : 
                DragDropEffects.Move;
        }
        #endregion

        #region Task Pane events

        /// <summary>
        /// The sender and the drop target are ignored. The destination is chosen only from the
        /// stored orientation preference.
        /// </summary>
        static void TaskPaneManager_MoveCurrentViewRequest(object sender, MoveCurrentViewEventArgs e)
        {
            if (IsCurrentViewVertical)
            {
                MoveCurrentViewTo(VerticalCurrentViewContainer, e.showPanes);
            }
            else
            {
                MoveCurrentViewTo(HorizontalCurrentViewContainer, e.showPanes);
            }

        }

        #endregion

        /// <summary>
        /// AutoScroll is switched off while the flow settings change and switched back on
        /// afterwards, so the scroll range is computed for the new layout. A horizontal owner gives
        /// LeftToRight with wrapping; any other owner gives TopDown with no wrapping. A null Owner
        /// also counts as horizontal when the horizontal container is null, because the two nulls
        /// compare equal.
        /// </summary>
        static void CurrentView_CurrentViewContainerChanged(object sender, System.EventArgs e)
        {
            StaticCurrentView.AutoScroll = false;
            StaticCurrentView.FlowDirection = StaticCurrentView.Owner == HorizontalCurrentViewContainer ? FlowDirection.LeftToRight : FlowDirection.TopDown;
            StaticCurrentView.WrapContents = StaticCurrentView.FlowDirection == FlowDirection.LeftToRight;
            StaticCurrentView.AutoScroll = true; 
            if (ConnectionManager.HasActiveConnection())
            {
                string connectionName = ConnectionManager.GetActiveConnection().GetConnectionNameForActiveApplication();

                OlapApplication olapApplication = ConnectionManager.GetActiveConnection().GetActiveApplication();
                // The preference is written only when an owner exists and a connection is active.
                // A move without a connection is not remembered for the next StaticCurrentView
                // creation.
                if (StaticCurrentView.Owner != null)
                {
                    UserPreferenceHelperBase.ShowCurrentViewVertical = StaticCurrentView.Owner == VerticalCurrentViewContainer;
                }
                // Saves the current view at the TaskPane level for the active connection name and
                // application.
                CurrentViewConteners.Save(FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.TaskPane, connectionName, olapApplication, null);
            }
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);

            // Reading StaticCurrentView here creates the panel if none exists, so any container
            // resize can build it.
            StaticCurrentView.DeselectTexts();
        }


        /// <summary>
        /// Returns quietly on any null. The container and its parent are hidden even when the panel
        /// was not inside them.
        /// </summary>
        protected static void Remove(CurrentViewContainer container, DragDropCurrentView cv)
        {
            if (cv == null
                || container == null
                || container.CurrentViewControlContainer == null)
            {
                return;
            }

            if (container.CurrentViewControlContainer.Controls.Contains(cv))
            {
                container.CurrentViewControlContainer.Controls.Remove(cv);
            }

            container.CurrentViewControlContainer.Visible = false;

            if (container.ParentCurrentViewContainer != null)
            {
                container.ParentCurrentViewContainer.Visible = false;
            }
        }

        /// <summary>
        /// The Contains check prevents the panel from being added twice. The container and its
        /// parent are always made visible once the null checks pass.
        /// </summary>
        protected static void Add(CurrentViewContainer container, DragDropCurrentView cv)
        {
            if (cv == null
                || container == null
                || container.CurrentViewControlContainer == null)
            {
                return;
            }

            if (!container.CurrentViewControlContainer.Controls.Contains(cv))
            {
                container.CurrentViewControlContainer.Controls.Add(cv);
            }

            container.CurrentViewControlContainer.Visible = true;

            if (container.ParentCurrentViewContainer != null)
            {
                container.ParentCurrentViewContainer.Visible = true;
            }
        }

        /// <summary>
        /// The global flag selects one of two variants. Both log and swallow exceptions, so callers
        /// such as OnDragDrop never see a failure.
        /// </summary>
        private static void MoveCurrentViewTo(CurrentViewContainer destination, bool showPanes)
        {
            // XLServices callstack info
            if (FPMXlGlobals.WriteCallStackToTrace)
            {
                Tracer.Verbose(LoggingCategory.UILayer, "MoveCurrentViewTo - StackTrace =" + System.Environment.StackTrace + ")");
            }

            // Optimize refreshing current view by only moving it when it is not already in the destination.
            if (FPMXlGlobals.OptimizeCurrentViewInitialization)
            {
                MoveCurrentViewToWithCVOptimization(destination, showPanes);
            }
            else
            {
                MoveCurrentViewToWithoutCVOptimization(destination, showPanes);
            }
        }

        private static void MoveCurrentViewToWithoutCVOptimization(CurrentViewContainer destination, bool showPanes)
        {
            try
            {
                // This variant blocks screen updating for the whole call, even when the panel is
                // already in the destination.
                var screenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());
                try
                {
                    // Disable ScreenUpdate for smooth refresh
                    screenUpdate.Block();

                    // Remove from old container if needed
                    if (destination != null
                        && destination.CurrentViewControlContainer != null
                        && !destination.CurrentViewControlContainer.Controls.Contains(StaticCurrentView))
                    {
                        // Remove uses Owner, which can differ from the panel's real parent. Add
                        // still reparents correctly, because WinForms removes a control from its
                        // old parent when it is added to another.
                        Remove(StaticCurrentView.Owner, StaticCurrentView);
                        Add(destination, StaticCurrentView);
                    }

                    // Update Owner
                    StaticCurrentView.Owner = destination;

                    // Update docking
                    StaticCurrentView.UpdateLayout();

                    // Force layout
                    if (showPanes)
                    {
                        CurrentViewContainer.ShowNeededPanes();
                    }
                }
                finally
                {
                    // Restore ScreenUpdate
                    screenUpdate.Unblock();
                }
            }
            catch (Exception ex)
            {
                // A failure part-way through can leave the panel removed from its old owner but
                // not yet in the destination.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
        }

        private static void MoveCurrentViewToWithCVOptimization(CurrentViewContainer destination, bool showPanes)
        {
            Tracer.Verbose(LoggingCategory.UILayer, "MoveCurrentViewTo - Start (showPanes=" + showPanes + ")");
            try
            {
                // A null destination skips the move but still sets Owner to null, which hides the
                // panel in both containers when ShowNeededPanes runs.
                bool needCurrentViewMove = false;
                // Stays null unless a move happens, so the finally block unblocks only what was
                // blocked.
                BlockScreenUpdate screenUpdate = null;
                try
                {
                    // Check if CurrentView need to move
                    needCurrentViewMove = destination != null
                        && destination.CurrentViewControlContainer != null
                        && !destination.CurrentViewControlContainer.Controls.Contains(StaticCurrentView);

                    // The panel is already in the destination, so this variant leaves the screen
                    // unblocked and goes straight to the Owner and layout update.
                    if (needCurrentViewMove)
                    {
                        // Disable ScreenUpdate for smooth refresh
                        screenUpdate = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());
                        screenUpdate.Block();

                        // Remove from old container if needed
                        Tracer.Verbose(LoggingCategory.UILayer, "Remove StaticCurrentView (owner="+StaticCurrentView.Owner+")");
                        Remove(StaticCurrentView.Owner, StaticCurrentView);
                        // Add to destination
                        Tracer.Verbose(LoggingCategory.UILayer, "Add StaticCurrentView (StaticCurrentView="+StaticCurrentView+")");
                        Add(destination, StaticCurrentView);
                    }

                    // Update Owner
                    StaticCurrentView.Owner = destination;

                    // Update docking
                    Tracer.Verbose(LoggingCategory.UILayer, "StaticCurrentView.UpdateLayout()");
                    StaticCurrentView.UpdateLayout();

                    // Force layout
                    if (showPanes)
                    {
                        Tracer.Verbose(LoggingCategory.UILayer, "StaticCurrentView.ShowNeededPanes()");
                        CurrentViewContainer.ShowNeededPanes();
                    }
                }
                finally
                {
                    if (screenUpdate != null)
                    {
                        // Restore ScreenUpdate
                        screenUpdate.Unblock();
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
            }
            Tracer.Verbose(LoggingCategory.UILayer, "MoveCurrentViewTo - End");
        }

        /// <summary>
        /// Disposes the designer components, then the base control. The shared panel is static and
        /// is not disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CurrentViewContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Name = "CurrentViewContainer";
            this.Size = new System.Drawing.Size(220, 150);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
