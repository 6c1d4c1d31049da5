// Stand-in for FPMXLClient.OlapUtilities.ResultSetService.VariablePromptViewSilentModeException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.ResultSetService
{
    public partial class VariablePromptViewSilentModeException : System.Exception
    {
        public VariablePromptViewSilentModeException() {  }
        public VariablePromptViewSilentModeException(string message) : base(message) { }
    }
}
