/*
 * Records which query instances an Office workbook uses and which reports sit on each instance,
 * and returns the result as a UTF-8 JSON string. The entry method returns null unless a file is
 * given and the files-management server is FireFly. Otherwise it clears two maps, fills them from
 * connected reports on that same server and from the workbook's variable containers, and then
 * serializes them. The maps are instance fields shared across calls and cleared at the start of
 * each call.
 */
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.DataManager;
using FPMXLClient.DataManager.Conversion;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.ReportManagement;
using Microsoft.Office.Interop.Excel;
using log4net;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.XLServices.Data.Files.Model;
using FPMXLClient.DataManager.Business;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.DataManager.UI.Forms;
namespace FPMXLClient
{
    internal class FireflyOfficeFileInformation : IOfficeFileExtraInformation
    {
        /// <summary>
        /// Maps a query name to its distinct instance ids; the set drops an id reported again by
        /// another report.
        /// </summary>
        private Dictionary<string, HashSet<string>> _mapQueryToInstances;
        /// <summary>
        /// Maps an instance id to the report names using it; a list, so a repeated name is kept
        /// twice.
        /// </summary>
        private Dictionary<string, List<string>> _mapInstanceToReports;

        public FireflyOfficeFileInformation()
        {
            _mapQueryToInstances = new Dictionary<string, HashSet<string>>();
            _mapInstanceToReports = new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// Returns null when the file is null, when no files-management server is connected, or
        /// when that server is not FireFly.
        /// </summary>
        public string GetOfficeFileExtraInformation(IOfficeFile officeFile)
        {
            if (officeFile == null)
            {
                return null;
            }

            var containers = officeFile.GetAllContainers();
            ConnectionDescriptor cd = ConnectionManager.FilesManagementConnectedServerDescriptor;
            if (cd == null)
            {
                return null;
            }

            if (!cd.IsFireFly())
            {
                return null;
            }

            // Clearing here keeps entries from a previous call out of this result.
            Initialize();

            foreach(IOfficeConnectionContainer container in containers)
            {
                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(container);
                List<IDynamicReport> reports = reportManager.GetAllConnectedReports();
                if (reports == null || reports.Count == 0)
                {
                    continue;
                }

                foreach (IDynamicReport report in reports)
                {
                    ConnectionDescriptor scdReport = report.ConnectionDescriptor;
                    if (scdReport == null)
                    {
                        continue;
                    }

                    if (!scdReport.IsFireFly())
                    {
                        continue;
                    }

                    // Reports connected to a different server than the files-management descriptor
                    // are ignored.
                    if (ConnectionDescriptor.AreOnSameServer(cd, scdReport))
                    {
                        string fullyQualifiedQueryName = report.ApplicationName;
                        string queryName = null, queryInstance = null;
                        FireflyConnectionHelper.GetPropertiesFromFullyQualifiedQueryName(fullyQualifiedQueryName, ref queryName, ref queryInstance);
                        // A report whose application name yields no instance is skipped, so it
                        // adds nothing to either map.
                        if (string.IsNullOrEmpty(queryInstance))
                        {
                            continue;
                        }

                        this.AddQueryIstance(queryName, queryInstance);

                        // For example, container "Sheet1" and report "R1" give "Sheet1||R1".
                        string fullyQualifiedReportName = string.Format("{0}||{1}", container.GetName(), report.Name);
                        this.AddReport(queryInstance, fullyQualifiedReportName);
                    }
                }
            }

            // Only Excel workbooks get this second pass. It adds instances from variable
            // containers found by connection display name, with no reports attached, so such an
            // instance has an empty report list unless a report already added it.
            Microsoft.Office.Interop.Excel._Workbook w = officeFile.OfficeObject as Microsoft.Office.Interop.Excel._Workbook;
            if (w != null)
            {
                var queryDisplayNameList = EPMExcelWorkBookManager.GetConnectionsName(w);
                foreach (var queryDisplayName in queryDisplayNameList)
                {
                    IVariableContainer vc = VariableContainerList.Instance.GetVariableContainerByQueryDisplayName(queryDisplayName);
                    if (vc != null)
                    {
                        this.AddQueryIstance(vc.QueryName, vc.Id);
                    }
                }
            }

            return GenerateOfficeFileInfirmation();        
        }

        /// <summary>
        /// Nests queries, then instances, then report names. Every instance gets a report list,
        /// which is empty when nothing was recorded for it, and the order follows the dictionary
        /// and set enumeration.
        /// </summary>
        private QueryList BuildQueryList()
        {
            QueryList queryList = new QueryList();
            queryList.queries = new List<Query>();
            foreach (string queryName in _mapQueryToInstances.Keys)
            {
                Query query = new Query() { name = queryName };
                queryList.queries.Add(query);
                query.instances = new List<QueryInstance>();
                HashSet<string> instances = _mapQueryToInstances[queryName];
                foreach (string instance in instances)
                {
                    QueryInstance queryInstance = new QueryInstance() { uid = instance };
                    query.instances.Add(queryInstance);
                    queryInstance.reports = new List<Report>();

                    List<string> reports;
                    if (_mapInstanceToReports.TryGetValue(instance, out reports))
                    {
                        foreach (string report in reports)
                        {
                            queryInstance.reports.Add(new Report() { name = report });
                        }
                    }
                }
            }

            return queryList;
        }

        private string GenerateOfficeFileInfirmation()
        {
            QueryList queryList = BuildQueryList();
            // Data contract members are written alphabetically, for example
            // {"queries":[{"instances":[{"reports":[{"name":"Sheet1||R1"}],"uid":"I1"}],"name":"Q1"}]}.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(FireflyOfficeFileInformation.QueryList));
            using (MemoryStream ms = new MemoryStream())
            {
                serializer.WriteObject(ms, queryList);
                // The serializer writes UTF-8 by default, so decoding the stream bytes as UTF-8
                // gives back the JSON text.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// Creates the set the first time a query name is seen. A null query name makes the
        /// dictionary lookup throw.
        /// </summary>
        protected void AddQueryIstance(string queryName, string instanceIdentifier)
        {
            HashSet<string> instances;
            if (!_mapQueryToInstances.TryGetValue(queryName, out instances))
            {
                instances = new HashSet<string>();
                _mapQueryToInstances.Add(queryName, instances);
            }

            instances.Add(instanceIdentifier);
        }

        /// <summary>
        /// Creates the report list the first time an instance id is seen; adding the same report
        /// name twice stores it twice.
        /// </summary>
        protected void AddReport(string instanceIdentifier, string reportName)
        {
            List<string> reports;
            if (!_mapInstanceToReports.TryGetValue(instanceIdentifier, out reports))
            {
                reports = new List<string>();
                _mapInstanceToReports.Add(instanceIdentifier, reports);
            }

            reports.Add(reportName);
        }

        protected void Initialize()
        {
            this._mapQueryToInstances.Clear();
            this._mapInstanceToReports.Clear();
        }

        /// <summary>
        /// These private contract types fix the JSON shape: a list of queries, each holding
        /// instances, each holding report names.
        /// </summary>
        [System.Runtime.Serialization.DataContract]
        private class QueryList
        {
            [System.Runtime.Serialization.DataMember]
            public List<Query> queries;
        }

        [System.Runtime.Serialization.DataContract]
        private class Query
        {
            [System.Runtime.Serialization.DataMember]
            public List<QueryInstance> instances;

            [System.Runtime.Serialization.DataMember]
            public string name;
        }
        [System.Runtime.Serialization.DataContract]
        private class QueryInstance
        {
            [System.Runtime.Serialization.DataMember]
            public List<Report> reports;

            [System.Runtime.Serialization.DataMember]
            public string uid;
        }
        [System.Runtime.Serialization.DataContract]
        private class Report
        {
            [System.Runtime.Serialization.DataMember]
            public string name;
        }
    }
}
