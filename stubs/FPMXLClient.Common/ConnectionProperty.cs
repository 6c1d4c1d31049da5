// Stand-in for FPMXLClient.Common.ConnectionProperty, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ConnectionProperty
    {
        public static dynamic ActionRefSetApplicationName { get; set; }
        public static dynamic Alias { get; set; }
        public static dynamic ApiServerId { get; set; }
        public static dynamic App { get; set; }
        public static dynamic APP { get; set; }
        public static dynamic Application { get; set; }
        public static dynamic ApplicationName { get; set; }
        public static dynamic ApplicationSet { get; set; }
        public static dynamic ApplicationSetCode { get; set; }
        public static dynamic Appset { get; set; }
        public static dynamic appsetname { get; set; }
        public static dynamic AppSetName { get; set; }
        public static dynamic apptypename { get; set; }
        public static dynamic BevTask { get; set; }
        public static dynamic BigVolume { get; set; }
        public static dynamic BO_OLAP_MDDB { get; set; }
        public static dynamic BOEConnectionString { get; set; }
        public static dynamic BOEDatasource { get; set; }
        public static dynamic BOEProvider { get; set; }
        public static dynamic BOESYSTEM { get; set; }
        public static dynamic Broker { get; set; }
        public static dynamic CMSNAME { get; set; }
        public static dynamic Connection { get; set; }
        public static dynamic ConnectionName { get; set; }
        public static dynamic ConnectionString { get; set; }
        public static dynamic ConnectionType { get; set; }
        public static dynamic ConnectionVersion { get; set; }
        public static dynamic CONNNAME { get; set; }
        public static dynamic ContextName { get; set; }
        public static dynamic ContextSessionToken { get; set; }
        public static dynamic Cube { get; set; }
        public static dynamic CubeInfo { get; set; }
        public static dynamic CubeName { get; set; }
        public static dynamic DataSource { get; set; }
        public static dynamic DATASOURCE { get; set; }
        public static dynamic Description { get; set; }
        public static dynamic Environment { get; set; }
        public static dynamic EqcDlls { get; set; }
        public static dynamic FireflyAppName { get; set; }
        public static dynamic FmFile { get; set; }
        public static dynamic FullConnectionDescriptor { get; set; }
        public static dynamic GroupId { get; set; }
        public static dynamic HierarchiesForMembersToLoad { get; set; }
        public static dynamic HierarchiesForPropertiesAndMemberToLoad { get; set; }
        public static dynamic InfoProvider { get; set; }
        public static dynamic IsDataSourceConnection { get; set; }
        public static dynamic Language { get; set; }
        public static dynamic LogonServerUrl { get; set; }
        public static dynamic LogonUserName { get; set; }
        public static dynamic ModelId { get; set; }
        public static dynamic ModelName { get; set; }
        public static dynamic Name { get; set; }
        public static dynamic NAME { get; set; }
        public static dynamic ParameterUseNavigationAttribute { get; set; }
        public static dynamic ParameterVolumeMode { get; set; }
        public static dynamic Password { get; set; }
        public static dynamic Port { get; set; }
        public static dynamic PortalAddress { get; set; }
        public static dynamic Protocol { get; set; }
        public static dynamic SapPortalUrl { get; set; }
        public static dynamic Server { get; set; }
        public static dynamic ServerUrl { get; set; }
        public static dynamic ServerURL { get; set; }
        public static dynamic SupportsCellReferenceAsMemberPath { get; set; }
        public static dynamic Url { get; set; }
        public static dynamic UseNavigationAttribute { get; set; }
        public static dynamic WebServiceURL { get; set; }
    }
}
