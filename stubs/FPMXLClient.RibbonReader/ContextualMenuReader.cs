// Stand-in for FPMXLClient.RibbonReader.ContextualMenuReader, part of a library of the product that the repository does not hold.
// The items of the add-in's right-click menu: its native report items, then the buttons that extensions keep in
// ContextualMenuExtensions; no native item is removed. A native item runs a command of the add-in's ribbon the way a click
// on the ribbon does (Connect.RibbonOnAction, reached as the add-in's own player reaches it through FPMXlGlobals.Connect).
// The items that the visibility matrix names (Keep, Exclude, ...) are shown or hidden by it; Expand and Collapse, which it
// does not name, are always shown, as the EVDRE items are.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using FPMXLClient.RibbonUtilies;
using Microsoft.Office.Core;

namespace FPMXLClient.RibbonReader
{
    public partial class ContextualMenuReader
    {
        public static List<ContextualMenuButton> ContextualMenuExtensions { get; set; } = new List<ContextualMenuButton>();

        private static readonly List<ContextualMenuButton> NativeItems = new List<ContextualMenuButton>
        {
            new NativeItem(NativeContextualMenuItemId.KeepOnly, "Keep", "KeepMemberButton", true),
            new NativeItem(NativeContextualMenuItemId.Exclude, "Exclude", "EliminateMemberButton"),
            new NativeItem(NativeContextualMenuItemId.spread, "Spread", "SpreadButton", true),
            new NativeItem(NativeContextualMenuItemId.Annotations, "Comments", "AddNewCommentButton"),
            new NativeItem(NativeContextualMenuItemId.AcquireData, "Refresh", "RefreshDefaultButton", true),
            new NativeItem(NativeContextualMenuItemId.RefreshCalcData, "Refresh data only", "RefreshReportsDataOnly"),
            new NativeItem(NativeContextualMenuItemId.PublishData, "Save data", "SubmitSheetDataButton"),
            new NativeItem(NativeContextualMenuItemId.Sheets, "Sheet options", "SheetOptionsButton", true),
        };

        // Ids next to those of the other report items that src/ContextualMenu.cs sets the state of (1029-1040).
        private static readonly List<ContextualMenuButton> ReportItems = new List<ContextualMenuButton>
        {
            new NativeItem(1034, "Expand", "ExpandDefaultButton", true),
            new NativeItem(1035, "Collapse", "CollapseButton"),
        };

        public static List<ContextualMenuItem> GetContextualMenuItems() =>
            ReportItems.Concat(NativeItems).Concat(ContextualMenuExtensions).Cast<ContextualMenuItem>().ToList();
        public static List<ContextualMenuButton> GetHierarchyContextualMenuButtons(int id) =>
            ReportItems.Concat(NativeItems).Concat(ContextualMenuExtensions).Where(b => b.Id == id).ToList();
        public static List<ContextualMenuItem> GetHierarchyContextualMenuItems() => ContextualMenuExtensions.Cast<ContextualMenuItem>().ToList();
        public static string GetLastContextualMenuExtensionCaption() => ContextualMenuExtensions.LastOrDefault()?.Caption;
        public static List<NativeContextualMenuItemId> GetRemovedContextualMenuItemIds() => new List<NativeContextualMenuItemId>();

        // A native item: the ribbon command it runs.
        private sealed class NativeItem : ContextualMenuButton
        {
            private readonly string _commandId;

            public NativeItem(NativeContextualMenuItemId id, string caption, string commandId, bool beginGroup = false)
                : this((int)id, caption, commandId, beginGroup)
            {
            }

            public NativeItem(int id, string caption, string commandId, bool beginGroup = false)
            {
                _commandId = commandId;
                Id = id;
                Caption = caption;
                Description = caption;
                BeginGroup = beginGroup;
                Action = new Action(() => AddIn?.RibbonOnAction(Control));
            }

            private static dynamic AddIn => FPMXlGlobals.Connect;

            private IRibbonControl Control => new RibbonControl(_commandId);
        }
    }
}
