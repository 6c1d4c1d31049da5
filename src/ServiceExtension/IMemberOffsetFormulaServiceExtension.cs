using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient.ServiceExtension
{
    public interface IMemberOffsetFormulaServiceExtension : IEpmServiceExtension
    {
        /// <summary>
        /// Gets member name with their offset value
        /// </summary>
        /// <param name="connection">EPM connection object</param>
        /// <param name="application">Olap application object</param>
        /// <param name="worksheet">Worksheet on which member is located</param>
        /// <param name="memberName">Name of the member whose offset has to be determined</param>
        /// <param name="offsetValue">Value by which this member can be offsetted</param>
        /// <param name="level">Level of the member indicating it's origin</param>
        /// <param name="hasToUseResult">True will make FPM use returned string value; False will make FPM do not change the cell formula</param>
        /// <returns>FPM formula aware metadata string</returns>
        string GetMemberWithOffset(IConnection connection, IOlapApplication application, _Worksheet worksheet, string memberName, int offsetValue, string level, out bool hasToUseResult);
    }
}
