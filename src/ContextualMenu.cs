/*
 * Builds and maintains the add-in's popup entry in Excel's cell context menu through Office
 * CommandBar controls, and enables, disables, shows or hides its items as the selection and add-in
 * state change. Static fields hold the parent popup, a map from numeric id to control, and the
 * buttons created with Click handlers; CreateEpmContextualMenuIfNotExists clears all three before
 * rebuilding when the cached popup no longer answers. UpdateContextualMenu is the per-selection
 * entry: it first settles visibility from connection and offline state, then, on formatting
 * sheets, sets enabled flags from the target range's Locked and FormulaHidden values. Enabled
 * flags are only set through SetStateForButton, which resolves ids lazily through GetControlFromId
 * and skips ids it cannot find.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using FPMXLClient.XLServices;
using FPMXLClient;
using FPMXLClient.UILayer.Controls;
using FPMXLClient.WPFUILayer;
using FPMXLClient.Connection;
using FPMXLClient.Common;
using FPMXLClient.GridSettings;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.Menu;
using FPMXLClient.Persistence;
using FPMXLClient.DataManager;
using FPMXLClient.UILayer.Forms.Bsl;
using FPMXLClient.ReportManagement;
using FPMXLClient.Commands;
using FPMXLClient.XLServices.Data;
using FPMXLClient.WPFUILayer.Forms.Helper;
using FPMXLClient.EvdreCommon;
using FPMXLClient.BOEIntegration;
using FPMXLClient.AddInState;
using FPMXLClient.DataManager.Data;
using FPMXLClient.EvdreManagement;
using FPMXLClient.ReportManagement.RefreshBarWPF;
using FPMXLClient.OfficeList;
using IOfficeApplication = FPMXLClient.Office.IOfficeApplication;

namespace FPMXLClient
{
    /// <summary>
    /// Class to construct FPM ContextMenu
    /// </summary>
    public partial class ContextualMenu
    {
        private readonly CellPropertiesManager _cellPropertiesManager = new CellPropertiesManager();
        private const string ActiveRangeCellPropertiesActionName = "ActiveRangeProperties";

        /// <summary>
        /// Resolved through ObjectHelper.Get on first access and kept in the static field, so every
        /// later call shares one instance until the process ends.
        /// </summary>
        private static Menu.IContextVisibilityManager ContextVisibilityManager
        {
            get
            {
                if (_contextVisibilityManager == null)
                {
                    _contextVisibilityManager = ObjectHelper.Get<Menu.IContextVisibilityManager>();
                }
                return ContextualMenu._contextVisibilityManager;
            }
        }
        /// <summary>
        /// Same lazy pattern as ContextVisibilityManager; this reader supplies the configurable
        /// button hierarchy used for click dispatch and enabled states.
        /// </summary>
        private static Menu.IContextualMenuReader ContextualMenuReader
        {
            get
            {
                if (_contextualMenuReader == null)
                {
                    _contextualMenuReader = ObjectHelper.Get<Menu.IContextualMenuReader>();
                }
                return ContextualMenu._contextualMenuReader;
            }
        }
        #region Members
        private static string _contextMenuCaption = FPMXLClient.Common.Properties.Resources.ContextMenuCaption;
        /// <summary>
        /// Buttons created with a Click handler are kept here; holding the reference keeps each
        /// button's COM wrapper, and so its Click subscription, from being collected.
        /// </summary>
        public static List<CommandBarButton> _commandButtons = new System.Collections.Generic.List<Microsoft.Office.Core.CommandBarButton>();
        /// <summary>
        /// Cache from the numeric id stored in a control's Parameter to that control; a lookup that
        /// found nothing is cached as null, so the id stays unresolved until the entry is removed
        /// or the map is cleared.
        /// </summary>
        private static Dictionary<int, CommandBarControl> _mapControlFromId = new Dictionary<int, CommandBarControl>();
        /// <summary>
        /// Cached parent popup; GetControlFromId rescans the menu for it only while this is null.
        /// </summary>
        private static CommandBarPopup _epmParentContextualMenu = null;
        private static Menu.IContextVisibilityManager _contextVisibilityManager;
        private static Menu.IContextualMenuReader _contextualMenuReader;

        #endregion


        /// <summary>
        /// Rebuilds the menu only when no parent popup is found or the cached one throws on access;
        /// otherwise the existing menu is kept.
        /// </summary>
        public static void CreateEpmContextualMenuIfNotExists(IOfficeApplication officeApplication)
        {
            CommandBarPopup contextulaMenu = GetParentMenuEntry();
            var isInvalidContextualMenu = false;
            if (contextulaMenu != null)
            {
                try
                {
                    //We need to check that the context menu exists according the open Excel application.
                    //if not generate a new one (since the open Excel application is a different instance)
                    var caption = contextulaMenu.Caption;
                }
                catch (Exception)
                {
                    isInvalidContextualMenu = true;
                }
            }
            else
            {
                isInvalidContextualMenu = true;
            }

            // The three caches refer to controls of the stale menu, so they must be emptied before
            // rebuilding; otherwise GetControlFromId would keep returning dead controls and skip
            // its rescan.
            if (isInvalidContextualMenu)
            {
                _epmParentContextualMenu = null;
                _mapControlFromId.Clear();
                _commandButtons.Clear();

                CreateContextualMenu(officeApplication);
            }
        }

        /// <summary>
        /// Dispatches on the prefix of the button's DescriptionText and passes the full text on, so
        /// the id after the prefix reaches the drill-through call; any other prefix does nothing.
        /// </summary>
        private static void DrillThrough_Click(Microsoft.Office.Core.CommandBarButton commandBar, ref bool CancelDefault)
        {
            if (commandBar.DescriptionText.StartsWith("DrillSAPTableID"))
            {
                AddIn.DrillThroughToSAPTable(commandBar.DescriptionText);
            }
            else if (commandBar.DescriptionText.StartsWith("DrillCubeID"))
            {
                AddIn.DrillThroughToCube(commandBar.DescriptionText);
            }
        }

        /// <summary>
        /// Locks the selected input cells; UnLockButton_Click below makes the same call with false.
        /// </summary>
        private static void LockButton_Click(Microsoft.Office.Core.CommandBarButton commandBar, ref bool CancelDefault)
        {
            AddIn.LockSelectedInputCells(true);
        }

        private static void UnLockButton_Click(Microsoft.Office.Core.CommandBarButton commandBar, ref bool CancelDefault)
        {
            AddIn.LockSelectedInputCells(false);
        }

        /// <summary>
        /// Inserts the button just before the control named by the item's NextId when that control
        /// exists, otherwise at the end, then wires the handler, sets visibility and records the
        /// button in _commandButtons.
        /// </summary>
        private static void AddButtonFromContextualMenuButton(Microsoft.Office.Core.CommandBarControls controls, FPMXLClient.RibbonUtilies.ContextualMenuButton contextualMenuButton, bool visible, Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler handler)
        {
            FPMXLClient.RibbonUtilies.ContextualMenuItem contextualMenuItem = contextualMenuButton;
            object nextIndex = GetNextControlIndex(contextualMenuItem);

            Microsoft.Office.Core.CommandBarButton button = CreateButton(controls, contextualMenuButton, nextIndex);
            button.Click += handler;
            button.Visible = visible;
            _commandButtons.Add(button);
        }

        /// <summary>
        /// The enum id is stored as its int value; CreateButton later writes that value into the
        /// control's Parameter, which is what id lookups match against.
        /// </summary>
        private static FPMXLClient.RibbonUtilies.ContextualMenuButton CreateContextMenuButton(FPMXLClient.RibbonUtilies.NativeContextualMenuItemId id, string caption, string description, bool beginGroup)
        {
            FPMXLClient.RibbonUtilies.ContextualMenuButton contextualMenuButton = new FPMXLClient.RibbonUtilies.ContextualMenuButton();
            contextualMenuButton.Id = (int)id;
            contextualMenuButton.BeginGroup = beginGroup;
            contextualMenuButton.Caption = caption;
            contextualMenuButton.Description = description;
            return contextualMenuButton;
        }

        /// <summary>
        /// The item must be a ContextualMenuButton. In Add the fourth argument is the Before
        /// position and the last marks the control temporary; the item's Id goes into Parameter, so
        /// a button with Id 1036 is later found by GetControlFromIdRecursively comparing Parameter
        /// with "1036".
        /// </summary>
        private static Microsoft.Office.Core.CommandBarButton CreateButton(Microsoft.Office.Core.CommandBarControls controls, FPMXLClient.RibbonUtilies.ContextualMenuItem contextualMenuItem, object nextIndex)
        {
            FPMXLClient.RibbonUtilies.ContextualMenuButton contextualMenuButton = contextualMenuItem as FPMXLClient.RibbonUtilies.ContextualMenuButton;
            Microsoft.Office.Core.CommandBarButton button = controls.Add(MsoControlType.msoControlButton, Type.Missing, contextualMenuButton.Id, nextIndex, 1) as Microsoft.Office.Core.CommandBarButton;
            button.Caption = contextualMenuButton.Caption;
            button.DescriptionText = contextualMenuButton.Description;
            button.BeginGroup = contextualMenuButton.BeginGroup;
            return button;
        }

        /// <summary>
        /// Returns the current Index of the NextId control, or Type.Missing to append. Example: if
        /// the NextId control sits at Index 4, the new button is inserted at 4 and the old one
        /// moves to 5; a null NextId or an unfound control gives Type.Missing.
        /// </summary>
        private static object GetNextControlIndex(FPMXLClient.RibbonUtilies.ContextualMenuItem contextualMenuItem)
        {
            object index = Type.Missing;
            FPMXLClient.RibbonUtilies.NativeContextualMenuItemId? nextId = contextualMenuItem.NextId;
            if (nextId.HasValue)
            {
                CommandBarControl nextContextualMenuItem = GetControlFromId((int)contextualMenuItem.NextId.Value);
                if (nextContextualMenuItem != null)
                {
                    index = nextContextualMenuItem.Index;
                }
            }

            return index;
        }

        /// <summary>
        /// Ids with no matching control are skipped; for found ones the map entry is removed too,
        /// so a later lookup of that id rescans instead of returning the deleted control.
        /// </summary>
        private static void RemoveContextualMenuItems(List<FPMXLClient.RibbonUtilies.NativeContextualMenuItemId> removedContextualMenuItemIds)
        {
            foreach (FPMXLClient.RibbonUtilies.NativeContextualMenuItemId id in removedContextualMenuItemIds)
            {
                CommandBarControl control = GetControlFromId((int)id);
                if (control != null)
                {
                    control.Delete(false);
                    _mapControlFromId.Remove((int)id);
                }
            }
        }

        /// <summary>
        /// Parameter holds the numeric id written by CreateButton, and int.Parse throws if it is
        /// not numeric. Every button in the hierarchy returned for that id has its Action invoked,
        /// in list order.
        /// </summary>
        public static void contextualMenuCommandButton_Click(Microsoft.Office.Core.CommandBarButton commandBar, ref bool CancelDefault)
        {
            int id = int.Parse(commandBar.Parameter);
            List<FPMXLClient.RibbonUtilies.ContextualMenuButton> hierarchyContextualMenuButtons = ContextualMenuReader.GetHierarchyContextualMenuButtons(id);

            foreach (FPMXLClient.RibbonUtilies.ContextualMenuButton button in hierarchyContextualMenuButtons)
            {
                button.Action.Invoke();
            }
        }

        /// <summary>
        /// The last AddMenuButton argument here and in the helpers below is beginGroup, so true
        /// puts a separator above the item; the caption text doubles as the description, and the
        /// string names the OnAction macro.
        /// </summary>
        private static void AddEvdreSendAndRefreshSchedulesMenu(CommandBarPopup popup)
        {
            AddMenuButton(popup.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdreSendAndRefreshSchedules, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_SEND_AND_REFRESH, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_SEND_AND_REFRESH, "EvdreSendAndRefresh", true);
        }

        private static void AddEvdreInsertMemberMenuSelection(CommandBarPopup popup)
        {
            AddMenuButton(popup.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdreInsertMemberMenuSelection, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_INSERT_MEMBER, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_INSERT_MEMBER, "EvdreInsertMembers", true);
        }

        private static void AddEvdreBuildFilterMenuSelection(CommandBarPopup popup)
        {
            AddMenuButton(popup.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdreBuildFilterMenuSelection, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_BUILD_FILTER, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_BUILD_FILTER, "EvdreBuildFilter", false);
        }

        /// <summary>
        /// Drill down and drill through each start a group; go back and go forward sit under drill
        /// down without separators.
        /// </summary>
        private static void AddEvdreDrillMenuSection(CommandBarPopup popup)
        {
            AddMenuButton(popup.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdrePopupMenuDrillDown, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_DRILL_DOWN, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_DRILL_DOWN, "EvdreDrillDown", true);
            AddMenuButton(popup.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdrePopupMenuDrillGoBack, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_DRILL_GO_BACK, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_DRILL_GO_BACK, "EvdreDrillGoBack", false);
            AddMenuButton(popup.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdrePopupMenuDrillGoForward, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_DRILL_GO_FORWARD, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_DRILL_GO_FORWARD, "EvdreDrillGoForward", false);
            AddMenuButton(popup.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdrePopupMenuDrillThrough, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_DRILL_THROUGH, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_DRILL_THROUGH, "EvdreDrillThrough", true);
        }

        private static void AddEvdreExpandAllMenuSection(CommandBarPopup popup)
        {
            AddMenuButton(popup.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdreExpandAll, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_EXPAND_ALL, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_EXPAND_ALL, "EvdreExpandAll", true);
            AddMenuButton(popup.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdreRefreshWorkbook, FPMXLClient.RibbonUtilies.Properties.Resources.IDMS_ADDIN_REFRESH_WORKBOOK, FPMXLClient.RibbonUtilies.Properties.Resources.IDMS_ADDIN_REFRESH_WORKBOOK, "EvdreRefreshWorkbook", false);
            AddMenuButton(popup.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdreRefreshRange, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_REFRESH_RANGE, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_REFRESH_RANGE, "EvdreRefreshRange", false);
        }

        /// <summary>
        /// Adds a nested popup whose three buttons cover the active sheet, the active workbook and
        /// the selected sheets; the submenu itself gets no group separator.
        /// </summary>
        private static void AddEvdreExpandAndRefreshMenu(CommandBarPopup popup)
        {
            CommandBarPopup evdreExpandRefreshSubMenu = popup.Controls.Add(MsoControlType.msoControlPopup, Type.Missing, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdrePopupMenu, Type.Missing, 1) as CommandBarPopup;
            evdreExpandRefreshSubMenu.Caption = FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_POPUP;

            AddMenuButton(evdreExpandRefreshSubMenu.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdreExpandRefreshActiveSheetSubMenuSelection, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_ACTIVE_SHEET, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_ACTIVE_SHEET, "EvdreExpandRefreshActiveSheet", false);
            AddMenuButton(evdreExpandRefreshSubMenu.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdreExpandRefreshActiveWorkbookSubMenuSelection, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_ACTIVE_WORKBOOK, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_ACTIVE_WORKBOOK, "EvdreExpandRefreshActiveWorkbook", false);
            AddMenuButton(evdreExpandRefreshSubMenu.Controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdreExpandRefreshSelectedSheetsSubMenuSelection, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_SELECTED_SHEETS, FPMXLClient.Common.Properties.Resources.CTX_MENU_EVDRE_SELECTED_SHEETS, "EvdreExpandRefreshActiveSelectedSheet", false);
        }

        /// <summary>
        /// Shorthand for the overload below with the button visible.
        /// </summary>
        private static void AddMenuButton(CommandBarControls controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId id, string caption, string description, string action, bool beginGroup)
        {
            AddMenuButton(controls, id, caption, description, action, beginGroup, true);
        }

        /// <summary>
        /// The id becomes the control's Parameter, so SetStateForButton can later find it by that
        /// id. These buttons run the macro named in OnAction rather than a Click handler, and
        /// BeginGroup is only written when true, leaving the control's default otherwise.
        /// </summary>
        private static void AddMenuButton(CommandBarControls controls, FPMXLClient.RibbonUtilies.NativeContextualMenuItemId id, string caption, string description, string action, bool beginGroup, bool visible)
        {
            CommandBarButton button = controls.Add(MsoControlType.msoControlButton, Type.Missing, id, Type.Missing, 1) as CommandBarButton;
            button.Caption = caption;
            button.OnAction = action;
            button.DescriptionText = description;
            if (beginGroup)
            {
                button.BeginGroup = true;
            }
            button.Visible = visible;
        }

        #region Update WorkSheet menu events
        /// <summary>
        /// Hides the whole popup when there is no connection or the sheet's workbook is offline;
        /// otherwise ShowContextMenu recomputes item states before showing it.
        /// </summary>
        public static void UpdateContextualMenuVisibility(_Worksheet sheet, Range targetRange)
        {
            var connected = FPMXLClient.Connection.ConnectionManager.IsConnected();
            if (!connected || EPMExcelWorkBookManager.WorkbookIsOffline(sheet.Parent as _Workbook))
            {
                HideContextMenu();
            }
            else
            {
                ShowContextMenu(sheet as Worksheet, targetRange);
            }
        }

        /// <summary>
        /// Visibility is always updated first; the enabled flags below are only recomputed when
        /// connected and on a formatting sheet. A null target falls back to the active cell.
        /// </summary>
        public static void UpdateContextualMenu(_Worksheet sheet, Range target)
        {
            UpdateContextualMenuVisibility(sheet, target);

            bool connected = FPMXLClient.Connection.ConnectionManager.IsConnected();
            if (!connected)
            {
                return;
            }

            bool isAFormattingSheet = FormattingSheet.IsAFormattingSheet(sheet);
            if (!isAFormattingSheet)
            {
                return;
            }

            if (target == null)
            {
                target = sheet.Application.ActiveCell;
            }

            bool isDataOrLabelRange = FormattingSheet.IsDataOrLabelRange(target);

            bool editable = false;
            bool hasInternalBorder = false;
            bool formulaBarVisible = false;
            bool locked = false;

            // Outside data or label ranges all five ids below are disabled. Range.Locked and
            // Range.FormulaHidden return a bool only when the whole range agrees, so a mixed range
            // leaves the matching pair false.
            if (isDataOrLabelRange)
            {
                if (target.Locked is bool)
                {
                    editable = Convert.ToBoolean(target.Locked);
                    hasInternalBorder = (!editable);
                }

                if (target.FormulaHidden is bool)
                {
                    formulaBarVisible = Convert.ToBoolean(target.FormulaHidden);
                    locked = (!formulaBarVisible);
                }
            }

            // Example: one cell in a data range with Locked true and FormulaHidden false enables
            // 1030 and 1031 and disables 1029 and 1032; 1033 follows isDataOrLabelRange.
            SetStateForButton(1030, editable);
            SetStateForButton(1029, hasInternalBorder);
            SetStateForButton(1032, formulaBarVisible);
            SetStateForButton(1031, locked);
            SetStateForButton(1033, isDataOrLabelRange);
        }

        /// <summary>
        /// False both when no popup with the add-in caption is found and when it exists but is
        /// hidden.
        /// </summary>
        public static bool ContextMenuVisible()
        {
            CommandBarPopup contextMenu = GetParentMenuEntry();
            if (contextMenu == null)
                return false;
            else
                return contextMenu.Visible;
        }

        private static void HideContextMenu()
        {
            CommandBarPopup contextMenu = GetParentMenuEntry();
            if (contextMenu == null)
                return;
            if (contextMenu.Visible)
            {
                contextMenu.Visible = false;
            }
        }

        /// <summary>
        /// Enabled states are set first, then the visibility manager applies per-item visibility
        /// for the computed contextual state, and only then is the popup itself made visible.
        /// </summary>
        private static void ShowContextMenu(Worksheet activeSheet, Range targetRange)
        {
            CommandBarPopup contextMenu = GetParentMenuEntry();
            if (contextMenu == null)
                return;

            int contextualState = FPMXLClient.ContextualState.GetContextualState(activeSheet, targetRange);
            ManageEVDREContextualItems(activeSheet, contextualState);
            SetContextualMenuState();
            UpdateLockItems(targetRange);

            ContextVisibilityManager.SetContextualMenuVisibility(contextualState, contextMenu);

            if (!contextMenu.Visible)
            {
                contextMenu.Visible = true;
            }                
        }

        /// <summary>
        /// Each test isolates one bit of CurrentState. Example: with the 131072 bit set and the
        /// 2199023255552 bit clear, 1039 and 1040 are enabled even when the 262144 bit is clear.
        /// </summary>
        private static void SetContextualMenuState()
        {
            SetStateForButton(1038, AddIn.HasActionToUndo());

            bool liveMode = ((long)FPMXLClient.AddInState.AddInStateManager.CurrentState & 262144L) != 0;
            SetStateForButton(1036, liveMode);
            SetStateForButton(1037, liveMode);

            bool writeBackNotBlocked = ((long)FPMXLClient.AddInState.AddInStateManager.CurrentState & 2199023255552L) == 0;
            bool hasRefreshData = ((long)FPMXLClient.AddInState.AddInStateManager.CurrentState & 131072L) != 0;
            SetStateForButton(1039, liveMode || (hasRefreshData && writeBackNotBlocked));
            SetStateForButton(1040, liveMode || (hasRefreshData && writeBackNotBlocked));

            //supports contextual menu button. 
            var contextualMenuItems = ContextualMenuReader.GetHierarchyContextualMenuItems();
            // With no configured items, only the fixed ids above are updated.
            if (contextualMenuItems == null)
                return;

            // Each configured item decides its own state through its Enabled delegate, evaluated
            // on every show.
            foreach (var contextualMenuItem in contextualMenuItems)
            {
                bool state = contextualMenuItem.Enabled();
                SetStateForButton(contextualMenuItem.Id, state);
            }
        }

        private static void ManageEVDREContextualItems(Worksheet activeSheet, int contextualState)
        {
            // The 2 bit of the contextual state selects EVDRE mode, which gates the drill items.
            bool evdreMode = (contextualState & 2) == 2;
            SetEvdreMenuState(evdreMode);
        }

        /// <summary>
        /// Scans the top-level context menu controls for the add-in caption and caches the match.
        /// When none matches, the previously cached popup is returned unchanged, which may be null;
        /// null is also returned when no control collection is available.
        /// </summary>
        private static CommandBarPopup GetParentMenuEntry()
        {
            CommandBarControls ctlcmdbar = Office.OfficeApplicationManager.OfficeApplication.GetContextualMenuControls();

            if (ctlcmdbar == null)
                return null;

            foreach (CommandBarControl c in ctlcmdbar)
            {
                if (c.Caption == _contextMenuCaption)
                {
                    _epmParentContextualMenu = c as CommandBarPopup;
                    break;
                }
            }

            return _epmParentContextualMenu;
        }

        /// <summary>
        /// Ids with no control are ignored, and an exception from setting Enabled is swallowed so
        /// that the remaining state updates still run.
        /// </summary>
        private static void SetStateForButton(int id, bool enabled)
        {
            CommandBarControl button = GetControlFromId(id);
            if (button != null)
            {
                try
                {
                    button.Enabled = enabled;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Needs the parent popup: it is located by caption if not cached, and null is returned,
        /// without caching, when it cannot be found. Otherwise the map is consulted first, and a
        /// miss searches the popup tree and caches the result, null included.
        /// </summary>
        internal static CommandBarControl GetControlFromId(int id)
        {
            CommandBarControls ctlcmdbar = Office.OfficeApplicationManager.OfficeApplication.GetContextualMenuControls();

            if (ctlcmdbar == null)
                return null;

            if (_epmParentContextualMenu == null)
            {
                foreach (CommandBarControl c in ctlcmdbar)
                {
                    if (c.Caption == _contextMenuCaption)
                    {
                        _epmParentContextualMenu = c as CommandBarPopup;
                        break;
                    }
                }

                if (_epmParentContextualMenu == null)
                {
                    return null;
                }
            }

            CommandBarControl control = null;
            if (_mapControlFromId.TryGetValue(id, out control))
            {
                return control;
            }

            control = GetControlFromIdRecursively(id, _epmParentContextualMenu.Controls);
            _mapControlFromId.Add(id, control);

            return control;
        }

        /// <summary>
        /// Depth-first search: each control's Parameter is compared with the id as text before its
        /// submenu is searched, so the first match in menu order wins.
        /// </summary>
        private static CommandBarControl GetControlFromIdRecursively(int id, CommandBarControls controls)
        {
            foreach (CommandBarControl c in controls)
            {
                if (c.Parameter == id.ToString())
                {
                    return c;
                }
                if (c is CommandBarPopup)
                {
                    CommandBarPopup p = c as CommandBarPopup;
                    CommandBarControl foundControl = GetControlFromIdRecursively(id, p.Controls);
                    if (foundControl != null)
                    {
                        return foundControl;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Send and refresh follows the command manager whatever the mode. Drill down needs only
        /// EVDRE mode, while go back and go forward also need the matching DrillDownManager flag;
        /// drill through and the other EVDRE items are not changed here.
        /// </summary>
        private static void SetEvdreMenuState(bool evdreMode)
        {
            #region Send and Refresh WPF Panels
            SetStateForButton((int)FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdreSendAndRefreshSchedules,
                FPMXLClient.AddInState.AddInCommandManager.IsEnabled("SubmitAndRefreshDefaultButton"));
            #endregion

            #region Drill Back Forward
            SetStateForButton((int)FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdrePopupMenuDrillGoBack,
                (evdreMode && DrillDownManager.DrillBackEnabled));
            SetStateForButton((int)FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdrePopupMenuDrillDown,
                (evdreMode));
            SetStateForButton((int)FPMXLClient.RibbonUtilies.NativeContextualMenuItemId.EvdrePopupMenuDrillGoForward,
                (evdreMode && DrillDownManager.DrillForwardEnabled));
            #endregion
        }
        #endregion

    }
}
