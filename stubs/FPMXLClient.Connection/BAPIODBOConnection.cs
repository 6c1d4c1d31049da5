// Stand-in for FPMXLClient.Connection.BAPIODBOConnection, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class BAPIODBOConnection
    {
        public dynamic BapiVariablesManager { get; set; }
        public string[,] ExecuteDrillThroughToSAPTable(global::FPMXLClient.Common.DrillThroughSAPQuery query) => default;
        public global::FPMXLClient.OlapUtilities.IOlapApplication GetActiveApplication() => default;
        public dynamic LoadMemberProperties(global::FPMXLClient.OlapUtilities.IOlapApplication targetApplication, object targetFullId, bool arg2) => default;
        public static event EventHandler<global::FPMXLClient.Authentication.PasswordChangeEventArgs> PasswordChangeRequested;
        // Asks the add-in for the old and the new password of a user whose password the server says has expired.
        internal static void RequestPasswordChange(object sender, global::FPMXLClient.Authentication.PasswordChangeEventArgs e) => PasswordChangeRequested?.Invoke(sender, e);
        public System.Collections.Generic.Dictionary<string, global::FPMXLClient.OlapUtilities.Member> SearchMemberOnProperty(string stringToIdentifyMember, object extactMatchString, object name, global::FPMXLClient.OlapUtilities.Dimension targetDimension, global::FPMXLClient.OlapUtilities.Hierarchy targetHierarchy, global::FPMXLClient.OlapUtilities.IOlapApplication targetApplication) => default;
        public dynamic VariableContainer { get; set; }
    }
}
