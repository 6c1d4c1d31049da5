namespace FPMXLClient.Actions.Bpf
{
    using System.Windows;
    using Actions.Data.Model;
    using global::FPMXLClient.Interfaces.Bpf;
}
