// Stand-in for FPMXLClient.Common.ConnectionProperty, part of a library of the product that the repository does not hold.
// Each key is the name of the property it stands for (a persisted name stores it as key=value).
using System;

namespace FPMXLClient.Common
{
    public partial class ConnectionProperty
    {
        public static dynamic ActionRefSetApplicationName { get; set; } = "ActionRefSetApplicationName";
        public static dynamic Alias { get; set; } = "Alias";
        public static dynamic ApiServerId { get; set; } = "ApiServerId";
        public static dynamic App { get; set; } = "App";
        public static dynamic APP { get; set; } = "APP";
        public static dynamic Application { get; set; } = "Application";
        public static dynamic ApplicationName { get; set; } = "ApplicationName";
        public static dynamic ApplicationSet { get; set; } = "ApplicationSet";
        public static dynamic ApplicationSetCode { get; set; } = "ApplicationSetCode";
        public static dynamic Appset { get; set; } = "Appset";
        public static dynamic appsetname { get; set; } = "appsetname";
        public static dynamic AppSetName { get; set; } = "AppSetName";
        public static dynamic apptypename { get; set; } = "apptypename";
        public static dynamic BevTask { get; set; } = "BevTask";
        public static dynamic BigVolume { get; set; } = "BigVolume";
        public static dynamic BO_OLAP_MDDB { get; set; } = "BO_OLAP_MDDB";
        public static dynamic BOEConnectionString { get; set; } = "BOEConnectionString";
        public static dynamic BOEDatasource { get; set; } = "BOEDatasource";
        public static dynamic BOEProvider { get; set; } = "BOEProvider";
        public static dynamic BOESYSTEM { get; set; } = "BOESYSTEM";
        public static dynamic Broker { get; set; } = "Broker";
        public static dynamic CMSNAME { get; set; } = "CMSNAME";
        public static dynamic Connection { get; set; } = "Connection";
        public static dynamic ConnectionName { get; set; } = "ConnectionName";
        public static dynamic ConnectionString { get; set; } = "ConnectionString";
        public static dynamic ConnectionType { get; set; } = "ConnectionType";
        public static dynamic ConnectionVersion { get; set; } = "ConnectionVersion";
        public static dynamic CONNNAME { get; set; } = "CONNNAME";
        public static dynamic ContextName { get; set; } = "ContextName";
        public static dynamic ContextSessionToken { get; set; } = "ContextSessionToken";
        public static dynamic Cube { get; set; } = "Cube";
        public static dynamic CubeInfo { get; set; } = "CubeInfo";
        public static dynamic CubeName { get; set; } = "CubeName";
        public static dynamic DataSource { get; set; } = "DataSource";
        public static dynamic DATASOURCE { get; set; } = "DATASOURCE";
        public static dynamic Description { get; set; } = "Description";
        public static dynamic Environment { get; set; } = "Environment";
        public static dynamic EqcDlls { get; set; } = "EqcDlls";
        public static dynamic FireflyAppName { get; set; } = "FireflyAppName";
        public static dynamic FmFile { get; set; } = "FmFile";
        public static dynamic FullConnectionDescriptor { get; set; } = "FullConnectionDescriptor";
        public static dynamic GroupId { get; set; } = "GroupId";
        public static dynamic HierarchiesForMembersToLoad { get; set; } = "HierarchiesForMembersToLoad";
        public static dynamic HierarchiesForPropertiesAndMemberToLoad { get; set; } = "HierarchiesForPropertiesAndMemberToLoad";
        public static dynamic InfoProvider { get; set; } = "InfoProvider";
        public static dynamic IsDataSourceConnection { get; set; } = "IsDataSourceConnection";
        public static dynamic Language { get; set; } = "Language";
        public static dynamic LogonServerUrl { get; set; } = "LogonServerUrl";
        public static dynamic LogonUserName { get; set; } = "LogonUserName";
        public static dynamic ModelId { get; set; } = "ModelId";
        public static dynamic ModelName { get; set; } = "ModelName";
        public static dynamic Name { get; set; } = "Name";
        public static dynamic NAME { get; set; } = "NAME";
        public static dynamic ParameterUseNavigationAttribute { get; set; } = "ParameterUseNavigationAttribute";
        public static dynamic ParameterVolumeMode { get; set; } = "ParameterVolumeMode";
        public static dynamic Password { get; set; } = "Password";
        public static dynamic Port { get; set; } = "Port";
        public static dynamic PortalAddress { get; set; } = "PortalAddress";
        public static dynamic Protocol { get; set; } = "Protocol";
        public static dynamic SapPortalUrl { get; set; } = "SapPortalUrl";
        public static dynamic Server { get; set; } = "Server";
        public static dynamic ServerUrl { get; set; } = "ServerUrl";
        public static dynamic ServerURL { get; set; } = "ServerURL";
        public static dynamic SupportsCellReferenceAsMemberPath { get; set; } = "SupportsCellReferenceAsMemberPath";
        public static dynamic Url { get; set; } = "Url";
        public static dynamic UseNavigationAttribute { get; set; } = "UseNavigationAttribute";
        public static dynamic WebServiceURL { get; set; } = "WebServiceURL";
    }
}
