/*
 * Declares how an integer contextual state sets visibility within a command bar popup menu.
 */
using Microsoft.Office.Core;

namespace FPMXLClient.Menu
{
    interface IContextVisibilityManager
    {
        void SetContextualMenuVisibility(int contextualState, CommandBarPopup parentMenu);
    }
}
