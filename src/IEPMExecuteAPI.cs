/*
 * Declares the dual COM interface through which automation clients drive 91 commands, from logon
 * and connections to expansion, refresh, saving, templates, comments and data manager dialogs.
 * Every parameter is a string, and results come back as nothing, an int, a string or a bool. Each
 * member has a fixed dispatch id, running consecutively from 0x60020000 to 0x6002005A in
 * declaration order. A dual interface's vtable follows declaration order, and late-bound callers
 * may hold these ids, so reordering, inserting or renumbering members changes the binary contract
 * for existing clients.
 */
namespace FPMXLClient
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// AutomationProxy(true) has COM marshal calls between apartments with the standard automation
    /// marshaler, driven by the type library. That limits member signatures to
    /// automation-compatible types, such as the strings, int, bool and void used here.
    /// </summary>
    [ComVisible(true)]
    [GuidAttribute("EFC35EE1-3053-4546-8C8B-084A7188C711")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [AutomationProxy(true)]
    public interface IEPMExecuteAPI
    {
        [DispId(0x60020000)]
        void Logoff();

        /// <summary>
        /// Members that work on one connection identify it by a plain string rather than an object:
        /// this one, GetConnectionStatus, the context member getter and setters,
        /// OpenDimensionAndMemberSelector and, optionally, OpenSpecificDocument.
        /// </summary>
        [DispId(0x60020001)]
        void CloseConnection(string connectionString);

        [DispId(0x60020002)]
        void Collapse();

        /// <summary>
        /// CollapseMember and ExpandMember take a cell reference as a string, whereas Collapse and
        /// Expand take no target at all.
        /// </summary>
        [DispId(0x60020003)]
        void CollapseMember(string cellRef);

        [DispId(0x60020004)]
        void OpenCollectionWizard();

        [DispId(0x60020005)]
        void OpenDistributionTemplate();

        [DispId(0x60020006)]
        void CreateDistributionTemplate();

        [DispId(0x60020007)]
        void OpenDistributionWizard();

        [DispId(0x60020008)]
        void SaveAsDistributionTemplate();

        [DispId(0x60020009)]
        void SaveDistributionTemplate();

        [DispId(0x6002000A)]
        void ValidateDistributionTemplate();

        [DispId(0x6002000B)]
        void Expand();

        [DispId(0x6002000C)]
        void ExpandMember(string cellRef);

        /// <summary>
        /// The status comes back as a bare int; this interface does not define what its code values
        /// mean.
        /// </summary>
        [DispId(0x6002000D)]
        int GetConnectionStatus(string connectionString);

        /// <summary>
        /// Parameter names are written into the type library, and VBA callers may pass them as
        /// named arguments. Renaming DimensionName, or any other parameter, can therefore break
        /// such callers.
        /// </summary>
        [DispId(0x6002000E)]
        string GetContextMember(string connectionString, string DimensionName);

        [DispId(0x6002000F)]
        void GoOffline();

        [DispId(0x60020010)]
        void GoOnline();

        [DispId(0x60020011)]
        void OpenServerRootFolder();

        [DispId(0x60020012)]
        void OpenServerInputFormFolder();

        [DispId(0x60020013)]
        void OpenServerReportFolder();

        /// <summary>
        /// connectionString is marked Optional in the type library, so late-bound callers may leave
        /// it out; the first four arguments stay required.
        /// </summary>
        [DispId(0x60020014)]
        void OpenSpecificDocument(string documentName, string teamId, string subFolderRequested, string subModule, [Optional]string connectionString);

        [DispId(0x60020015)]
        void CreateBookPublicationTemplate();

        [DispId(0x60020016)]
        void OpenBookPublicationTemplate();

        [DispId(0x60020017)]
        void OpenBookPublicationWizard();

        [DispId(0x60020018)]
        void SaveAsBookPublicationTemplate();

        [DispId(0x60020019)]
        void SaveBookPublicationTemplate();

        [DispId(0x6002001A)]
        void ValidateBookPublicationTemplate();

        [DispId(0x6002001B)]
        void RefreshActiveReport();

        [DispId(0x6002001C)]
        void RefreshActiveSheet();

        [DispId(0x6002001D)]
        void RefreshActiveWorkBook();

        [DispId(0x6002001E)]
        void ExpandActiveSheet();

        [DispId(0x6002001F)]
        void ExpandActiveWorkBook();

        [DispId(0x60020020)]
        void RefreshSelectedCells();

        [DispId(0x60020021)]
        void SaveToServerRootFolder();

        /// <summary>
        /// Returns a bool to the caller, unlike GetContextMember, which returns the member as a
        /// string.
        /// </summary>
        [DispId(0x60020022)]
        bool SetContextMember(string connectionString, string dimensionName, string memberName);

        /// <summary>
        /// Takes one required dimensionMember1 and up to 28 optional values (dimensionMember2
        /// through dimensionMember29), so one call carries at most 29. Accepting more would mean
        /// adding a parameter, which changes the signature for existing clients.
        /// </summary>
        [DispId(0x60020023)]
        bool SetContextMembers(string connectionString, string dimensionMember1, [Optional]string dimensionMember2, [Optional]string dimensionMember3, [Optional]string dimensionMember4, [Optional]string dimensionMember5, [Optional]string dimensionMember6, [Optional]string dimensionMember7, [Optional]string dimensionMember8, [Optional]string dimensionMember9, [Optional]string dimensionMember10, [Optional]string dimensionMember11, [Optional]string dimensionMember12, [Optional]string dimensionMember13, [Optional]string dimensionMember14, [Optional]string dimensionMember15, [Optional]string dimensionMember16, [Optional]string dimensionMember17, [Optional]string dimensionMember18, [Optional]string dimensionMember19, [Optional]string dimensionMember20, [Optional]string dimensionMember21, [Optional]string dimensionMember22, [Optional]string dimensionMember23, [Optional]string dimensionMember24, [Optional]string dimensionMember25, [Optional]string dimensionMember26, [Optional]string dimensionMember27, [Optional]string dimensionMember28, [Optional]string dimensionMember29);

        [DispId(0x60020024)]
        void DrillThrough();

        [DispId(0x60020025)]
        void DrillThroughToURL();

        [DispId(0x60020026)]
        void OpenExcelWorkbook(string filePath);

        [DispId(0x60020027)]
        void CloseExcel();

        [DispId(0x60020028)]
        void OpenAddCommentEditor();

        [DispId(0x60020029)]
        void OpenFindCommentsEditor();

        [DispId(0x6002002A)]
        void OpenWorkStatusEditor();

        [DispId(0x6002002B)]
        void Spread();

        [DispId(0x6002002C)]
        void Trend();

        [DispId(0x6002002D)]
        void Weight();

        [DispId(0x6002002E)]
        void OpenReportEditor();

        [DispId(0x6002002F)]
        void OpenConnectionManager();

        /// <summary>
        /// Takes a connection string and returns a string; this interface does not fix the format
        /// of that string.
        /// </summary>
        [DispId(0x60020030)]
        string OpenDimensionAndMemberSelector(string connectionString);

        [DispId(0x60020031)]
        void SaveAndRefreshWorkbookData();

        [DispId(0x60020032)]
        void SaveWorkbookData();

        [DispId(0x60020033)]
        void SaveAndRefreshWorksheetData();

        [DispId(0x60020034)]
        void SaveWorksheetData();

        [DispId(0x60020035)]
        void Back();

        [DispId(0x60020036)]
        void OpenUserOptions();

        [DispId(0x60020037)]
        void OpenSheetOptions();

        [DispId(0x60020038)]
        void OpenContextOptions();

        [DispId(0x60020039)]
        void LaunchWord();

        [DispId(0x6002003A)]
        void LaunchPowerPoint();

        [DispId(0x6002003B)]
        void OpenInsertDataDialog();

        [DispId(0x6002003C)]
        void Refresh();

        [DispId(0x6002003D)]
        void OpenWordDocument(string filePath);

        [DispId(0x6002003E)]
        void OpenPowerPointPresentation(string filePath);

        [DispId(0x6002003F)]
        void DataManagerOpenRunPackageDialog();

        /// <summary>
        /// Unlike the parameterless DataManagerOpenRunPackageDialog at the id just before it, this
        /// member takes the package, group and team identifiers as strings.
        /// </summary>
        [DispId(0x60020040)]
        void DataManagerRunPackage(string packageId, string groupId, string teamId);

        [DispId(0x60020041)]
        void DataManagerOpenRunPackageLinkDialog();

        /// <summary>
        /// Takes the link's id and its name, both as strings, in contrast to
        /// DataManagerOpenRunPackageLinkDialog, which takes none.
        /// </summary>
        [DispId(0x60020042)]
        void DataManagerRunPackageLink(string packageLinkId, string packageLinkName);

        [DispId(0x60020043)]
        void DataManagerOpenScheduleStatusDialog();

        [DispId(0x60020044)]
        void DataManagerOpenViewStatusDialog();

        [DispId(0x60020045)]
        void DataManagerOpenViewLinkStatusDialog();

        [DispId(0x60020046)]
        void DataManagerOpenOrganizePackageDialog();

        [DispId(0x60020047)]
        void DataManagerOpenDataPreviewDialog();

        [DispId(0x60020048)]
        void DataManagerOpenFileUploadDialog();

        [DispId(0x60020049)]
        void DataManagerOpenFileDownloadDialog();

        [DispId(0x6002004A)]
        void DataManagerCreateNewTransformationSheet();

        [DispId(0x6002004B)]
        void DataManagerOpenTransformationFileDialog();

        [DispId(0x6002004C)]
        void DataManagerValidateTransformationFileDialog();

        [DispId(0x6002004D)]
        void DataManagerValidateServerTransformationFileDialog();

        [DispId(0x6002004E)]
        void DataManagerCreateConversionFile();

        [DispId(0x6002004F)]
        void DataManagerOpenConversionFileDialog();

        [DispId(0x60020050)]
        void DataManagerValidateConversionFileDialog();

        [DispId(0x60020051)]
        void DataManagerCreateConversionSheet();

        [DispId(0x60020052)]
        void DataManagerClearSavedPromptValues();

        [DispId(0x60020053)]
        void RefreshReportDataOnly();

        /// <summary>
        /// Logon sits at 0x60020054, far from Logoff at 0x60020000, because ids follow declaration
        /// order rather than meaning. Keep the numbers unchanged when moving declarations around.
        /// </summary>
        [DispId(0x60020054)]
        void Logon();

        [DispId(0x60020055)]
        void DrillThroughToCube();

        [DispId(0x60020056)]
        void ExpandActiveSheetExpandEventsOnly();

        [DispId(0x60020057)]
        void OpenEditReport();

        [DispId(0x60020058)]
        void OpenInsertFunction();

        [DispId(0x60020059)]
        void ShowHidePaneAndContext();

        /// <summary>
        /// This is the last id assigned here; a new member appended after it would take 0x6002005B.
        /// </summary>
        [DispId(0x6002005A)]
        void OpenCommandDisplayOptions();
    }
}
