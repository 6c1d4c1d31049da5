/*
 * Declares a delegate that takes a command and its infos and returns a string.
 */
namespace FPMXLClient
{
    public delegate string GetCommandInfoEvent(string command, Connect.CommandInfos commandInfos);
}
