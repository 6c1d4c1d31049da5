// Stand-in for FPMXLClient.RibbonReader.ContextualMenuReader, part of a library of the product that the repository does not hold.
// The items that extensions add to the add-in's right-click menu: the buttons kept in ContextualMenuExtensions (none
// unless an extension registers one); no native item is removed.
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.RibbonReader
{
    public partial class ContextualMenuReader
    {
        public static List<ContextualMenuButton> ContextualMenuExtensions { get; set; } = new List<ContextualMenuButton>();
        public static List<ContextualMenuItem> GetContextualMenuItems() => ContextualMenuExtensions.Cast<ContextualMenuItem>().ToList();
        public static List<ContextualMenuButton> GetHierarchyContextualMenuButtons(int id) => ContextualMenuExtensions.Where(b => b.Id == id).ToList();
        public static List<ContextualMenuItem> GetHierarchyContextualMenuItems() => GetContextualMenuItems();
        public static string GetLastContextualMenuExtensionCaption() => ContextualMenuExtensions.LastOrDefault()?.Caption;
        public static List<NativeContextualMenuItemId> GetRemovedContextualMenuItemIds() => new List<NativeContextualMenuItemId>();
    }
}
