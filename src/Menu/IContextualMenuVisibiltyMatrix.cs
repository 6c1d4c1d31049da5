/*
 * Declares whether a native contextual menu item shows for a given contextual state.
 */
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.Menu
{
    public interface IContextualMenuVisibiltyMatrix
    {
        bool IsMenuVisible(NativeContextualMenuItemId itemId, int contextualState);
    }
}
