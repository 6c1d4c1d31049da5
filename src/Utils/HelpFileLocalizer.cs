/*
 * Finds the local HTML help start page next to the add-in assembly, preferring the folder of the
 * configured application language and falling back to English.
 */
using System;
using System.IO;
using System.Reflection;

using FPMXLClient.Logging;

namespace FPMXLClient.Utils
{
    public class HelpFileLocalizer
    {
        public Uri HelpUri { get; set; }

        /// <summary>
        /// Relative to the assembly folder; with language "de" this gives help\de\html\default.htm.
        /// </summary>
        public const string g_helpPathPattern = "help\\{0}\\html\\default.htm";

        public HelpFileLocalizer()
        {
            var assembly = Assembly.GetAssembly(typeof(AddIn));
            string assemblyPath = assembly.Location;

            var fileInfo = new FileInfo(assemblyPath);
            if (fileInfo.Directory == null)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, string.Format("assemblyPath.Directory is null, assembly path is {0}", assemblyPath));
                // HelpUri stays null when the assembly has no directory.
                return;
            }

            string directory = fileInfo.Directory.ToString();
            string language = Common.AddInConfiguration.ApplicationLanguage;

            fileInfo = new FileInfo( Path.Combine(directory, string.Format(g_helpPathPattern, language)));
            if( fileInfo.Exists)
            {
                HelpUri = new Uri(@"file://" + fileInfo.FullName);
            }
            else
            {
                // The English page is used without checking that it exists.
                fileInfo = new FileInfo(Path.Combine(directory, string.Format(g_helpPathPattern, "en")));
                HelpUri = new Uri(@"file://" + fileInfo.FullName);
            }
        }
    }
}
