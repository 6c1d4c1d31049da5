// Stand-in for FPMXLClient.Connection.VbaEventCaller, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class VbaEventCaller
    {
        public static void AfterCurrentViewChange() { }
        public static dynamic AfterExpand() => default;
        public static dynamic AfterRefresh() => default;
        public static void AfterSubmit() { }
        public static bool BeforeCurrentViewChange() => default;
        public static dynamic BeforeExpand() => default;
        public static bool BeforeRefresh() => default;
        public static bool BeforeSubmit() => default;
        public static object ExecMacro(string isEnabledCommand) => default;
        public static void ExecuteMacroNamed(string macroAfter) { }
        public static void OpenWorkbook() { }
        public static void RunMacro(string onActionMacro) { }
    }
}
