/*
 * Wraps the static ContextVisibilityManager call behind an interface, so callers can hold an
 * instance that forwards contextual-menu visibility changes.
 */
using Microsoft.Office.Core;

namespace FPMXLClient.Menu
{
    internal interface IContextVisibilityManager
    {
        void SetContextualMenuVisibility(int contextualState, CommandBarPopup parentMenu);
    }

    internal class ContextVisibilityManagerWrapper : IContextVisibilityManager
    {
        public void SetContextualMenuVisibility(int contextualState, CommandBarPopup parentMenu)
        {
            ContextVisibilityManager.SetContextualMenuVisibility(contextualState, parentMenu);
        }
    }
}
