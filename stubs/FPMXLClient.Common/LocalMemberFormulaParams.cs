// Stand-in for FPMXLClient.Common.LocalMemberFormulaParams, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class LocalMemberFormulaParams
    {
        public System.Collections.Generic.List<string> GetReportIdentList() => default;
        public static dynamic ParseLocalMemberFunction(string activeFormula, object arg1) => default;
        public static dynamic ParseLocalMemberFunction(string localMemberFormula) => default;
    }
}
