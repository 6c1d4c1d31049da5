// Stand-in for FPMXLClient.Connection.VbaEventCaller, part of a library of the product that the repository does not hold.
// It runs the workbook macros that the add-in calls around its operations (and the ribbon macros) through the host's
// Application.Run. A host without VBA (the in-memory Excel has no Run and no VBA project) has no macro to run:
// a call then returns null, the Before* hooks let the operation go on and the After* hooks report nothing to stop.
using System;

namespace FPMXLClient.Connection
{
    public partial class VbaEventCaller
    {
        // A hook runs the workbook macro of the hook's own name (BeforeRefresh, AfterRefresh, ...), if there is one.
        public static bool BeforeRefresh() => Allowed(ExecMacro(nameof(BeforeRefresh)));
        public static bool AfterRefresh() => Allowed(ExecMacro(nameof(AfterRefresh)));
        public static bool BeforeExpand() => Allowed(ExecMacro(nameof(BeforeExpand)));
        public static bool AfterExpand() => Allowed(ExecMacro(nameof(AfterExpand)));
        public static bool BeforeSubmit() => Allowed(ExecMacro(nameof(BeforeSubmit)));
        public static void AfterSubmit() => ExecMacro(nameof(AfterSubmit));
        public static bool BeforeCurrentViewChange() => Allowed(ExecMacro(nameof(BeforeCurrentViewChange)));
        public static void AfterCurrentViewChange() => ExecMacro(nameof(AfterCurrentViewChange));
        public static void OpenWorkbook() => ExecMacro(nameof(OpenWorkbook));
        public static void ExecuteMacroNamed(string macroName) => ExecMacro(macroName);
        public static void RunMacro(string macroName) => ExecMacro(macroName);

        // Runs the macro through the host's Application.Run and returns what it returns; null when the host has no
        // macro of that name or runs no VBA.
        public static object ExecMacro(string macroName)
        {
            if (string.IsNullOrEmpty(macroName)) return null;
            dynamic host = global::FPMXLClient.Office.OfficeApplicationManager.HostApplication;
            if (host == null) return null;
            try
            {
                return host.Run(macroName);
            }
            catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException)
            {
                return null; // the host has no Application.Run (no VBA)
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return null; // no macro of that name in the open workbooks
            }
        }

        // A hook's answer: a macro that returns False stops the operation; no macro, or any other answer, lets it go on.
        private static bool Allowed(object result) => !(result is bool b) || b;
    }
}
