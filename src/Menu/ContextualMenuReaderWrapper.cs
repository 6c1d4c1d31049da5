/*
 * Exposes the static ContextualMenuReader through the IContextualMenuReader interface, so callers
 * can use an object in its place. Each method forwards its call, including the hierarchy id for
 * buttons, and returns the reader's list or caption unchanged.
 */
using FPMXLClient.RibbonReader;
using FPMXLClient.RibbonUtilies;
using System.Collections.Generic;

namespace FPMXLClient.Menu
{
    internal class ContextualMenuReaderWrapper : IContextualMenuReader
    {
        public List<ContextualMenuItem> GetHierarchyContextualMenuItems()
        {
            return ContextualMenuReader.GetHierarchyContextualMenuItems();
        }

        public List<ContextualMenuItem> GetContextualMenuItems()
        {
            return ContextualMenuReader.GetContextualMenuItems();
        }

        public List<NativeContextualMenuItemId> GetRemovedContextualMenuItemIds()
        {
            return ContextualMenuReader.GetRemovedContextualMenuItemIds();
        }

        public string GetLastContextualMenuExtensionCaption()
        {
            return ContextualMenuReader.GetLastContextualMenuExtensionCaption();
        }

        public List<ContextualMenuButton> GetHierarchyContextualMenuButtons(int id)
        {
            return ContextualMenuReader.GetHierarchyContextualMenuButtons(id);
        }
    }
}
