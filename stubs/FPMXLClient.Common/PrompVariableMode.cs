// Stand-in for FPMXLClient.Common.PrompVariableMode, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public enum PrompVariableMode
    {
        ActiveQuery,
        All,
        Locked,
        Mandatory,
        // The prompt of the active query treats the applications that depend on it, the prompt of all queries every
        // connected application (AddIn.PromptVariables switches on these names).
        TreatAllConnectedApplications = All,
        TreatDependentApplicationOnly = ActiveQuery,
    }
}
