using System;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Fpm.Ms.Ribbon.Menu.RibbonExtensibility;

namespace FPMXLClient.Menu
{
    /// <summary>
    /// Wrapper class allowing access to ContextualState (which has everything internal) from outside locatin (RibbonExtensionPreVstoExcel project)
    /// </summary>
    class ContextualStateWrapper : IContextualState
    {
        /// <summary>
        /// Returns contextual state for current active range in the specified worksheet
        /// </summary>
        /// <param name="activeSheet">Excel worksheet where the user selected the range, from which the contextual state is calculated</param>
        /// <returns>contextual state for that range</returns>
        public int GetContextualState(Worksheet activeSheet, Range targetRange)
        {
            return (int)ContextualState.GetContextualState(activeSheet, targetRange);
        }
    }
}
