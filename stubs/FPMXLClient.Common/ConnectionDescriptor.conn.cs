// Stand-in for FPMXLClient.Common.ConnectionDescriptor (product library): the IConnectionDescriptor service form of a connection descriptor.
namespace FPMXLClient.Common
{
    public partial class ConnectionDescriptor : IConnectionDescriptor
    {
        string IConnectionDescriptor.GetApplicationName() => GetApplicationName();
        // The stand-in knows no HANA connection descriptor.
        bool IConnectionDescriptor.IsHana() => false;
        void IConnectionDescriptor.SetApplicationName(string fullyQualifiedApplicationName) => SetApplicationName(fullyQualifiedApplicationName);
    }
}
