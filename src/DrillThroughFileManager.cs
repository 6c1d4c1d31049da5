/*
 * Loads drill-through definitions from DrillThrough.xml in the application data folder into two
 * static lists, one for cube drill-throughs and one for SAP table drill-throughs.
 * ReadDrillThroughFileFromXsd clears both lists and deserializes the file. It follows at most one
 * redirection to another file, then passes the result to the cube reader and the SAP reader. Each
 * reader copies the usable entries and uses ReadDrillThroughInfos for callbacks and connection
 * settings. Errors are logged and not thrown, so callers see either empty lists or the entries
 * added before the failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using FPMXLClient.Common;
using FPMXLClient.Logging;
using FPMXLClient.Common.Properties;

namespace FPMXLClient
{
    public static class DrillThroughFileManager
    {
        /// <summary>
        /// Backing field for the lazily built serializer; it is created on first access and reused
        /// for both the main file and any redirection file.
        /// </summary>
        static XmlSerializer _xmlSerializerField;
        static XmlSerializer _xmlSerializer
        {
            get
            {
                if (_xmlSerializerField == null)
                {
                    // Building an XmlSerializer is costly because it generates serialization code
                    // for the type, so one instance is kept and reused.
                    _xmlSerializerField = new XmlSerializer(typeof(DrillThroughToApplication));
                }
                return _xmlSerializerField;
            }
        }

        static XmlReader CreateSafeReader(Stream stream)
        {
            // DTD declarations are skipped and no resolver is set, so the reader fetches no
            // external documents or entities while it parses drill-through files.
            return XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });
        }

        /// <summary>
        /// Define the list of DrillThroughToCube
        /// </summary>
        public static List<DrillThroughToCube> DrillThroughToCubeList { get; private set; }
        /// <summary>
        /// Define the list of DrillThroughToSAPTable
        /// </summary>
        public static List<DrillThroughToSAPTable> DrillThroughToSAPList { get; private set; }
        /// <summary>
        /// Read the Drill Through file
        /// </summary>
        public static void ReadDrillThroughFileFromXsd()
        {
            // The resets and the new lists come before the file check, so a missing or unreadable
            // file leaves empty lists rather than the entries of an earlier read.
            DrillThroughToCube.ResetDrillThroughId();
            DrillThroughToSAPTable.ResetDrillThroughId();
            DrillThroughToCubeList = new List<DrillThroughToCube>();
            DrillThroughToSAPList = new List<DrillThroughToSAPTable>();

            string DrillThroughFile = Path.Combine(FPMXlConst.ApplicationDataBaseFolderPath, "DrillThrough.xml");

            if (!File.Exists(DrillThroughFile))
                return;

            try
            {
                DrillThroughToApplication currentDrillToApp;
                using (FileStream fs = new FileStream(DrillThroughFile, FileMode.Open, FileAccess.Read))
                using (XmlReader reader = CreateSafeReader(fs))
                    currentDrillToApp = _xmlSerializer.Deserialize(reader) as DrillThroughToApplication;
                // A null result is logged as a read error for the main file, and the lists stay
                // empty.
                if (currentDrillToApp == null)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, string.Format(Resources.ReadXmlFileError, DrillThroughFile));
                    return;
                }
                string redirectionFile = null;
                if (currentDrillToApp.Redirection != null)
                    redirectionFile = currentDrillToApp.Redirection.File;
                // A non-empty Redirection.File replaces the whole content of DrillThrough.xml with
                // that file. The redirected file's own Redirection element is not examined, so
                // only one hop is taken.
                if (!string.IsNullOrEmpty(redirectionFile))
                {
                    currentDrillToApp = ReadRedirectionFile(redirectionFile, DrillThroughFile);
                    if (currentDrillToApp == null)
                        return;
                }
                // Without a DrillThroughList there is nothing to copy, and both lists stay empty.
                if (currentDrillToApp.DrillThroughList == null)
                    return;
                ReadDrillThroughToCubes(currentDrillToApp);
                ReadDrillThroughToSAPTable(currentDrillToApp);
            }
            catch (Exception ex)
            {
                // Any exception from parsing, from the redirection read or from the readers ends
                // the read here. Entries already appended stay in the lists, and the log names
                // DrillThrough.xml even when the redirected file failed.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, string.Format(Resources.ReadXmlFileError, DrillThroughFile), ex);
            }
        }

        private static void ReadDrillThroughToCubes(DrillThroughToApplication drillToApp)
        {
            if (drillToApp.DrillThroughList.DrillThroughToCubeInfo == null || drillToApp.DrillThroughList.DrillThroughToCubeInfo.Count() < 1)
                return;
            foreach (var drillToCube in drillToApp.DrillThroughList.DrillThroughToCubeInfo)
            {
                var displayName = drillToCube.DisplayName;
                var mdxQuery = drillToCube.MDXQuery;
                // Entries without a display name or an MDX query are skipped without a log entry.
                if (string.IsNullOrEmpty(displayName) || string.IsNullOrEmpty(mdxQuery))
                    continue;
                DrillThroughToCube currentDrillToCube = new DrillThroughToCube(displayName, mdxQuery);
                currentDrillToCube.DisplayProperty = drillToCube.DisplayProperty;
                currentDrillToCube.DisplayDescription = drillToCube.DisplayDescription;
                ReadDrillThroughInfos(currentDrillToCube, drillToCube);
                DrillThroughToCubeList.Add(currentDrillToCube);
            }
        }

        private static void ReadDrillThroughToSAPTable(DrillThroughToApplication drillToApp)
        {
            if (drillToApp.DrillThroughList.DrillThroughToSAPTableInfo == null || drillToApp.DrillThroughList.DrillThroughToSAPTableInfo.Count() < 1)
                return;
            foreach (var drillToSAP in drillToApp.DrillThroughList.DrillThroughToSAPTableInfo)
            {
                var displayName = drillToSAP.DisplayName;
                var tableName = drillToSAP.Query.Table;
                int queryMaxRows;
                if (string.IsNullOrEmpty(displayName) || string.IsNullOrEmpty(tableName))
                    continue;
                // MaxRows defaults to -1 when it is absent or empty. A present value goes through
                // int.TryParse: "500" gives 500, while a non-numeric value such as "abc" gives 0,
                // because TryParse writes 0 when it fails.
                queryMaxRows = -1;
                if (!string.IsNullOrEmpty(drillToSAP.Query.MaxRows))
                    int.TryParse(drillToSAP.Query.MaxRows, out queryMaxRows);
                DrillThroughToSAPTable drillThroughToSAP = new DrillThroughToSAPTable(displayName, tableName, queryMaxRows);
                // Fields are appended to the list that the DrillThroughToSAPTable constructor
                // created; that list is not replaced.
                if (drillToSAP.Query.Fields != null && drillToSAP.Query.Fields.Count() > 0)
                    drillThroughToSAP.Query.Fields.AddRange(drillToSAP.Query.Fields);
                if (drillToSAP.Query.Filters != null && drillToSAP.Query.Filters.Count() > 0)
                {
                    // Filters are joined into one condition with AND between them: ["A = 1", "B =
                    // 2"] becomes "A = 1 AND B = 2". A single filter is used unchanged.
                    bool isFirst = true;
                    StringBuilder fb = new StringBuilder();
                    foreach (string filter in drillToSAP.Query.Filters)
                    {
                        if (isFirst)
                        {
                            fb.Append(filter);
                            isFirst = false;
                        }
                        else
                        {
                            fb.Append(" AND " + filter);
                        }
                    }
                    drillThroughToSAP.Query.Filter = fb.ToString();
                }
                ReadDrillThroughInfos(drillThroughToSAP, drillToSAP);
                DrillThroughToSAPList.Add(drillThroughToSAP);
            }
        }

        /// <summary>
        /// Copies the settings shared by both drill-through kinds from the deserialized entry onto
        /// the built object. Callback names are copied only when non-empty. IsEPMSheet is set to
        /// false only for the text FALSE in any letter case, such as "false" or "False"; any other
        /// value leaves the object's own default.
        /// </summary>
        private static void ReadDrillThroughInfos<T>(IDrillThrough currentDrillThrough, T xmlDT) where T : class, IDrillThroughFromXsd
        {
            var connectionInfo = xmlDT.ConnectionInfo;
            if(!string.IsNullOrEmpty(xmlDT.VBAFunctionAfterDrillThrough))
                currentDrillThrough.VBAAfter = xmlDT.VBAFunctionAfterDrillThrough;
            if (!string.IsNullOrEmpty(xmlDT.VBAFunctionBeforeDrillThrough))
                currentDrillThrough.VBABefore = xmlDT.VBAFunctionBeforeDrillThrough;
            if (!string.IsNullOrEmpty(xmlDT.IsEPMSheet) && xmlDT.IsEPMSheet.ToUpper().Equals("FALSE"))
                currentDrillThrough.IsEPMSheet = false;
            if (connectionInfo != null)
            {
                var connection = connectionInfo.Connection;
                var commandText = connectionInfo.CommandText;
                var epmProviderAuthenticationMethod = connectionInfo.EPMProviderAuthenticationMethod;
                var useNavigationAttribute = connectionInfo.UseNavigationAttribute;
                var xmlaTargetApplication = connectionInfo.XMLATargetApplication;
                var bigVolume = connectionInfo.BigVolume;
                // If at least one of the six connection values is present, the entry is marked as
                // not mono-server and each non-empty value is stored under its fixed key. When all
                // six are empty, the object keeps its defaults and gets no keys, even when a
                // ConnectionInfo element exists.
                if (!string.IsNullOrEmpty(connection) || !string.IsNullOrEmpty(commandText) || !string.IsNullOrEmpty(bigVolume)
                    || !string.IsNullOrEmpty(epmProviderAuthenticationMethod) || !string.IsNullOrEmpty(xmlaTargetApplication)
                    || !string.IsNullOrEmpty(useNavigationAttribute))
                {
                    currentDrillThrough.IsMonoServer = false;
                    if (!string.IsNullOrEmpty(connection))
                        currentDrillThrough.ConnectionInfo.Add("CONNECTION", connection);
                    if (!string.IsNullOrEmpty(commandText))
                        currentDrillThrough.ConnectionInfo.Add("COMMANDTEXT", commandText);
                    if (!string.IsNullOrEmpty(bigVolume))
                        currentDrillThrough.ConnectionInfo.Add("BigVolume", bigVolume);
                    if (!string.IsNullOrEmpty(epmProviderAuthenticationMethod))
                        currentDrillThrough.ConnectionInfo.Add("EPMProviderAuthenticationMethod", epmProviderAuthenticationMethod);
                    if (!string.IsNullOrEmpty(xmlaTargetApplication))
                        currentDrillThrough.ConnectionInfo.Add("XMLATargetApplication", xmlaTargetApplication);
                    if (!string.IsNullOrEmpty(useNavigationAttribute))
                        currentDrillThrough.ConnectionInfo.Add("UseNavigationAttribute", useNavigationAttribute);
                }
            }
        }

        /// <summary>
        /// Resolves and deserializes the redirection target, and returns null after logging when it
        /// can't be found. The path is first tested as given; a relative path is then resolved
        /// against the process's current directory. If that test fails and the path is relative, it
        /// is retried under the application data folder. A rooted path that does not exist is not
        /// retried.
        /// </summary>
        private static DrillThroughToApplication ReadRedirectionFile(string redirectionFile, string drillThroughFileName)
        {
            var isValid = File.Exists(redirectionFile);
            if(!isValid && !Path.IsPathRooted(redirectionFile))
            {
                redirectionFile = Path.Combine(FPMXlConst.ApplicationDataBaseFolderPath, redirectionFile);
                isValid = File.Exists(redirectionFile);
            }
            if (!isValid)
            {
                // The logged path is the last one tried, which is the combined path when the
                // relative fallback was used.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, string.Format(Resources.RedirectionFileError, redirectionFile, drillThroughFileName));
                return null;
            }
            DrillThroughToApplication currentDrillToApp;
            // Parse errors here are not caught locally; they propagate to the catch block in
            // ReadDrillThroughFileFromXsd.
            using (var fs = new FileStream(redirectionFile, FileMode.Open, FileAccess.Read))
            using (var reader = CreateSafeReader(fs))
                currentDrillToApp = (DrillThroughToApplication)_xmlSerializer.Deserialize(reader);
            if (currentDrillToApp == null)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, string.Format(Resources.ReadXmlFileError, redirectionFile));
                return null;
            }
            return currentDrillToApp;
        }
    }
}
