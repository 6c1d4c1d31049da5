namespace FPMXLClient.Host
{
    internal static partial class Program
    {
        // Commands of the worksheet functions and macros: run <macro>.
        private static bool RunMacroCommand(string command, string[] args) => false;
    }
}
