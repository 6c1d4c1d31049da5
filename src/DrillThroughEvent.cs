/*
 * Declares a ribbon-control callback that returns a string, plus four drill-through menu kinds.
 */
using Microsoft.Office.Core;

namespace FPMXLClient
{
    public delegate string DrillThroughEvent(IRibbonControl ribbonControl);
    public enum DrillThroughTypes
    {
        DRILLTHROUGH_TO_DB_MENU,
        DRILLTHROUGH_TO_URL_MENU,
        DRILLTHROUGH_TO_CUBE_MENU,
        DRILLTHROUGH_TO_TABLE_MENU
    }
}
