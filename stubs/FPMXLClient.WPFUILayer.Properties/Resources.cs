// Stand-in for FPMXLClient.WPFUILayer.Properties.Resources, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.WPFUILayer.Properties
{
    public partial class Resources
    {
        public static string ConnectionsPageTabTitle => "Connections page tab title";
        public static string DisaggregationWarningMessage => "Disaggregation warning message";
        public static string DisaggregationWindowTitle => "Disaggregation window title";
        public static string VariablePrompt_InvalidValue => "Variable prompt invalid value";
        public static string VariablePromptQueryNameDontExist => "Variable prompt query name dont exist";
        public static string VariablePromptQueryNameExist => "Variable prompt query name exist";
    }
}
