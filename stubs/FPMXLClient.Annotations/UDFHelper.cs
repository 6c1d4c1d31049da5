// Stand-in for FPMXLClient.Annotations.UDFHelper and for the XLL that the add-in registers beside its assembly
// (EPMXLL.xll, EPMXLL2003.xll), neither of which the repository holds. RegisterAll does the XLL's part with the
// in-memory Excel: one worksheet function per member of the FnNumHub* enums (EVUSRNum -> EVUSR) that calls the hub
// method of TechnicalCategory the numbers belong to (FnNumHubS -> EPMHubS, its _2003 form when the add-in runs as
// Office 2003) with the number first and the formula's arguments on the hub's parameters as the function's method in
// TechnicalCategory takes them; the EPM names that the add-in reads in formulas for a function (EPMLink for EVHOT, ...)
// call the same hub with the same number; the functions that a hub computes under a number that no enum names
// (EPMDimensionPropertyValues; EVMNU and EPMExecuteAPI, EPMCellContextDocument, whose hubs no enum names); the other
// functions of the class's interface, which Excel calls on it as on an automation add-in (EPMOlapMember, the report's member cells); and one command per parameterless bool method of TechnicalCategory (the
// macros that menu items and buttons name), run by Application.Run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using FPMXLClient.Common;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Annotations
{
    public partial class UDFHelper
    {
        private const string ProgId = "FPMXLClient.TechnicalCategory";

        // The functions whose hub is not the one their enum names (as the hub switches of TechnicalCategory show).
        private static readonly Dictionary<string, string> OtherHubs = new Dictionary<string, string> { { "EVCVW", "EPMHubCW" }, { "EVMBR", "EPMHubMBR" } };

        // The functions that a hub of TechnicalCategory computes under a number that no FnNumHub enum names: hub and number.
        private static readonly Dictionary<string, KeyValuePair<string, int>> Unnumbered = new Dictionary<string, KeyValuePair<string, int>>
        {
            { "EPMDimensionPropertyValues", new KeyValuePair<string, int>("EPMHubOS", 9) },
            { "EVMNU", new KeyValuePair<string, int>("EPMHubLS", 1) },
            { "EPMExecuteAPI", new KeyValuePair<string, int>("EPMHubLS", 1) },
            { "EPMCellContextDocument", new KeyValuePair<string, int>("EPMHubWebDocument", 1) },
        };

        // The EPM names that the add-in reads in formulas (its double-click and context-member jobs), each for an EV function.
        private static readonly Dictionary<string, string> EpmNames = new Dictionary<string, string>
        {
            { "EVCVW", "EPMContextMember" }, { "EVMBR", "EPMSelectMember" }, { "EVHOT", "EPMLink" }, { "EVHNV", "EPMURL" },
            { "EVBNV", "EPMBook" }, { "OSCLD", "EPMDocument" }, { "EVDNV", "EPMDocumentList" },
        };

        // The hub parameters that a function's arguments go to, in the order of the arguments, where the hub passes its
        // parameters to the function's method in another order or leaves some out (the hub switches of TechnicalCategory).
        // A function not listed takes the hub's parameters in order. The last one, when it is a member list, also takes
        // the arguments left over (one member each).
        // The object parameters that a function reads as values (a number, a logical), not as cell references: a
        // reference given there passes its cell's value, as the XLL registers these arguments by value.
        private static readonly Dictionary<string, string[]> ValuesOf = new Dictionary<string, string[]>
        {
            { "EVBET", new[] { "cellRef", "cellRef2" } },
            { "EPMInsertCellsBeforeAfterBlock", new[] { "cellRef" } },
            { "EPMCopyRange", new[] { "cellRef" } },
        };

        // The functions whose cell references the XLL hands to the hub as the text of their address (EPMReadOnlyData's
        // ranges, which the add-in turns back into ranges; a first argument that is no text stands for the report's data).
        private static readonly string[] AddressesOf = { "EPMReadOnlyData" };

        private static readonly Dictionary<string, string[]> ArgumentsOf = new Dictionary<string, string[]>
        {
            { "EVGET", new[] { "connectionName", "memberList" } },
            { "EVCGP", new[] { "connectionName", "memberList" } },
            { "EVCGT", new[] { "connectionName", "memberList" } },
            { "EPMMemberID", new[] { "cellRef" } },
            { "EPMReportID", new[] { "cellRef" } },
            { "EVPRP", new[] { "param1", "param2", "cellRef", "param3" } },
            { "EPMDimensionList", new[] { "param1", "cellRef", "param2", "cellRef2" } },
            { "EPMVariableList", new[] { "param1", "cellRef", "param2", "cellRef2" } },
            { "EVBET", new[] { "param1", "param2", "cellRef", "cellRef2" } },
            { "EPMInsertCellsBeforeAfterBlock", new[] { "param1", "param2", "cellRef", "cellRef2" } },
            { "EPMCopyRange", new[] { "param1", "cellRef", "cellRef2" } },
            { "EVDRE", new[] { "param1", "cellRef", "cellRef2" } },
            { "EVBNV", new[] { "connString", "dim1", "mbr1", "dim2", "mbr2", "dim3", "mbr3" } },
            { "EVDNV", new[] { "connString", "dim1", "mbr1", "dim2", "mbr2", "dim3", "mbr3", "dim4", "mbr4", "dim5" } },
            { "OSCLD", new[] { "connString", "dim1", "mbr1", "dim2", "mbr2", "dim3" } },
            { "EPMMemberSortingOverride", new[] { "connString", "dim1", "isRow", "mbr1", "dim2", "mbr2", "dim3" } },
            { "EVLCK", new[] { "connectionName", "offset", "member" } },
            { "EVSND", new[] { "cellReference", "connectionName", "memberList" } },
            { "EVCOM", new[] { "cellReference", "connectionName", "memberList" } },
            { "EPMSaveDataOnly", new[] { "cellReference", "connectionName", "memberList" } },
        };

        public static void RegisterAll(Excel.Application application)
        {
            // The object is made from its ProgId, as COM makes it from the registration of the class that carries it.
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).First(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == ProgId);
            var functions = Activator.CreateInstance(type);
            // The class is also Excel's automation add-in: the other functions of its interface are worksheet functions.
            foreach (var method in type.GetInterface("IEPMUserDefinedFunctions").GetMethods().Where(m => !m.Name.StartsWith("EPMHub", StringComparison.Ordinal)))
            {
                var call = Caller(method);
                var types = method.GetParameters().Select(p => p.ParameterType).ToArray();
                application.RegisterFunction(method.Name, args => call(functions, types.Select((t, i) => Argument(i < args.Length ? args[i] : Type.Missing, t)).ToArray()));
            }
            foreach (var numbers in Types(type.Assembly).Where(t => t.IsEnum && t.Name.StartsWith("FnNumHub", StringComparison.Ordinal)))
                foreach (var member in Enum.GetNames(numbers))
                {
                    var name = member.Substring(0, member.Length - "Num".Length);
                    string hubName;
                    if (!OtherHubs.TryGetValue(name, out hubName))
                        hubName = "EPMHub" + numbers.Name.Substring("FnNumHub".Length);
                    Register(application, functions, name, hubName, Convert.ToInt32(Enum.Parse(numbers, member), CultureInfo.InvariantCulture));
                }
            foreach (var function in Unnumbered)
                Register(application, functions, function.Key, function.Value.Key, function.Value.Value);
            foreach (var command in type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.ReturnType == typeof(bool) && m.GetParameters().Length == 0))
                application.RegisterCommand(command.Name, args => command.Invoke(functions, null));
        }

        // Registers the worksheet function of that name (and its EPM name) as a call of the hub with the number.
        private static void Register(Excel.Application application, object functions, string name, string hubName, int number)
        {
            var type = functions.GetType();
            var hub = (FPMXlGlobals.Office2003 ? type.GetMethod(hubName + "_2003") : null) ?? type.GetMethod(hubName);
            var call = Caller(hub);
            string[] order, byValue;
            ArgumentsOf.TryGetValue(name, out order);
            ValuesOf.TryGetValue(name, out byValue);
            bool byAddress = AddressesOf.Contains(name);
            Func<object[], object> function = args => call(functions, Arguments(application, hub, number, order, byValue ?? new string[0],
                byAddress ? args.Select(a => a is Excel.Range range ? range.get_Address(External: true) : a).ToArray() : args));
            application.RegisterFunction(name, function);
            string epmName;
            if (EpmNames.TryGetValue(name, out epmName))
                application.RegisterFunction(epmName, function);
        }

        // An assembly's types, but for those that cannot load here (a WPF type under Mono).
        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        // A call of the hub as the XLL makes it: each value goes to its parameter as it is, Missing too (MethodInfo.Invoke
        // refuses Missing for a parameter that has no default value).
        private static Func<object, object[], object> Caller(MethodInfo hub)
        {
            var target = Expression.Parameter(typeof(object), "target");
            var values = Expression.Parameter(typeof(object[]), "values");
            var arguments = hub.GetParameters().Select((p, i) => (Expression)Expression.Convert(Expression.ArrayIndex(values, Expression.Constant(i)), p.ParameterType));
            var call = Expression.Call(Expression.Convert(target, hub.DeclaringType), hub, arguments);
            return Expression.Lambda<Func<object, object[], object>>(Expression.Convert(call, typeof(object)), target, values).Compile();
        }

        // The hub's arguments: the number, then the formula's arguments on the parameters the function takes them on
        // (order), else in order, by value where the function reads a value (byValue); the caller-cell parameter gets the
        // calling cell, and the value parameters of a cell reference (validRefValue, refValue) whether the referenced cell
        // holds a number, and that number.
        private static object[] Arguments(Excel.Application application, MethodInfo hub, int number, string[] order, string[] byValue, object[] args)
        {
            var parameters = hub.GetParameters();
            var names = order ?? parameters.Skip(1).Select(p => p.Name).ToArray();
            var given = new Dictionary<string, object>();
            for (int i = 0; i < names.Length && i < args.Length; i++)
                given[names[i]] = args[i];
            var last = names.Length == 0 ? null : parameters.FirstOrDefault(p => p.Name == names[names.Length - 1]);
            if (args.Length > names.Length && last != null && last.ParameterType == typeof(string) && (last.Name == "memberList" || last.Name == "members"))
                given[last.Name] = string.Join(",", args.Skip(names.Length - 1).Select(a => Argument(a, typeof(string))));
            var values = new object[parameters.Length];
            values[0] = number;
            object reference;
            given.TryGetValue("cellReference", out reference);
            var referenced = (reference as Excel.Range)?.Value2 ?? (reference is Missing ? null : reference);
            for (int i = 1; i < parameters.Length; i++)
            {
                object arg;
                if (parameters[i].Name == "cellCaller")
                    values[i] = application.get_Caller(Type.Missing);
                else if (parameters[i].Name == "validRefValue")
                    values[i] = referenced is double || referenced is decimal || referenced is int;
                else if (parameters[i].Name == "refValue")
                    values[i] = referenced is double || referenced is decimal || referenced is int ? Convert.ToDecimal(referenced, CultureInfo.InvariantCulture) : 0m;
                else if (given.TryGetValue(parameters[i].Name, out arg) && byValue.Contains(parameters[i].Name))
                    values[i] = arg is Excel.Range range ? range.Value2 : arg;
                else
                    values[i] = Argument(given.TryGetValue(parameters[i].Name, out arg) ? arg : Type.Missing, parameters[i].ParameterType);
            }
            return values;
        }

        // What Excel passes for an argument of the parameter's type: a reference's value for a value type or text
        // (the reference itself for an object), and for a missing one Missing, "", 0 or False.
        private static object Argument(object arg, Type type)
        {
            if (type == typeof(object))
                return arg;
            var range = arg as Excel.Range;
            var value = range != null ? range.Value2 : arg is Missing ? null : arg;
            if (type == typeof(string))
                return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
            return value == null ? Activator.CreateInstance(type) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
