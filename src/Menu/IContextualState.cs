/*
 * Declares how a worksheet and a target range yield an integer contextual state.
 */
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Menu
{
    public interface IContextualState
    {
        int GetContextualState(Worksheet activeSheet, Range targetRange);
    }
}
