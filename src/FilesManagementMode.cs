/*
 * Five file areas numbered 1 to 5; zero has no name.
 */
namespace FPMXLClient
{
    public enum FilesManagementMode
    {
        MYREPORTS = 1,
        MYINPUTSCHEDULES,
        REPORTS_LIBRARY,
        INPUTSCHEDULES_LIBRARY,
        REPORTS_ROOT
    }
}
