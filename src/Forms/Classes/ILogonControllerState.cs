/*
 * Declares one state of a LogonController that also serves credentials, with Initialize, Execute
 * and Clean steps and a back-reference to its controller.
 */
namespace FPMXLClient.Forms.Classes
{
    public interface ILogonControllerState : ICredentialsService
    {
        LogonController Context { get; }

        void Initialize();

        void Clean();

        void Execute();
    }
}
