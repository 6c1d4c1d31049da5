// Stand-in for FPMXLClient.Connection.IConnectionExtension, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial interface IConnectionExtension
    {
        dynamic Caption { get; }
        dynamic ConnectionDescriptorInstance { get; }
        dynamic ConnectionType { get; }
        Extensibility.ConnectionEditorUserControl GetEditorInstance(object arg0);
        dynamic ProviderName { get; }
        dynamic Type { get; }
        string UniqueID { get; }
        IUserConnection UserConnectionInstance { get; }
        bool Visible { get; }
    }
}
