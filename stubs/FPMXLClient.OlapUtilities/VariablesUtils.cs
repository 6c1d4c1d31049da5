// Stand-in for FPMXLClient.OlapUtilities.VariablesUtils, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class VariablesUtils
    {
        public static void SetVariableValueFromString(string variableValue, object olapVariable, object application, object arg3, object arg4) { }
        public static void SetVariableValueFromString(object arg0, object destination, object arg2, global::FPMXLClient.ReportManagement.Overload.MembersSelecParser.SelectionParser arg3) { }
    }
}
