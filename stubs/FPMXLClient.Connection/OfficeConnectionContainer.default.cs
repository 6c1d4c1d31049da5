// Stand-in for FPMXLClient.Connection.OfficeConnectionContainer, part of a library of the product that the repository does not hold.
// This part keeps the default connection of a container for its office document (the worksheet, document or presentation),
// as DocumentOptionsRepository keeps the sheet's options: a wrapper made anew for the same document finds it again.
using System.Runtime.CompilerServices;
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public partial class OfficeConnectionContainer
    {
        private static readonly ConditionalWeakTable<object, StrongBox<ConnectionDescriptor>> DefaultConnections = new ConditionalWeakTable<object, StrongBox<ConnectionDescriptor>>();
        private ConnectionDescriptor _defaultConnectionDescriptor;

        private ConnectionDescriptor DefaultConnection
        {
            get
            {
                var document = GetOfficeDocument();
                if (document == null)
                    return _defaultConnectionDescriptor;
                return DefaultConnections.TryGetValue(document, out var kept) ? kept.Value : null;
            }
            set
            {
                var document = GetOfficeDocument();
                if (document == null)
                    _defaultConnectionDescriptor = value;
                else
                    DefaultConnections.GetValue(document, d => new StrongBox<ConnectionDescriptor>()).Value = value;
            }
        }
    }
}
