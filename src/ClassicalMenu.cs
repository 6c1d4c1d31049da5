/*
 * Builds the add-in's classic CommandBar menus and toolbars in Excel, Word and PowerPoint, and
 * keeps them in step with connection, report and preference changes. A host-specific
 * CreateClassicalMenu overload passes the host's CommandBars to CreateMenu, which adds the root
 * popups and toolbars, registers each popup by command id in static dictionaries, and subscribes
 * the static change handlers. UpdateClassicalMenu later looks controls up by id to set pressed
 * state, captions, pictures and the enabled and visible flags, using SetVisible for group ids.
 * Clicks, state queries and captions go through the static events, and drill-through popups are
 * rebuilt from XML on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using System.Drawing;
using FPMXLClient.RibbonUtilies.Properties;
using FPMXLClient.Office;
using FPMXLClient.Persistence;
using InvariantResources = FPMXLClient.Common.Properties.InvariantResources;
using FPMXLClient.Common;
using Microsoft.Win32;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Xml;
using FPMXLClient.OlapUtilities;
using FPMXLClient.XLServices;
using FPMXLClient.ReportManagement;
using FPMXLClient.Forms.BPF;
using FPMXLClient.Connection;


namespace FPMXLClient
{
    public partial class ClassicalMenu
    {
        #region private const

        /// <summary>
        /// Identifies the host the bars are built for; the builders compare against it to add
        /// host-specific entries, and CreateMenu builds the Data Manager bars only for Excel.
        /// </summary>
        private enum ApplicationType
        {
            Excel,
            Word,

            PowerPoint
        }

        #endregion

        #region private

        /// <summary>
        /// Selects the registry a control goes into: Menu controls land in _commandMenus or
        /// _drillThroughMenuControls, Toolbar controls in _commandToolbars or
        /// _drillThroughToolbarControls.
        /// </summary>
        private enum CommandBarType
        {
            Menu,
            Toolbar
        }

        /// <summary>
        /// Derives from AxHost only to reach its protected static picture conversion helpers, which
        /// the command bar code needs because a button's Picture and Mask properties take
        /// IPictureDisp rather than Image.
        /// </summary>
        internal class AxHostConverter : AxHost
        {
            private AxHostConverter()
                : base(string.Empty)
            {
                // Prevents this class from being created.
            }

            // Converts an Image to an IPictureDisp COM interface.
            public static stdole.IPictureDisp ImageToPictureDisp(Image image)
            {
                return (stdole.IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
            }

            // Converts an IPictureDisp COM interface to an Image.
            public static Image PictureDispToImage(stdole.IPictureDisp pictureDisp)
            {
                return AxHost.GetPictureFromIPicture(pictureDisp);
            }
        }
        /// <summary>
        /// Looks up a top-level window by class name and title and returns IntPtr.Zero when none
        /// matches; GetCommandBarGraphics calls it with the command bar window class.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindow(String strClassName, String strWindowName);

        #endregion



        #region public delegates

        /// <summary>
        /// Raised with a ClassicControl carrying the command id when a non-toggle button is
        /// clicked; CommandButton_Click checks for a subscriber before raising it.
        /// </summary>
        public static event RibbonActionEvent CommandAction;
        /// <summary>
        /// Raised by DrillKeyButton_Click with the clicked drill button's Parameter and
        /// TooltipText.
        /// </summary>
        public static event DrillThroughEvent DrillThrough;
        /// <summary>
        /// Queried for a command's captions, supertip and drill-through XML. GetCommandCaption and
        /// GetCommandDescription check for a subscriber, while CreateDrillThroughMenu invokes it
        /// directly, so there a missing subscriber throws and the exception is logged by its catch.
        /// </summary>
        public static event GetCommandInfoEvent GetCommandInfo;
        /// <summary>
        /// Answers whether a toggle command is currently pressed. UpdateClassicalMenu invokes it
        /// inside its try blocks, so an exception from it is logged and the remaining menu or
        /// toolbar update for that id is skipped.
        /// </summary>
        public static event RibbonGetPressedEvent CommandPressed;
        /// <summary>
        /// Receives a toggle command together with its new pressed state, which CommandButton_Click
        /// computes as the inverse of what CommandPressed reported.
        /// </summary>
        public static event RibbonOnActionToggleEvent CommandActionToggle;

        #endregion

        #region private fields

        /// <summary>
        /// Tags of the two root popups. CreateMenu writes them into the popup's Tag so that
        /// GetRootMenu, on a later build, can find the previous popup with the same tag and delete
        /// it before adding a new one.
        /// </summary>
        private const string EPM_MENUBAR_ID = "EPM_MN";
        private const string DM_MENUBAR_ID = "DM_MN";
        internal const string EPM_TOOLBAR_ID = "EPM_TB";
        private const string DM_TOOLBAR_ID = "DM_TB";
        private const string TOOLBAR_TAG = "T|";

        /// <summary>
        /// Maps command id to control for each popup added to a menu by AddPopup. Keys are compared
        /// case-sensitively, and Dictionary.Add throws on a repeated id, so each popup id must be
        /// unique per bar type. UpdateClassicalMenu and SetVisible look controls up here.
        /// </summary>
        private static Dictionary<string, CommandBarControl> _commandMenus = new Dictionary<string, CommandBarControl>();
        /// <summary>
        /// Same mapping for toolbar controls. An id can appear in both dictionaries, as
        /// DrillThroughMenu does, and UpdateClassicalMenu then updates the menu and the toolbar
        /// control for it.
        /// </summary>
        private static Dictionary<string, CommandBarControl> _commandToolbars = new Dictionary<string, CommandBarControl>();
        /// <summary>
        /// Drill-through popups created by AddDrillPopup, kept apart from the command dictionaries
        /// so that the clear methods can delete exactly these dynamic controls before each rebuild.
        /// </summary>
        private static HashSet<CommandBarControl> _drillThroughMenuControls = new HashSet<CommandBarControl>();
        private static HashSet<CommandBarControl> _drillThroughToolbarControls = new HashSet<CommandBarControl>();

        /// <summary>
        /// Data Manager root popup and toolbar. They are assigned only when CreateMenu runs for
        /// Excel, so in Word and PowerPoint they stay null, which is why SetVisible checks them
        /// before use.
        /// </summary>
        private static CommandBarPopup _DMMenu;
        private static CommandBar _DMToolbar;

        /// <summary>
        /// Last active report seen by the active-report handler; compared by reference so that a
        /// repeated event for the same report does not redraw the bars unless forced.
        /// </summary>
        private static IDynamicReport _previousReport;

        /// <summary>
        /// BPF toggle buttons, created hidden by the builders and exposed for other code to show or
        /// hide; UpdateClassicalMenu returns early for their id so its visibility pass does not
        /// override that.
        /// </summary>
        public static CommandBarButton BPFToggleToolbarButton = null;
        public static CommandBarButton BPFToggleMenuButton = null;
        #endregion


        #region Public Methods

        /// <summary>
        /// Create the classical menu
        /// </summary>
        public static void CreateClassicalMenu(Microsoft.Office.Interop.Word._Application xlApplication)
        {
            // Each overload differs only in the interop type it reads CommandBars from. A null
            // collection means there is nothing to build into, so the method returns without
            // creating bars or subscribing any handler.
            CommandBars appCommandBars = xlApplication.CommandBars;
            if (appCommandBars == null) return;
            CreateMenu(appCommandBars, ApplicationType.Word);
        }

        public static void CreateClassicalMenu(Microsoft.Office.Interop.PowerPoint._Application xlApplication)
        {
            CommandBars appCommandBars = xlApplication.CommandBars;
            if (appCommandBars == null) return;
            CreateMenu(appCommandBars, ApplicationType.PowerPoint);
        }

        public static void CreateClassicalMenu(Microsoft.Office.Interop.Excel._Application xlApplication)
        {
            CommandBars appCommandBars = xlApplication.CommandBars;
            if (appCommandBars == null) return;
            CreateMenu(appCommandBars, ApplicationType.Excel);
        }



        /// <summary>
        /// Going offline disables the connection control and hides the current view bar; going
        /// online enables and shows them again.
        /// </summary>
        public static void ChangeOnlineState(bool takeOnline)
        {
            ClassicConnection.Enabled = takeOnline;
            ClassicCurrentView.Visible = takeOnline;
        }

        /// <summary>
        /// Update all menu commands
        /// </summary>
        public static void UpdateAllClassicalMenu()
        {
            // Only ids registered in _commandMenus are visited. UpdateClassicalMenu also refreshes
            // a toolbar control that shares the id, but an id present only in _commandToolbars is
            // refreshed only when UpdateClassicalMenu is called for it directly.
            foreach (var commandId in _commandMenus.Keys)
            {
                UpdateClassicalMenu(commandId);
            }
        }

        public static void DataManagerOpen()
        {

        }

        /// <summary>
        /// Update state, visibility and availability of the given command
        /// </summary>
        public static void UpdateClassicalMenu(string CommandId)
        {
            // The BPF toggle buttons are shown or hidden through BPFToggleToolbarButton and
            // BPFToggleMenuButton; returning here keeps the command manager's Visible flag, and
            // SetVisible, from changing them.
            if (CommandId == "BPFCustomToggleButton")
            {
                return;
            }

            CommandBarControl menu = null;
            CommandBarControl toolbar = null;

            // Menu and toolbar are refreshed in separate try blocks, so an exception on the menu
            // side, such as a failed cast, is logged with the id and the toolbar control is still
            // updated.
            try
            {
                // An id with no menu control may be a group id such as UndoRedoGroup, which
                // SetVisible maps to a representative control. An id found in neither dictionary
                // reaches SetVisible twice, once per block, which only repeats the same
                // assignments.
                if (_commandMenus.TryGetValue(CommandId, out menu))
                {
                    if (menu != null)
                    {
                        // Only these ids carry a pressed state; every other id goes straight to
                        // the enabled and visible update below. The casts expect these ids to be
                        // buttons, so a popup under one of them would throw and be logged.
                        switch (CommandId)
                        {
                            case "WorkOfflineButton":
                                ((CommandBarButton)menu).State = CommandPressed(new ClassicControl(CommandId))
                                    ? MsoButtonState.msoButtonDown
                                    : MsoButtonState.msoButtonUp;
                                break;
                            // Each expansion toggle is shown down only when AddIn.ExpansionMode()
                            // returns its own ZoomInMode, so after a mode change the previously
                            // pressed toggle is released once it is refreshed.
                            case "ExpandChildrenAndMemberToggleButton":
                                ((CommandBarButton)menu).State = AddIn.ExpansionMode() == ZoomInMode.ChildrenAndMember
                                    ? MsoButtonState.msoButtonDown
                                    : MsoButtonState.msoButtonUp;
                                break;
                            case "ExpandChildrenToggleButton":
                                ((CommandBarButton)menu).State = AddIn.ExpansionMode() == ZoomInMode.Children
                                    ? MsoButtonState.msoButtonDown
                                    : MsoButtonState.msoButtonUp;
                                break;
                            case "ExpandDescendantsAndMemberToggleButton":
                                ((CommandBarButton)menu).State = AddIn.ExpansionMode() == ZoomInMode.DescendantsAndMember
                                    ? MsoButtonState.msoButtonDown
                                    : MsoButtonState.msoButtonUp;
                                break;
                            case "ExpandDescendantsToggleButton":
                                ((CommandBarButton)menu).State = AddIn.ExpansionMode() == ZoomInMode.Descendants
                                    ? MsoButtonState.msoButtonDown
                                    : MsoButtonState.msoButtonUp;
                                break;
                            case "ExpandLevelDescendantsAndMemberToggleButton":
                                ((CommandBarButton)menu).State = AddIn.ExpansionMode() == ZoomInMode.LevelDescendantsAndMember
                                    ? MsoButtonState.msoButtonDown
                                    : MsoButtonState.msoButtonUp;
                                break;
                            // The mapping is inverted here: PauseRefresh true shows the button up
                            // and false shows it down. DisplayLinkSymbol below follows the same
                            // rule with HideLinks, so that button is down while links are shown.
                            case "IDS_PAUSEREFRESH":
                                ((CommandBarButton)menu).State = UserPreferenceHelperBase.PauseRefresh
                                    ? MsoButtonState.msoButtonUp
                                    : MsoButtonState.msoButtonDown;
                                break;
                            case "DisplayLinkSymbol":
                                ((CommandBarButton)menu).State = UserPreferenceHelperBase.HideLinks
                                    ? MsoButtonState.msoButtonUp
                                    : MsoButtonState.msoButtonDown;
                                break;
                            case "Recorder":
                                ((CommandBarButton)menu).State = CommandPressed(new ClassicControl(CommandId))
                                    ? MsoButtonState.msoButtonDown
                                    : MsoButtonState.msoButtonUp;
                                break;
                        }

                        // Enabled and Visible are taken from the command manager for every
                        // registered id, after any pressed-state change above.
                        menu.Enabled = AddInState.AddInCommandManager.IsEnabled(CommandId);
                        menu.Visible = AddInState.AddInCommandManager.IsVisible(CommandId);
                    }
                }
                else
                {
                    SetVisible(CommandId);
                }
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(FPMXLClient.Logging.LoggingCategory.AnalyzerOne,
                    "Menu-CommandId : " + CommandId + Environment.NewLine + ex);
            }

            try
            {
                // The toolbar lookup mirrors the menu one; the toolbar-specific cases are the
                // logon buttons, whose caption and pictures change with the connection state.
                if (_commandToolbars.TryGetValue(CommandId, out toolbar))
                {
                    if (toolbar != null)
                    {
                        switch (CommandId)
                        {
                            case "WorkOfflineButton":
                                ((CommandBarButton)toolbar).State = CommandPressed(new ClassicControl(CommandId))
                                    ? MsoButtonState.msoButtonDown
                                    : MsoButtonState.msoButtonUp;
                                break;
                            case "Logon":
                            case "DataManagerLogonButton":
                                // Both logon ids test whether any connection has been initialized:
                                // with one or more the button offers log off, with none it offers
                                // log on and CloseClassicMenu clears the current view and the
                                // connection drop-down.
                                var logonButton = (CommandBarButton)toolbar;
                                if (Connection.ConnectionManager.GetAllInitializedConnections().Count() > 0)
                                {
                                    logonButton.Caption = Resources.Logoff;
                                    // Picture and Mask are set as a pair; the mask decides which
                                    // pixels of the picture are drawn transparent.
                                    logonButton.Picture = AxHostConverter.ImageToPictureDisp(InvariantResources.log_off_16x16);
                                    logonButton.Mask = AxHostConverter.ImageToPictureDisp(InvariantResources.logoff_mask);
                                }
                                else
                                {
                                    logonButton.Caption = Resources.Logon;
                                    logonButton.Picture = AxHostConverter.ImageToPictureDisp(InvariantResources.log_on_16x16);
                                    logonButton.Mask = AxHostConverter.ImageToPictureDisp(InvariantResources.logon_mask);
                                    CloseClassicMenu();
                                }
                                break;
                        }

                        toolbar.Enabled = AddInState.AddInCommandManager.IsEnabled(CommandId);
                        toolbar.Visible = AddInState.AddInCommandManager.IsVisible(CommandId);
                    }
                }
                else
                {
                    SetVisible(CommandId);
                }
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(FPMXLClient.Logging.LoggingCategory.AnalyzerOne,
                    "Toolbar-CommandId : " + CommandId + Environment.NewLine + ex);
            }
        }

        /// <summary>
        /// Rebuilds the drill-through popups in both bars from the XML that GetCommandInfo returns
        /// for DrillThroughMenu with the Content info kind. An empty or null answer leaves the
        /// existing entries untouched.
        /// </summary>
        public static void CreateDrillThroughMenu()
        {
            CommandBarPopup menu = null;
            CommandBarPopup toolbar = null;
            string DrillThroughXml = string.Empty;
            try
            {
                DrillThroughXml = GetCommandInfo("DrillThroughMenu", Connect.CommandInfos.Content);
                if (string.IsNullOrEmpty(DrillThroughXml))
                {
                    return;
                }
                // The indexer throws KeyNotFoundException when no DrillThroughMenu popup was
                // registered, as in Word and PowerPoint where the builders add it only for Excel;
                // the catch below logs that and the toolbar step is then skipped.
                menu = (CommandBarPopup)_commandMenus["DrillThroughMenu"];
                if (menu != null)
                {
                    // Old dynamic entries are deleted before regenerating, since
                    // GenerateDrillThrough only adds controls and would otherwise append a second
                    // copy of every drill entry.
                    ClearDrillThroughMenu();
                    GenerateDrillThrough(CommandBarType.Menu, menu,
                                         DrillThroughXml);
                }

                toolbar = (CommandBarPopup)_commandToolbars["DrillThroughMenu"];
                if (toolbar != null)
                {
                    ClearDrillThroughToolbar();
                    GenerateDrillThrough(CommandBarType.Toolbar, toolbar,
                                         DrillThroughXml);
                }
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(FPMXLClient.Logging.LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Width is the larger of defaultWidth and maxWidth, plus dimWidth and 15 for a label-style
        /// combo, then truncated to int and padded by 10. Example: defaultWidth 100, maxWidth 80
        /// and dimWidth 40 on a label combo give 100 + 55 = 155, so Width becomes 165; on a plain
        /// combo the same values give 110.
        /// </summary>
        public static void ResizeCombo(CommandBarComboBox Ctrl, float defaultWidth, float dimWidth, float maxWidth)
        {
            float width = maxWidth;
            if (defaultWidth > maxWidth)
                width = defaultWidth;

            if (Ctrl.Style == MsoComboStyle.msoComboLabel)
                width += (dimWidth + 15);

            Ctrl.Width = (int)width + 10;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns a Graphics for the command bar window whose title is windowName, found through
        /// the MsoCommandBar window class. Graphics is disposable and the caller owns the returned
        /// object.
        /// </summary>
        internal static Graphics GetCommandBarGraphics(string windowName)
        {
            IntPtr hWnd = FindWindow("MsoCommandBar", windowName);
            return System.Drawing.Graphics.FromHwnd(hWnd);
        }

        /// <summary>
        /// Create the menus and toolbars
        /// </summary>
        private static void CreateMenu(CommandBars appCommandBars, ApplicationType appType)
        {
            // All steps share one try block, so a failure stops the remaining steps, including
            // later handler subscriptions, and is only logged.
            try
            {
                // Extensions are loaded and the command manager initialized before any control is
                // built, because AddPopup reads IsEnabled and IsVisible for every popup it
                // creates.
                ConnectionManager.LoadExtensions(OfficeApplicationManager.OfficeApplication.GetApplicationType() == Office.ApplicationType.Excel);

                // Initialize
                FPMXLClient.AddInState.AddInCommandManager.Initialize();
                // Add-In Management
                CommandBarPopup menuBarAddIn = GetRootMenu(appCommandBars, EPM_MENUBAR_ID);
                // The tag is set after GetRootMenu has added the popup; a later build finds this
                // popup by the same tag and deletes it instead of leaving a duplicate next to the
                // new one.
                menuBarAddIn.Tag = EPM_MENUBAR_ID;
                menuBarAddIn.Caption = Resources.IDMS_ADDIN_MENU_2003;
                AddClassicMenuBar(menuBarAddIn, appType);

                // The toolbar is found or created by its caption resource, so its name follows the
                // loaded resource strings.
                CommandBar toolBarAddIn = GetRootToolbar(appCommandBars, Resources.IDMS_ADDIN_MENU);

                AddClassicToolbar(toolBarAddIn, appType);

                // Made visible once its controls exist; CreateCurrentViewBar then builds the
                // separate current view bar in the same CommandBars collection.
                toolBarAddIn.Visible = true;
                ClassicCurrentView.CreateCurrentViewBar(appCommandBars);
                // The handlers are attached with +=, so each run of CreateMenu adds one more
                // subscription per handler.
                ConnectionManager.ActiveConnectionChanged += ConnectionManager_ActiveConnectionChanged;
                ConnectionManager.ConnectedConnectionsChanged += ConnectionManager_ConnectedConnectionsChanged;
                OfficeApplicationManager.OfficeApplication.ActiveConnectionContainerDefaultConnectionChanged += OfficeApplication_ActiveConnectionContainerDefaultConnectionChanged;
                OlapUtilities.CurrentViewUtilities.CurrentViewManager.CurrentViewMemberInfoChanged += CurrentViewManager_CurrentViewMemberInfoChanged;

                //Register for UserPreferences changes
                UserPreferenceHelperBase.UserPreferencesChanged += UserPreferenceHelper_UserPreferencesChanged;

                // Data Manager bars are built only for Excel; their visibility follows the
                // DataManagerTab command, and the toolbar copies the menu's flag.
                if (appType == ApplicationType.Excel)
                {
                    // Datamanager Management
                    _DMMenu = GetRootMenu(appCommandBars, DM_MENUBAR_ID);
                    _DMMenu.Tag = DM_MENUBAR_ID;
                    _DMMenu.Caption = Resources.IDMS_DATA_MANAGER_MENU_2003;
                    AddDataManagerMenuBar(_DMMenu);

                    _DMToolbar = GetRootToolbar(appCommandBars, Resources.IDMS_DATA_MANAGER_MENU);
                    AddDataManagerToolbar(_DMToolbar);

                    _DMMenu.Visible = AddInState.AddInCommandManager.IsVisible("DataManagerTab");
                    _DMToolbar.Visible = _DMMenu.Visible;
                }

                // Attached last, once the bars and the connection drop-down this handler redraws
                // have been created.
                EPMExcelReportManagerRepository.ActiveReportChangedEvent += new ActiveReportChangedDelegate(EPMExcelReportManagerRepository_ActiveReportChangedEvent);
            }
            catch (Exception ex)
            {
                FPMXLClient.Logging.LogTraceHelper.Error(FPMXLClient.Logging.LoggingCategory.AnalyzerOne, ex);
            }
        }

        /// <summary>
        /// Acts only for the document that is currently active, and redraws the connection
        /// drop-down and current view when forceRedraw is set or the active report differs by
        /// reference from _previousReport.
        /// </summary>
        internal static void EPMExcelReportManagerRepository_ActiveReportChangedEvent(object officeDoc, bool forceRedraw)
        {
            try
            {
                // The handler detaches itself while it works and reattaches in finally, so an
                // ActiveReportChangedEvent raised during the redraw does not re-enter it; removal
                // works because a new delegate for the same static method compares equal.
                EPMExcelReportManagerRepository.ActiveReportChangedEvent -= new ActiveReportChangedDelegate(EPMExcelReportManagerRepository_ActiveReportChangedEvent);
                // Reference comparison: officeDoc must be the very object GetCurrentDocument
                // returns, so events for any other document are ignored.
                if ((officeDoc != null) && officeDoc == OfficeApplicationManager.GetCurrentDocument())
                {
                    IDynamicReport currentReport = EPMExcelReportManagerRepository.GetReportManager(officeDoc).GetActiveReport();

                    if (forceRedraw || currentReport != _previousReport)
                    {
                        // Stored before redrawing so the next event for the same report is skipped
                        // unless forceRedraw is set.
                        _previousReport = currentReport;

                        ClassicConnection.UpdateDataConnectionDropDown(true);
                        ClassicCurrentView.UpdateCurrentView(false);
                    }
                }
            }
            finally
            {
                EPMExcelReportManagerRepository.ActiveReportChangedEvent += new ActiveReportChangedDelegate(EPMExcelReportManagerRepository_ActiveReportChangedEvent);
            }
        }

        #region Analysis Classic Tab

        /// <summary>
        /// When the host is missing or hidden the current view is cleared instead of updated; the
        /// other connection handlers below use the same visibility test.
        /// </summary>
        internal static void ConnectionManager_ActiveConnectionChanged(object sender, EventArgs e)
        {
            if (OfficeApplicationManager.OfficeApplication != null && OfficeApplicationManager.OfficeApplication.IsVisible())
            {
                ClassicCurrentView.UpdateCurrentView(false);
            }
            else
            {
                ClassicCurrentView.ClearCurrentView(true);
            }
        }

        internal static void OfficeApplication_ActiveConnectionContainerDefaultConnectionChanged(object sender, EventArgs e)
        {
            if (OfficeApplicationManager.OfficeApplication != null && OfficeApplicationManager.OfficeApplication.IsVisible())
            {
                ClassicConnection.UpdateDataConnectionDropDown(true);
                // Word and PowerPoint senders also get their current view refreshed here; for any
                // other sender this handler refreshes only the drop-down.
                if (sender is WordApplication || sender is PowerPointApplication)
                {
                    ClassicCurrentView.UpdateCurrentView(false);
                }
            }
            else
            {
                ClassicConnection.ClearConnectionDropDown();
            }
        }

        /// <summary>
        /// Refreshes or clears the drop-down, then resyncs the current view with the remaining
        /// connections: cleared when none is active, otherwise reloaded from the stored options of
        /// the active connection and redrawn.
        /// </summary>
        internal static void ConnectionManager_ConnectedConnectionsChanged(object sender, EventArgs e)
        {
            if (OfficeApplicationManager.OfficeApplication != null && OfficeApplicationManager.OfficeApplication.IsVisible())
            {
                ClassicConnection.UpdateDataConnectionDropDown(true);
            }
            else
            {
                ClassicConnection.ClearConnectionDropDown();
            }
            //If no more active connection clear current displayed current view
            if (!Connection.ConnectionManager.HasActiveConnection())
            {
                ClassicCurrentView.ClearCurrentView(true);
            }
            else
            {
                //When the last connection is closed and a new one is openned, if we don't do this, the current view is wrong
                UserPreferenceHelperBase.Load();

                // officeDoc is null when no connection container is active, and is passed on as is
                // to FileOptionsManager.
                IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                object officeDoc = container != null ? container.GetOfficeDocument() : null;
                // File-level and sheet-level current views are both loaded for the active
                // connection's name and application before the bar is redrawn.
                FileOptionsManager.LoadCurrentView(
                    Connection.ConnectionManager.GetActiveConnection().GetConnectionNameForActiveApplication(),
                        Connection.ConnectionManager.GetActiveConnection().GetActiveApplication(), officeDoc);
                SheetOptions.LoadCurrentView(
                    Connection.ConnectionManager.GetActiveConnection().GetConnectionNameForActiveApplication(),
                        Connection.ConnectionManager.GetActiveConnection().GetActiveApplication());

                ClassicCurrentView.UpdateCurrentView(false);
            }
        }

        /// <summary>
        /// Any preference change rebuilds the current view display through ChangeCurrentView.
        /// </summary>
        internal static void UserPreferenceHelper_UserPreferencesChanged(object sender, EventArgs e)
        {
            ClassicCurrentView.ChangeCurrentView();
        }

        internal static void CurrentViewManager_CurrentViewMemberInfoChanged(object sender, OlapUtilities.CurrentViewUtilities.CurrentViewMemberInfoChangedEventArgs e)
        {
            // While the current view bar is hidden the update runs directly on the calling thread;
            // when it is visible the same update is passed to BPFActionPanelDialog.Instance.Invoke
            // instead of being run here.
            if (!ClassicCurrentView.Visible)
            {
                ClassicCurrentView.UpdateCurrentView(false);
                return;
            }

            Forms.BPF.BPFActionPanelDialog.Instance.Invoke(new Action(() =>
                ClassicCurrentView.UpdateCurrentView(false)));
        }

        #endregion

        #region menu
        /// <summary>
        /// Resets the connection-dependent parts of the classic UI; called from the toolbar logon
        /// update when no connection is initialized.
        /// </summary>
        private static void CloseClassicMenu()
        {
            ClassicCurrentView.ClearCurrentView(true);
            ClassicConnection.ClearConnectionDropDown();
        }

        /// <summary>
        /// Update visibility to given command
        /// </summary>
        private static void SetVisible(string CommandId)
        {
            CommandBarControl menu = null;
            CommandBarControl toolbar = null;

            // Group ids have no control of their own in the dictionaries, so each is mapped to a
            // control that stands for it: UndoRedoGroup to UndoButton in both bars, AnalysisGroup
            // and SubmitDataGroup to their toolbar default buttons, whose menu popups are
            // registered under the group id and handled by UpdateClassicalMenu. Other ids are
            // ignored.
            switch (CommandId)
            {
                case "DataManagerTab":
                    // These bars exist only after an Excel build, hence the null checks.
                    if (_DMMenu != null)
                        _DMMenu.Visible = AddInState.AddInCommandManager.IsVisible("DataManagerTab");

                    if (_DMToolbar != null)
                        _DMToolbar.Visible = AddInState.AddInCommandManager.IsVisible("DataManagerTab");
                    break;
                case "UndoRedoGroup":
                    if (_commandMenus.TryGetValue("UndoButton", out menu))
                    {
                        menu.Visible = AddInState.AddInCommandManager.IsVisible("UndoRedoGroup");
                    }

                    if (_commandToolbars.TryGetValue("UndoButton", out toolbar))
                    {
                        toolbar.Visible = AddInState.AddInCommandManager.IsVisible("UndoRedoGroup");
                    }
                    break;
                case "AnalysisGroup":
                    if (_commandToolbars.TryGetValue("ExpandDefaultButton", out toolbar))
                    {
                        toolbar.Visible = AddInState.AddInCommandManager.IsVisible("AnalysisGroup");
                    }
                    break;
                case "SubmitDataGroup":
                    if (_commandToolbars.TryGetValue("SubmitAndRefreshDefaultButton", out toolbar))
                    {
                        toolbar.Visible = AddInState.AddInCommandManager.IsVisible("SubmitDataGroup");
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the add-in's root menu in a fixed order; a true last argument starts a new group,
        /// drawn as a separator above that control. Several entries are added only for Excel, and
        /// Word and PowerPoint get InsertData and InsertMember instead of the Excel refresh and
        /// scan entries.
        /// </summary>
        private static void AddClassicMenuBar(CommandBarPopup menuBar, ApplicationType appType)
        {
            #region Reports

            var reportsGroup = AddPopup(CommandBarType.Menu, menuBar.Controls, "ReportsGroup", false);

            AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "NewReportButton", false);

            AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "EditReportButton", false);

            // Nested popups are also created through AddPopup, so their ids are registered and can
            // be enabled, shown or hidden by command id.
            var open = AddPopup(CommandBarType.Menu, reportsGroup.Controls, "Open", false);

            AddButton(CommandBarType.Menu, open.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "OpenMyReports", false);

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Menu, open.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "OpenMyInputForms", false);
                AddButton(CommandBarType.Menu, open.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "OpenInputForms", true);
                AddButton(CommandBarType.Menu, open.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "OpenReports", false);
            }

            AddButton(CommandBarType.Menu, open.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "OpenRootFolder", false);

            // ChangeFilesManagementConnection under Open and ChangeFilesManagementConnection2
            // under Save use distinct ids, so each placement can be looked up on its own;
            // ChangeBooksConnection and ChangeBooksConnection2 below follow the same pattern.
            AddButton(CommandBarType.Menu, open.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "ChangeFilesManagementConnection", true);

            var save = AddPopup(CommandBarType.Menu, reportsGroup.Controls, "Save", false);

            AddButton(CommandBarType.Menu, save.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "SaveMyReports", false);

            if (appType == ApplicationType.Excel)
                AddButton(CommandBarType.Menu, save.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "SaveMyInputForms", false);

            AddButton(CommandBarType.Menu, save.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "SaveReports", true);

            AddButton(CommandBarType.Menu, save.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "ChangeFilesManagementConnection2", true);

            #region Commands

            AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "PromptActiveQuery", true);

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "PromptAllQueries", false);
            }

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "RefreshReportsDataOnly", true);
            }

            AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "ResfreshActiveReport", true);

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ResfreshWorksheet", false);

                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ResfreshWorkbook", false);

                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ResfreshSelectedCells", false);

                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ScanForMemberRecognitionButton", false);

                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                  "ScanForMemberRecognitionButtonGuided", true);
            }
            else
            {
                // ResfreshWorksheet is added in both branches; only Word and PowerPoint get
                // InsertData and InsertMember here.
                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ResfreshWorksheet", false);
                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "InsertData", false);
                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "InsertMember", false);
            }

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                  "ResfreshWorksheetEvdre", true);

                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ResfreshWorkbookEvdre", false);

                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ResfreshSelectedCellsEvdre", false);

                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ExpandWorksheetEvdre", true);

                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ExpandWorkbookEvdre", false);
            }

            AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "SpecialCopy", true);

            AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "SpecialPaste", false);

            AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "DeleteReportButton", false);

            if (appType == ApplicationType.Excel)
                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "FormatReportButton", false);

            if (appType == ApplicationType.Excel)
                AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "CollectionWorksheetGeneration", true);

            AddButton(CommandBarType.Menu, reportsGroup.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "ManageConnectionsButton", false);
            #endregion

            #endregion

            #region analysis classic

            // The analysis popup is Excel-only; five of its expansion entries are the toggles
            // whose pressed state UpdateClassicalMenu derives from AddIn.ExpansionMode().
            if (appType == ApplicationType.Excel)
            {
                var analysis = AddPopup(CommandBarType.Menu, menuBar.Controls, "AnalysisGroup", false);
                AddButton(CommandBarType.Menu, analysis.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ExpandDefaultButton", false);

                AddButton(CommandBarType.Menu, analysis.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ExpandChildrenAndMemberToggleButton", false);

                AddButton(CommandBarType.Menu, analysis.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ExpandChildrenToggleButton", false);

                AddButton(CommandBarType.Menu, analysis.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ExpandDescendantsAndMemberToggleButton", false);

                AddButton(CommandBarType.Menu, analysis.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ExpandDescendantsToggleButton", false);

                AddButton(CommandBarType.Menu, analysis.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ExpandLevelDescendantsAndMemberToggleButton", false);
                AddButton(CommandBarType.Menu, analysis.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "CollapseButton", true);

                AddButton(CommandBarType.Menu, analysis.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "KeepMemberButton", true);

                AddButton(CommandBarType.Menu, analysis.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "EliminateMemberButton", false);
            }
            #endregion

            // UndoButton sits directly on the root menu, and SetVisible shows or hides it for the
            // UndoRedoGroup id.
            AddButton(CommandBarType.Menu, menuBar.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "UndoButton", true);

            #region data
            // Registered under the group id SubmitDataGroup, so UpdateClassicalMenu sets this
            // popup's flags from that id directly.
            var submitData = AddPopup(CommandBarType.Menu, menuBar.Controls, "SubmitDataGroup", true);

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Menu, submitData.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "SubmitSheetDataButton", false);

                AddButton(CommandBarType.Menu, submitData.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "SubmitWorkbookDataButton", false);

                AddButton(CommandBarType.Menu, submitData.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "SubmitAndRefreshSheetDataButton", false);

                AddButton(CommandBarType.Menu, submitData.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "SubmitAndRefreshWorkbookDataButton", false);

                AddButton(CommandBarType.Menu, submitData.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "TrendButton", true);

                AddButton(CommandBarType.Menu, submitData.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "SpreadButton", false);

                AddButton(CommandBarType.Menu, submitData.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "WeightButton", false);
            }

            AddButton(CommandBarType.Menu, submitData.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "AddNewCommentButton", true);

            AddButton(CommandBarType.Menu, submitData.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "FindCommentsButton", false);

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Menu, submitData.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "EditWorkstatusButton", true);

                AddButton(CommandBarType.Menu, submitData.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ValidateData", false);

                AddButton(CommandBarType.Menu, submitData.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "OpenJournals", true);
            }
            #endregion
            #region Collaboration

            var collaborationGroup = AddPopup(CommandBarType.Menu, menuBar.Controls, "CollaborationGroup", false);

            var defaultPublish = AddPopup(CommandBarType.Menu, collaborationGroup.Controls, "DefaultPublishButton", false);

            AddButton(CommandBarType.Menu, defaultPublish.Controls, MsoButtonStyle.msoButtonCaption,
                      "PublishWorkbookButton", false);

            AddButton(CommandBarType.Menu, defaultPublish.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "ContentLibraryButton", true);

            if (appType == ApplicationType.Excel)
            {
                #region book menu
                // The book and distribution submenus are built only for Excel.
                var bookMenu = AddPopup(CommandBarType.Menu, collaborationGroup.Controls, "BookMenu", false);

                AddButton(CommandBarType.Menu, bookMenu.Controls, MsoButtonStyle.msoButtonCaption,
                          "BookPublicationWizardButton", false);

                AddButton(CommandBarType.Menu, bookMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "NewBookMenuButton", true);

                AddButton(CommandBarType.Menu, bookMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "EditBookMenuButton", false);
                AddButton(CommandBarType.Menu, bookMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "SaveBookMenuButton", true);
                AddButton(CommandBarType.Menu, bookMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "SaveAsBookMenuButton", false);
                AddButton(CommandBarType.Menu, bookMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "ValidateBookMenuButton", false);
                AddButton(CommandBarType.Menu, bookMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "ChangeBooksConnection", true);
                #endregion

                #region Distribution Menu

                var distributionMenu = AddPopup(CommandBarType.Menu, collaborationGroup.Controls, "DistributionMenu", false);

                AddButton(CommandBarType.Menu, distributionMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "OfflineDstribWizardButton", false);

                AddButton(CommandBarType.Menu, distributionMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "CollectionWizardButton", true);

                AddButton(CommandBarType.Menu, distributionMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "NewDistributionMenuButton", true);

                AddButton(CommandBarType.Menu, distributionMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "EditDistributionMenuButton", false);
                AddButton(CommandBarType.Menu, distributionMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "SaveDistributionMenuButton", true);
                AddButton(CommandBarType.Menu, distributionMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "SaveAsDistributionMenuButton", false);
                AddButton(CommandBarType.Menu, distributionMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ValidateDistributionMenuButton", false);
                AddButton(CommandBarType.Menu, distributionMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ChangeBooksConnection2", true);
                #endregion
            }
            #endregion

            #region Tools
            // ToolsGroup exists for every host, while its link, drill-through, custom member and
            // offline entries are Excel-only; the Options and MoreTools popups below are added
            // inside it for all hosts.
            var tools = AddPopup(CommandBarType.Menu, menuBar.Controls, "ToolsGroup", true);

            if (appType == ApplicationType.Excel)
            {
                #region Link Menu

                var linkMenu = AddPopup(CommandBarType.Menu, tools.Controls, "AddLinkMenu", false);

                AddButton(CommandBarType.Menu, linkMenu.Controls,
                          MsoButtonStyle.msoButtonIconAndCaption, "AddDataCellLink",
                          false);

                AddButton(CommandBarType.Menu, linkMenu.Controls,
                          MsoButtonStyle.msoButtonIconAndCaption, "AddMemberCellLink",
                          false);

                AddButton(CommandBarType.Menu, linkMenu.Controls,
                          MsoButtonStyle.msoButtonIconAndCaption, "AddReportCellLink",
                          false);

                AddButton(CommandBarType.Menu, linkMenu.Controls,
                          MsoButtonStyle.msoButtonIconAndCaption, "DelDataCellLink",
                          true);

                AddButton(CommandBarType.Menu, linkMenu.Controls,
                          MsoButtonStyle.msoButtonIconAndCaption, "DelMemberCellLink",
                          false);

                AddButton(CommandBarType.Menu, linkMenu.Controls,
                          MsoButtonStyle.msoButtonIconAndCaption, "DelReportCellLink",
                          false);

                AddButton(CommandBarType.Menu, linkMenu.Controls,
                          MsoButtonStyle.msoButtonCaption, "FollowLink",
                          true);

                // DisplayLinkSymbol is a toggle: CommandButton_Click routes it through
                // CommandActionToggle, and UpdateClassicalMenu shows it down while HideLinks is
                // false.
                AddButton(CommandBarType.Menu, linkMenu.Controls,
                          MsoButtonStyle.msoButtonIconAndCaption, "DisplayLinkSymbol",
                          true);
                #endregion

                AddButton(CommandBarType.Menu, tools.Controls,
                          MsoButtonStyle.msoButtonIconAndCaption, "FunctionWizardButton",
                          false);

                #region Drill Through
                // Added empty; CreateDrillThroughMenu fills it later from XML. Its OnAction is set
                // to LoadDrillThroughMenu.
                var drillThroughMenu = AddPopup(CommandBarType.Menu, tools.Controls, "DrillThroughMenu", false);
                drillThroughMenu.OnAction = "LoadDrillThroughMenu";

                #endregion

                #region Custom Members
                var customMembersSplitButton = AddPopup(CommandBarType.Menu, tools.Controls, "CustomMembersSplitButton", false);

                AddButton(CommandBarType.Menu, customMembersSplitButton.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "ManageCustomMembersButton", false);
                AddButton(CommandBarType.Menu, customMembersSplitButton.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "ImportCustomMembersButton", false);
                AddButton(CommandBarType.Menu, customMembersSplitButton.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                        "ExportCustomMembersButton", false);
                #endregion

                // WorkOfflineButton is a toggle whose pressed state comes from CommandPressed.
                AddButton(CommandBarType.Menu, tools.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "WorkOfflineButton", false);
            }
            #endregion

            #region Options
            // Exactly one host-specific options entry is added: SheetOptionsButton for Excel,
            // WordOptionsButton for Word or PresentationOptionsButton for PowerPoint; Excel also
            // gets WorkbookOptions.
            var options = AddPopup(CommandBarType.Menu, tools.Controls, "OptionsDefaultButton", true);

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Menu, options.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "SheetOptionsButton", false);
            }

            if (appType == ApplicationType.Word)
                AddButton(CommandBarType.Menu, options.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "WordOptionsButton", false);

            if (appType == ApplicationType.PowerPoint)
                AddButton(CommandBarType.Menu, options.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "PresentationOptionsButton", false);

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Menu, options.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "WorkbookOptions", false);
            }

            AddButton(CommandBarType.Menu, options.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "CurrentViewOptionsButton", false);
            AddButton(CommandBarType.Menu, options.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "GlobalOptionsButton", false);

            AddButton(CommandBarType.Menu, options.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "VisibilityOptionsButton", false);
            #endregion

            #region MoreTools
            var moreTools = AddPopup(CommandBarType.Menu, tools.Controls, "MoreTools", false);

            AddButton(CommandBarType.Menu, moreTools.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "FlashInsertionButton", false);

            AddButton(CommandBarType.Menu, moreTools.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "DisplayMDXButton", false);

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Menu, moreTools.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "MemberPropertiesButton", false);
                // IDS_PAUSEREFRESH is a toggle that UpdateClassicalMenu shows up while
                // PauseRefresh is set.
                AddButton(CommandBarType.Menu, moreTools.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "IDS_PAUSEREFRESH", false);
            }

            AddButton(CommandBarType.Menu, moreTools.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "UserLog", false);
            AddButton(CommandBarType.Menu, moreTools.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "ClearMetaDataCache", false);

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Menu, moreTools.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ReportCollector", true);
                AddButton(CommandBarType.Menu, moreTools.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "ChangeEvdreMigrationConnection", false);
                AddButton(CommandBarType.Menu, moreTools.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                          "InsertEPMMemberIDInEPMFomulas", true);
            }

            AddButton(CommandBarType.Menu, moreTools.Controls, MsoButtonStyle.msoButtonIconAndCaption, "CubeInfo", true);
            AddButton(CommandBarType.Menu, moreTools.Controls, MsoButtonStyle.msoButtonIconAndCaption, "RefreshMetadatas", false);
            // The returned button is kept in BPFToggleMenuButton and starts hidden;
            // UpdateClassicalMenu skips this id, so it stays hidden until other code shows it.
            BPFToggleMenuButton = AddButton(CommandBarType.Menu, moreTools.Controls, MsoButtonStyle.msoButtonCaption, "BPFCustomToggleButton",
                true);
            BPFToggleMenuButton.Visible = false;

            #endregion
            #endregion

            #region Help

            var about = AddPopup(CommandBarType.Menu, menuBar.Controls, "AboutMenu", true);
            AddButton(CommandBarType.Menu, about.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "AboutButton", false);

            AddButton(CommandBarType.Menu, about.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "Updates", false);

            AddButton(CommandBarType.Menu, about.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "HelpButton", true);
            #endregion
        }

        /// <summary>
        /// Builds the Data Manager root menu, which CreateMenu does only for Excel; its popups
        /// register their ids in _commandMenus like those of the main menu.
        /// </summary>
        private static void AddDataManagerMenuBar(CommandBarPopup menuBar)
        {
            #region Toolbar

            AddButton(CommandBarType.Menu, menuBar.Controls,
                      MsoButtonStyle.msoButtonIconAndCaption, "RunPackageDefaultButton",
                      false);

            AddButton(CommandBarType.Menu, menuBar.Controls,
                     MsoButtonStyle.msoButtonIconAndCaption, "RunPackageLinkMenuButton",
                     false);

            var packageMonitorStatus = AddPopup(CommandBarType.Menu, menuBar.Controls, "ViewPackageStatusButton", true);

            AddButton(CommandBarType.Menu, packageMonitorStatus.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                "ViewStatusDefaultButton", false);

            AddButton(CommandBarType.Menu, packageMonitorStatus.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "ViewPackageLinkStatusButton", false);

            AddButton(CommandBarType.Menu, packageMonitorStatus.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "ViewScheduleStatusButton", false);

            AddButton(CommandBarType.Menu, menuBar.Controls,
                      MsoButtonStyle.msoButtonIconAndCaption,
                      "FileUpload", true);

            AddButton(CommandBarType.Menu, menuBar.Controls,
                      MsoButtonStyle.msoButtonIconAndCaption, "FileDownload",
                      false);

            AddButton(CommandBarType.Menu, menuBar.Controls,
                      MsoButtonStyle.msoButtonIconAndCaption, "DataPreview",
                      false);

            var organizeMenu = AddPopup(CommandBarType.Menu, menuBar.Controls, "OrganizeMenu", true);

            AddButton(CommandBarType.Menu, organizeMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "OrganizePackageList", false);

            AddButton(CommandBarType.Menu, organizeMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "OrganizePackageLinkList", false);

            AddButton(CommandBarType.Menu, organizeMenu.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "OrganizeDeltaInitialization", false);

            var transformationFile = AddPopup(CommandBarType.Menu, menuBar.Controls, "TransformationFileMenu", false);

            AddButton(CommandBarType.Menu, transformationFile.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "NewTransformationFile", false);

            AddButton(CommandBarType.Menu, transformationFile.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "ManageTransformationFiles", false);

            AddButton(CommandBarType.Menu, transformationFile.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "ValidateTransformationFile", false);

            AddButton(CommandBarType.Menu, transformationFile.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "CopyTransformationFile", false);

            var conversionFile = AddPopup(CommandBarType.Menu, menuBar.Controls, "ConversionFileMenu", false);

            AddButton(CommandBarType.Menu, conversionFile.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "NewConversionFile", false);

            AddButton(CommandBarType.Menu, conversionFile.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "ManageConversionFiles", false);

            AddButton(CommandBarType.Menu, conversionFile.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "ValidateConversionFile", false);

            AddButton(CommandBarType.Menu, conversionFile.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "CopyConversionFile", false);

            AddButton(CommandBarType.Menu, conversionFile.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "NewConversionSheet", false);

            AddButton(CommandBarType.Menu, menuBar.Controls,
                    MsoButtonStyle.msoButtonIconAndCaption, "ClearSavedPromptValues",
                    true);

            AddButton(CommandBarType.Menu, menuBar.Controls,
                      MsoButtonStyle.msoButtonIconAndCaption, "ChangeDataManagerConnection",
                      false);

            #endregion

            #region Help

            var about = AddPopup(CommandBarType.Menu, menuBar.Controls, "DataManagerAboutMenu", true);
            AddButton(CommandBarType.Menu, about.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                "DataManagerAboutButton", false);

            AddButton(CommandBarType.Menu, about.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                    "DataManagerUpdatesButton", false);

            AddButton(CommandBarType.Menu, about.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                      "DataManagerHelpButton", true);

            #endregion
        }

        /// <summary>
        /// Builds the add-in toolbar, mostly from icon-only buttons: the logon button first, then
        /// the connection drop-down, report, refresh, submit, undo and drill-through controls,
        /// ending with the task pane toggle and the hidden BPF toggle.
        /// </summary>
        private static void AddClassicToolbar(CommandBar toolBar, ApplicationType appType)
        {
            AddButton(CommandBarType.Toolbar, toolBar.Controls,
                      MsoButtonStyle.msoButtonIcon, "Logon", false);

            // ClassicConnection creates the connection drop-down in these controls, placing it
            // between the logon button and the report buttons.
            ClassicConnection.CreateConnectionDropDown(toolBar.Controls);

            AddButton(CommandBarType.Toolbar, toolBar.Controls,
                      MsoButtonStyle.msoButtonIcon,
                      "NewReportButton", true);

            AddButton(CommandBarType.Toolbar, toolBar.Controls,
                      MsoButtonStyle.msoButtonIcon, "EditReportButton",
                      false);

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Toolbar, toolBar.Controls,
                         MsoButtonStyle.msoButtonIcon, "ResfreshWorksheet",
                         true);

                AddButton(CommandBarType.Toolbar, toolBar.Controls,
                  MsoButtonStyle.msoButtonIcon, "ResfreshWorksheetEvdre",
                  true);

                AddButton(CommandBarType.Toolbar, toolBar.Controls,
                          MsoButtonStyle.msoButtonIcon, "ExpandWorksheetEvdre",
                          true);
            }
            else
            {
                AddButton(CommandBarType.Toolbar, toolBar.Controls,
                          MsoButtonStyle.msoButtonIcon, "ResfreshWorksheet",
                          true);
                AddButton(CommandBarType.Toolbar, toolBar.Controls,
                          MsoButtonStyle.msoButtonIcon, "InsertData",
                          true);
                AddButton(CommandBarType.Toolbar, toolBar.Controls,
                          MsoButtonStyle.msoButtonIcon, "InsertMember",
                          true);
            }

            if (appType == ApplicationType.Excel)
            {
                AddButton(CommandBarType.Toolbar, toolBar.Controls,
                    MsoButtonStyle.msoButtonIcon, "SubmitAndRefreshDefaultButton",
                    true);

                AddButton(CommandBarType.Toolbar, toolBar.Controls,
                    MsoButtonStyle.msoButtonIcon, "ExpandDefaultButton",
                    true);
            }

            AddButton(CommandBarType.Toolbar, toolBar.Controls,
                      MsoButtonStyle.msoButtonIcon, "UndoButton", true);

            if (appType == ApplicationType.Excel)
            {
                // Toolbar copy of the drill-through popup, registered in _commandToolbars under
                // the same id as the menu one, so CreateDrillThroughMenu fills both.
                var drillThroughMenu = AddPopup(CommandBarType.Toolbar, toolBar.Controls,
                                                "DrillThroughMenu", true);
                drillThroughMenu.OnAction = "LoadDrillThroughMenu";


                AddButton(CommandBarType.Toolbar, toolBar.Controls,
                          MsoButtonStyle.msoButtonIcon, "WorkOfflineButton",
                          true);
            }

            AddButton(CommandBarType.Toolbar, toolBar.Controls,
                      MsoButtonStyle.msoButtonIcon, "CustomTaskPaneToggleButton",
                      true);

            // Kept in BPFToggleToolbarButton and created hidden, like its menu counterpart.
            BPFToggleToolbarButton = AddButton(CommandBarType.Toolbar, toolBar.Controls,
                MsoButtonStyle.msoButtonCaption, "BPFCustomToggleButton", true);
            BPFToggleToolbarButton.Visible = false;
        }

        /// <summary>
        /// Data Manager toolbar, built only for Excel; its first button is DataManagerLogonButton,
        /// whose caption and pictures UpdateClassicalMenu switches with the connection state.
        /// </summary>
        private static void AddDataManagerToolbar(CommandBar toolBar)
        {
            AddButton(CommandBarType.Toolbar, toolBar.Controls,
                        MsoButtonStyle.msoButtonIcon, "DataManagerLogonButton", false);

            AddButton(CommandBarType.Toolbar, toolBar.Controls,
                        MsoButtonStyle.msoButtonIcon, "RunPackageDefaultButton",
                        true);

            AddButton(CommandBarType.Toolbar, toolBar.Controls,
                        MsoButtonStyle.msoButtonIcon, "ViewStatusDefaultButton",
                        false);

            AddButton(CommandBarType.Toolbar, toolBar.Controls,
                        MsoButtonStyle.msoButtonIcon, "FileUpload",
                        true);

            AddButton(CommandBarType.Toolbar, toolBar.Controls,
                        MsoButtonStyle.msoButtonIcon, "FileDownload",
                        false);

            AddButton(CommandBarType.Toolbar, toolBar.Controls,
                        MsoButtonStyle.msoButtonIcon, "DataPreview",
                        false);
        }

        /// <summary>
        /// Deletes any popup on the active menu bar that carries menubarId as its Tag, then adds a
        /// fresh popup. The new popup has no Tag yet; CreateMenu sets it so the next build can find
        /// and replace it.
        /// </summary>
        private static CommandBarPopup GetRootMenu(CommandBars commandBars, string menubarId)
        {
            CommandBar mainMenubar = null;
            int count = commandBars.Count;
            mainMenubar = commandBars.ActiveMenuBar;

            // FindControl searches sub-controls too, and with Visible true it considers only
            // visible controls.
            CommandBarPopup thisMenu = mainMenubar.FindControl(MsoControlType.msoControlPopup, Type.Missing, menubarId, true, true) as CommandBarPopup;
            thisMenu?.Delete(true);
            CommandBar menubar = commandBars.ActiveMenuBar;
            int count2 = menubar.Controls.Count;
            // Before is the current control count, so the popup is inserted ahead of the last
            // control on the bar; Temporary true lets Office drop it when the host closes.
            var rootMenu = (CommandBarPopup)menubar.Controls.Add(MsoControlType.msoControlPopup, System.Type.Missing,
                                           System.Type.Missing, count2, true);
            return rootMenu;
        }

        /// <summary>
        /// Returns the command bar with this name, creating a temporary one docked at the top when
        /// none exists.
        /// </summary>
        private static CommandBar GetRootToolbar(CommandBars commandBars, string toolbarId)
        {
            CommandBar toolBar = null;
            try
            {
                // The CommandBars indexer throws when no bar has this name; the empty catch turns
                // that into the null check below.
                toolBar = commandBars[toolbarId];
            }
            catch (Exception)
            {

            }

            if (toolBar == null)
            {
                // MenuBar false creates an ordinary toolbar; Temporary true lets Office remove it
                // when the host closes.
                toolBar = commandBars.Add(toolbarId, MsoBarPosition.msoBarTop, false, true);
            }

            return toolBar;
        }

        /// <summary>
        /// Adds a popup, captions it from the command info, registers it under commandId in the
        /// dictionary chosen by type, and applies the command manager's enabled and visible flags.
        /// </summary>
        private static CommandBarPopup AddPopup(CommandBarType type, CommandBarControls controls, string commandId, bool beginGroup)
        {
            var addedMenu =
                (CommandBarPopup)
                controls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            addedMenu.Caption = GetCommandCaption(commandId);
            addedMenu.DescriptionText = GetCommandDescription(commandId);
            // Checked after assignment so a popup without any label still gets a non-empty
            // caption. Example: with no Label2003 or Label entry, the ToolsGroup popup shows the
            // text ToolsGroup.
            if (String.IsNullOrEmpty(addedMenu.Caption)) addedMenu.Caption = commandId;
            if (beginGroup)
            {
                addedMenu.BeginGroup = true;
            }

            if (type == CommandBarType.Menu)
            {
                // Dictionary.Add throws ArgumentException when the id is already present, so each
                // popup id must be unique within its bar type.
                _commandMenus.Add(commandId, addedMenu);
            }
            else
            {
                _commandToolbars.Add(commandId, addedMenu);
            }

            // Initial flags come from AddInCommandManager, which CreateMenu initializes before
            // building any bar.
            addedMenu.Enabled = AddInState.AddInCommandManager.IsEnabled(commandId);
            addedMenu.Visible = AddInState.AddInCommandManager.IsVisible(commandId);

            return addedMenu;
        }

        #region events

        /// <summary>
        /// The button's Parameter holds its command id. The four toggle ids ask CommandPressed for
        /// the current state, send the inverse to CommandActionToggle and refresh the button; every
        /// other id is forwarded to CommandAction.
        /// </summary>
        private static void CommandButton_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            string commandId = Ctrl.Parameter;
            switch (commandId)
            {
                case "WorkOfflineButton":
                case "IDS_PAUSEREFRESH":
                case "DisplayLinkSymbol":
                case "Recorder":
                    if (CommandActionToggle != null)
                    {
                        // Example: if CommandPressed reports WorkOfflineButton as pressed,
                        // CommandActionToggle receives false, and UpdateClassicalMenu then redraws
                        // the button from whatever CommandPressed now reports.
                        var toggled = CommandPressed(new ClassicControl(commandId));
                        CommandActionToggle(new ClassicControl(commandId), !toggled);

                        UpdateClassicalMenu(commandId);
                    }
                    break;
                default:
                    if (CommandAction != null)
                    {
                        CommandAction(new ClassicControl(commandId));
                    }
                    break;
            }
        }

        #endregion

        #region Drill Through Popup

        /// <summary>
        /// Prefers the Label2003 text and falls back to Label when that is null or empty; without a
        /// GetCommandInfo subscriber the result is an empty string, which AddPopup replaces with
        /// the id.
        /// </summary>
        private static string GetCommandCaption(string commandId)
        {
            string captionResourceKey = string.Empty;
            if (GetCommandInfo != null)
            {
                //While migrating to 2013, We have to show due to the new ui, captions 2003
                captionResourceKey = GetCommandInfo(commandId, Connect.CommandInfos.Label2003);
                if (String.IsNullOrEmpty(captionResourceKey))
                {
                    captionResourceKey = GetCommandInfo(commandId, Connect.CommandInfos.Label);
                }
            }
            return captionResourceKey;
        }

        /// <summary>
        /// The supertip becomes the control's DescriptionText; the result is empty when nothing is
        /// subscribed to GetCommandInfo.
        /// </summary>
        private static string GetCommandDescription(string commandId)
        {
            string commandDescription = string.Empty;
            if (GetCommandInfo != null)
            {
                commandDescription = GetCommandInfo(commandId, Connect.CommandInfos.Supertip);
            }
            return commandDescription;
        }

        /// <summary>
        /// Null when GetImage finds no image; otherwise the bitmap converted through
        /// AxHostConverter for a button's Picture.
        /// </summary>
        private static stdole.IPictureDisp GetIconImage(CommandBarType type, string commandId)
        {
            var image = GetImage(type, commandId);
            if (image != null)
                return AxHostConverter.ImageToPictureDisp(image as Image);

            return null;
        }

        /// <summary>
        /// Same conversion for the mask bitmap from GetImageMask.
        /// </summary>
        private static stdole.IPictureDisp GetMaskImage(CommandBarType type, string commandId)
        {
            var image = GetImageMask(type, commandId);

            if (image != null)
                return AxHostConverter.ImageToPictureDisp(image as Image);

            return null;
        }


        /// <summary>
        /// Resolves a command's icon: the logon ids pick a picture by connection state and return
        /// at once, a few ids map to fixed resources, and the rest are looked up in
        /// InvariantResources by the command id itself, with fallbacks for ids that have no
        /// resource of their own. Any exception yields null.
        /// </summary>
        private static Bitmap GetImage(CommandBarType type, string commandId)
        {
            Bitmap result = null;
            try
            {
                if (commandId == "Logon")
                {
                    // Logon tests the count of initialized connections, while
                    // DataManagerLogonButton below tests ConnectionManager.DataManagerConnected.
                    if (Connection.ConnectionManager.GetAllInitializedConnections().Count() > 0)
                        result =  InvariantResources.log_off_16x16;
                    else
                        result =  InvariantResources.log_on_16x16;
                    return result;
                }

                if (commandId == "DataManagerLogonButton")
                {
                    if (ConnectionManager.DataManagerConnected)
                        result =  InvariantResources.log_off_16x16;
                    else
                        result =  InvariantResources.log_on_16x16;

                    return result;
                }

                if (commandId == "RefreshDefaultButton")
                {
                    result =  InvariantResources.refresh_16x16;
                }
                else if (commandId == "RunPackageDefaultButton")
                {
                    result =  InvariantResources.run_data_package_16x16;
                }
                else if (commandId == "ViewStatusDefaultButton")
                {
                    result =  InvariantResources.view_status_16x16;
                }
                else if (commandId == "CustomTaskPaneToggleButton")
                {
                    result =  InvariantResources.display_task_panel_16x16;
                }
                else if (commandId == "ExpandWorksheetEvdre")
                {
                    result =  InvariantResources.ExpandDefaultButtonEvdre_Small;
                }

                else if (commandId == "PromptVariablesSplitButton")
                {
                    result =  InvariantResources.Prompt16x16;
                }

                // The resource lookup runs only when no fixed mapping matched;
                // ResourceManager.GetObject returns null for an unknown name, which selects the
                // fallback list below.
                if (result == null)
                {
                    var image = InvariantResources.ResourceManager.GetObject(commandId, FPMXLClient.Common.Properties.Resources.Culture);

                    if (image == null)
                    {
                        // Fallbacks reuse another command's image. Example: AddReportCellLink
                        // without its own resource gets the AddDataCellLink icon as a bitmap; an
                        // id found neither in the resources nor in this list stays null.
                        if (commandId == "SheetOptionsButton")
                            result =  InvariantResources.OptionsDefaultButton.ToBitmap();
                        else if (commandId == "WorkbookOptions")
                            result = InvariantResources.OptionsDefaultButton.ToBitmap();
                        else if (commandId == "DataManagerAboutMenu")
                            result =  InvariantResources.AboutMenu.ToBitmap();
                        else if (commandId == "DataManagerHelpButton")
                            result =  InvariantResources.HelpButton.ToBitmap();
                        else if (commandId == "DMMoreMenu" || commandId == "ReportActions")
                            result =  InvariantResources.MoreTools.ToBitmap();
                        else if (commandId == "AddMemberCellLink" || commandId == "AddReportCellLink")
                            result =  InvariantResources.AddDataCellLink.ToBitmap();
                        else if (commandId == "RefreshDefaultButtonEvdre"
                            || commandId == "ResfreshWorksheetEvdre")
                            result =  InvariantResources.refresh_16x16;
                    }
                    else
                    {
                        // Resources may be icons or bitmaps; icons are converted with ToBitmap,
                        // and any other resource type leaves the result null.
                        if (image is Icon)
                            result =  (image as Icon).ToBitmap();
                        else if (image is Bitmap)
                            result =  image as Bitmap;
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Finds the mask that goes with GetImage's picture: the logon ids by connection state,
        /// otherwise the resource named after the command id with _Mask appended, then a fallback
        /// list. Exceptions yield null.
        /// </summary>
        private static Bitmap GetImageMask(CommandBarType type, string commandId)
        {
            Bitmap result = null;
            try
            {

                if (commandId == "Logon")
                {
                    if (Connection.ConnectionManager.GetAllInitializedConnections().Count() > 0)
                        result =  InvariantResources.logoff_mask;
                    else
                        result =  InvariantResources.logon_mask;

                    return result;
                }
                if (commandId == "DataManagerLogonButton")
                {
                    if (ConnectionManager.DataManagerConnected)
                        result = InvariantResources.logoff_mask;
                    else
                        result = InvariantResources.logon_mask;

                    return result;
                }

                string maskImageName;
                // Example: UndoButton looks up the resource UndoButton_Mask.
                maskImageName = commandId + "_Mask";
                var image = InvariantResources.ResourceManager.GetObject(maskImageName, FPMXLClient.Common.Properties.Resources.Culture);

                if (image == null)
                {
                    // Several fallbacks pair with GetImage's, such as SheetOptionsButton and
                    // WorkbookOptions sharing OptionsDefaultButton_Mask; GlobalOptionsButton maps
                    // to GeneralOptionsButton_Mask.
                    if (commandId == "SheetOptionsButton")
                        result =  InvariantResources.OptionsDefaultButton_Mask;
                    else if (commandId == "WorkbookOptions")
                        result =  InvariantResources.OptionsDefaultButton_Mask;
                    else if (commandId == "RefreshDefaultButtonEvdre"
                     || commandId == "ResfreshWorksheetEvdre" || commandId == "RefreshDefaultButton")
                        result = InvariantResources.ResfreshWorksheet_Mask;
                    else if (commandId == "DataManagerHelpButton")
                        result = InvariantResources.HelpButton_Mask;
                    else if (commandId == "GlobalOptionsButton")
                        result = InvariantResources.GeneralOptionsButton_Mask;
                    else if (commandId == "AddMemberCellLink" ||
                     commandId == "AddReportCellLink")
                        result = InvariantResources.AddDataCellLink_Mask;
                }
                else
                {
                    if (image is Icon)
                        result =  (image as Icon).ToBitmap();
                    else if (image is Bitmap)
                        result =  image as Bitmap;
                }

            }
            catch
            {
            }

            return result;
        }

        #endregion

        #region drill down

        /// <summary>
        /// Unlike AddPopup, takes its caption directly from the XML, neither registers the popup by
        /// command id nor applies command manager flags, and records it in a drill-through set so
        /// the next rebuild deletes it.
        /// </summary>
        private static CommandBarPopup AddDrillPopup(CommandBarType type, CommandBarControls controls, string commandId,
                                                     string caption, bool beginGroup)
        {
            var addedMenu =
                (CommandBarPopup)
                controls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            addedMenu.Caption = caption;
            if (beginGroup)
            {
                addedMenu.BeginGroup = true;
            }

            if (type == CommandBarType.Menu)
            {
                _drillThroughMenuControls.Add(addedMenu);
            }
            else
            {
                _drillThroughToolbarControls.Add(addedMenu);
            }

            return addedMenu;
        }

        /// <summary>
        /// Passes the drill button's Parameter and TooltipText to DrillThrough; nothing happens
        /// without a subscriber.
        /// </summary>
        private static void DrillKeyButton_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            if (DrillThrough != null)
            {
                DrillThrough(new ClassicControl(Ctrl.Parameter, Ctrl.TooltipText));
            }
        }

        /// <summary>
        /// Deletes every tracked drill-through menu popup and empties the set, so the next
        /// GenerateDrillThrough starts from an empty list; each Tag is blanked before its delete.
        /// </summary>
        private static void ClearDrillThroughMenu()
        {
            if (_drillThroughMenuControls.Count > 0)
            {
                foreach (CommandBarControl item in _drillThroughMenuControls)
                {
                    item.Tag = string.Empty;
                    item.Delete(true);
                }
                _drillThroughMenuControls.Clear();
            }
        }

        /// <summary>
        /// Toolbar counterpart of ClearDrillThroughMenu, working on _drillThroughToolbarControls.
        /// </summary>
        private static void ClearDrillThroughToolbar()
        {
            if (_drillThroughToolbarControls.Count > 0)
            {
                foreach (CommandBarControl item in _drillThroughToolbarControls)
                {
                    item.Tag = string.Empty;
                    item.Delete(true);
                }
                _drillThroughToolbarControls.Clear();
            }
        }

        /// <summary>
        /// Builds controls from the root element's children in document order: a menuSeparator
        /// starts a new subpopup that later buttons go into, and a button goes into the current
        /// subpopup or, before any separator, into drillThroughPopup itself. Other node names are
        /// skipped.
        /// </summary>
        private static void GenerateDrillThrough(CommandBarType type, CommandBarPopup drillThroughPopup, string drillThroughXML)
        {
            var document = new XmlDocument();
            // A null XmlResolver stops LoadXml from resolving external DTDs or entities.
            document.XmlResolver = null;
            document.LoadXml(drillThroughXML);
            // ChildNodes[0] must be the root element; an XML declaration or comment placed before
            // it would be taken instead, and its empty child list would produce no controls.
            XmlNodeList nodeList = document.ChildNodes[0].ChildNodes;
            CommandBarPopup action = null;
            foreach (XmlNode node in nodeList)
            {
                if (node.Name == "menuSeparator")
                {
                    // id and title are required: a missing attribute makes the indexer return
                    // null, the InnerText access throws, and the whole rebuild ends in
                    // CreateDrillThroughMenu's catch.
                    action = AddDrillPopup(type, drillThroughPopup.Controls, node.Attributes["id"].InnerText,
                                           node.Attributes["title"].InnerText, false);
                    action.Visible = true;
                }
                else if (node.Name == "button")
                {
                    var drillEnabled = true;
                    try
                    {
                        // Only the exact text false disables the button; a missing enabled
                        // attribute throws inside the try and the button stays enabled.
                        if (node.Attributes["enabled"].InnerText == "false")
                        {
                            drillEnabled = false;
                        }
                    }
                    catch
                    {
                    }

                    if (action == null)
                    {
                        action = drillThroughPopup;
                    }
                    var tag = string.Empty;
                    try
                    {
                        // tag is optional and stays an empty string when the attribute is absent.
                        tag = node.Attributes["tag"].InnerText;
                    }
                    catch
                    {
                    }

                    // Example: for <m><button id='a' label='A'/><menuSeparator id='s'
                    // title='S'/><button id='b' label='B' enabled='false'/></m>, A goes into the
                    // root popup, S becomes a subpopup, and B is added to S disabled.
                    AddDrillButton(type, action.Controls, MsoButtonStyle.msoButtonIconAndCaption,
                                   node.Attributes["id"].InnerText, node.Attributes["label"].InnerText,
                                   tag, drillEnabled);
                }
            }
        }

        #endregion


        #endregion
    }
}
