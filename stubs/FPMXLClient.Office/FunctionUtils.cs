// Stand-in for FPMXLClient.Office.FunctionUtils, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class FunctionUtils
    {
        public static System.Collections.Generic.Dictionary<string, global::FPMXLClient.OlapUtilities.OlapApplication> cacheConnectionNameToApplication { get; set; }
        public static System.Collections.Generic.Dictionary<string, global::FPMXLClient.Connection.IConnection> cacheConnectionNameToConnection { get; set; }
        public static System.Collections.Generic.Dictionary<global::Microsoft.Office.Interop.Excel._Worksheet, global::FPMXLClient.Common.ConnectionDescriptor> cacheOfDefaultConnectionDesc { get; set; }
        public static dynamic dimToIdDescPty { get; set; }
        public static bool DisplayCommentAsExcelPopup(global::Microsoft.Office.Interop.Excel._Worksheet sheet) => default;
        public static void FlashCell(global::Microsoft.Office.Interop.Excel.Range rangeToConvert) { }
        public static void FlashCellRed(global::Microsoft.Office.Interop.Excel.Range target) { }
        public static dynamic GetConnection(string eVMBRConnection, ref global::FPMXLClient.OlapUtilities.OlapApplication olapApplication, ref global::Microsoft.Office.Interop.Excel._Worksheet worksheet, bool arg3)
        {
            global::Microsoft.Office.Interop.Excel.Range rangeCaller = null;
            return GetConnection(eVMBRConnection, ref olapApplication, ref worksheet, ref rangeCaller, arg3);
        }

        public static dynamic GetConnection(string connectionName, ref global::FPMXLClient.OlapUtilities.OlapApplication olapApplication, ref global::Microsoft.Office.Interop.Excel._Worksheet sheet)
        {
            global::Microsoft.Office.Interop.Excel.Range rangeCaller = null;
            return GetConnection(connectionName, ref olapApplication, ref sheet, ref rangeCaller, true);
        }

        // The connection a worksheet function names: an open connection whose name (or persisted name) is the one
        // given, or the active connection when the name is empty; its active model comes with it.
        public static dynamic GetConnection(string connectionName, ref global::FPMXLClient.OlapUtilities.OlapApplication olapApplication, ref global::Microsoft.Office.Interop.Excel._Worksheet sheet, ref global::Microsoft.Office.Interop.Excel.Range rangeCaller, bool arg4)
        {
            global::FPMXLClient.Connection.IConnection connection = null;
            foreach (var pair in global::FPMXLClient.Connection.ConnectionManager.GetAllInitializedConnections())
            {
                if (string.IsNullOrEmpty(connectionName) || pair.Key.GetDisplayName() == connectionName || pair.Key.GetPersistName() == connectionName)
                {
                    connection = pair.Value;
                    break;
                }
            }
            if (connection != null)
            {
                olapApplication = connection.GetApplication(connection.GetActiveApplicationName());
            }
            return connection;
        }
        public static dynamic GetMemberInfo(object application, ref global::Microsoft.Office.Interop.Excel._Worksheet worksheetCaller, string memberName) => default;
        public static dynamic GetMembersFromParameters(object bpcApp, string members, ref global::Microsoft.Office.Interop.Excel._Worksheet outputSheet) => default;
        public static dynamic GetMembersFromParameters(object olapApp, string members, ref global::Microsoft.Office.Interop.Excel._Worksheet sheet, bool arg3, bool arg4, bool arg5) => default;
        // The open connection on which the query of the variable container is opened; null when none.
        public static dynamic GetQueryConnectionFromVariableContainer(object variableContainer)
        {
            var container = variableContainer as global::FPMXLClient.OlapUtilities.Interface.IVariableContainer;
            if (container == null)
                return null;
            foreach (var connection in global::FPMXLClient.Connection.ConnectionManager.GetAllInitializedConnections().Values)
                if (connection is global::FPMXLClient.Connection.IFireFlyConnection && connection.GetApplication((object)container.ApplicationName)?.VariableContainer == container)
                    return connection;
            return null;
        }
        // The persisted name of the connection of the query of that alias; null when no such query is opened.
        public static string GetQueryConnectionPersistedName(string name)
        {
            global::FPMXLClient.Connection.IConnection connection = GetQueryConnectionFromVariableContainer(GetVariableContainer(name));
            return (connection?.ConnectionDescriptor as global::FPMXLClient.Common.ConnectionDescriptor)?.GetPersistName();
        }
        // The variable container of the opened query of that alias (its display name); null when none.
        public static dynamic GetVariableContainer(string queryAlias) => global::FPMXLClient.OlapUtilities.Variables.VariableContainerList.Instance.GetVariableContainerByQueryDisplayName(queryAlias);
        public static object GetVariableInfo(global::FPMXLClient.Connection.IConnection connection, global::FPMXLClient.OlapUtilities.OlapApplication olapApp, ref global::Microsoft.Office.Interop.Excel._Worksheet localWorksheet, string varName) => default;
        // The sheet of the cell whose formula is being calculated (Excel's Application.Caller), else the sheet of target.
        public static global::Microsoft.Office.Interop.Excel._Worksheet GetWorksheetCaller(ref global::Microsoft.Office.Interop.Excel.Range target) => GetWorksheetCaller() ?? target?.Worksheet;
        public static global::Microsoft.Office.Interop.Excel._Worksheet GetWorksheetCaller() => OfficeApplicationManager.TryGetExcelApplication()?.Caller?.Worksheet;
        public static dynamic mapSheetToDisplayComment { get; set; }
        public static dynamic TryGetMemberInfo(object application, ref global::Microsoft.Office.Interop.Excel._Worksheet worksheetCaller, string memberName) => default;
    }
}
