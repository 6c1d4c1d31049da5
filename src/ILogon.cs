/*
 * Exposes a logon operation run by Perform, with a settable FullConnect flag and
 * CredentialsService, and a read-only Connection and AutoUpdateController.
 */
namespace FPMXLClient
{
    using FPMXLClient.Common;
    using FPMXLClient.Common.AutoUpdate;
    using FPMXLClient.Connection;

    public interface ILogon
    {
        bool FullConnect { get; set; }

        IConnection Connection { get; }

        FPMXLClient.Common.AutoUpdate.IAutoUpdateController AutoUpdateController { get; }

        ICredentialsService CredentialsService { get; set; }

        bool Perform();
    }
}
