namespace FPMXLClient.Actions.Bpf
{
    using System.Windows;
    using Actions.Data.Model;
    using Actions.Infrastructure;
    using global::FPMXLClient.Interfaces.Bpf;
}
