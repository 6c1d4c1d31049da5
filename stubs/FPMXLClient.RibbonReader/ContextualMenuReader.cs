// Stand-in for FPMXLClient.RibbonReader.ContextualMenuReader, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.RibbonReader
{
    public partial class ContextualMenuReader
    {
        public static System.Collections.Generic.List<global::FPMXLClient.RibbonUtilies.ContextualMenuButton> ContextualMenuExtensions { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.RibbonUtilies.ContextualMenuButton>();
        public static System.Collections.Generic.List<global::FPMXLClient.RibbonUtilies.ContextualMenuItem> GetContextualMenuItems() => default;
        public static System.Collections.Generic.List<global::FPMXLClient.RibbonUtilies.ContextualMenuButton> GetHierarchyContextualMenuButtons(int id) => default;
        public static System.Collections.Generic.List<global::FPMXLClient.RibbonUtilies.ContextualMenuItem> GetHierarchyContextualMenuItems() => default;
        public static string GetLastContextualMenuExtensionCaption() => default;
        public static System.Collections.Generic.List<global::FPMXLClient.RibbonUtilies.NativeContextualMenuItemId> GetRemovedContextualMenuItemIds() => default;
    }
}
