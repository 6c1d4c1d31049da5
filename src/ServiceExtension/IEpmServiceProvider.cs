/*
 * Declares discovery of supported providers and services as strings, and lookup of a provider by
 * name, returned as the requested reference type.
 */
namespace FPMXLClient.ServiceExtension
{
    using System.Collections.Generic;
    using log4net;

    public interface IEpmServiceProvider
    {
        List<string> GetSupportedProvidersAndServices();
        T GetServiceProvider<T>(string providerName) where T : class;
    }
}
