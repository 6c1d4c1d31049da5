/*
 * Declares reads of contextual menu definitions: items, hierarchy items and their buttons by id,
 * native item ids to remove, and the last extension caption.
 */
using System.Collections.Generic;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.Menu 
{
    public interface IContextualMenuReader
    {
        List<ContextualMenuItem> GetHierarchyContextualMenuItems();
        List<ContextualMenuItem> GetContextualMenuItems();
        List<NativeContextualMenuItemId> GetRemovedContextualMenuItemIds();
        string GetLastContextualMenuExtensionCaption();
        List<ContextualMenuButton> GetHierarchyContextualMenuButtons(int id);
    }
}
