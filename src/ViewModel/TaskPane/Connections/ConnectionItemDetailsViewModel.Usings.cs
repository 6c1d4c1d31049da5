namespace FPMXLClient.ViewModel.TaskPane.Connections
{
    using global::FPMXLClient.Connection;
    using global::FPMXLClient.Interfaces.TaskPane.Connections;
    using global::FPMXLClient.OlapUtilities;
    using FPMXLClient.BPCProxy;
}
