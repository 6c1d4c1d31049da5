using Microsoft.Office.Core;

namespace FPMXLClient.Menu
{
    /// <summary>
    /// Wrapper around the static class ContextualMenu for testing purposes
    /// </summary>
    internal class ContextualMenuWrapper : IContextualMenu
    {
        public CommandBarControl GetControlFromId(int id)
        {
            return ContextualMenu.GetControlFromId(id);
        }
    }
}
