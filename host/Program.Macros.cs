using System;
using System.Linq;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;

namespace FPMXLClient.Host
{
    internal static partial class Program
    {
        // Commands of the worksheet functions and macros: run <macro> [args] (Application.Run, as VBA calls it); macro <name>
        // [value]: a VBA macro of the workbook, as the user writes one, which the in-memory Excel runs by name: it prints
        // 'macro <name>' and answers the value (True/False and numbers as such).
        private static bool RunMacroCommand(string command, string[] args)
        {
            if (command == "macro")
            {
                var value = args.Length > 1 ? ToParameter(args[1], typeof(object)) : null;
                typeof(Excel._Application).GetMethod("RegisterCommand", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(_app, new object[] { args[0], new Func<object[], object>(a => { Console.WriteLine("macro " + args[0]); return value; }) });
                return true;
            }
            if (command != "run")
                return false;
            Console.WriteLine(Show(_app.Run(args[0], args.Skip(1).ToArray<object>())));
            return true;
        }
    }
}
