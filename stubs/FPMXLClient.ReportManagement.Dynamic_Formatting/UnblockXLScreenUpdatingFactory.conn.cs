// Stand-in for FPMXLClient.ReportManagement.Dynamic_Formatting.UnblockXLScreenUpdatingFactory (product library): the IUnblockXLScreenUpdating service that ObjectHelper registers.
namespace FPMXLClient.ReportManagement.Dynamic_Formatting
{
    public partial class UnblockXLScreenUpdatingFactory : global::FPMXLClient.Common.IUnblockXLScreenUpdating
    {
        // The stand-in host keeps no screen-updating lock, so the scope has nothing to restore.
        public System.IDisposable Get() => new Scope();

        private sealed class Scope : System.IDisposable
        {
            public void Dispose() { }
        }
    }
}
