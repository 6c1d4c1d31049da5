using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.ServiceExtension
{
    /// <summary>
    /// This class will be responsible to get the list of IEpmServiceProvider interfaces 
    /// implemented by the loaded ribbon extension and returns the right service extension 
    /// for a given provider.
    /// </summary>
    public class ServiceExtensionManager
    {
        #region Variables

        // declared the variable to store the mapping between provider(+ service) and provider extension
        private static Dictionary<string, IEpmServiceProvider> _providerNameToService;

        #endregion

        /// <summary>
        /// returns the service object implemented the given service for the given provider. 
        /// It checks for the first non null value and returns that, even if there are
        /// more than one service installed for the same service
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="providerName"></param>
        /// <returns></returns>
        public static T GetServiceExtension<T>(string providerName) where T : class
        {
            // collect all the Ribbon extensions with IEpmServiceProvider interfaces            
            if (_providerNameToService == null)
            {
                FillProviderMap();
            }

            if (_providerNameToService == null || _providerNameToService.Count <= 0)
            {
                return null;
            }

            IEpmServiceProvider serviceProvider;
            string serviceIdentifier = GetServiceIndentifier<T>(providerName);
            if (_providerNameToService.TryGetValue(serviceIdentifier, out serviceProvider))
            {
                return serviceProvider.GetServiceProvider<T>(providerName);
            }

            return null;
        }

        /// <summary>
        /// This method returns the service identifier which is generated from the provider name 
        /// and service type name
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="providerName"></param>
        /// <returns></returns>
        public static string GetServiceIndentifier<T>(string providerName) where T : class
        {
            return string.Format("{0}_{1}", providerName, typeof(T).Name);
        }

        /// <summary>
        /// Method to collect all the Ribbon extensions with IEpmServiceProvider interfaces
        /// </summary>
        private static void FillProviderMap()
        {
            _providerNameToService = new Dictionary<string, IEpmServiceProvider>();
            foreach (IEpmRibbonExtensibility extension in RibbonReader.RibbonReader.Extensions)
            {
                IEpmServiceProvider serviceProvider = extension as IEpmServiceProvider;

                // if the ribbon extension implements  a service interface
                if (serviceProvider != null)
                {
                    // gets the list of providers and service the serviceProvider implements
                    List<string> supportedProviders = serviceProvider.GetSupportedProvidersAndServices();

                    if (supportedProviders != null)
                    {
                        foreach (string supportedProvider in supportedProviders)
                        {
                            // if a service is already registered for the same provider and 
                            // implementing the same service..raise error...
                            if (_providerNameToService.ContainsKey(supportedProvider))
                            {
                                LogTraceHelper.Error(
                                    LoggingCategory.RibbonUtilities,
                                    "A service provider is already registred for provider " + supportedProvider);
                                continue;
                            }
                            // else add the service provider to the global dictionary
                            _providerNameToService.Add(supportedProvider, serviceProvider);
                        }
                    }
                }
            }
        }
    }
}
