// Stand-in for FPMXLClient.Common.CustomMembersEditorDialog, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class CustomMembersEditorDialog : System.Windows.Forms.Form
    {
        public CustomMembersEditorDialog(global::FPMXLClient.Connection.IConnection activeConnection, global::FPMXLClient.OlapUtilities.OlapApplication activeApplication) { Build(activeApplication, null, false); }
        public CustomMembersEditorDialog(global::FPMXLClient.Connection.IConnection activeConnection, global::FPMXLClient.OlapUtilities.OlapApplication activeApplication, global::FPMXLClient.OlapUtilities.CustomMember member, bool arg3) { Build(activeApplication, member, arg3); }
        public global::FPMXLClient.OlapUtilities.CustomMember CustomMember { get; set; }
    }
}
