// Stand-in for FPMXLClient.Connection.ConfigurationHelper, part of a library of the product that the repository does not hold.
// Configuration is the add-in's own configuration: the System.Configuration.Configuration of the .config file next to
// the add-in assembly (FPMXLClient.dll.config), or the host's configuration when the add-in assembly is not loaded.
// The stand-in project does not reference System.Configuration, so the configuration is opened through reflection
// and handed out as dynamic; callers read it as they would the typed object (Configuration.AppSettings.Settings[key]).
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace FPMXLClient.Connection
{
    public partial class ConfigurationHelper
    {
        private const string SystemConfigurationAssembly = "System.Configuration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";
        private static readonly object Sync = new object();
        private static object _configuration;

        public static dynamic Configuration
        {
            get
            {
                lock (Sync)
                {
                    return _configuration ?? (_configuration = OpenConfiguration());
                }
            }
        }

        /// <summary>The value of an appSettings key of the add-in's configuration, or null when it has none.</summary>
        public static string GetAppSetting(string key)
        {
            dynamic configuration = Configuration;
            if (configuration == null || key == null)
            {
                return null;
            }

            dynamic element = configuration.AppSettings.Settings[key];
            return element == null ? null : (string)element.Value;
        }

        private static object OpenConfiguration()
        {
            Type manager = Assembly.Load(SystemConfigurationAssembly).GetType("System.Configuration.ConfigurationManager", true);
            Assembly addIn = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "FPMXLClient")
                ?? Assembly.GetEntryAssembly();
            string location = addIn == null || addIn.IsDynamic ? null : addIn.Location;
            if (!string.IsNullOrEmpty(location) && File.Exists(location))
            {
                return manager.GetMethod("OpenExeConfiguration", new[] { typeof(string) }).Invoke(null, new object[] { location });
            }

            Type userLevel = manager.Assembly.GetType("System.Configuration.ConfigurationUserLevel", true);
            return manager.GetMethod("OpenExeConfiguration", new[] { userLevel }).Invoke(null, new[] { Enum.ToObject(userLevel, 0) });
        }
    }
}
