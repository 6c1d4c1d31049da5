// Stand-in for FPMXLClient.Connection.IConnectionExtension, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial interface IConnectionExtension
    {
        string Caption { get; }
        global::FPMXLClient.Common.ConnectionDescriptor ConnectionDescriptorInstance { get; }
        global::FPMXLClient.Common.ConnectionClass ConnectionType { get; }
        Extensibility.ConnectionEditorUserControl GetEditorInstance(System.Windows.Forms.Form parent);
        string ProviderName { get; }
        global::FPMXLClient.RibbonUtilies.CompatibleOfficeApplicationType Type { get; }
        string UniqueID { get; }
        IUserConnection UserConnectionInstance { get; }
        bool Visible { get; }
    }
}
