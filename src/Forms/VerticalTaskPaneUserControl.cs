/*
 * Hosts the planning pane inside an Office task pane as a WinForms table with three rows: row 0
 * holds the current-view panel, row 1 holds a WPF host with the report, connection, process-flow
 * and planning-function tabs, and row 2 (Word and PowerPoint only) holds a WPF data and comment
 * editor. OnLoad runs Initialize once, which builds the view models and calls Register to
 * subscribe to static application events; CleanUp removes those subscriptions, and every handler
 * first checks IsRegistered so late events do nothing. Report created and updated events run a
 * refresh between the VBA before and after hooks and roll reports back when a refresh was
 * cancelled. Active-report changes update the tabs either at once or merged into one deferred
 * UI-thread update. Resizes re-split the rows, and the pane width is saved to user preferences one
 * second after resizing stops.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FPMXLClient.Common.Actions;
using FPMXLClient.Common.Properties;
using FPMXLClient.EvdreCommon.Entities;
using FPMXLClient.EvdreManagement;
using FPMXLClient.Interfaces;
using FPMXLClient.Interfaces.TaskPane;
using FPMXLClient.Logging;
using FPMXLClient.ReportActions;
using FPMXLClient.ReportManagement;
using FPMXLClient.TaskPane;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.UI;
using FPMXLClient.UILayer.Utilities;
using FPMXLClient.UILayer.Wpf.Extensions;
using FPMXLClient.ViewModel.TaskPane.Connections;
using FPMXLClient.ViewModel.TaskPane.PlanningFunctions;
using FPMXLClient.ViewModel.TaskPane.ReportManagement;
using FPMXLClient.ViewModel.TaskPane.ReportManagement.ReportBrowser;
using FPMXLClient.Views;
using GalaSoft.MvvmLight;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Interop;
using System.Linq;
using FPMXLClient.Connection;
using System.Runtime.InteropServices;
using FPMXLClient.Common;
using FPMXLClient.Office;
using WPFUILayer.Helpers;
using Form = System.Windows.Forms.Form;
using FPMXLClient.UILayer.Menus;
using FPMXLClient.OlapUtilities;
using FPMXLClient.UILayer.ViewModel.TaskPane;
using Button = System.Windows.Forms.Button;
using System.Windows.Forms.Integration;
using WPFUILayer.Extensions;
using FPMXLClient.ReportManagement.Repositories;
using FPMXLClient.Persistence.Controller;
using FPMXLClient.OlapUtilities.Repositories;
using FPMXLClient.Office.TaskPanes;
using System.Windows.Threading;
using System.Windows.Media;

namespace FPMXLClient.Forms
{
    /// <summary>
    /// Exposed to COM under the fixed Guid and ProgId below, so a COM client can create the control
    /// by that ProgId; it inherits the current-view hosting from CurrentViewContainer and answers
    /// the IVerticalTaskPaneUserControl contract.
    /// </summary>
    [Guid("A61339BD-3C8E-4677-8062-2F70E6A64B0E")]
    [ComVisible(true)]
    [ProgId("FPMXLClient.Forms.VerticalTaskPaneUserControl")]
    public class VerticalTaskPaneUserControl : CurrentViewContainer, IVerticalTaskPaneUserControl
    {
        /// <summary>
        /// Created on the first Resize and reused after that; a WinForms timer, so its Tick runs on
        /// the UI thread.
        /// </summary>
        private Timer _updateResizeTimer;
        /// <summary>
        /// True from the moment a deferred active-report update is queued until
        /// DelayedHandleActiveReportChangedEvent finishes, so a burst of events queues only one UI
        /// update.
        /// </summary>
        private bool _handleActiveReportChangeScheduled;
        /// <summary>
        /// Latest document passed to the active-report handler while an update is deferred; each
        /// new event overwrites it, so only the last one is handled.
        /// </summary>
        private object _officeDocForActiveReportChange;
        private IDynamicReport _reportForActiveReportChange;

        /// <summary>
        /// Sticky OR of every forceRedraw flag seen since the deferred update was queued; it is
        /// reset to false only after that update has run.
        /// </summary>
        private bool _forceRedrawForActiveReportChange;
        /// <summary>
        /// Token returned by SuspendEvents on the active report view model; it is held for as long
        /// as a deferred update is pending and disposed once that update has been applied.
        /// </summary>
        private IDisposable _suspendEventsForActiveReportChange;

        /// <summary>
        /// Stops ScheduleCurrentViewLayoutUpdate from queuing more layout passes while one pair is
        /// still waiting on the UI thread.
        /// </summary>
        private bool _updateCurrentViewLayoutScheduled;
        /// <summary>
        /// Set by Register and cleared by CleanUp; nearly every handler returns at once when it is
        /// false, so events that arrive before registration or after cleanup are ignored.
        /// </summary>
        public bool IsRegistered { get; set; }
        #region Eventhandler
        /// <summary>
        /// The three handlers are built once in Initialize and kept in fields, because removing a
        /// delegate only works with an equal instance; CleanUp and the temporary unsubscribe blocks
        /// all depend on these exact objects.
        /// </summary>
        private ActiveReportChangedDelegate _activeReportChangedEventHandler;
        private EventHandler _activeConnectionChangedEventHandler;
        private VariablesChangedDelegate _variablesChangedDelegateEventHandler;
        #endregion

        /// <summary>
        /// Owned by the designer code and disposed in Dispose; InitializeComponent never fills it,
        /// so it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.TabPage InformationTabPage;
        /// <summary>
        /// Row 0 of tlpContainer, hidden by the constructor; it holds the label and the inner panel
        /// that take the current view.
        /// </summary>
        private System.Windows.Forms.Panel panelCurrentView;
        private System.Windows.Forms.TableLayoutPanel tlpContainer;
        private System.Windows.Forms.Label labelCurrentView;
        private System.Windows.Forms.Panel panelCurrentViewContainer;

        public VerticalPaneView VerticalPaneUserControl { get; set; }
        public WdPptDataEditorView wdPptDataEditorControl { get; set; }

        /// <summary>
        /// Returns the inner panel placed inside panelCurrentView, which the CurrentViewContainer
        /// base uses as the host for the current view.
        /// </summary>
        public override System.Windows.Forms.Control CurrentViewControlContainer
        {
            get { return panelCurrentViewContainer; }
        }

        /// <summary>
        /// Returns the outer row-0 panel that wraps CurrentViewControlContainer and the caption
        /// label.
        /// </summary>
        public override System.Windows.Forms.Control ParentCurrentViewContainer
        {
            get { return panelCurrentView; }
        }

        public ReportManagementViewModel ReportManagementViewModel { get; private set; }

        public WdPptDataEditorViewModel wdPptDataEditorViewModel { get; private set; }

        public BpfViewModel BpfViewModel { get; private set; }

        public ConnectionsViewModel ConnectionsViewModel { get; private set; }

        public PlanningFunctionPaneViewModel PlanningFunctionViewModel { get; private set; }

        public TableLayoutPanel PanelContainer
        {
            get { return tlpContainer; }
        }

        /// <summary>
        /// Main tabbed WPF pane host, placed in row 1 of the table.
        /// </summary>
        public ElementHost WpfHost { get; set; }
        /// <summary>
        /// Data and comment editor host in row 2; it stays null when the host application is Excel.
        /// </summary>
        public ElementHost WpfWdPptHost { get; set; }

        /// <summary>
        /// Only builds the WinForms layout and the empty WPF hosts; view models and event
        /// subscriptions wait for OnLoad, so a newly built control does not react to events yet.
        /// </summary>
        public VerticalTaskPaneUserControl()
        {
            InitializeComponent();
            panelCurrentView.Visible = false;

            WpfHost = new ElementHost();
            WpfHost.Dock = DockStyle.Fill;
            WpfHost.AutoSize = true;

            // Layout is suspended while the hosts are added to the table, so the table is laid out
            // once at ResumeLayout and not after each control.
            PanelContainer.SuspendLayout();
            PanelContainer.Controls.Add(WpfHost, 0, 1);
            WpfHost.Margin = new Padding(0);


            // Only Word and PowerPoint get the editor row, so every later use of RowStyles[2] or
            // WpfWdPptHost sits behind the same application-type test or a null check.
            if (OfficeApplicationManager.OfficeApplication.GetApplicationType() != ApplicationType.Excel)
            {
                WpfWdPptHost = new ElementHost();
                WpfWdPptHost.Dock = DockStyle.Fill;
                WpfWdPptHost.AutoSize = true;
                PanelContainer.Controls.Add(WpfWdPptHost, 0, 2);
            }

            // Row 1 starts as 100 percent of the space left over, which gives the tab pane all of
            // the height until ResizeInternal re-splits the rows.
            PanelContainer.RowStyles[1].SizeType = SizeType.Percent;
            PanelContainer.RowStyles[1].Height = 100;
            PanelContainer.Padding = new Padding(0, 0, 0, 0);
            PanelContainer.ResumeLayout();
            Controls.Add(PanelContainer);
        }

        /// <summary>
        /// The base load runs first, and Initialize is skipped when the control is already
        /// registered, for example when it is loaded again before CleanUp.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (IsRegistered) { return; }
            Initialize();
        }

        /// <summary>
        /// Builds the WPF content and the view models, wires them together, subscribes to events
        /// through Register and then applies the saved width. The IsRegistered test is repeated
        /// here because Initialize can be reached by a path other than OnLoad.
        /// </summary>
        private void Initialize()
        {
            if (IsRegistered) { return; }
            
            // In the designer no Office application or view model exists, so the whole setup is
            // skipped there.
            if (!DesignMode)
            {
                //Changing background color of the control
                var backgroundBrush = WPFUILayer.AppManager.AppXaml.Contains("Control.Static.Background") ? WPFUILayer.AppManager.AppXaml["Control.Static.Background"] as SolidColorBrush : null;
                // The WPF theme brush is copied channel by channel into a System.Drawing color, so
                // the WinForms background matches the WPF content; when the resource is missing or
                // is not a SolidColorBrush, the default color stays.
                if (backgroundBrush != null)
                {
                    BackColor = System.Drawing.Color.FromArgb(backgroundBrush.Color.A, backgroundBrush.Color.R, backgroundBrush.Color.G,
                                          backgroundBrush.Color.B);
                }
                
                // All four tab view models are created and initialized before they are handed to
                // VerticalTaskPaneViewModel; the order of the list below is the order the tabs
                // get.
                VerticalPaneUserControl = new VerticalPaneView();
                var paneTabItemViewModels = new List<IPaneTabItemViewModel>();
                
                BpfViewModel = new BpfViewModel();
                ReportManagementViewModel = new ReportManagementViewModel();
                // ReportManagementViewModel must be initialized here, because Register then
                // reaches into its ActiveReportViewModel to attach handlers.
                ReportManagementViewModel.Initialize();
                ConnectionsViewModel = new ConnectionsViewModel();
                ConnectionsViewModel.Initialize(OfficeApplicationManager.OfficeApplication);
                PlanningFunctionViewModel = new PlanningFunctionPaneViewModel();
                PlanningFunctionViewModel.Initialize(OfficeApplicationManager.OfficeApplication);


                paneTabItemViewModels.AddRange(new ObservableCollection<IPaneTabItemViewModel>
                                                  {
                                                    ReportManagementViewModel,
                                                    ConnectionsViewModel,
                                                    BpfViewModel,
                                                    PlanningFunctionViewModel
                                                  });

                // DataContext is set before viewModel.Initialize, so the bindings are already
                // attached when the tab list is filled.
                var viewModel = new VerticalTaskPaneViewModel();
                VerticalPaneUserControl.DataContext = viewModel;
                viewModel.Initialize(paneTabItemViewModels);
                

                WpfHost.Child = VerticalPaneUserControl;
                // The final true argument makes the handler run even when a WPF element has
                // already marked the mouse-down as handled, so every click inside the tab pane
                // gives the host WinForms focus.
                WpfHost.Child.AddHandler(System.Windows.UIElement.PreviewMouseDownEvent, new System.Windows.RoutedEventHandler(PreviewMouseDown_Event), true);

                // Same application-type test as in the constructor, so WpfWdPptHost is never null
                // inside this block.
                if (OfficeApplicationManager.OfficeApplication.GetApplicationType() != ApplicationType.Excel)
                {
                    wdPptDataEditorControl = new WdPptDataEditorView();
                    wdPptDataEditorViewModel = new WdPptDataEditorViewModel();
                    wdPptDataEditorControl.DataContext = wdPptDataEditorViewModel;
                    WpfWdPptHost.Child = wdPptDataEditorControl;
                    WpfWdPptHost.Child.AddHandler(System.Windows.UIElement.PreviewMouseDownEvent, new System.Windows.RoutedEventHandler(PreviewMouseDownWdPpt_Event), true);

                    // The editor starts collapsed, so only the tab pane shows until Word or
                    // PowerPoint raises a visibility-changed event.
                    wdPptDataEditorControl.Visibility = Visibility.Collapsed;
                }

                // Each handler is wrapped in a helper object built with this control, and only the
                // resulting delegate is kept; Register and CleanUp add and remove exactly these
                // delegates.
                _activeReportChangedEventHandler = new ActiveReportChangedSynchronizedUiHandler(this, EPMExcelReportManagerRepository_ActiveReportChangedEvent).Handler;
                _variablesChangedDelegateEventHandler = new VariablesChangedSynchronizedUiHandler(this, EPMExcelReportManagerRepository_VariablesChangedEvent).Handler;
                _activeConnectionChangedEventHandler = new SynchronizedUiHandler(this, ConnectionManager_ActiveConnectionChanged).Handler;

                DisplayDataEditor(null, null);
                Register();

                // Called after Register, so VerticalTaskPaneUserControl_Resize runs with null
                // event args and takes its branch that restores the saved width rather than
                // starting the save timer.
                OnResize(null);
            }
        }

        /// <summary>
        /// Subscribes the pane to the report repository, current-view, Word, PowerPoint, EVDRE and
        /// connection events. It is idempotent through IsRegistered, and CleanUp removes the same
        /// set.
        /// </summary>
        public void Register()
        {
            if (IsRegistered) { return; }

            // Resize drives both the row layout scheduling and the width-saving timer.
            Resize += VerticalTaskPaneUserControl_Resize;

            // The report repository events are static, so from here on the repository holds a
            // reference to this control until CleanUp removes the handlers.
            EPMExcelReportManagerRepository.ActiveReportChangedEvent += _activeReportChangedEventHandler;
            EPMExcelReportManagerRepository.VariablesChangedEvent += _variablesChangedDelegateEventHandler;
            StaticCurrentView.CurrentViewContainerChanged += CurrentViewLocationChanged;

            // The handlers are attached to the ActiveReportViewModel instance that exists now; if
            // the view model is replaced later, the new instance gets no handlers from here.
            ReportManagementViewModel.ActiveReportViewModel.ResizeRequested += reportManagerControl_ResizeRequested;
            ReportManagementViewModel.ActiveReportViewModel.ReportUpdated += reportManagerControl_ReportUpdated;
            ReportManagementViewModel.ActiveReportViewModel.ReportCreated += reportManagerControl_ReportCreated;

            // Word and PowerPoint raise the same set of events and share handlers: DataSelected
            // and CommentSelected both go to WordOrPptApplication_DataSelected, and each
            // visibility-changed event picks the editor mode.
            WordApplication.ContextSelected += ContextSelected;
            WordApplication.ContextInsertionEditorVisibilityChanged += DisplayContextEditor;
            WordApplication.DataSelected += WordOrPptApplication_DataSelected;
            WordApplication.CommentSelected += WordOrPptApplication_DataSelected;
            WordApplication.DataInsertionEditorVisibilityChanged += DisplayDataEditor;
            WordApplication.CommentInsertionEditorVisibilityChanged += DisplayCommentEditor;

            PowerPointApplication.ContextSelected += ContextSelected;
            PowerPointApplication.ContextInsertionEditorVisibilityChanged += DisplayContextEditor;
            PowerPointApplication.DataSelected += WordOrPptApplication_DataSelected;
            PowerPointApplication.CommentSelected += WordOrPptApplication_DataSelected;
            PowerPointApplication.DataInsertionEditorVisibilityChanged += DisplayDataEditor;
            PowerPointApplication.CommentInsertionEditorVisibilityChanged += DisplayCommentEditor;

            // EVDRE detection on the active sheet only toggles a state flag on the active report
            // view model.
            EvdreManagerRepository.ActiveSheetEvdreDetectedEvent += EvdreManagerRepository_ActiveSheetEvdreDetectedEvent;

            ConnectionManager.ActiveConnectionChanged += _activeConnectionChangedEventHandler;

            // Set last, after every subscription is in place; handlers check this flag.
            IsRegistered = true;
        }

        /// <summary>
        /// Reverses Register and also cleans up the active report view model. The PreviewMouseDown
        /// handlers and the timer stay attached, but after IsRegistered is cleared their handlers
        /// return at once.
        /// </summary>
        public void CleanUp()
        {
            // Returns early when not registered, so a second CleanUp call does not run
            // base.CleanUp again.
            if (!IsRegistered) { return; }

            base.CleanUp();

            Resize -= VerticalTaskPaneUserControl_Resize;
            
            EPMExcelReportManagerRepository.ActiveReportChangedEvent -= _activeReportChangedEventHandler;
            EPMExcelReportManagerRepository.VariablesChangedEvent -= _variablesChangedDelegateEventHandler;

            StaticCurrentView.CurrentViewContainerChanged -= CurrentViewLocationChanged;

            // The view model is cleaned up before its three handlers are removed.
            ReportManagementViewModel.ActiveReportViewModel.Cleanup();
            ReportManagementViewModel.ActiveReportViewModel.ResizeRequested -= reportManagerControl_ResizeRequested;
            ReportManagementViewModel.ActiveReportViewModel.ReportUpdated -= reportManagerControl_ReportUpdated;
            ReportManagementViewModel.ActiveReportViewModel.ReportCreated -= reportManagerControl_ReportCreated;

            WordApplication.ContextSelected -= ContextSelected;
            WordApplication.ContextInsertionEditorVisibilityChanged -= DisplayContextEditor;
            WordApplication.DataSelected -= WordOrPptApplication_DataSelected;
            WordApplication.CommentSelected -= WordOrPptApplication_DataSelected;
            WordApplication.DataInsertionEditorVisibilityChanged -= DisplayDataEditor;
            WordApplication.CommentInsertionEditorVisibilityChanged -= DisplayCommentEditor;

            PowerPointApplication.ContextSelected -= ContextSelected;
            PowerPointApplication.ContextInsertionEditorVisibilityChanged -= DisplayContextEditor;
            PowerPointApplication.DataSelected -= WordOrPptApplication_DataSelected;
            PowerPointApplication.CommentSelected -= WordOrPptApplication_DataSelected;
            PowerPointApplication.DataInsertionEditorVisibilityChanged -= DisplayDataEditor;
            PowerPointApplication.CommentInsertionEditorVisibilityChanged -= DisplayCommentEditor;

            EvdreManagerRepository.ActiveSheetEvdreDetectedEvent -= EvdreManagerRepository_ActiveSheetEvdreDetectedEvent;

            ConnectionManager.ActiveConnectionChanged -= _activeConnectionChangedEventHandler;

            // From here on every guarded handler ignores incoming events, and Register or OnLoad
            // can subscribe again.
            IsRegistered = false;
        }

        /// <summary>
        /// Moves WinForms focus to the tab-pane host whenever the mouse goes down anywhere inside
        /// its WPF content.
        /// </summary>
        private void PreviewMouseDown_Event(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsRegistered) { return; }

            if (!WpfHost.Focused)
                WpfHost.Focus();
        }

        private void PreviewMouseDownWdPpt_Event(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsRegistered) { return; }

            if (!WpfWdPptHost.Focused)
                WpfWdPptHost.Focus();
        }

        /// <summary>
        /// e.BooleanValue is passed straight to the active report view model as the EVDRE state of
        /// the active sheet.
        /// </summary>
        private void EvdreManagerRepository_ActiveSheetEvdreDetectedEvent(object sender, Common.BooleanEventArgs e)
        {
            if (!IsRegistered) { return; }

            ReportManagementViewModel.ActiveReportViewModel.UpdateEvdreState(e.BooleanValue);
        }

        /// <summary>
        /// On a change of active connection, the current view is rebuilt at once unless
        /// OptimizeCurrentViewInitialization defers it, and only while the Office window is
        /// visible.
        /// </summary>
        private void ConnectionManager_ActiveConnectionChanged(object sender, System.EventArgs e)
        {
            if (!IsRegistered) { return; }

            if (!FPMXlGlobals.OptimizeCurrentViewInitialization)
            {
                if (OfficeApplicationManager.OfficeApplication != null && OfficeApplicationManager.OfficeApplication.IsVisible())
                {
                    InitializeStaticCurrentView();
                }

            }

            // Pending window messages are pumped only outside a sheet selection change and only
            // when ForceDoEventsInThePane is set.
            if (!FPMXlGlobals.IsOnSheetSelectionChange)
            {
                if (FPMXlGlobals.ForceDoEventsInThePane)
                {
                    WpfUIHelper.DoEvents();
                }
            }
        }

        private void reportManagerControl_ResizeRequested(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Switches between the tab pane and the editor in data mode. A null argument, one that is
        /// not DisplayUCEventArgs, or ShowUC false shows the tab pane; ShowUC true shows the
        /// editor. The two always have opposite visibility.
        /// </summary>
        private void DisplayDataEditor(object sender, EventArgs e)
        {
            if (!IsRegistered) { return; }

            DisplayUCEventArgs obj = e as DisplayUCEventArgs;
            // obj null (for example e null) short-circuits to Visible, so the cast of ShowUC only
            // runs on a real DisplayUCEventArgs.
            VerticalPaneUserControl.Visibility = ((obj == null || !(bool)obj.ShowUC) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);

            // wdPptDataEditorControl is null in Excel, so there only the tab pane visibility
            // changes.
            if (wdPptDataEditorControl != null)
            {
                wdPptDataEditorViewModel.IsComment = false;
                wdPptDataEditorControl.Visibility = VerticalPaneUserControl.Visibility == System.Windows.Visibility.Visible
                                                        ? System.Windows.Visibility.Collapsed
                                                        : System.Windows.Visibility.Visible;
            }

            // Row sizes depend on which of the two controls is visible, so the rows are re-split
            // after every toggle.
            ResizeInternal();
        }

        /// <summary>
        /// Same toggle as DisplayDataEditor, but it puts the editor in comment mode through
        /// IsComment = true.
        /// </summary>
        private void DisplayCommentEditor(object sender, EventArgs e)
        {
            if (!IsRegistered) { return; }

            DisplayUCEventArgs obj = e as DisplayUCEventArgs;
            VerticalPaneUserControl.Visibility = ((obj == null || !(bool)obj.ShowUC) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);

            if (wdPptDataEditorControl != null)
            {
                wdPptDataEditorViewModel.IsComment = true;
                wdPptDataEditorControl.Visibility = VerticalPaneUserControl.Visibility == System.Windows.Visibility.Visible
                                                        ? System.Windows.Visibility.Collapsed
                                                        : System.Windows.Visibility.Visible;
            }

            ResizeInternal();
        }

        /// <summary>
        /// Same toggle as DisplayDataEditor, with IsComment set to false; only the event it is
        /// subscribed to differs.
        /// </summary>
        private void DisplayContextEditor(object sender, EventArgs e)
        {
            if (!IsRegistered) { return; }

            DisplayUCEventArgs obj = e as DisplayUCEventArgs;
            VerticalPaneUserControl.Visibility = ((obj == null || !(bool)obj.ShowUC) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);

            if (wdPptDataEditorControl != null)
            {
                wdPptDataEditorViewModel.IsComment = false;
                wdPptDataEditorControl.Visibility = VerticalPaneUserControl.Visibility == System.Windows.Visibility.Visible
                                                        ? System.Windows.Visibility.Collapsed
                                                        : System.Windows.Visibility.Visible;
            }

            ResizeInternal();
        }

        /// <summary>
        /// The payload comes in as the sender: either a List of Member, which updates the selected
        /// members, or a string, which is a favorite name. e.Application is passed along only in
        /// the member case.
        /// </summary>
        private void WordOrPptApplication_DataSelected(object sender, OlapApplicationEventArgs e)
        {
            if (!IsRegistered) { return; }

            // favoriteName is read only when sender is not a member list; a member list always
            // takes the UpdateSelectedMembers branch.
            string favoriteName = null;
            var members = sender as List<Member>;
            if (members == null)
                favoriteName = sender as string;

            if (wdPptDataEditorViewModel != null)
            {
                // An empty string counts as no favorite name and updates nothing.
                if (!string.IsNullOrEmpty(favoriteName))
                {
                    wdPptDataEditorViewModel.SetFavoriteName(favoriteName);
                }
                else if (favoriteName == null)
                {
                    wdPptDataEditorViewModel.UpdateSelectedMembers((List<Member>)sender, e.Application as OlapApplication);
                }
            }
        }

        /// <summary>
        /// The sender is a string array: [0] connection name, [1] dimension ID, [2] dimension
        /// caption, [3] display property name, [4] variant. Nothing happens unless that connection
        /// is already open.
        /// </summary>
        private void ContextSelected(object sender, EventArgs e)
        {
            if (!IsRegistered) { return; }

            var parameters = sender as string[];
            // The descriptor is built from the name alone and supplies both the connection lookup
            // key and the application name used below.
            var connectionDescriptor = ConnectionDescriptor.BuildFromName(parameters[0]);

            if (ConnectionManager.IsConnectionOpened(connectionDescriptor))
            {
                IConnection connection = ConnectionManager.GetConnection(connectionDescriptor);

                if (connection != null)
                {
                    var application = connection.GetApplication(connectionDescriptor.GetApplicationName());
                    // The dimension is looked up by ID first; the caption in [2] is only a
                    // fallback when no ID matches.
                    var dimension = application.GetDimensionList().FirstOrDefault(p => p.ID == parameters[1]);
                    if (dimension == null)
                        {
                            dimension =  application.GetDimensionList().FirstOrDefault(p => p.Caption == parameters[2]);
                        }
                        if (dimension == null)
                        {
                            // When neither the ID nor the caption matches, the exception carries
                            // the ID from [1], not the caption.
                            throw new InvalidDimensionException(parameters[1]);
                        }

                    // First throws InvalidOperationException when the dimension has no display
                    // property named [3].
                    OlapUtilities.Property property = dimension.DisplayProperties.First(p => p.Name == parameters[3]);
                    string variant = parameters[4];

                    // In Excel the editor view model is never created, so the resolved context is
                    // dropped there.
                    if (wdPptDataEditorViewModel != null)
                        wdPptDataEditorViewModel.InitializeSelectedContextMember(dimension, property, variant, application);
                }
            }
        }

        #region Report dialog

        /// <summary>
        /// Runs a first refresh for a newly created report. Other senders are ignored.
        /// ActiveReportChangedEvent is detached for the whole refresh and reattached in finally,
        /// even on an early return or an exception. If a refresh cancel is pending at the end,
        /// every report is put back from the undo manager's last versions and an active-report
        /// change is raised with forceRedraw true.
        /// </summary>
        private void reportManagerControl_ReportCreated(object sender, System.EventArgs e)
        {
            if (!IsRegistered) { return; }

            if (sender is DynamicReport)
            {
                DynamicReport report = sender as DynamicReport;

                try
                {
                    // Pending window messages are pumped before the refresh starts, only when
                    // ForceDoEventsInThePane is set.
                    if (FPMXlGlobals.ForceDoEventsInThePane)
                    {
                        WpfUIHelper.DoEvents();
                    }

                    //Note : On a besoin de remettre le document actif en premier pour executer correctement le report manager.
                    EPMExcelReportManagerRepository.ActiveReportChangedEvent -= _activeReportChangedEventHandler;

                    // The report is made the active one before the VBA hook runs; the cancel path
                    // in finally uses this same ID when it raises ActiveReportChanged.
                    OfficeApplicationManager.ActiveReportID = report.ReportIdent;
                    // When the before-refresh hook returns false, the refresh is skipped; finally
                    // still runs, so the handler is reattached and a pending cancel is still
                    // rolled back.
                    if (!VbaEventCaller.BeforeRefresh())
                    {
                        return;
                    }

                    // The report manager is looked up from the active container each time rather
                    // than kept, so the refresh and the load both use whatever container is active
                    // when they run.
                    EPMExcelReportManagerRepository.GetReportManager(
                        OfficeApplicationManager.OfficeApplication.GetActiveContainer()).
                        RefreshReport(report);

                    // After a cancelled refresh the after-refresh hook and LoadReport are both
                    // skipped, and the rollback in finally takes over.
                    if (!CancelRequestManager.Pending(CancelActionType.Refresh))
                    {
                        VbaEventCaller.AfterRefresh();

                        EPMExcelReportManagerRepository.GetReportManager(
                            OfficeApplicationManager.OfficeApplication.GetActiveContainer()).LoadReport(
                                report.ReportIdent);
                    }
                }
                catch (MissingAxisWithCustomMembersException ex)
                {
                    // The three catch blocks log and show a warning; only the general one also
                    // clears the active report in the view model.
                    LogTraceHelper.Error(LoggingCategory.Temp, ex);
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning,  Resources.ReportCreation_InvalidAxis, ex);
                }
                catch (ReportExecutionFailedException reportEx)
                {
                    LogTraceHelper.Error(LoggingCategory.Temp, reportEx);
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, string.Format(Resources.ErrorExecuteReportFailed, reportEx.ReportName), reportEx);
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.Temp, ex);
                    // Clearing the report here runs before finally, so a later rollback or
                    // active-report change starts from no report.
                    ReportManagementViewModel.ActiveReportViewModel.Report = null;
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.UnknownError, ex);
                }
                finally
                {
                    // Reattached before ActiveReportChanged below is raised, so the pane gets that
                    // forced redraw.
                    EPMExcelReportManagerRepository.ActiveReportChangedEvent += _activeReportChangedEventHandler;
                    
                    // Example: the user cancels halfway through RefreshReport; Pending is still
                    // true here, so every report is restored, the cancel is marked handled and the
                    // pane is redrawn with forceRedraw true.
                    if(CancelRequestManager.Pending(CancelActionType.Refresh))
                    {
                        IOfficeConnectionContainer container =
                            OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                        EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(container);

                        // RetreiveLastVersionOfReports supplies the saved versions, and each one
                        // is written back through UpdateConnectedReport on the active container's
                        // report manager.
                        var undoManager = new EPMOfficeUndoManager(container);
                        var reportsList = undoManager.RetreiveLastVersionOfReports();

                        foreach (var report2 in reportsList)
                        {
                            reportManager.UpdateConnectedReport(report2);
                        }

                        // Handle is called only after the rollback, so Pending stays true for the
                        // whole restore.
                        CancelRequestManager.Handle(CancelActionType.Refresh);
                        // forceRedraw true makes HandleActiveReportChangedEvent call SetReport
                        // even when ShouldInitialize would say no.
                        EPMExcelReportManagerRepository.ActiveReportChanged(container.GetOfficeDocument(), OfficeApplicationManager.ActiveReportID, true);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes a report that already exists, in the same way as
        /// reportManagerControl_ReportCreated, with two differences: it does not set ActiveReportID
        /// first, and it runs the after-refresh hook and LoadReport even when a cancel is pending.
        /// It catches two extra exception types, and the general exception is only logged, with no
        /// dialog.
        /// </summary>
        private void reportManagerControl_ReportUpdated(object sender, System.EventArgs e)
        {
            if (!IsRegistered) { return; }

            if (sender is DynamicReport)
            {
                DynamicReport report = sender as DynamicReport;

                try
                {
                    if (FPMXlGlobals.ForceDoEventsInThePane)
                    {
                        WpfUIHelper.DoEvents();
                    }

                    // Detached so no pane update starts in the middle of the refresh; finally
                    // reattaches it on every path.
                    EPMExcelReportManagerRepository.ActiveReportChangedEvent -= _activeReportChangedEventHandler;

                    // A false result from the before-refresh hook skips the refresh, but the
                    // finally block still runs.
                    if (!VbaEventCaller.BeforeRefresh())
                    {
                        return;
                    }

                    EPMExcelReportManagerRepository.GetReportManager(
                        OfficeApplicationManager.OfficeApplication.GetActiveContainer()).
                        RefreshReport(report);

                    // There is no cancel test here, so after a cancelled refresh the hook and the
                    // reload still run before the rollback in finally.
                    VbaEventCaller.AfterRefresh();

                    EPMExcelReportManagerRepository.GetReportManager(
                        OfficeApplicationManager.OfficeApplication.GetActiveContainer()).LoadReport(
                            report.ReportIdent);
                }
                catch (CantCreateTable iEx)
                {
                    LogTraceHelper.Error(LoggingCategory.Temp, iEx);
                    // This overload gets a title, a message and the inner exception's text, not
                    // the exception object.
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Resources.CreateTable_Ex_Title,
                                                       Resources.CreateTable_Ex_TableTooBig,
                                                       iEx.InnerException.Message);
                }
                catch (CantWriteBecauseOfOverwrittingException overwrittingEx)
                {
                    LogTraceHelper.Error(LoggingCategory.Temp, overwrittingEx);
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Info,
                                                       Resources.IDS_ERROR_CANT_WRITE_REPORT_OVERWRITING,
                                                       overwrittingEx);
                }
                catch (MissingAxisWithCustomMembersException ex)
                {
                    LogTraceHelper.Error(LoggingCategory.Temp, ex);
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning,  Resources.ReportCreation_InvalidAxis, ex);
                }
                catch (ReportExecutionFailedException reportEx)
                {
                    LogTraceHelper.Error(LoggingCategory.Temp, reportEx);
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, string.Format(Resources.ErrorExecuteReportFailed, reportEx.ReportName), reportEx);
                }
                catch (Exception ex)
                {
                    // Unexpected failures are logged without a dialog, and unlike report creation
                    // the active report is not cleared.
                    LogTraceHelper.Error(LoggingCategory.Temp, ex);
                }
                finally
                {
                    // The rollback below follows the same order as in
                    // reportManagerControl_ReportCreated: reattach, restore every report, mark the
                    // cancel handled, then raise a forced active-report change.
                    EPMExcelReportManagerRepository.ActiveReportChangedEvent += _activeReportChangedEventHandler;

                    if (CancelRequestManager.Pending(CancelActionType.Refresh))
                    {
                        IOfficeConnectionContainer container =
                            OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                        EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(container);

                        var undoManager = new EPMOfficeUndoManager(container);
                        var reportsList = undoManager.RetreiveLastVersionOfReports();

                        foreach (var report2 in reportsList)
                        {
                            reportManager.UpdateConnectedReport(report2);
                        }

                        CancelRequestManager.Handle(CancelActionType.Refresh);
                        EPMExcelReportManagerRepository.ActiveReportChanged(container.GetOfficeDocument(), OfficeApplicationManager.ActiveReportID, true);
                    }
                }

            }
        }

        /// <summary>
        /// Handles an active-report change either at once or, when DelayPaneUpdate is set,
        /// deferred. The active application is always switched right away; only the UI update is
        /// deferred. Several events arriving before the UI thread runs are merged into one update
        /// that uses the last document and report and the OR of every forceRedraw seen.
        /// </summary>
        private void EPMExcelReportManagerRepository_ActiveReportChangedEvent(object officeDoc, bool forceRedraw)
        {
            // Immediate path: the report is resolved and handled in this call, and no state is
            // stored.
            if (!FPMXlGlobals.DelayPaneUpdate)
            {
                var report = UpdateActiveApplicationForReport(officeDoc);
                HandleActiveReportChangedEvent(officeDoc, report, forceRedraw);
                return;
            }
            Tracer.Verbose(LoggingCategory.AnalyzerOne, "Pane delayed update - Updating latest data");
            // Example: events with forceRedraw false, true, false arrive before the UI thread
            // runs; the fields end up holding the third document and report, and forceRedraw true.
            _officeDocForActiveReportChange = officeDoc;
            // Once the flag is true, later false values cannot clear it; only the finally in the
            // delayed handler resets it.
            _forceRedrawForActiveReportChange = _forceRedrawForActiveReportChange ? true : forceRedraw; // topaze doesn't like operator ||=
            _reportForActiveReportChange = UpdateActiveApplicationForReport(officeDoc);

            // A later event only updates the stored data; the update already queued will read the
            // newest values when it runs.
            if (_handleActiveReportChangeScheduled)
            {
                Tracer.Verbose(LoggingCategory.AnalyzerOne, "Pane delayed update - Ui update already scheduled.");
                return;
            }
            _handleActiveReportChangeScheduled = true;
            // The active report view model stays suspended from the first queued event until the
            // delayed handler disposes this token.
            _suspendEventsForActiveReportChange = ReportManagementViewModel.ActiveReportViewModel.SuspendEvents();
            // The lambda only writes a trace line when the helper reschedules the update.
            ThreadHelper.ScheduleOnUIThread(DelayedHandleActiveReportChangedEvent, true, () => Tracer.Verbose(LoggingCategory.AnalyzerOne, "Pane delayed update - rescheduling Ui update"));
            Tracer.Verbose(LoggingCategory.AnalyzerOne, "Pane delayed update - Ui update scheduled.");
        }

        /// <summary>
        /// Runs the merged active-report update on the UI thread, then resumes the view model's
        /// events. finally clears the scheduling state even if handling throws, so the next event
        /// can queue a fresh update.
        /// </summary>
        private void DelayedHandleActiveReportChangedEvent()
        {
            try
            {
                // When the view model is gone or the pane was cleaned up, nothing is handled, but
                // finally still clears the flags.
                if (ReportManagementViewModel == null || ReportManagementViewModel.ActiveReportViewModel == null || !IsRegistered) { return; }

                Tracer.Verbose(LoggingCategory.AnalyzerOne, "Pane delayed update - updating active report UI start");
                HandleActiveReportChangedEvent(_officeDocForActiveReportChange, _reportForActiveReportChange, _forceRedrawForActiveReportChange);
                // The events resume only after the merged update has been applied.
                _suspendEventsForActiveReportChange.Dispose();
                _suspendEventsForActiveReportChange = null;
                Tracer.Verbose(LoggingCategory.AnalyzerOne, "Pane delayed update - updating active report UI end");
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex, "Error while handling delayed active report change");
            }
            finally
            {
                // Clearing the flag lets the next active-report event queue a new update.
                _handleActiveReportChangeScheduled = false;
                _forceRedrawForActiveReportChange = false;
                _officeDocForActiveReportChange = null;
                if (_suspendEventsForActiveReportChange != null)
                {
                    _suspendEventsForActiveReportChange.Dispose();
                }
                _suspendEventsForActiveReportChange = null;
            }
        }

        /// <summary>
        /// Returns the active report of officeDoc, or null when officeDoc is null or is not the
        /// current document. As a side effect it makes the report's application the active one on
        /// its connection, except while a BPF action runs or when the report has no application
        /// name.
        /// </summary>
        private IDynamicReport UpdateActiveApplicationForReport(object officeDoc)
        {
            // Events for a document that is not the current one give no report, so the handlers
            // then leave the pane unchanged.
            if (officeDoc == null || officeDoc != OfficeApplicationManager.GetCurrentDocument())
            {
                return null;
            }
            var report = EPMExcelReportManagerRepository.GetReportManager(officeDoc).GetActiveReport();

            // During a BPF action the connection's active application is not changed.
            if (FPMXlGlobals.RunBPFAction || report == null)
            {
                return report;
            }

            try
            {
                // Any exception while getting the connection or setting the application is caught
                // and dropped; the report is still returned.
                IConnection connection = ConnectionManager.GetConnection(report.ConnectionDescriptor);
                if (string.IsNullOrEmpty(report.ApplicationName))
                {
                    return report;
                }
                LogTraceHelper.Verbose(LoggingCategory.AnalyzerOne, string.Format("Pane delayed update - Set active application to {0}", report.ApplicationName));
                // Example: a report with ApplicationName "Finance" makes "Finance" the active
                // application on its connection before the pane shows it.
                connection.SetActiveApplicationName(report.ApplicationName);
            }
            catch
            {
            }

            return report;
        }

        /// <summary>
        /// Applies an active-report change to the tabs. It acts only when officeDoc is the current
        /// document, calls SetReport only when forced or when the view model reports it needs
        /// initializing, and updates the variables tab every time. ActiveReportChangedEvent is
        /// detached while this runs.
        /// </summary>
        private void HandleActiveReportChangedEvent(object officeDoc, IDynamicReport activeReport, bool forceRedraw)
        {
            if (!IsRegistered) { return; }

            try
            {
                if (!FPMXlGlobals.IsOnSheetSelectionChange)
                {
                    if (FPMXlGlobals.ForceDoEventsInThePane)
                    {
                        WpfUIHelper.DoEvents();
                    }
                }

                // The visibility is read once, so SetReport and the follow-up refresh see the same
                // value.
                bool isTaskPaneVisible = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneIsVisible;

                // Detached so that any ActiveReportChangedEvent raised by the calls below is not
                // handled again inside this one; finally reattaches it.
                EPMExcelReportManagerRepository.ActiveReportChangedEvent -= _activeReportChangedEventHandler;

                // Both checks are needed, because the deferred path passes a document that may no
                // longer be current when it runs.
                if (officeDoc != null)
                {
                    if (officeDoc == OfficeApplicationManager.GetCurrentDocument())
                    {

                        // Without forceRedraw, ShouldInitialize decides whether this report needs
                        // a rebuild.
                        if (forceRedraw || ReportManagementViewModel.ActiveReportViewModel.ShouldInitialize(activeReport))
                        {
                            ReportManagementViewModel.ActiveReportViewModel.SetReport(isTaskPaneVisible, activeReport);

                            // Connections and the current view are refreshed only while the pane
                            // is visible; a hidden pane gets only SetReport.
                            if (isTaskPaneVisible)
                            {
                                ReportManagementViewModel.DefaultConnectionViewModel.UpdateConnections(true);

                                if (!FPMXlGlobals.OptimizeCurrentViewInitialization)
                                {
                                    InitializeStaticCurrentView();
                                }
                            }
                        }

                        // This runs even when SetReport was skipped, so the variables tab always
                        // follows the active report.
                        UpdateVariables(activeReport);
                    }
                }
            }
            finally
            {
                EPMExcelReportManagerRepository.ActiveReportChangedEvent += _activeReportChangedEventHandler;
            }
        }

        /// <summary>
        /// Refreshes the variables tab when the variables of the current document change, and only
        /// while the pane is visible. Its own handler is detached during the update and reattached
        /// in finally.
        /// </summary>
        private void EPMExcelReportManagerRepository_VariablesChangedEvent(object officeDoc, bool forceRedraw)
        {
            if (!IsRegistered) { return; }

            try
            {
                bool isTaskPaneVisible = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneIsVisible;

                EPMExcelReportManagerRepository.VariablesChangedEvent -= _variablesChangedDelegateEventHandler;

                if (officeDoc != null)
                {
                    if (officeDoc == OfficeApplicationManager.GetCurrentDocument())
                    {
                        // While the pane is hidden, nothing is updated here; the next
                        // active-report change runs UpdateVariables anyway.
                        if (isTaskPaneVisible)
                        {
                            var activeReport = EPMExcelReportManagerRepository.GetReportManager(officeDoc).GetActiveReport();
                            UpdateVariables(activeReport);
                        }
                    }
                }
            }
            finally
            {
                // Reattached on every path, including when an exception leaves the block.
                EPMExcelReportManagerRepository.VariablesChangedEvent += _variablesChangedDelegateEventHandler;
            }
        }

        /// <summary>
        /// Shows the variables tab only for a Firefly application whose variable container is not
        /// empty and has at least one variable. When it is hidden, or not selected, the layout tab
        /// is selected. A null report simply hides the tab.
        /// </summary>
        private void UpdateVariables(IDynamicReport activeReport)
        {
            if (!IsRegistered) { return; }

            var areVariablesVisible = false;

            // All the null checks come before any member access, so a report without an
            // application or container just hides the tab.
            if (activeReport != null && activeReport.OlapApplication != null && activeReport.OlapApplication.VariableContainer != null 
                && !activeReport.OlapApplication.VariableContainer.IsEmpty 
                && activeReport.OlapApplication.IsFireflyApplication)
            {
                if (activeReport.OlapApplication.VariableContainer != null &&
                    !activeReport.OlapApplication.VariableContainer.Variables.IsNullOrEmpty())
                {
                    areVariablesVisible = true;
                }
            }

            if (ReportManagementViewModel != null && ReportManagementViewModel.ActiveReportViewModel != null)
            {
                // The handler is removed here and added again below, so repeated calls never leave
                // it attached more than once and RefreshMetadatas runs once for each update.
                ReportManagementViewModel.ActiveReportViewModel.VariablesViewModel.VariablesPromptViewModel.VariablesUpdated -= VariablesUpdated;

                // The variables tab stays selected only when it is both visible and already
                // selected; in every other case the layout tab is selected.
                if (!areVariablesVisible || !ReportManagementViewModel.ActiveReportViewModel.VariablesViewModel.IsSelected)
                {
                    ReportManagementViewModel.ActiveReportViewModel.ReportLayoutViewModel.IsSelected = true;

                    // The layout update is skipped while updates are delayed.
                    if (!FPMXlGlobals.DelayPaneUpdate)
                    {
                        ReportManagementViewModel.ActiveReportViewModel.ReportLayoutViewModel.UpdateLayout();
                    }

                }

                // Visibility is set before UpdateVariables, so the tab's content is rebuilt with
                // its final visibility.
                ReportManagementViewModel.ActiveReportViewModel.VariablesViewModel.IsVisible = areVariablesVisible;
                ReportManagementViewModel.ActiveReportViewModel.VariablesViewModel.UpdateVariables();
                // Reattached before UpdateLayout, so any VariablesUpdated raised during the layout
                // refresh reaches VariablesUpdated.
                ReportManagementViewModel.ActiveReportViewModel.VariablesViewModel.VariablesPromptViewModel.VariablesUpdated += VariablesUpdated;

                ReportManagementViewModel.ActiveReportViewModel.VariablesViewModel.VariablesPromptViewModel.UpdateLayout();
            }
        }

        /// <summary>
        /// Every change from the variables prompt triggers a metadata refresh for the add-in.
        /// </summary>
        private void VariablesUpdated(object sender, EventArgs e)
        {
            if (!IsRegistered) { return; }

            AddIn.RefreshMetadatas();
        }

        /// <summary>
        /// When the current view is moved to another container, the row split is recomputed.
        /// </summary>
        private void CurrentViewLocationChanged(object sender, EventArgs e)
        {
            if (!IsRegistered) { return; }

            ResizeInternal();
        }

        /// <summary>
        /// Splits the table rows between the tab pane and the editor. In top-down flow the visible
        /// one gets a fixed 760 and the table scrolls; otherwise the visible one gets 100 percent
        /// and the other 0. Row 2 is touched only outside Excel, because that row exists only
        /// there.
        /// </summary>
        private void ResizeInternal()
        {
            if (!IsRegistered) { return; }

            // Top-down flow stacks the current view above the tabs, so the content can be taller
            // than the pane; AutoScroll and the fixed row height let it scroll.
            if (StaticCurrentView.FlowDirection == System.Windows.Forms.FlowDirection.TopDown)
            {
                PanelContainer.AutoScroll = true;
                PanelContainer.RowStyles[0].SizeType = SizeType.AutoSize;

                if (VerticalPaneUserControl.Visibility == System.Windows.Visibility.Visible)
                {
                    // Example: with the tab pane showing in Word, row 1 is set to an absolute 760
                    // and row 2 to 0 percent, so the editor takes no space.
                    PanelContainer.RowStyles[1].SizeType = SizeType.Absolute;
                    PanelContainer.RowStyles[1].Height = 760;
                    if (OfficeApplicationManager.OfficeApplication.GetApplicationType() != ApplicationType.Excel)
                    {
                        PanelContainer.RowStyles[2].SizeType = SizeType.Percent;
                        PanelContainer.RowStyles[2].Height = 0;
                    }
                }
                else
                {
                    // The editor showing: row 1 collapses to 0 percent and the editor row gets the
                    // fixed 760.
                    PanelContainer.RowStyles[1].SizeType = SizeType.Percent;
                    PanelContainer.RowStyles[1].Height = 0;

                    if (OfficeApplicationManager.OfficeApplication.GetApplicationType() != ApplicationType.Excel)
                    {
                        PanelContainer.RowStyles[2].SizeType = SizeType.Absolute;
                        PanelContainer.RowStyles[2].Height = 760;
                    }
                }

                // Pending window messages are pumped before the redraw only when
                // ForceDoEventsInThePane is set.
                if (FPMXlGlobals.ForceDoEventsInThePane)
                {
                    WpfUIHelper.DoEvents();
                }

                //only necessary to force redraw of ppt pane
                Width = Width + 20;
                // The two assignments leave the width as it was (300 becomes 320 and then 300
                // again), but each raises Resize, so VerticalTaskPaneUserControl_Resize also runs
                // twice and restarts the save timer.
                Width = Width - 20;
            }
            else
            {
                // Without top-down flow, no scrolling is needed, and percent rows share the pane's
                // full height.
                PanelContainer.AutoScroll = false;
                PanelContainer.RowStyles[0].SizeType = SizeType.AutoSize;

                // The tab pane visible: row 1 gets all of the height (100 percent) and the editor
                // row gets none.
                if (VerticalPaneUserControl.Visibility == System.Windows.Visibility.Visible)
                {
                    PanelContainer.RowStyles[1].SizeType = SizeType.Percent;
                    PanelContainer.RowStyles[1].Height = 100;

                    if (OfficeApplicationManager.OfficeApplication.GetApplicationType() != ApplicationType.Excel)
                    {
                        PanelContainer.RowStyles[2].SizeType = SizeType.Percent;
                        PanelContainer.RowStyles[2].Height = 0;
                    }
                }
                else
                {
                    // The editor visible: the split is reversed, with row 1 at 0 and row 2 at 100
                    // percent.
                    PanelContainer.RowStyles[1].SizeType = SizeType.Percent;
                    PanelContainer.RowStyles[1].Height = 0;
                    if (OfficeApplicationManager.OfficeApplication.GetApplicationType() != ApplicationType.Excel)
                    {
                        PanelContainer.RowStyles[2].SizeType = SizeType.Percent;
                        PanelContainer.RowStyles[2].Height = 100;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Selecting the report management tab is enough to bring it to the front; nothing happens
        /// when the pane is not registered.
        /// </summary>
        internal void ShowReportEditionPane()
        {
            if (!IsRegistered) { return; }

            ReportManagementViewModel.IsSelected = true;
        }

        /// <summary>
        /// Passed straight to the active report view model and not guarded by IsRegistered, so it
        /// needs Initialize to have created the view models first.
        /// </summary>
        internal bool ShowMemberSelector(bool rowAxis, int dimensionIndex)
        {
            return ReportManagementViewModel.ActiveReportViewModel.ShowMemberSelector(rowAxis, dimensionIndex);
        }

        internal bool SwitchAxes()
        {
            return ReportManagementViewModel.ActiveReportViewModel.SwitchAxes();
        }

        /// <summary>
        /// Resize handler. It queues a current-view layout pass, then deals with the width. A real
        /// resize (non-null e) restarts the one-second timer, so the width is saved only after
        /// resizing stops. A null e (the OnResize(null) call in Initialize) restores the saved
        /// width instead.
        /// </summary>
        public void VerticalTaskPaneUserControl_Resize(object sender, EventArgs e)
        {
            if (!IsRegistered) { return; }

            // Queued on every resize; the scheduled flag merges a burst of resizes into one pair
            // of layout passes.
            ScheduleCurrentViewLayoutUpdate();
            // Stopping an existing timer here and starting it again below makes each resize push
            // the save back by a full interval.
            if (_updateResizeTimer == null)
                InitResizeTimer();
            else
                _updateResizeTimer.Stop();

            if (_updateResizeTimer != null)
            {
                // A null e means the initial call from Initialize: the saved width is read back,
                // and the timer is left stopped.
                if (e == null)
                {
                    int xSize;
                    int ySize;
                    // The control's Name, set in InitializeComponent, is the preference key, the
                    // same one ResizeTimer_Tick writes to; only the x size is applied.
                    if (UserPreferenceHelper.TryGetDialogSize(Name, out xSize, out ySize))
                    {
                        // Layout is suspended while the width changes, then the table is repainted
                        // once.
                        tlpContainer.SuspendLayout();
                        Width = xSize;
                        tlpContainer.ResumeLayout();
                        tlpContainer.Invalidate();
                    }
                }
                else
                {
                    // Example: resizes at 0 ms, 400 ms and 900 ms restart the timer each time, so
                    // the width is saved once, at about 1900 ms.
                    _updateResizeTimer.Start();
                }
            }
        }

        /// <summary>
        /// In top-down flow only, queues two UpdateLayout calls on the UI thread. The flag is
        /// cleared by the second call alone, so no new pair is queued until both have run.
        /// </summary>
        private void ScheduleCurrentViewLayoutUpdate()
        {
            if (StaticCurrentView.FlowDirection != System.Windows.Forms.FlowDirection.TopDown)
            {
                return;
            }
            // A pair is already waiting, so this resize adds nothing new.
            if(_updateCurrentViewLayoutScheduled) { return; }

            _updateCurrentViewLayoutScheduled = true;

            // Two passes are queued: the second one also clears the flag, which allows the next
            // resize to schedule again.
            ThreadHelper.ScheduleOnUIThread(() => StaticCurrentView.UpdateLayout());
            ThreadHelper.ScheduleOnUIThread(() =>
                                                {
                                                    StaticCurrentView.UpdateLayout();
                                                    _updateCurrentViewLayoutScheduled = false;
                                                });
        }

        /// <summary>
        /// A one-second WinForms timer; it is created stopped and is started only by a real resize.
        /// </summary>
        private void InitResizeTimer()
        {
            _updateResizeTimer = new Timer();
            // Interval is in milliseconds, so 1000 is the quiet period before the width is saved.
            _updateResizeTimer.Interval = 1000;
            _updateResizeTimer.Tick += ResizeTimer_Tick;
        }

        /// <summary>
        /// Saves the pane width once the resizing has stopped. It runs once per burst of resizes,
        /// because it disables the timer itself.
        /// </summary>
        private void ResizeTimer_Tick(object sender, EventArgs e)
        {
            if (!IsRegistered) { return; }

            // Disabled first so it fires only once; the next resize starts it again.
            _updateResizeTimer.Enabled = false;
            // Zero sizes, such as a collapsed pane, are not saved; the height is always stored as
            // 0 because only the width is restored.
            if (Width > 0 && Height > 0)
                UserPreferenceHelper.SetDialogSize(Name, Width, 0);
        }

        /// <summary>
        /// Disposes the designer container when disposing and then defers to the base class; event
        /// cleanup is done separately through CleanUp.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed designer layout: the table with the current-view panel in row 0, the
        /// inner container and the caption label, with text and layout taken from the resource
        /// file. It also sets Name, which serves as the preference key for the saved width.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(VerticalTaskPaneUserControl));
            panelCurrentView = new System.Windows.Forms.Panel();
            panelCurrentViewContainer = new System.Windows.Forms.Panel();
            labelCurrentView = new System.Windows.Forms.Label();
            tlpContainer = new System.Windows.Forms.TableLayoutPanel();
            panelCurrentView.SuspendLayout();
            tlpContainer.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(panelCurrentView, "panelCurrentView");
            panelCurrentView.Controls.Add(panelCurrentViewContainer);
            panelCurrentView.Controls.Add(labelCurrentView);
            panelCurrentView.Name = "panelCurrentView";

            resources.ApplyResources(panelCurrentViewContainer, "panelCurrentViewContainer");
            panelCurrentViewContainer.Name = "panelCurrentViewContainer";

            resources.ApplyResources(labelCurrentView, "labelCurrentView");
            labelCurrentView.ForeColor = System.Drawing.Color.FromArgb(21, 74, 147);
            labelCurrentView.Name = "labelCurrentView";

            resources.ApplyResources(tlpContainer, "tlpContainer");
            tlpContainer.Controls.Add(panelCurrentView, 0, 0);
            tlpContainer.Name = "tlpContainer";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "VerticalTaskPaneUserControl";
            panelCurrentView.ResumeLayout(false);
            panelCurrentView.PerformLayout();
            tlpContainer.ResumeLayout(false);
            tlpContainer.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

    }
}
