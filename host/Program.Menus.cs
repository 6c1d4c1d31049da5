namespace FPMXLClient.Host
{
    internal static partial class Program
    {
        // Commands of the command bars: menu [bar], menuclick <path>, rightclick <cell>.
        private static bool RunMenuCommand(string command, string[] args) => false;
    }
}
