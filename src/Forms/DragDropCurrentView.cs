/*
 * Builds and maintains a strip of selector combo boxes for the active application's current view:
 * one per dimension, one for favourites and a label naming the application. Initialize rebuilds
 * these controls when the active application differs from _previousApplication; otherwise it only
 * re-initializes the combos already there. UpdateLayout and OnControlAdded choose vertical or
 * horizontal spacing from the panel's parent and owner. When a member changes, the handler writes
 * the member to its dimension, saves the context and rebuilds the panel. It then refreshes or
 * expands the workbook, or reloads reports, depending on workbook options and user preferences.
 * Global events are added by InitEvents and removed by ClearEvents, and the member handler removes
 * them while it works so that its own updates do not re-enter it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using FPMXLClient.UILayer.Controls;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.OlapUtilities.CurrentViewUtilities;
using FPMXLClient.UILayer.UI;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.Common;
using System.ComponentModel;
using System.Threading;
using FPMXLClient.Connection;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.Logging;
using FPMXLClient.Common.Exception;
using FPMXLClient.UILayer.Classes;
using System.Drawing;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;
using FPMXLClient.EvdreManagement;
using FPMXLClient.EvdreManagement.Options;

namespace FPMXLClient.Forms
{
    /// <summary>
    /// Represents a current view which can be used with a
    /// <see cref="CurrentViewContainer"/> container.
    /// </summary>
    public class DragDropCurrentView : FlowLayoutPanel
    {
        #region Attribute
        /// <summary>
        /// Backing field of Owner; it is compared by reference in UpdateLayout, OnControlAdded and
        /// ResizeDropDownArea to tell whether this panel sits in the vertical pane.
        /// </summary>
        private CurrentViewContainer _owner;
        private ToolTip _toolTip;
        /// <summary>
        /// Cursor saved in OnMouseEnter and put back in OnMouseLeave.
        /// </summary>
        private Cursor _previousCursor;
        /// <summary>
        /// Effect reported by the last GiveFeedback during a drag; OnQueryContinueDrag reads it to
        /// tell whether any target accepted the drop.
        /// </summary>
        private DragDropEffects _currentDragEffect;
        private Thread _updateCurrentViewThread;
        /// <summary>
        /// Application whose controls were last built; Initialize rebuilds only when
        /// ActiveApplication differs from it, and Clean or a missing application set it back to
        /// null so that the next build is a full one.
        /// </summary>
        private OlapApplication _previousApplication;

        /// <summary>
        /// The wrapped handlers are stored once so that ClearEvents can remove the same delegate
        /// instances that InitEvents added; a freshly wrapped handler would not match on removal.
        /// </summary>
        private EventHandler<CurrentViewMemberInfoChangedEventArgs> _currentViewMemberInfoChanged;

        private EventHandler _activeConnectionChangedEventHandler;
        private EventHandler _beforeSetCurrentViewIdEventHandler;
        private EventHandler _afterSetCurrentViewIdEventHandler;
        private EventHandler _userPreferencesChanged;
        private EventHandler<CurrentViewMemberInfoChangedEventArgs> _updateCurrentViewDisplayInfo;

        #endregion

        #region Private properties

        /// <summary>
        /// Get the active connection name. (Based on active connection and active application)
        /// </summary>
        private string ConnectionName
        {
            // Evaluated on every read from the active connection and its active application;
            // nothing is cached.
            get { return ConnectionManager.GetActiveConnection().GetConnectionNameForActiveApplication(); }
        }

        /// <summary>
        /// Get the active application. (Based on active connection)
        /// </summary>
        private OlapApplication ActiveApplication
        {
            // Null when there is no active connection; re-queried on every read instead of being
            // cached.
            get { return ConnectionManager.HasActiveConnection() ? ConnectionManager.GetActiveConnection().GetActiveApplication() : null; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the Current View container have changed.
        /// </summary>
        public event EventHandler CurrentViewContainerChanged;

        #endregion

        #region Public properties

        /// <summary>
        /// the current view container.
        /// </summary>
        public CurrentViewContainer Owner
        {
            get => _owner;
            set
            {
                // Assigning the same container again does nothing, so neither the event nor the
                // combo update runs twice for one owner.
                if (_owner != value)
                {
                    _owner = value;
                    if (CurrentViewContainerChanged != null)
                        CurrentViewContainerChanged(this, null);

                    // Re-initializes the existing combos from the active application's
                    // preferences; this returns without effect when there is no application or no
                    // dimension preferences.
                    UpdateComboBoxes();
                }
            }
        }

        /// <summary>
        /// Get or set if favorite is changed.
        /// </summary>
        public bool IsSelectedFavoriteChanged { get; set; }

        #endregion

        #region #Constructeur
        /// <summary>
        /// Initializes a new instance of the <see cref="DragDropCurrentView"/> class.
        /// </summary>
        public DragDropCurrentView()
        {
            // Creates the components container that Dispose releases.
            this.InitializeComponent();

            // Initialize user control settings
            this.DoubleBuffered = true;
            this.Dock = DockStyle.Fill;
            this.AutoScroll = true;

            _toolTip = new ToolTip();
            // None means no drop target has accepted anything yet.
            _currentDragEffect = DragDropEffects.None;

            // Under Office 2003 the handler fields stay unset, which matches Initialize returning
            // at once for that version.
            if (!FPMXlGlobals.Office2003)
            {
                _activeConnectionChangedEventHandler = new SynchronizedUiHandler(this, ConnectionManager_ActiveConnectionChanged).Handler;
                _currentViewMemberInfoChanged = new SynchronizedUiHandler<CurrentViewMemberInfoChangedEventArgs>(this, CurrentViewManager_CurrentViewMemberInfoChanged).Handler;
                _userPreferencesChanged = new SynchronizedUiHandler(this, UserPreferencesHelper_UserPreferencesChanged).Handler;
                _updateCurrentViewDisplayInfo = new SynchronizedUiHandler<CurrentViewMemberInfoChangedEventArgs>(this, CurrentViewManager_UpdateSpecificCurrentView).Handler;
            }

            // The instance listens to the global events from construction until ClearEvents or
            // Clean runs, so InitEvents and ClearEvents must stay paired to avoid duplicate
            // subscriptions.
            InitEvents();

            if (!DesignMode)
            {
                // A new panel has no parent or owner yet, so UpdateLayout only suspends and
                // resumes layout at this point.
                this.UpdateLayout();
            }
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Initialize the current view DragDropCurrentView content.
        /// </summary>
        public void Initialize()
        {
            // No controls are built during login or under Office 2003.
            if (FPMXlGlobals.IsLoggingIn || FPMXlGlobals.Office2003)
            {
                return;
            }

            var officeApplication = OfficeApplicationManager.OfficeApplication;
            var taskPaneManager = officeApplication.GetTaskPaneManager();
            // In horizontal mode a hidden horizontal pane is shown only if the user wants the
            // current-view pane; otherwise the method stops and leaves the existing controls
            // untouched.
            if (!CurrentViewContainer.IsCurrentViewVertical && !taskPaneManager.HorizontalTaskPaneIsVisible)
            {
                if (UserPreferenceHelperBase.ShowCurrentViewPane)
                {
                    // The pane is shown with true only when there is an active connection and the
                    // task pane is visible, for example false before any connection is open.
                    taskPaneManager.ShowHorizontalTaskPane(ConnectionManager.HasActiveConnection() && taskPaneManager.TaskPaneVisible);
                }
                else
                {
                    return;
                }
            }

            // Same rule for vertical mode, driven by the report-edition pane preference.
            if (CurrentViewContainer.IsCurrentViewVertical && !taskPaneManager.VerticalTaskPaneIsVisible)
            {
                if (UserPreferenceHelperBase.ShowReportEditionPane)
                {
                    taskPaneManager.ShowVerticalTaskPane(ConnectionManager.HasActiveConnection() && taskPaneManager.TaskPaneVisible);
                }
                else
                {
                    return;
                }
            }

            BlockScreenUpdate blockScreen = null;
            try
            {
                // Layout is suspended and Excel screen updates are blocked while controls are
                // added or removed; the finally block undoes both even when a step throws.
                UIHelper.StopLayout(this);

                blockScreen = new BlockScreenUpdate(OfficeApplicationManager.OfficeApplication.GetApplication());
                blockScreen.Block();

                if (ActiveApplication != null)
                {
                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().MoveCurrentView();

                    // A different application means different dimensions, so the controls are
                    // rebuilt in display order: favourites first, then dimension combos, then the
                    // application label. With the same application, the combos are only
                    // re-initialized in place.
                    if (ActiveApplication != _previousApplication)
                    {
                        _previousApplication = ActiveApplication;
                        this.RemoveControls();
                        this.AddFavoriteCombo();
                        this.AddCurrentViewMemberControls();
                        this.AddApplicationControls();
                    }
                    else
                    {
                        this.UpdateComboBoxes();
                    }
                }
                else
                {
                    // Clearing the remembered application makes the next call with an application
                    // do a full rebuild.
                    _previousApplication = null;
                    this.RemoveControls();
                }
            }
            finally
            {
                // End the optimization
                if (blockScreen != null)
                {
                    blockScreen.Unblock();
                }

                UIHelper.ResumeLayout(this);
            }
        }

        /// <summary>
        /// Updates the <see cref="DragDropCurrentView"/> content if needed.
        /// </summary>
        public void EnsureInitializedForCurrentApplication()
        {
            // When both values are null this returns without touching the panel.
            if (_previousApplication == ActiveApplication)
                return;

            this.Initialize();
        }

        /// <summary>
        /// Updates the <see cref="DragDropCurrentView"/> layout
        /// </summary>
        public void UpdateLayout()
        {
            try
            {
                UIHelper.StopLayout(this);

                Control parent = this.Parent;

                // Without a parent or owner there is nothing to size against; the finally block
                // still resumes layout.
                if (parent == null || this.Owner == null)
                {
                    return;
                }

                CurrentViewContainer verticalCurrentViewContainer = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneContentControl as CurrentViewContainer;

                // Vertical placement is chosen when the panel is hosted in the vertical pane
                // control or owned by the container shown in the vertical pane; every other case
                // is horizontal.
                if (parent is VerticalTaskPaneUserControl ||
                    (verticalCurrentViewContainer != null && this.Owner == verticalCurrentViewContainer))
                {
                    this.UpdateLayoutVertical(verticalCurrentViewContainer);
                }
                else
                {
                    this.UpdateLayoutHorizontal();
                }

                // The visibility check runs only in single-pane mode with one task pane per
                // document; the flag stores the call's result, so the check is repeated on later
                // layouts until it returns true.
                if (FPMXlGlobals.IsSinglePaneInstanciation && OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().OneTaskPanePerDocument && !OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().IsWindowVisibleInitialized)
                {
                    var officeApplication = OfficeApplicationManager.OfficeApplication;
                    var hwnd = officeApplication.GetApplicationHwnd();

                    OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().IsWindowVisibleInitialized = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().EnsureTaskPaneContentVisibility(hwnd);
                }

                // Runs after the layout change so that no combo is left showing highlighted text.
                this.DeselectTexts();
            }
            finally
            {
                UIHelper.ResumeLayout(this);
            }
        }

        /// <summary>
        /// Updates the <see cref="DragDropCurrentView"/> layout (vertical placement)
        /// </summary>
        private void UpdateLayoutVertical(CurrentViewContainer verticalCurrentViewContainer)
        {
            this.Margin = new Padding(0);
            this.Dock = DockStyle.Fill;
            this.FlowDirection = FlowDirection.TopDown;
            this.Padding = new Padding(0);
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // Combos are sized from the outer container's width minus its left and right padding,
            // for example 300 - 10 - 10 = 280 pixels.
            Padding parentPadding = verticalCurrentViewContainer.ParentCurrentViewContainer.Padding;

            foreach (CurrentViewComboBox comboBox in this.Controls.OfType<CurrentViewComboBox>())
            {
                // Vertical stacking spaces items only above and below, keeping them flush with the
                // pane's sides.
                comboBox.Margin = new Padding(0, 5, 0, 5);
                comboBox.AutoSizeMode = ComboBoxAutoSizeMode.LinkToParentSize;
                comboBox.ParentWidth = verticalCurrentViewContainer.ParentCurrentViewContainer.Width - parentPadding.Left - parentPadding.Right;
            }

            foreach (Label label in this.Controls.OfType<Label>())
            {
                label.Margin = new Padding(0, 5, 0, 5);
                label.Padding = new Padding(0);
                // Each label's height is set to the measured height of its text in its own font,
                // so labels in a column take no extra space.
                Size sizemanual = TextRenderer.MeasureText(label.Text, label.Font);
                label.Height = sizemanual.Height;
            }
        }

        /// <summary>
        /// Updates the <see cref="DragDropCurrentView"/> layout (horizontal placement)
        /// </summary>
        private void UpdateLayoutHorizontal()
        {
            this.Margin = new Padding(0);
            this.Dock = DockStyle.Fill;
            this.FlowDirection = FlowDirection.LeftToRight;
            // The 20-pixel right padding leaves room after the last item when the strip scrolls
            // sideways.
            this.Padding = new Padding(0, 0, 20, 0);
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            foreach (CurrentViewComboBox comboBox in this.Controls.OfType<CurrentViewComboBox>())
            {
                comboBox.Margin = new Padding(5);
                // In a row the combos size themselves from their content instead of following the
                // parent's width.
                comboBox.AutoSizeMode = ComboBoxAutoSizeMode.Automatic;
            }

            foreach (Label label in this.Controls.OfType<Label>())
            {
                label.Margin = new Padding(5);
                label.Padding = new Padding(0);
                Size sizemanual = TextRenderer.MeasureText(label.Text, label.Font);
                label.Height = sizemanual.Height;
            }
        }

        /// <summary>
        /// Refresh all the reports if needed.
        /// </summary>
        public void RefreshOptions()
        {
            var currentWorkbook = OfficeApplicationManager.GetExcelActiveWorkbook();

            // With a workbook open, a workbook containing EVDRE is expanded only if its own
            // options ask for expansion on a context change; the automatic-refresh preference
            // applies only to workbooks without EVDRE.
            if (currentWorkbook != null)
            {
                // Update EVDRE if it has EVDRE.
                if (EvdreManagerRepository.hasEVDREInWorkbook(currentWorkbook))
                {
                    LegacyWorkbookOptions workbookOptions = LegacyWorkbookOptions.RetrieveFromWorkbook(currentWorkbook);
                    if (workbookOptions != null && workbookOptions.ExpandOnCVChange)
                    {
                        AddIn.ExecuteUICommand("ExpandWorkbookEvdre");
                    }
                }
                else if (UserPreferenceHelperBase.AutomaticRefresh)
                {

                    AddIn.ExecuteUICommand("ResfreshWorkbook");
                }

            }
            else
            {
                // With no active workbook, only the default refresh command is run, and only when
                // automatic refresh is on.
                if (UserPreferenceHelperBase.AutomaticRefresh)
                {
                    AddIn.ExecuteUICommand("RefreshDefaultButton");
                }
            }
        }

        /// <summary>
        /// Initialize CurrentView events.
        /// </summary>
        public void InitEvents()
        {
            // Each subscription here has a matching removal in ClearEvents; the two lists must
            // stay in step.
            ConnectionManager.ActiveConnectionChanged += _activeConnectionChangedEventHandler;
            CurrentViewManager.CurrentViewMemberInfoChanged += _currentViewMemberInfoChanged;

            Dimension.OnBeforeSetCurrentViewId += _beforeSetCurrentViewIdEventHandler;
            Dimension.OnAfterSetCurrentViewId += _afterSetCurrentViewIdEventHandler;

            UserPreferenceHelperBase.UserPreferencesChanged += _userPreferencesChanged;
            CurrentViewManager.UpdateCurrentViewDisplayInfo += _updateCurrentViewDisplayInfo;
        }

        /// <summary>
        /// Clear CurrentView events.
        /// </summary>
        public void ClearEvents()
        {
            ConnectionManager.ActiveConnectionChanged -= _activeConnectionChangedEventHandler;
            CurrentViewManager.CurrentViewMemberInfoChanged -= _currentViewMemberInfoChanged;

            Dimension.OnBeforeSetCurrentViewId -= _beforeSetCurrentViewIdEventHandler;
            Dimension.OnAfterSetCurrentViewId -= _afterSetCurrentViewIdEventHandler;

            UserPreferenceHelperBase.UserPreferencesChanged -= _userPreferencesChanged;
            CurrentViewManager.UpdateCurrentViewDisplayInfo -= _updateCurrentViewDisplayInfo;
        }

        /// <summary>
        /// Clean DragDropCurrentView.
        /// </summary>
        public void Clean()
        {
            // Clearing the remembered application first makes any later Initialize do a full
            // rebuild.
            _previousApplication = null;
            // Setting Owner to null raises CurrentViewContainerChanged and runs UpdateComboBoxes,
            // because the setter reacts to any change.
            this.Owner = null;
            this.ClearEvents();
            this.RemoveControls();
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Detaches this panel's handlers from every combo, including the favourite combo's extra
        /// events, releases its application and tooltip, disposes it, and finally empties the
        /// collection.
        /// </summary>
        private void RemoveControls()
        {
            foreach (Control control in this.Controls.Cast<Control>().ToList())
            {
                CurrentViewComboBox comboBox = control as CurrentViewComboBox;
                if (comboBox != null)
                {
                    // A new EventHandler for the same instance and method compares equal to the
                    // one added, so this removes the original subscription.
                    comboBox.SelectedMemberChanged -= new EventHandler(this.comboBox_SelectedMemberChanged);
                    comboBox.AutoResizeCompleted -= new EventHandler(this.comboBox_AutoResizeCompleted);

                    FavoriteComboBox favoriteCombobox = comboBox as FavoriteComboBox;
                    if (favoriteCombobox != null)
                    {
                        favoriteCombobox.SaveFavoriteSelected -= new EventHandler(this.comboBox_SaveFavoriteSelected);
                        favoriteCombobox.SelectedFavoriteChanged -= new EventHandler(this.comboBox_SelectedFavoriteChanged);
                    }

                    comboBox.Application = null;
                    comboBox.RemoveToolTip();

                    comboBox.Dispose();
                }
            }

            this.Controls.Clear();
        }

        private void AddApplicationControls()
        {
            // The label is added only when the active connection is a BPC10Connection; its text is
            // the resource prefix followed by the application name.
            if (ConnectionManager.HasActiveConnection())
            {
                BPC10Connection conn = ConnectionManager.GetActiveConnection() as BPC10Connection;
                if (conn != null)
                {
                    Label applicationLabelControl = new Label();
                    applicationLabelControl.TextAlign = ContentAlignment.BottomCenter;
                    applicationLabelControl.Text = string.Format("{0}{1}", Common.Properties.Resources.Application, this.ActiveApplication.ApplicationName);
                    applicationLabelControl.AutoSize = true;
                    this.Controls.Add(applicationLabelControl);
                }
            }
        }

        /// <summary>
        /// Called only from Initialize after ActiveApplication was found non-null; it returns
        /// without adding anything when there are no current-view or dimension preferences.
        /// </summary>
        private void AddCurrentViewMemberControls()
        {
            if (this.ActiveApplication.CurrentViewPreferences == null || this.ActiveApplication.CurrentViewPreferences.DimensionPreferences == null)
                return;

            // Dimensions are shown in ascending Order, and tab indexes follow that order starting
            // at 1; for example three dimensions get tab indexes 1, 2 and 3.
            var orderedList = ActiveApplication.CurrentViewPreferences.DimensionPreferences.OrderBy(p => p.Order).ToList();

            List<CurrentViewComboBox> combos = new List<CurrentViewComboBox>(orderedList.Count);
            int tabIndex = 1;
            foreach (var dimensionPreferences in orderedList)
            {
                // Big-volume applications get a combo built without the application; all others
                // get one bound to it.
                var comboBox = this.ActiveApplication.IsBigVolume ? new CurrentViewComboBox() : new CurrentViewComboBox(this.ActiveApplication);

                // The __KEYDATE__ dimension replaces the combo just built with a key-date combo,
                // which later makes a member change reload reports.
                if (dimensionPreferences.Dimension.ID == "__KEYDATE__")
                {
                    comboBox = new CurrentViewKeyDateComboBox();
                }

                comboBox.Init(dimensionPreferences, ActiveApplication.CurrentViewPreferences.ShowDimensionColor, ActiveApplication.CurrentViewPreferences.ShowDimensionName, true);
                comboBox.SelectedMemberChanged += new EventHandler(this.comboBox_SelectedMemberChanged);
                comboBox.AutoResizeCompleted += new EventHandler(this.comboBox_AutoResizeCompleted);

                comboBox.TabIndex = tabIndex;

                combos.Add(comboBox);
                tabIndex++;
            }
            // Adding all combos in one call lets the collection take them in a single step, in
            // display order.
            this.Controls.AddRange(combos.ToArray());

        }

        /// <summary>
        /// The favourite combo receives the save and favourite-change events but not
        /// SelectedMemberChanged; picking a favourite is handled by
        /// comboBox_SelectedFavoriteChanged.
        /// </summary>
        private void AddFavoriteCombo()
        {
            FavoriteComboBox favoriteCombobox = new FavoriteComboBox();
            favoriteCombobox.Init();

            favoriteCombobox.SaveFavoriteSelected += new EventHandler(this.comboBox_SaveFavoriteSelected);
            favoriteCombobox.SelectedFavoriteChanged += new EventHandler(this.comboBox_SelectedFavoriteChanged);
            favoriteCombobox.AutoResizeCompleted += new EventHandler(this.comboBox_AutoResizeCompleted);

            this.Controls.Add(favoriteCombobox);
        }

        /// <summary>
        /// Update combo type mode
        /// </summary>
        public void UpdateTypingMode()
        {
            // The favourite combo is a CurrentViewComboBox too, so it is updated along with the
            // dimension combos.
            var comboboxes = this.Controls.OfType<CurrentViewComboBox>();
            foreach (var currentViewComboBox in comboboxes)
            {
                currentViewComboBox.UpdateDropDownMode();
            }
        }

        public void DeselectTexts()
        {
            // Selections are cleared only when direct typing in context combos is enabled, and
            // only on combos that currently have selected text.
            if (!UserPreferenceHelperBase.ContextDirectTyping)
                return;

            var comboboxes = this.Controls.OfType<CurrentViewComboBox>().Where(cb => cb.SelectionLength > 0);
            foreach (var currentViewComboBox in comboboxes)
            {
                currentViewComboBox.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Update the content of theComboBox not matching the current dimension member
        /// </summary>
        private void UpdateComboBoxes()
        {
            // Re-initializes every dimension combo without forcing a selection, then re-syncs the
            // favourite combo with the resulting members.
            if (ActiveApplication == null || ActiveApplication.CurrentViewPreferences == null || ActiveApplication.CurrentViewPreferences.DimensionPreferences == null)
                return;
            var orderedList = ActiveApplication.CurrentViewPreferences.DimensionPreferences.OrderBy(p => p.Order).ToList();

            foreach (var dimensionPreferences in orderedList)
            {
                this.UpdateSpecificCombobox(dimensionPreferences, false);
            }
            UpdateFavoriteComboBox(orderedList);
        }


        /// <summary>
        /// Update the content of theComboBox not matching the current dimension member with a new SelectedMember dimension
        /// </summary>
        private void UpdateComboBoxesForSelect()
        {
            // Same walk as UpdateComboBoxes but with forced selection, and the favourite combo is
            // left as it is.
            if (ActiveApplication == null || ActiveApplication.CurrentViewPreferences == null || ActiveApplication.CurrentViewPreferences.DimensionPreferences == null)
                return;
            var orderedList = ActiveApplication.CurrentViewPreferences.DimensionPreferences.OrderBy(p => p.Order).ToList();

            foreach (var dimensionPreferences in orderedList)
            {
                this.UpdateSpecificCombobox(dimensionPreferences, true);
            }
        }

        private void UpdateFavoriteComboBox(List<CurrentViewDimensionPreferences> orderedList)
        {
            var favoriteCombobox = this.Controls.OfType<FavoriteComboBox>().FirstOrDefault();

            if (favoriteCombobox != null)
            {
                // The favourite combo is moved to the start or to just after the dimension combos
                // before its content is refreshed.
                this.Controls.SetChildIndex(favoriteCombobox, GetFavoriteComboPosition(orderedList));
                favoriteCombobox.Visible = ActiveApplication.CurrentViewPreferences.ShowContextFavorites;

                // While a favourite is being applied, the favourite combo is not reset, so the
                // user's pick stays selected.
                if (!IsSelectedFavoriteChanged)
                {
                    // Init reloads the items; the item index is assumed to match the position of
                    // each name in FavoriteNames.
                    favoriteCombobox.Init();
                    int index = 0;
                    bool areEquals = false;
                    foreach (var favorite in ActiveApplication.CurrentViewFavoriteManager.FavoriteNames)
                    {
                        EpmCurrentViewFavorite resultFavorite;
                        ActiveApplication.CurrentViewFavoriteManager.TryGetCurrentViewFavorite(favorite, out resultFavorite);
                        areEquals = true;
                        // A favourite matches only if every shown dimension's selected member
                        // equals the favourite's member for that dimension; a dimension missing
                        // from the favourite compares against null. With no dimensions at all, the
                        // first favourite matches.
                        for (int i = 0; i < orderedList.Count; i++)
                        {
                            var member = resultFavorite.Members.Where(m => m.Dimension == orderedList[i].Dimension).FirstOrDefault();
                            if (orderedList[i].SelectedMember != member)
                            {
                                areEquals = false;
                                break;
                            }
                        }
                        if (areEquals)
                        {
                            favoriteCombobox.SelectedIndex = index;
                            if (HasNoFavoriteContextLabel(favoriteCombobox))
                            {
                                // On a match the placeholder item, which sits just before the
                                // final item, is removed.
                                favoriteCombobox.Items.RemoveAt(favoriteCombobox.Items.Count - 2);
                            }
                            break;
                        }
                        index++;
                    }

                    // When no favourite matches, the placeholder is selected and inserted if
                    // absent. For example, with 3 favourites and 4 items there is no placeholder,
                    // so it goes in at index 3, giving 5 items, and index 3 is selected.
                    if (!areEquals)
                    {
                        if (HasNoFavoriteContextLabel(favoriteCombobox))
                        {
                            favoriteCombobox.SelectedIndex = favoriteCombobox.Items.Count - 2;
                        }
                        else
                        {
                            favoriteCombobox.Items.Insert(favoriteCombobox.Items.Count - 1, Common.Properties.Resources.NoContextFavorite);
                            favoriteCombobox.SelectedIndex = favoriteCombobox.Items.Count - 2;
                        }
                    }
                }
            }
        }

        private int GetFavoriteComboPosition(List<CurrentViewDimensionPreferences> orderedList)
        {
            if (ActiveApplication.CurrentViewPreferences.ShowContextFavoritesFirst)
            {
                return 0;
            }

            // Placed right after the dimension combos. For example, with 4 dimensions the controls
            // [fav, c1, c2, c3, c4, label] become [c1, c2, c3, c4, fav, label].
            return orderedList.Count;
        }

        private bool HasNoFavoriteContextLabel(CurrentViewComboBox comboBox)
        {
            // True when the combo holds more than the favourites plus one item, which is how the
            // placeholder's presence is detected; for example, 3 favourites and 5 items gives
            // true.
            return ActiveApplication.CurrentViewFavoriteManager.FavoriteNames.Count() + 1 < comboBox.Items.Count;
        }

        /// <summary>
        /// Search for a combobox matching its dimension.
        /// If it finds one, update its content and selected member
        /// </summary>
        public void UpdateSpecificCombobox(CurrentViewDimensionPreferences dimensionPreferences, bool forceSelect)
        {
            var comboboxes = this.Controls.OfType<CurrentViewComboBox>();
            // The favourite combo is excluded by exact type because it is also a
            // CurrentViewComboBox; if no combo shows this dimension, nothing happens.
            CurrentViewComboBox comboForDimension = comboboxes.FirstOrDefault(p => p.GetType() != typeof(FavoriteComboBox) && p.DimensionPreferences.Dimension == dimensionPreferences.Dimension);

            if (comboForDimension != null)
            {
                // Handlers are detached during Init so that re-initializing a combo does not reach
                // comboBox_SelectedMemberChanged and save and refresh again.
                comboForDimension.SelectedMemberChanged -= new EventHandler(this.comboBox_SelectedMemberChanged);
                comboForDimension.AutoResizeCompleted -= new EventHandler(this.comboBox_AutoResizeCompleted);

                int index = this.Controls.IndexOf(comboForDimension);

                // Order is used directly as the child index; UpdateComboBoxes repositions the
                // favourite combo afterwards.
                if (index != dimensionPreferences.Order)
                {
                    this.Controls.SetChildIndex(comboForDimension, dimensionPreferences.Order);
                }

                comboForDimension.Init(dimensionPreferences, ActiveApplication.CurrentViewPreferences.ShowDimensionColor, ActiveApplication.CurrentViewPreferences.ShowDimensionName, forceSelect);
                comboForDimension.SelectedMemberChanged += new EventHandler(this.comboBox_SelectedMemberChanged);
                comboForDimension.AutoResizeCompleted += new EventHandler(this.comboBox_AutoResizeCompleted);
            }
        }

        private void comboBox_AutoResizeCompleted(object sender, EventArgs e)
        {
            // Reads the scroll position, sets one with X 0 and Y 10 greater, and then assigns back
            // the value read before.
            var oldScrollSate = this.AutoScrollPosition;
            this.AutoScrollPosition = new Point(0, oldScrollSate.Y + 10);
            this.AutoScrollPosition = oldScrollSate;
        }

        private void comboBox_SaveFavoriteSelected(object sender, EventArgs e)
        {
            // Opens the context preferences dialog on its favourites action.
            AddIn.CurrentViewPreferencesDialog(CurrentViewPreferencesDialog.ContextOptionsAction.ShowContextFavorites, string.Empty);
        }

        private void comboBox_SelectedFavoriteChanged(object sender, EventArgs e)
        {
            FavoriteComboBox comboBox = sender as FavoriteComboBox;
            // The final item is never applied as a favourite; any other pick is applied by its
            // displayed text.
            if (comboBox != null && comboBox.SelectedIndex != comboBox.Items.Count - 1)
            {
                SetContextFavorite(comboBox.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Update the values of comboboxes according to the favorite name
        /// </summary>
        public void SetContextFavorite(string FavoriteName)
        {
            // While this flag is true, member changes skip their own RefreshOptions and
            // UpdateFavoriteComboBox leaves the favourite combo alone; one refresh at the end
            // covers the whole favourite.
            IsSelectedFavoriteChanged = true;
            try
            {
                EpmCurrentViewFavorite resultFavorite;
                ActiveApplication.CurrentViewFavoriteManager.TryGetCurrentViewFavorite(FavoriteName, out resultFavorite);

                if (resultFavorite != null)
                {
                    // For each favourite member, only the first dimension combo showing that dimension
                    // is set; members whose dimension has no combo are ignored.
                    foreach (var favoriteMember in resultFavorite.Members)
                    {
                        foreach (var comboBox in this.Controls.OfType<CurrentViewComboBox>())
                        {
                            if (comboBox.GetType() != typeof(FavoriteComboBox) && comboBox.DimensionPreferences.Dimension == favoriteMember.Dimension)
                            {
                                comboBox.SelectMember(favoriteMember);
                                break;
                            }
                        }
                    }
                }

                // Runs even when the favourite was not found.
                RefreshOptions();
            }
            finally
            {
                IsSelectedFavoriteChanged = false;
            }
        }

        /// <summary>
        /// Search for the favorite name in the favorite combobox and select it if found
        /// </summary>
        /// <param name="favoriteName"></param>
        public void SelectContextFavorite(string favoriteName)
        {
            // A null or empty name is ignored; otherwise the first favourite combo, if any,
            // changes to that favourite.
            if (string.IsNullOrEmpty(favoriteName))
            {
                return;
            }

            var comboboxes = this.Controls.OfType<FavoriteComboBox>();
            FavoriteComboBox comboboxForDimension = comboboxes.FirstOrDefault();

            if (comboboxForDimension != null)
            {
                comboboxForDimension.ChangeFavorite(favoriteName);
            }
        }

        private void comboBox_SelectedMemberChanged(object sender, EventArgs e)
        {
            CurrentViewComboBox comboBox = sender as CurrentViewComboBox;

            // A change that leaves no member selected is ignored.
            if (comboBox == null || comboBox.SelectedMember == null)
            {
                return;
            }

            try
            {
                // The global handlers are removed while the member is set, saved and the panel
                // rebuilt, so that events raised by these steps do not start another Initialize;
                // the finally block always puts them back.
                ClearEvents();

                // Nothing is written when the member ID is empty or the before-change VBA hook
                // does not return true; the refresh step below still runs whenever a container is
                // active.
                if (!String.IsNullOrEmpty(comboBox.SelectedMember.ID) && VbaEventCaller.BeforeCurrentViewChange())
                {
                    // Writes the member at the default level, saves the context under the current
                    // connection name, rebuilds the panel, and then notifies Office and the
                    // after-change VBA hook, in that order.
                    comboBox.SelectedMember.Dimension.SetCurrentViewMemberId(CurrentViewLevel.Default, comboBox.SelectedMember.ID, ActiveApplication);
                    CurrentViewConteners.Save(CurrentViewLevel.Default, this.ConnectionName, ActiveApplication, null);

                    Initialize();

                    OfficeApplicationManager.OfficeApplication.CurrentViewChanged();
                    VbaEventCaller.AfterCurrentViewChange();
                }
            }
            finally
            {
                InitEvents();
            }

            FPMXLClient.Office.IOfficeConnectionContainer connectionContainer = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();

            // Reports are reloaded or refreshed only when an Office connection container is
            // active.
            if (connectionContainer != null)
            {
                // A key-date change reloads the sheet's reports before the usual refresh.
                if (comboBox is CurrentViewKeyDateComboBox)
                {
                    ReloadReports();
                }

                // Skipped while a favourite is being applied, because SetContextFavorite runs one
                // refresh at the end.
                if (!IsSelectedFavoriteChanged)
                {
                    RefreshOptions();
                }
            }
        }

        private void ReloadReports()
        {
            // Works only on the active sheet of the active workbook, through that sheet's report
            // manager.
            var sh = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Worksheet;

            EPMReportManager sheetReportManager = EPMExcelReportManagerRepository.GetReportManager(sh);

            // Get All Dynamic Reports and Reload Them individualy since the HasContextMembers is not refreshed if all reports are reload..
            List<IDynamicReport> reports = sheetReportManager.GetAllDynamicReports();

            try
            {
                // Reload all reports..
                foreach (var report in reports)
                {
                    // Only reports whose application has TDH enabled and whose key date equals
                    // this literal are reset, have both axes' result members cleared, and are
                    // reloaded by their identifier.
                    if (report.OlapApplication.IsTDHEnabled && report.KeyDate == "0000-00-01")
                    {
                        report.ResetSheetReport();

                        // Clear results members
                        report.DownAxis.ResultMembers = null;
                        report.AcrossAxis.ResultMembers = null;

                        // Reload report
                        sheetReportManager.LoadReport(report.ReportIdent);
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch is outside the loop, so the first failure stops the remaining reloads.
                // A server error with this code, compared without regard to case, or an
                // invalid-CSV error is shown as a warning; any other exception is rethrown with
                // its stack intact.
                if ((ex is CustomApplicationServerErrorException && string.Compare(((CustomApplicationServerErrorException)ex).Code, @"UJXO_META_EXCEPTION_021", true) == 0)
                   || ex is Common.InvalidCSVException)
                {
                    UILayer.ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Warning, Common.Properties.Resources.Error, ex);
                }
                else
                {
                    throw;
                }
            }
        }

        private void ConnectionManager_ActiveConnectionChanged(object sender, EventArgs e)
        {
            // Without an active connection nothing happens and the current controls stay. With
            // one, preferences, file options for the active document (null when no container is
            // active) and sheet options are loaded before any rebuild.
            if (ConnectionManager.HasActiveConnection())
            {
                // Initialize user preferences
                UserPreferenceHelperBase.Load();

                // Initialize file options
                IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();

                object activeDocument = container != null ? ((IOfficeDocument)container).GetOfficeDocument() as object : null;

                FileOptionsManager.LoadCurrentView(ConnectionManager.GetActiveConnection().GetConnectionNameForActiveApplication(),
                                                   ConnectionManager.GetActiveConnection().GetActiveApplication(),
                                                   activeDocument);
                SheetOptions.LoadCurrentView(ConnectionManager.GetActiveConnection().GetConnectionNameForActiveApplication(),
                                             ConnectionManager.GetActiveConnection().GetActiveApplication());

                // When current-view initialization is optimized and the change comes from a
                // workbook activation, the rebuild is skipped.
                if (FPMXlGlobals.OptimizeCurrentViewInitialization && FPMXlGlobals.ComingFromWorkbookActivate)
                    return;

                this.Initialize();
            }
        }

        public void UserPreferencesHelper_UserPreferencesChanged(object sender, EventArgs e)
        {
            try
            {
                // Applies the preferences to the active application, rebuilds, and then
                // re-initializes every dimension combo with forced selection.
                if (ConnectionManager.HasActiveConnection())
                {
                    ConnectionManager.GetActiveConnection().SetCurrentViewUserPreference(this.ActiveApplication);

                    this.Initialize();
                    this.UpdateComboBoxesForSelect();
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed so that a preference change cannot end in an
                // unhandled error.
                Logger.Error(Logging.LoggingCategory.AnalyzerOne, ex);
            }
        }

        private void CurrentViewManager_CurrentViewMemberInfoChanged(object sender, CurrentViewMemberInfoChangedEventArgs e)
        {
            // Same skip rule as the connection-change handler: no rebuild during an optimized
            // workbook activation.
            if (FPMXlGlobals.OptimizeCurrentViewInitialization && FPMXlGlobals.ComingFromWorkbookActivate)
                return;

            this.Initialize();
        }

        private void CurrentViewManager_UpdateSpecificCurrentView(object sender, CurrentViewMemberInfoChangedEventArgs e)
        {
            // Only the combo for the changed dimension is re-initialized, with forced selection.
            CurrentViewDimensionPreferences dimensionPreferences = ActiveApplication.GetDimensionPreferences(e.Dimension);
            this.UpdateSpecificCombobox(dimensionPreferences, true);
        }
        #endregion

        #region Override


        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.ControlAdded"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.ControlEventArgs"/> that contains the event data.</param>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            var verticalCurrentView = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneContentControl as CurrentViewContainer;

            Control parent = this.Parent;

            // Uses the same vertical test as UpdateLayout, so each added control gets the matching
            // spacing: 5 pixels above and below in a column, 5 on every side in a row.
            if (parent is VerticalTaskPaneUserControl ||
                (verticalCurrentView != null && this.Owner == verticalCurrentView))
            {
                e.Control.Margin = new Padding(0, 5, 0, 5);
            }
            else
            {
                e.Control.Margin = new Padding(5);
            }
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.MouseEnter"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            _previousCursor = this.Cursor;
            // The move cursor shows that the panel can be dragged.
            this.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.MouseLeave"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.Cursor = _previousCursor;
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.MouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Start the drag-and-drop operation
            base.OnMouseDown(e);

            // Both panes and their current-view containers are made visible so that either can
            // receive the drop.
            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ShowBothTaskPane(true);
            var horizontalCurrentViewContainer = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().HorizontalTaskPaneContentControl as CurrentViewContainer;
            if (horizontalCurrentViewContainer != null)
            {
                horizontalCurrentViewContainer.CurrentViewControlContainer.Visible = true;
            }
            var verticalCurrentViewContainer = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneContentControl as CurrentViewContainer;
            if (verticalCurrentViewContainer != null)
            {
                verticalCurrentViewContainer.CurrentViewControlContainer.Visible = true;
                if (verticalCurrentViewContainer.ParentCurrentViewContainer != null)
                    verticalCurrentViewContainer.ParentCurrentViewContainer.Visible = true;

                var vertPanel = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneContentControl as VerticalTaskPaneUserControl;
                // The vertical container is scrolled into view only when both of the vertical
                // panel's scroll bars are visible.
                if (vertPanel != null && vertPanel.PanelContainer.VerticalScroll.Visible && vertPanel.PanelContainer.HorizontalScroll.Visible &&
                    verticalCurrentViewContainer.ParentCurrentViewContainer != null)
                {
                    vertPanel.PanelContainer.ScrollControlIntoView(verticalCurrentViewContainer.ParentCurrentViewContainer);
                }
            }

            // The panel passes itself as the drag data with the Move effect; the call returns when
            // the drag ends.
            this.DoDragDrop(this, DragDropEffects.Move);
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.GiveFeedback "/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.GiveFeedbackEventArgs"/> that contains the event data.</param>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            base.OnGiveFeedback(e);
            // Remembers the latest effect so that OnQueryContinueDrag can tell an accepted drop
            // from an unaccepted one.
            _currentDragEffect = e.Effect;
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.QueryContinueDrag"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.QueryContinueDragEventArgs"/> that contains the event data.</param>
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
        {
            base.OnQueryContinueDrag(e);

            // Stop drag-and-drop if the drop has been done
            if (e.Action == DragAction.Drop && _currentDragEffect == DragDropEffects.None || e.Action == DragAction.Cancel)
            {
                // Mouse is not a drop target: show the needed panes again
                CurrentViewContainer.ShowNeededPanes();
            }
        }
        #endregion

        #region Public function

        public void ResizeDropDownArea()
        {
            var parent = this.Parent;

            // Nothing is resized without a parent, an owner, a task pane manager or vertical pane
            // content.
            if (parent == null || this.Owner == null || OfficeApplicationManager.OfficeApplication.GetTaskPaneManager() == null ||
                OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneContentControl == null)
                return;

            CurrentViewContainer verticalCurrentViewContainer =
                OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneContentControl as
                    CurrentViewContainer;

            // Only vertical placement links combo widths to the container, with the same width
            // rule as UpdateLayoutVertical; each combo is invalidated so that it repaints at the
            // new width.
            if (parent is VerticalTaskPaneUserControl ||
                (this.Owner == verticalCurrentViewContainer))
            {
                try
                {
                    UIHelper.StopLayout(this);

                    Padding parentPadding = verticalCurrentViewContainer.ParentCurrentViewContainer.Padding;

                    foreach (CurrentViewComboBox comboBox in this.Controls.OfType<CurrentViewComboBox>())
                    {
                        comboBox.AutoSizeMode = ComboBoxAutoSizeMode.LinkToParentSize;
                        comboBox.ParentWidth = verticalCurrentViewContainer.ParentCurrentViewContainer.Width - parentPadding.Left - parentPadding.Right;
                        comboBox.Invalidate();
                    }
                }
                finally
                {
                    UIHelper.ResumeLayout(this);
                }
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Designer container created in InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases the designer components only on explicit disposal, then lets the base panel
        /// dispose itself and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
