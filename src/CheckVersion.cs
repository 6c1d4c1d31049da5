using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using FPMXLClient.Logging;

namespace FPMXLClient
{
    /// <summary>
    /// Used to provde the Install Path and the .Net framework in use
    /// to the VBA macros in Excel.
    /// </summary>
    [Guid("DEE6AFD7-F20E-4502-B83E-32D48E8D9DFF")]
    [ProgId("FPMXLClient.CheckVersion")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CheckVersion : ICheckVersion
    {
        public string GetNetFrameworkVersion()
        {
            return "NET4";
        }

        /// <summary>
        /// Method Get Installation Folder.
        /// </summary>
        public string GetInstallFolder()
        {
            string result;
            using (PerformanceTrace.StartMethodTrace(LevelLog.Verbose, "GetInstallFolder", LoggingCategory.AnalyzerOneAutomation))
            {
                try
                {
                    Assembly myAssembly = Assembly.GetAssembly(typeof(CheckVersion));
                    result = Path.GetDirectoryName(myAssembly.Location);
                }
                catch (Exception ex)
                {
                    result = "error";
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, ex);
                }
            }
            return result;
        }
    }
}
