using System;
using System.Runtime.InteropServices;
using FPMXLClient.BOEIntegration;
using FPMXLClient.Common;


namespace FPMXLClient
{
    /// <summary>
    /// Functions exposed to COM clients to push actions, initialize the server context and open reports.
    /// </summary>
    [Guid("58A6D192-77C6-11DF-BB68-BB41DFD72085")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IEPMActiveX
    {
        /// <summary>
        /// Provides the ability to push actions
        /// </summary>
        /// <param name="actionLinkSetXml">Xml which describes the action set</param>
        /// <param name="locale">Locale of the client making the request</param>
        /// <param name="ssoInfo">Encrypted connection information of the client</param>
        /// <returns></returns>
        [DispId(0x60020200)]
        string PushActionsByValue( [MarshalAs(UnmanagedType.BStr)] string actionLinkSetXml, [MarshalAs(UnmanagedType.BStr)] string locale, [MarshalAs(UnmanagedType.BStr)] string ssoInfo);

        /// <summary>
        /// Provides the ability to push actions using the ref
        /// </summary>
        /// <param name="actionLinkSetRef">Ref which describes where the action set is found</param>
        /// <param name="locale">Locale of the client making the request</param>
        /// <param name="ssoInfo">Encrypted connection information of the client</param>
        /// <returns></returns>
        [DispId(0x60020201)]
        string PushActionsByRef([MarshalAs(UnmanagedType.BStr)] string actionLinkSetRef, [MarshalAs(UnmanagedType.BStr)] string locale, [MarshalAs(UnmanagedType.BStr)] string ssoInfo);
        /// <summary>
        /// The server context.
        /// </summary>
        /// <param name="encryptedXmlContext">server context</param>
        [DispId(0x60020202)]
        string InitializeBOEContext([MarshalAs(UnmanagedType.BStr)] string encryptedXmlContext);

        [DispId(0x60020203)]
        bool COMObjectIsValid();

        [DispId(0x60020204)]
        bool Initialized { get; }
        /// <summary>
        /// This function waits for the initialization of the connection
        /// </summary>
        /// <param name="timeout">time to wait</param>
        [DispId(0x60020206)]
        bool WaitForInitialization(int timeout);
        /// <summary>
        /// This function opens a report.
        /// </summary>
        /// <param name="interfaceName">name of the COM addin running</param>
        /// <param name="locale">client's current locale</param>
        /// <param name="reportName">name of the report</param>
        /// <param name="subFolder">sub folder of the report</param>
        /// <param name="module">module in which the report is stored</param>
        /// <param name="subModule">sub module of the report</param>
        /// <param name="members">member information string</param>
        /// <param name="ssoInfo">encrypted token string, which client provides to connect</param>
        /// <param name="appset">server settings name</param>
        /// <param name="application">application name</param>
        [DispId(0x60020208)]
        string OpenReport([MarshalAs(UnmanagedType.BStr)] string interfaceName, [MarshalAs(UnmanagedType.BStr)] string locale, [MarshalAs(UnmanagedType.BStr)] string reportName, [MarshalAs(UnmanagedType.BStr)] string subFolder, [MarshalAs(UnmanagedType.BStr)] string module, [MarshalAs(UnmanagedType.BStr)] string subModule, [MarshalAs(UnmanagedType.BStr)] string members, [MarshalAs(UnmanagedType.BStr)] string ssoInfo, [MarshalAs(UnmanagedType.BStr)] string appset, [MarshalAs(UnmanagedType.BStr)] string application);
        /// <summary>
        /// This function exposes extended version of the OpenReport in order to allow teams
        /// on client side.
        /// </summary>
        /// <param name="interfaceName">name of the COM addin running</param>
        /// <param name="locale">client's current locale</param>
        /// <param name="reportName">name of the report</param>
        /// <param name="teamId">Team id of the report</param>
        /// <param name="subFolder">sub folder of the report</param>
        /// <param name="module">module in which the report is stored</param>
        /// <param name="subModule">sub module of the report</param>
        /// <param name="members">member information string</param>
        /// <param name="ssoInfo">encrypted token string, which client provides to connect</param>
        /// <param name="appset">server settings name</param>
        /// <param name="application">application name</param>
        [DispId(0x60020209)]
        string OpenReportEx([MarshalAs(UnmanagedType.BStr)] string interfaceName, [MarshalAs(UnmanagedType.BStr)] string locale, [MarshalAs(UnmanagedType.BStr)] string reportName, [MarshalAs(UnmanagedType.BStr)] string teamId, [MarshalAs(UnmanagedType.BStr)] string subFolder, [MarshalAs(UnmanagedType.BStr)] string module, [MarshalAs(UnmanagedType.BStr)] string subModule, [MarshalAs(UnmanagedType.BStr)] string members, [MarshalAs(UnmanagedType.BStr)] string ssoInfo, [MarshalAs(UnmanagedType.BStr)] string appset, [MarshalAs(UnmanagedType.BStr)] string application);
    }

    public interface IADM
    {
        void CheckParameters();
    }

    [ComVisible(true)]
    [Guid("0C77994F-CA25-41d8-8013-52D0ECE50306")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IADMPackage : IADM
    {
        [DispId(0x60020000)]
        string GroupId { get; set; }
        [DispId(0x60020002)]
        string PackageId { get; set; }
        [DispId(0x60020004)]
        string PackageDesc { get; set; }
        [DispId(0x60020006)]
        string PackageType { get; set; }
        [DispId(0x60020008)]
        string UserGroup { get; set; }
        [DispId(0x6002000A)]
        string FileName { get; set; }
        [DispId(0x6002000C)]
        string TeamId { get; set; }
    }

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("F2765B04-CF4C-4d7b-9CB6-C03F992C8A11")]
    public interface IADMPackageGroup : IADM
    {
        [DispId(0x60020000)]
        string GroupId { get; set; }
        [DispId(0x60020002)]
        string TeamId { get; set; }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [Guid("74922A00-6569-4632-884A-A431804A1B80")]
    public interface IADMPackageLink : IADM
    {
        [DispId(0x60020000)]
        string Id { get; set; }
        [DispId(0x60020002)]
        string Name { get; set; }
        [DispId(0x60020004)]
        string Description { get; set; }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [Guid("B64DC6F1-8A84-4792-BAA3-F1AFC7EB40A1")]
    public interface IADMTeam : IADM
    {
        [DispId(0x60020000)]
        string Id { get; set; }
        [DispId(0x60020002)]
        string Description { get; set; }
    }

    public interface ICellPropertiesManager
    {
        void DisplayCellProperties();
    }

    [Guid("B95679B9-5B48-4660-9C8A-8A2B7000EE37")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    internal interface ICheckVersion
    {
        [DispId(0x60020000)]
        string GetNetFrameworkVersion();
        [DispId(0x60020001)]
        string GetInstallFolder();
    }

    public interface IConnectionDescriptorHelper
    {
        FPMXLClient.Common.IConnectionDescriptor GetConnectionDescriptor(string connectionString);
    }

    public interface ICredentialsService
    {
        bool GetCredentialsFromUser(bool showLanguage, ref FPMXLClient.Common.Credentials credentials);
        Exception DoConnect(Action connect);
        bool ShouldConnectWithNoUserCredentialsRequired();
        void ConnectionFailed(Exception ex, ConnectionFailedResult result);
        void ConnectionCanceled();
        object CustomAction(string customActionName, params object[] actionParameters);
    }

    public interface IDrillThrough
    {
        string Name { get; set; }
        FPMXLClient.Common.DrillThroughConnectionInfo ConnectionInfo { get; set; }
        bool IsMonoServer { get; set; }
        string VBABefore { get; set; }
        string VBAAfter { get; set; }
        bool IsEPMSheet { get; set; }
    }

    internal interface IDrillThroughFromXsd
    {
        ServerConnectionInfo ConnectionInfo { get; set; }
        string VBAFunctionAfterDrillThrough { get; set; }
        string VBAFunctionBeforeDrillThrough { get; set; }
        string IsEPMSheet { get; set; }
    }

    public interface IDrillThroughMappingInfo
    {
        string param { get; set; }
        FPMXLClient.OlapUtilities.Dimension TargetDimension { get; set; }
        FPMXLClient.OlapUtilities.Hierarchy TargetHierarchy { get; set; }
        FPMXLClient.OlapUtilities.Member SourceMember { get; set; }
    }
}
