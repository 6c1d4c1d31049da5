// Stand-in for FPMXLClient.Common.SeverityIcon, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public enum SeverityIcon
    {
        Asterisk,
        Critical,
        Error,
        Info,
        Information,
        NONE,
        PROCESS_ERROR,
        Stop,
        SYSTEM_HALT,
        SYSTEM_RECOVERABLE,
        SYSTEM_WARNING,
        TASK_ERROR,
        USER_INFO,
        USER_QUESTION,
        USER_WARNING,
        Warning,
    }
}
