// Stand-in for FPMXLClient.Common.ConnectionDescriptor, part of a library of the product that the repository does not hold.
// Whether another descriptor points to the same server (the answer of AreOnSameServer); the name it is shown by.
namespace FPMXLClient.Common
{
    public partial class ConnectionDescriptor
    {
        public bool IsOnSameServer(object connectionDescriptor) => AreOnSameServer(this, connectionDescriptor);

        public string DefaultName => GetDisplayName();
    }
}
