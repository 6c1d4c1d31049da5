// Stand-in for FPMXLClient.Persistence.Entities.MessageResult, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence.Entities
{
    public enum MessageResult
    {
        DIALOG_ABORT,
        DIALOG_CANCEL,
        DIALOG_IGNORE,
        DIALOG_NO,
        DIALOG_NONE,
        DIALOG_OK,
        DIALOG_RETRY,
        DIALOG_YES,
    }
}
