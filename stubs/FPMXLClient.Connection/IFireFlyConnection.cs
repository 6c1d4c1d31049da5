// Stand-in for FPMXLClient.Connection.IFireFlyConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial interface IFireFlyConnection
    {
        dynamic ConnectionDescriptor { get; }
        dynamic GetDefaultOlapApplication(string queryName);
        global::FPMXLClient.OlapUtilities.Variables.IVariable GetQueryInputDisabledVariable(object applicationName, string variableName);
        string InitializeOlapApplication(string technicalQueryName, string queryDisplayName, bool arg2);
        string InitializeOlapApplication(global::FPMXLClient.OlapUtilities.Variables.VariableContainer variableContainer, bool activeApp);
        void LoadDimensionMembers(object olapApplication, object dimension, object code, object arg3, bool arg4);
        void SetModel(string selectedModel);
    }
}
