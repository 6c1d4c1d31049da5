using System;
using System.Linq;

namespace FPMXLClient.Host
{
    internal static partial class Program
    {
        // Commands of the worksheet functions and macros: run <macro> [args] (Application.Run, as VBA calls it).
        private static bool RunMacroCommand(string command, string[] args)
        {
            if (command != "run")
                return false;
            Console.WriteLine(Show(_app.Run(args[0], args.Skip(1).ToArray<object>())));
            return true;
        }
    }
}
