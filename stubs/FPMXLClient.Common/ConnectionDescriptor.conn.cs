// Stand-in for FPMXLClient.Common.ConnectionDescriptor (product library): the IConnectionDescriptor service form of a connection descriptor.
namespace FPMXLClient.Common
{
    public partial class ConnectionDescriptor : IConnectionDescriptor
    {
        dynamic IConnectionDescriptor.GetApplicationName() => GetApplicationName();
        // The stand-in knows no HANA connection descriptor.
        dynamic IConnectionDescriptor.IsHana() => false;
        void IConnectionDescriptor.SetApplicationName(string fullyQualifiedApplicationName) => SetApplicationName(fullyQualifiedApplicationName);
    }
}
