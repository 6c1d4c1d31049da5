/*
 * Declares lookup of a command bar control by its integer id.
 */
using Microsoft.Office.Core;

namespace FPMXLClient.Menu
{
    public interface IContextualMenu
    {
        CommandBarControl GetControlFromId(int id);
    }
}
