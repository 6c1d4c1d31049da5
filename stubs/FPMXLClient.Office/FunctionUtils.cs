// Stand-in for FPMXLClient.Office.FunctionUtils, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses: the connection, model and members that the worksheet functions name, found in the open
// connections' models; the others keep what is set on them and answer neutral values.
using System;
using System.Linq;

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

        // The connection a worksheet function names: the active connection when the name is empty, else an open
        // connection whose name (or persisted name) is the one given, else one that holds a model of that name (the EV
        // functions name the model). The model comes with it: the one named, else the connection's active model.
        public static dynamic GetConnection(string connectionName, ref global::FPMXLClient.OlapUtilities.OlapApplication olapApplication, ref global::Microsoft.Office.Interop.Excel._Worksheet sheet, ref global::Microsoft.Office.Interop.Excel.Range rangeCaller, bool arg4)
        {
            var connections = global::FPMXLClient.Connection.ConnectionManager.GetAllInitializedConnections();
            global::FPMXLClient.Connection.IConnection connection = string.IsNullOrEmpty(connectionName) ? global::FPMXLClient.Connection.ConnectionManager.GetActiveConnection() : null;
            string modelName = null;
            foreach (var pair in connections)
            {
                if (connection != null)
                    break;
                if (string.IsNullOrEmpty(connectionName) || pair.Key.GetDisplayName() == connectionName || pair.Key.GetPersistName() == connectionName)
                    connection = pair.Value;
            }
            if (connection == null)
            {
                var active = global::FPMXLClient.Connection.ConnectionManager.GetActiveConnection() as global::FPMXLClient.Connection.IConnection;
                foreach (var candidate in new[] { active }.Concat(connections.Values))
                {
                    var names = candidate == null ? null : candidate is global::FPMXLClient.Connection.ConnectionImpl impl ? impl.GetFunctionModelNames() : candidate.GetApplicationNameList();
                    if (names != null && names.Any(n => string.Equals(n, connectionName, StringComparison.OrdinalIgnoreCase)))
                    {
                        connection = candidate;
                        modelName = names.First(n => string.Equals(n, connectionName, StringComparison.OrdinalIgnoreCase));
                        break;
                    }
                }
            }
            if (connection != null)
            {
                olapApplication = connection.GetApplication(modelName ?? connection.GetActiveApplicationName());
            }
            return connection;
        }
        // The member of the model that a function names (its id or unique name); an unknown one is the function's error.
        public static dynamic GetMemberInfo(object application, ref global::Microsoft.Office.Interop.Excel._Worksheet worksheetCaller, string memberName)
        {
            global::FPMXLClient.OlapUtilities.Member member = TryGetMemberInfo(application, ref worksheetCaller, memberName);
            if (member == null)
                throw new global::FPMXLClient.Connection.InvalidMemberException("The model has no member " + memberName + ".") { MemberName = memberName };
            return member;
        }
        public static dynamic GetMembersFromParameters(object bpcApp, string members, ref global::Microsoft.Office.Interop.Excel._Worksheet outputSheet) => GetMembersFromParameters(bpcApp, members, ref outputSheet, false, false, false);
        // The members of a member list (ids or unique names between commas or the list separator, in parentheses or braces
        // or not); an unknown one is the function's error.
        public static dynamic GetMembersFromParameters(object olapApp, string members, ref global::Microsoft.Office.Interop.Excel._Worksheet sheet, bool arg3, bool arg4, bool arg5)
        {
            var list = new System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member>();
            foreach (var name in (members ?? string.Empty).Split(',', ';', global::FPMXLClient.Common.ExcelWorkAround.ListSeparator))
            {
                var trimmed = name.Trim().Trim('(', ')', '{', '}', '"').Trim();
                if (trimmed.Length > 0)
                    list.Add(GetMemberInfo(olapApp, ref sheet, trimmed));
            }
            return list;
        }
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
        // The value of a variable of the model's query (EPMVariableValue formats it with the variable's name, so braces are
        // doubled); the function's no-value text when the model has no such variable.
        public static object GetVariableInfo(global::FPMXLClient.Connection.IConnection connection, global::FPMXLClient.OlapUtilities.OlapApplication olapApp, ref global::Microsoft.Office.Interop.Excel._Worksheet localWorksheet, string varName)
        {
            var variable = olapApp?.VariableContainer?.Variables.FirstOrDefault(v => string.Equals(v.Name, varName, StringComparison.OrdinalIgnoreCase) || string.Equals(v.Text, varName, StringComparison.OrdinalIgnoreCase));
            var value = variable == null ? null : variable.DisplayedValue ?? variable.Value;
            return value == null ? global::FPMXLClient.Common.Properties.Resources.UDFErrorNoValue : value.Replace("{", "{{").Replace("}", "}}");
        }
        // The sheet of the cell whose formula is being calculated (Excel's Application.Caller), else the sheet of target.
        public static global::Microsoft.Office.Interop.Excel._Worksheet GetWorksheetCaller(ref global::Microsoft.Office.Interop.Excel.Range target) => GetWorksheetCaller() ?? target?.Worksheet;
        public static global::Microsoft.Office.Interop.Excel._Worksheet GetWorksheetCaller() => OfficeApplicationManager.TryGetExcelApplication()?.Caller?.Worksheet;
        public static dynamic mapSheetToDisplayComment { get; set; }
        // The member of the model that a function names (its id or unique name); null when the model has none of that name.
        public static dynamic TryGetMemberInfo(object application, ref global::Microsoft.Office.Interop.Excel._Worksheet worksheetCaller, string memberName) =>
            string.IsNullOrEmpty(memberName) ? null : (application as global::FPMXLClient.OlapUtilities.OlapApplication)?.GetMemberInfo(memberName);
    }
}
