// Stand-in for FPMXLClient.Connection.ADONET_ODBOConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ADONET_ODBOConnection
    {
        public dynamic BimcVariablesManager { get; set; }
        public System.Collections.Generic.List<CUBE_SCHEMA> GetCubeProperties() => default;
        public static event EventHandler<global::FPMXLClient.Authentication.SAMLBearer.NeedSecurityTokenEventArgs> NeedSecurityTokenEventHandler;
        public global::FPMXLClient.OlapUtilities.Variables.VariableContainer VariableContainer { get; set; }
    }
}
