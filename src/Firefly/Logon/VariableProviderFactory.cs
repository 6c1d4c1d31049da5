using FPMXLClient.Connection.Firefly.Variables;

namespace FPMXLClient.Firefly.Logon
{
    /// <summary>
    /// Creates the automation variable provider, or the logon variable provider for any other type
    /// </summary>   
    public class VariableProviderFactory : IVariableProviderFactory
    {
        public IVariableProvider CreateVariableProvider(VariableProviderType type)
        {
            switch(type)
            {
                case VariableProviderType.AutomationProvider: return new AutomationVariableProvider();
                default: return new FireflyLogonVariableProvider();
            }
        }
    }
}
