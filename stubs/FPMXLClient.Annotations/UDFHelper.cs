// Stand-in for FPMXLClient.Annotations.UDFHelper and for the XLL that the add-in registers beside its assembly
// (EPMXLL.xll, EPMXLL2003.xll), neither of which the repository holds. RegisterAll does the XLL's part with the
// in-memory Excel: one worksheet function per member of the FnNumHub* enums (EVUSRNum -> EVUSR) that calls the hub
// method of TechnicalCategory the numbers belong to (FnNumHubS -> EPMHubS, its _2003 form when the add-in runs as
// Office 2003) with the number first and the formula's arguments in the hub's parameter order; and one command per
// parameterless bool method of TechnicalCategory (the macros that menu items and buttons name), run by Application.Run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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

        public static void RegisterAll(Excel.Application application)
        {
            // The object is made from its ProgId, as COM makes it from the registration of the class that carries it.
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).First(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == ProgId);
            var functions = Activator.CreateInstance(type);
            foreach (var numbers in Types(type.Assembly).Where(t => t.IsEnum && t.Name.StartsWith("FnNumHub", StringComparison.Ordinal)))
                foreach (var member in Enum.GetNames(numbers))
                {
                    var name = member.Substring(0, member.Length - "Num".Length);
                    string hubName;
                    if (!OtherHubs.TryGetValue(name, out hubName))
                        hubName = "EPMHub" + numbers.Name.Substring("FnNumHub".Length);
                    var hub = (FPMXlGlobals.Office2003 ? type.GetMethod(hubName + "_2003") : null) ?? type.GetMethod(hubName);
                    var number = Convert.ToInt32(Enum.Parse(numbers, member), CultureInfo.InvariantCulture);
                    application.RegisterFunction(name, args => hub.Invoke(functions, Arguments(application, hub, number, args)));
                }
            foreach (var command in type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.ReturnType == typeof(bool) && m.GetParameters().Length == 0))
                application.RegisterCommand(command.Name, args => command.Invoke(functions, null));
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

        // The hub's arguments: the number, then the formula's arguments in order; the caller-cell parameter gets the calling cell.
        private static object[] Arguments(Excel.Application application, MethodInfo hub, int number, object[] args)
        {
            var parameters = hub.GetParameters();
            var values = new object[parameters.Length];
            values[0] = number;
            int next = 0;
            for (int i = 1; i < parameters.Length; i++)
                values[i] = parameters[i].Name == "cellCaller" ? application.get_Caller(Type.Missing)
                    : Argument(next < args.Length ? args[next++] : Type.Missing, parameters[i].ParameterType);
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
