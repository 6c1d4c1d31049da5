/*
 * Declares the COM-visible dual interface through which Excel macros and other automation clients
 * drive the add-in: opening connections, building and reshaping reports on worksheets, reading and
 * writing report settings, submitting sheet data, and opening the add-in's dialogs and wizards.
 * Report-scoped members identify a report by an Excel Worksheet plus a report identifier string,
 * while metadata lookups need only a connection string. Many getters have a setter that takes the
 * same type, so a caller can read a setting, change it and write it back. The Guid, member order
 * and DispIds together form the contract that compiled COM clients bind to.
 */
namespace FPMXLClient
{
    using FPMXLClient.OlapUtilities;
    using Microsoft.Office.Interop.Excel;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid is the interface's IID. InterfaceIsDual lets clients call either early-bound
    /// through the vtable, whose slot order follows the declaration order below, or late-bound
    /// through IDispatch by DispId. AutomationProxy(true) routes calls through the standard
    /// automation marshaler, so every parameter and return type must be automation-compatible.
    /// Adding, removing or reordering members under this same Guid shifts vtable slots and breaks
    /// early-bound callers, so such changes need a new Guid.
    /// </summary>
    [Guid("DFB8676C-826B-34A3-9B9A-63805367AE44"), InterfaceType(ComInterfaceType.InterfaceIsDual), ComVisible(true), AutomationProxy(true)]
    public interface _EPMAddInAutomation_8001_SP10
    {
        /// <summary>
        /// DispIds rise in steps of one from 0x60020003 here to 0x600200be on the final property,
        /// giving one per member and 188 members in all. A late-bound caller that cached a DispId
        /// keeps reaching whichever member holds that number. New members therefore go at the end
        /// with the next unused value, and existing numbers must not be reassigned.
        /// </summary>
        [DispId(0x60020003)]
        Type GetType();
        /// <summary>
        /// String arrays returned by this and the other string[] members reach COM clients as
        /// SAFEARRAYs. The exclusion list, however, arrives as a single string rather than an
        /// array.
        /// </summary>
        [DispId(0x60020004)]
        string[] CreateEditFilterOnActiveConnection(string filterName, string filter, string dimensionListToExclude);
        [DispId(0x60020005)]
        void ApplyFilter(string reportId, string xmlFilter);
        /// <summary>
        /// Both credentials carry [Optional] with no default value. A C# caller may omit them and
        /// then passes null, and an automation client may leave them out of the call entirely.
        /// </summary>
        [DispId(0x60020006)]
        void Connect(string connectionString, [Optional] string login, [Optional] string password);
        [DispId(0x60020007)]
        void ConnectAllReports([Optional] string login, [Optional] string password);
        /// <summary>
        /// Row and column additions take a dynamicRelation integer, but the page-axis addition on
        /// the next member does not. The removal members at the matching positions further down
        /// take the same parameter lists.
        /// </summary>
        [DispId(0x60020008)]
        void AddMemberToColumAxis(Worksheet sheet, string reportIdent, string memberName, int dynamicRelation);
        [DispId(0x60020009)]
        void AddMemberToPageAxis(Worksheet sheet, string reportIdent, string memberName);
        [DispId(0x6002000a)]
        void AddMemberToRowAxis(Worksheet sheet, string reportIdent, string memberName, int dynamicRelation);
        [DispId(0x6002000b)]
        void ChangeReportConnection(Worksheet sheet, string reportIdent, string newConnection);
        /// <summary>
        /// startRange is optional, so a C# caller that omits it passes null. The report name and
        /// the initial column and row members are all supplied in this one call.
        /// </summary>
        [DispId(0x6002000c)]
        string CreateReport(Worksheet sheet, string connectionString, string reportName, string columnMemberName, int columnMemberDynamicRelation, string rowMemberName, int rowMemberDynamicRelation, [Optional] Range startRange);
        /// <summary>
        /// This member and CreateReportFromDefinition2 have identical signatures but separate
        /// DispIds. They are distinct entry points, and each reports its outcome only as a bool.
        /// </summary>
        [DispId(0x6002000d)]
        bool CreateReportFromDefinition(Worksheet sheet, string connectionString, string reportDefinitionXml, [Optional] Range startRange);
        [DispId(0x6002000e)]
        bool CreateReportFromDefinition2(Worksheet sheet, string connectionString, string reportDefinitionXml, [Optional] Range startRange);
        [DispId(0x6002000f)]
        string GetActiveReportName(Worksheet sheet);
        [DispId(0x60020010)]
        string[] GetAllReportNames(Worksheet sheet);
        [DispId(0x60020011)]
        int GetColumnAxisDimensionCount(Worksheet sheet, string reportIdent);
        [DispId(0x60020012)]
        string[] GetColumnAxisMembers(Worksheet sheet, string reportIdent);
        [DispId(0x60020013)]
        string GetColumnAxisOwner(Worksheet sheet, string reportIdent);
        [DispId(0x60020014)]
        string[] GetConnections(Worksheet sheet);
        [DispId(0x60020015)]
        string GetDataBottomRightCell(Worksheet sheet, string reportIdent);
        /// <summary>
        /// The returned IFiltering is the same type that SetDataFilteringInfo accepts. IRanking and
        /// ISorting follow the same pattern with SetRankingInfo and SetSortingInfo, so settings can
        /// be fetched, adjusted and passed back.
        /// </summary>
        [DispId(0x60020016)]
        IFiltering GetDataFilteringInfo(Worksheet sheet, string reportIdent);
        [DispId(0x60020017)]
        string GetDataTopLeftCell(Worksheet sheet, string reportIdent);
        [DispId(0x60020018)]
        string GetActiveConnection(Worksheet sheet);
        /// <summary>
        /// This lookup and the other connection-string queries (hierarchies, members, properties,
        /// captions) take no Worksheet or report identifier. They can be called before any report
        /// exists on a sheet.
        /// </summary>
        [DispId(0x60020019)]
        string[] GetDimensionList(string connectionString);
        /// <summary>
        /// isRow selects between the row and column axis. GetShift and GetTotalAtTheTop use the
        /// same flag, and each pairs with a setter that takes the flag followed by the new value.
        /// </summary>
        [DispId(0x6002001a)]
        bool GetEliminateEmpty(Worksheet sheet, string reportIdent, bool isRow);
        [DispId(0x6002001b)]
        string GetGetOnlyMembers(Worksheet sheet, string reportIdent);
        [DispId(0x6002001c)]
        string[] GetHierarchyList(string connectionString);
        [DispId(0x6002001d)]
        string[] GetHierarchyMembers(string connectionString, string hierarchyName, string dimensionName);
        [DispId(0x6002001e)]
        string GetMdxRequest(Worksheet sheet, string reportIdent);
        [DispId(0x6002001f)]
        string GetMemberDimension(string connectionString, string memberName);
        [DispId(0x60020020)]
        string GetMemberHierarchy(string connectionString, string memberName);
        [DispId(0x60020021)]
        string[] GetPageAxisMembers(Worksheet sheet, string reportIdent);
        [DispId(0x60020022)]
        string GetPageAxisOwner(Worksheet sheet, string reportIdent);
        [DispId(0x60020023)]
        string[] GetPropertyList(string connectionString, string dimensionName);
        [DispId(0x60020024)]
        string GetPropertyValue(string connectionString, string memberName, string propertyName);
        [DispId(0x60020025)]
        string GetMemberCaption(string connectionString, string memberUniqueName);
        [DispId(0x60020026)]
        string GetDimensionCaption(string connectionName, string dimensionUniqueName);
        [DispId(0x60020027)]
        IRanking GetRankingInfo(Worksheet sheet, string reportIdent);
        [DispId(0x60020028)]
        int GetRowAxisDimensionCount(Worksheet sheet, string reportIdent);
        [DispId(0x60020029)]
        string[] GetRowAxisMembers(Worksheet sheet, string reportIdent);
        /// <summary>
        /// responseContent is a plain integer. Its accepted values are not constrained by the
        /// signature.
        /// </summary>
        [DispId(0x6002002a)]
        string[] GetUnrecognizedMembers(Worksheet sheet, string reportIdent, int responseContent);
        [DispId(0x6002002b)]
        string GetRowAxisOwner(Worksheet sheet, string reportIdent);
        [DispId(0x6002002c)]
        string GetSheetOptions(Worksheet sheet);
        [DispId(0x6002002d)]
        int GetShift(Worksheet sheet, string reportIdent, bool isRow);
        [DispId(0x6002002e)]
        ISorting GetSortingInfo(Worksheet sheet, string reportIdent);
        [DispId(0x6002002f)]
        bool GetTotalAtTheTop(Worksheet sheet, string reportIdent, bool isRow);
        [DispId(0x60020030)]
        int GetStatus(Worksheet sheet, bool showInMessageBox);
        [DispId(0x60020031)]
        string GetLastRefreshTime(Worksheet sheet, bool showInMessageBox);
        [DispId(0x60020032)]
        void GenerateBooks(string xmlFile);
        [DispId(0x60020033)]
        void OpenNewExcelInstanceWithContext(string user, string pwd, string contextItems, string connectionDescriptor);
        [DispId(0x60020034)]
        void RemoveMemberFromColumnAxis(Worksheet sheet, string reportIdent, string memberName, int dynamicRelation);
        /// <summary>
        /// memberName is typed object here and in RemoveRowTuple, unlike the string used by the
        /// other axis members. COM callers can therefore pass any VARIANT, and the method receives
        /// whatever type the caller supplied.
        /// </summary>
        [DispId(0x60020035)]
        void RemoveColumnTuple(Worksheet sheet, string reportIdent, object memberName);
        [DispId(0x60020036)]
        void RemoveMemberFromPageAxis(Worksheet sheet, string reportIdent, string memberName);
        [DispId(0x60020037)]
        void RemoveMemberFromRowAxis(Worksheet sheet, string reportIdent, string memberName, int dynamicRelation);
        [DispId(0x60020038)]
        void RemoveRowTuple(Worksheet sheet, string reportIdent, object memberName);
        [DispId(0x60020039)]
        void InitAxis(Worksheet sheet, string reportIdent, string axisDefinitionXML);
        /// <summary>
        /// tupleMode is passed through to both GetReportDefinition and GetAxisDefinition.
        /// GetAxisDefinition also takes isRow to pick the axis whose definition is returned.
        /// </summary>
        [DispId(0x6002003a)]
        string GetReportDefinition(Worksheet sheet, string reportId, bool tupleMode);
        [DispId(0x6002003b)]
        string GetAxisDefinition(Worksheet sheet, string reportId, bool isRow, bool tupleMode);
        [DispId(0x6002003c)]
        string OpenMemberSelector(string connectionString, string dimensionName, string selectedMembers);
        [DispId(0x6002003d)]
        void SetDataCell(Worksheet sheet, string reportIdent, Range range);
        [DispId(0x6002003e)]
        void SetDataFilteringInfo(Worksheet sheet, string reportIdent, IFiltering filteringInfo);
        /// <summary>
        /// file is typed object, so automation callers may pass any VARIANT.
        /// SetStaticActiveConnection extends this call with an extra isStatic flag.
        /// </summary>
        [DispId(0x6002003f)]
        void SetActiveConnection(object file, string connectionString);
        [DispId(0x60020040)]
        void SetStaticActiveConnection(object file, string connectionString, bool isStatic);
        [DispId(0x60020041)]
        void SetActiveConnectionForOpenedFiles(string connectionString);
        [DispId(0x60020042)]
        void SetDynamicName(Worksheet sheet, string reportIdent, string dimensionName, string propertyName);
        [DispId(0x60020043)]
        void SetEliminateEmpty(Worksheet sheet, string reportIdent, bool isRow, bool value);
        [DispId(0x60020044)]
        void SetConnectionRules(Worksheet sheet, string reportIdent, bool ignoreEnvironnement, bool ignoreModel);
        [DispId(0x60020045)]
        void SetFormattingSheet(Worksheet sheet, string reportIdent, string formattingSheetName);
        [DispId(0x60020046)]
        void SetGetOnlyMembers(Worksheet sheet, string reportIdent, string getOnlyMembersXML);
        [DispId(0x60020047)]
        void SetRankingInfo(Worksheet sheet, string reportIdent, IRanking ranking);
        [DispId(0x60020048)]
        void SetSheetOptions(Worksheet sheet, string sheetOptionsXml);
        [DispId(0x60020049)]
        void SetShift(Worksheet sheet, string reportIdent, bool isRow, int value);
        [DispId(0x6002004a)]
        void SetSortingInfo(Worksheet sheet, string reportIdent, ISorting sorting);
        [DispId(0x6002004b)]
        void SetTotalAtTheTop(Worksheet sheet, string reportIdent, bool isRow, bool value);
        [DispId(0x6002004c)]
        void DrillThroughFromRange(bool intoExcel, Range range, string drillKey);
        [DispId(0x6002004d)]
        void DrillThroughToURLFromRange(string drillThroughId, Range range);
        /// <summary>
        /// Submission results come back as an array of _SubmitResult, one entry per element the
        /// implementation reports. The workbook and worksheet variants, with and without refresh,
        /// all share this return type.
        /// </summary>
        [DispId(0x6002004e)]
        _SubmitResult[] SubmitAndRefreshWorkBook(Workbook book);
        [DispId(0x6002004f)]
        _SubmitResult[] SubmitAndRefreshWorkSheet(Worksheet sheet);
        [DispId(0x60020050)]
        _SubmitResult[] SubmitWorkBook(Workbook book);
        [DispId(0x60020051)]
        _SubmitResult[] SubmitWorkSheet(Worksheet sheet);
        [DispId(0x60020052)]
        int GetReportsDataCountToSubmit(Worksheet sheet);
        [DispId(0x60020053)]
        void CreateCustomTaskPanes();
        /// <summary>
        /// The optional file parameter comes before required parameters, so a positional call must
        /// still supply it. A C# caller can skip it only by naming the later arguments, and an
        /// omitted object parameter arrives as Type.Missing. hideDimension arrives as false when
        /// omitted.
        /// </summary>
        [DispId(0x60020054)]
        void SetContextOptions([Optional] object file, string connectionString, string dimensionName, string memberName, [Optional] bool hideDimension);
        /// <summary>
        /// sheetOptionValue is object so one member can carry values of different types for
        /// different sheetOption codes. An omitted password arrives in C# as Type.Missing rather
        /// than null.
        /// </summary>
        [DispId(0x60020055)]
        void SetSheetOption(object file, int sheetOption, object sheetOptionValue, [Optional] object password);
        /// <summary>
        /// Each connection area here (data manager, books, file management, migration) has its own
        /// getter and setter pair, and each pair exchanges a plain connection string.
        /// </summary>
        [DispId(0x60020056)]
        string GetActiveDataManagerConnection();
        [DispId(0x60020057)]
        void SetActiveDataManagerConnection(string connectionString);
        [DispId(0x60020058)]
        string GetActiveBooksConnection();
        [DispId(0x60020059)]
        void SetActiveBooksConnection(string connectionString);
        [DispId(0x6002005a)]
        string GetActiveFileManagementConnection();
        [DispId(0x6002005b)]
        void SetActiveFileManagementConnection(string connectionString);
        [DispId(0x6002005c)]
        string GetActiveMigrationConnection();
        [DispId(0x6002005d)]
        void SetActiveMigrationConnection(string connectionString);
        [DispId(0x6002005e)]
        void Logoff();
        [DispId(0x6002005f)]
        void CloseConnection(string connectionString);
        [DispId(0x60020060)]
        void Collapse();
        [DispId(0x60020061)]
        void CollapseMember(string cellRef);
        [DispId(0x60020062)]
        void OpenCollectionWizard();
        [DispId(0x60020063)]
        void OpenDistributionTemplate();
        [DispId(0x60020064)]
        void CreateDistributionTemplate();
        [DispId(0x60020065)]
        void OpenDistributionWizard();
        [DispId(0x60020066)]
        void SaveAsDistributionTemplate();
        [DispId(0x60020067)]
        void SaveDistributionTemplate();
        [DispId(0x60020068)]
        void ValidateDistributionTemplate();
        [DispId(0x60020069)]
        void Expand();
        [DispId(0x6002006a)]
        void ExpandMember(string cellRef);
        /// <summary>
        /// The connection status comes back as a bare integer. GetStatus returns an int in the same
        /// way, and the signature defines no named values for either.
        /// </summary>
        [DispId(0x6002006b)]
        int GetConnectionStatus(string connectionString);
        [DispId(0x6002006c)]
        string GetContextMember(string connectionString, string dimensionName);
        [DispId(0x6002006d)]
        void GoOffline();
        [DispId(0x6002006e)]
        void GoOnline();
        [DispId(0x6002006f)]
        void OpenServerRootFolder();
        [DispId(0x60020070)]
        void OpenServerInputFormFolder();
        [DispId(0x60020071)]
        void OpenServerReportFolder();
        [DispId(0x60020072)]
        void OpenSpecificDocument(string documentName, string teamId, string subFolderRequested, string subModule, [Optional] string connectionString);
        [DispId(0x60020073)]
        void CreateBookPublicationTemplate();
        [DispId(0x60020074)]
        void OpenBookPublicationTemplate();
        [DispId(0x60020075)]
        void OpenBookPublicationWizard();
        [DispId(0x60020076)]
        void SaveAsBookPublicationTemplate();
        [DispId(0x60020077)]
        void SaveBookPublicationTemplate();
        [DispId(0x60020078)]
        void ValidateBookPublicationTemplate();
        [DispId(0x60020079)]
        void RefreshActiveReport();
        [DispId(0x6002007a)]
        void RefreshActiveSheet();
        [DispId(0x6002007b)]
        void RefreshActiveWorkBook();
        [DispId(0x6002007c)]
        void ExpandActiveSheet();
        [DispId(0x6002007d)]
        void ExpandActiveWorkBook();
        [DispId(0x6002007e)]
        void RefreshSelectedCells();
        [DispId(0x6002007f)]
        void SaveToServerRootFolder();
        /// <summary>
        /// SetContextMember sets a single dimension, while SetContextMembers below sets several in
        /// one call. Both report their outcome as a bool.
        /// </summary>
        [DispId(0x60020080)]
        bool SetContextMember(string connectionString, string dimensionName, string memberName);
        /// <summary>
        /// Through this dual interface, context members are passed as 29 fixed optional string
        /// slots rather than a variable-length array. Any slot a C# caller leaves out arrives as
        /// null, so a caller setting three dimensions fills only the first three arguments after
        /// the connection string.
        /// </summary>
        [DispId(0x60020081)]
        bool SetContextMembers(string connectionString, [Optional] string dimensionMember1, [Optional] string dimensionMember2, [Optional] string dimensionMember3, [Optional] string dimensionMember4, [Optional] string dimensionMember5, [Optional] string dimensionMember6, [Optional] string dimensionMember7, [Optional] string dimensionMember8, [Optional] string dimensionMember9, [Optional] string dimensionMember10, [Optional] string dimensionMember11, [Optional] string dimensionMember12, [Optional] string dimensionMember13, [Optional] string dimensionMember14, [Optional] string dimensionMember15, [Optional] string dimensionMember16, [Optional] string dimensionMember17, [Optional] string dimensionMember18, [Optional] string dimensionMember19, [Optional] string dimensionMember20, [Optional] string dimensionMember21, [Optional] string dimensionMember22, [Optional] string dimensionMember23, [Optional] string dimensionMember24, [Optional] string dimensionMember25, [Optional] string dimensionMember26, [Optional] string dimensionMember27, [Optional] string dimensionMember28, [Optional] string dimensionMember29);
        [DispId(0x60020082)]
        void DrillThrough();
        [DispId(0x60020083)]
        void DrillThroughToURL();
        [DispId(0x60020084)]
        void OpenExcelWorkbook(string filePath);
        [DispId(0x60020085)]
        void CloseExcel();
        [DispId(0x60020086)]
        void OpenAddCommentEditor();
        [DispId(0x60020087)]
        void OpenFindCommentsEditor();
        [DispId(0x60020088)]
        void OpenWorkStatusEditor();
        [DispId(0x60020089)]
        void Spread();
        [DispId(0x6002008a)]
        void Trend();
        [DispId(0x6002008b)]
        void Weight();
        [DispId(0x6002008c)]
        void OpenReportEditor();
        [DispId(0x6002008d)]
        void OpenConnectionManager();
        [DispId(0x6002008e)]
        void OpenDimensionAndMemberSelector(string connectionString);
        [DispId(0x6002008f)]
        void SaveAndRefreshWorkbookData();
        [DispId(0x60020090)]
        void SaveWorkbookData();
        [DispId(0x60020091)]
        void SaveAndRefreshWorksheetData();
        [DispId(0x60020092)]
        void SaveWorksheetData();
        [DispId(0x60020093)]
        void Back();
        [DispId(0x60020094)]
        void OpenUserOptions();
        [DispId(0x60020095)]
        void OpenSheetOptions();
        [DispId(0x60020096)]
        void OpenContextOptions();
        [DispId(0x60020097)]
        void LaunchWord();
        [DispId(0x60020098)]
        void LaunchPowerPoint();
        [DispId(0x60020099)]
        void OpenInsertDataDialog();
        [DispId(0x6002009a)]
        void Refresh();
        [DispId(0x6002009b)]
        void OpenWordDocument(string filePath);
        [DispId(0x6002009c)]
        void OpenPowerPointPresentation(string filePath);
        [DispId(0x6002009d)]
        void DataManagerOpenRunPackageDialog();
        /// <summary>
        /// Runs a package identified by package, group and team identifiers. The next member
        /// instead runs a package link identified by its id and name.
        /// </summary>
        [DispId(0x6002009e)]
        void DataManagerRunPackage(string packageId, string groupId, string teamId);
        [DispId(0x6002009f)]
        void DataManagerOpenRunPackageLinkDialog();
        [DispId(0x600200a0)]
        void DataManagerRunPackageLink(string packageLinkId, string packageLinkName);
        [DispId(0x600200a1)]
        void DataManagerOpenScheduleStatusDialog();
        [DispId(0x600200a2)]
        void DataManagerOpenViewStatusDialog();
        [DispId(0x600200a3)]
        void DataManagerOpenViewLinkStatusDialog();
        [DispId(0x600200a4)]
        void DataManagerOpenOrganizePackageDialog();
        [DispId(0x600200a5)]
        void DataManagerOpenDataPreviewDialog();
        [DispId(0x600200a6)]
        void DataManagerOpenFileUploadDialog();
        [DispId(0x600200a7)]
        void DataManagerOpenFileDownloadDialog();
        [DispId(0x600200a8)]
        void DataManagerCreateNewTransformationSheet();
        [DispId(0x600200a9)]
        void DataManagerOpenTransformationFileDialog();
        [DispId(0x600200aa)]
        void DataManagerValidateTransformationFileDialog();
        [DispId(0x600200ab)]
        void DataManagerValidateServerTransformationFileDialog();
        [DispId(0x600200ac)]
        void DataManagerCreateConversionFile();
        [DispId(0x600200ad)]
        void DataManagerOpenConversionFileDialog();
        [DispId(0x600200ae)]
        void DataManagerValidateConversionFileDialog();
        [DispId(0x600200af)]
        void DataManagerCreateConversionSheet();
        [DispId(0x600200b0)]
        void DataManagerClearSavedPromptValues();
        /// <summary>
        /// PushActionsByValue takes the action link set as XML text, while PushActionsByRef takes a
        /// reference to it. Both share the locale and ssoInfo parameters and return a string.
        /// </summary>
        [DispId(0x600200b1)]
        string PushActionsByValue(string actionLinkSetXml, string locale, string ssoInfo);
        [DispId(0x600200b2)]
        string PushActionsByRef(string actionLinkSetRef, string locale, string ssoInfo);
        [DispId(0x600200b3)]
        string InitializeBOEContext(string encryptedXmlContext);
        [DispId(0x600200b4)]
        bool COMObjectIsValid();
        /// <summary>
        /// The parameterless SubmitWorkSheet, SubmitWorkBook and their refresh variants overload
        /// the earlier members that take a sheet or workbook. The type library exporter gives
        /// overloaded names a numeric suffix, so late-bound COM callers reach these under decorated
        /// names and their own DispIds.
        /// </summary>
        [DispId(0x600200b5)]
        _SubmitResult[] SubmitWorkSheet();
        [DispId(0x600200b6)]
        _SubmitResult[] SubmitWorkBook();
        [DispId(0x600200b7)]
        _SubmitResult[] SubmitAndRefreshWorkSheet();
        [DispId(0x600200b8)]
        _SubmitResult[] SubmitAndRefreshWorkBook();
        [DispId(0x600200b9)]
        void SaveMyReports();
        [DispId(0x600200ba)]
        void SaveMyInputForms();
        /// <summary>
        /// The template file name is passed together with a teamId here, whereas the distribution
        /// wizard variant on the next member takes only the file name.
        /// </summary>
        [DispId(0x600200bb)]
        void OpenBookPublicationWizardOnSpecificTemplate(string fileName, string teamId);
        [DispId(0x600200bc)]
        void OpenDistributionWizardOnSpecificTemplate(string fileName);
        [DispId(0x600200bd)]
        void DataManagerOpen();
        /// <summary>
        /// A property's getter and setter share this single DispId, invoked as property-get and
        /// property-put. As the last member it holds the highest DispId, so a new member would take
        /// 0x600200bf.
        /// </summary>
        [DispId(0x600200be)]
        SubclassHwnd s { get; set; }
    }
}
