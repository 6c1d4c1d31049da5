// Stand-in for WPFUILayer.Properties.Resources, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.Properties
{
    public partial class Resources
    {
        public static string ExecutePlanningFunctionAction => "Execute planning function action";
        public static string ExecutePlanningSequenceAction => "Execute planning sequence action";
        public static string PlanningFunctionsTabTitle => "Planning functions tab title";
        public static string VariablePrompt_InvalidValue => "Variable prompt invalid value";
        public static string VariablePromptQueryNameDontExist => "Variable prompt query name dont exist";
        public static string VariablePromptQueryNameExist => "Variable prompt query name exist";
    }
}
