/*
 * Declares the COM contract that automation clients use to drive the add-in; it holds no state or
 * logic, and the implementing class carries out every member. The interface is dual. Early-bound
 * callers reach a member through its vtable slot, which follows declaration order, and late-bound
 * callers reach it through IDispatch by name, which resolves to the explicit DispId on each
 * member. Most members take an Excel Worksheet, Workbook or Range from the Office interop assembly
 * plus report identifiers and plain strings, ints or bools, so late-bound languages can call them.
 * Several getter and setter pairs share one value type, so a value read with one can be handed
 * back to the other.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace FPMXLClient
{
    /// <summary>
    /// ComVisible exposes the interface to COM, and the fixed Guid pins its interface identifier so
    /// registered clients keep finding it across builds. AutomationProxy(true) has COM marshal
    /// calls through the type-library automation marshaler, which only handles
    /// automation-compatible parameter types. InterfaceIsDual serves both vtable and IDispatch
    /// callers. Inserting, removing or reordering members therefore shifts vtable slots and breaks
    /// compiled clients, so new members belong at the end, where the latest ones sit.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.AutomationProxy(true)]
    [System.Runtime.InteropServices.Guid("6AD64D86-5EA4-3C69-BFE6-950C74C18856")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface _EPMAddInAutomation
    {
        /// <summary>
        /// Has the same signature as Object.GetType, so an implementing class satisfies it with the
        /// inherited method and COM clients can obtain the runtime Type through this interface; as
        /// the first member it also takes the first vtable slot.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743811)]
        System.Type GetType();
        /// <summary>
        /// Every DispId is an explicit constant rather than one generated from declaration order.
        /// Late-bound callers that cached a number keep working only while it stays unchanged, and
        /// a new member needs a value not already taken. This call takes no sheet or connection
        /// argument, unlike most report members, and its string array reaches COM as a SAFEARRAY of
        /// strings.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743812)]
        string[] CreateEditFilterOnActiveConnection(string filterName, string filter, string dimensionListToExclude);
        [System.Runtime.InteropServices.DispId(1610743813)]
        void ApplyFilter(string reportId, string xmlFilter);
        /// <summary>
        /// login and password are marked Optional with no default value, so a COM caller may omit
        /// them and the implementation must handle whatever the interop layer passes for a missing
        /// string; only the connection string is required.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743814)]
        void Connect(string connectionString, [System.Runtime.InteropServices.Optional] string login, [System.Runtime.InteropServices.Optional] string password);
        /// <summary>
        /// Uses the same optional-credential pattern as Connect but takes no connection string,
        /// sheet or book, so which reports it reaches is decided entirely inside the
        /// implementation.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743815)]
        void ConnectAllReports([System.Runtime.InteropServices.Optional] string login, [System.Runtime.InteropServices.Optional] string password);
        /// <summary>
        /// AddMemberToColumnAxis, declared last in the interface, has this identical parameter list
        /// under a different DispId and vtable slot, so clients bound to either spelling keep
        /// working; removing either name would break the callers that use it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743816)]
        void AddMemberToColumAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string memberName, int dynamicRelation);
        /// <summary>
        /// Unlike the row and column variants, this one has no int dynamicRelation argument, so the
        /// page axis member is given by name alone.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743817)]
        void AddMemberToPageAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string memberName);
        [System.Runtime.InteropServices.DispId(1610743818)]
        void AddMemberToRowAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string memberName, int dynamicRelation);
        [System.Runtime.InteropServices.DispId(1610743819)]
        void ChangeReportConnection(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string newConnection);
        /// <summary>
        /// Returns a string, whereas the two CreateReportFromDefinition calls return a bool. Each
        /// axis member name is paired with its own int dynamicRelation, the same int used by the
        /// add and remove axis calls. startRange is Optional with no default, so omitting it leaves
        /// the placement to the implementation.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743820)]
        string CreateReport(Microsoft.Office.Interop.Excel.Worksheet sheet, string connectionString, string reportName, string columnMemberName, int columnMemberDynamicRelation, string rowMemberName, int rowMemberDynamicRelation, [System.Runtime.InteropServices.Optional] Microsoft.Office.Interop.Excel.Range startRange);
        [System.Runtime.InteropServices.DispId(1610743821)]
        bool CreateReportFromDefinition(Microsoft.Office.Interop.Excel.Worksheet sheet, string connectionString, string reportDefinitionXml, [System.Runtime.InteropServices.Optional] Microsoft.Office.Interop.Excel.Range startRange);
        /// <summary>
        /// CreateReportFromDefinition2 has exactly the same parameters and return type as
        /// CreateReportFromDefinition; the two differ only in name, DispId and vtable slot, so the
        /// interface alone does not say how their behaviour differs.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743822)]
        bool CreateReportFromDefinition2(Microsoft.Office.Interop.Excel.Worksheet sheet, string connectionString, string reportDefinitionXml, [System.Runtime.InteropServices.Optional] Microsoft.Office.Interop.Excel.Range startRange);
        [System.Runtime.InteropServices.DispId(1610743823)]
        string GetActiveReportName(Microsoft.Office.Interop.Excel.Worksheet sheet);
        /// <summary>
        /// Returns an array for the whole sheet, while GetActiveReportName above returns a single
        /// string for the same Worksheet argument.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743824)]
        string[] GetAllReportNames(Microsoft.Office.Interop.Excel.Worksheet sheet);
        /// <summary>
        /// The per-report getters from here on call the report reportIdent, while the add, remove
        /// and create calls call it reportId. Both are plain strings, so the type system does not
        /// check that an identifier belongs to the sheet passed with it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743825)]
        int GetColumnAxisDimensionCount(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        [System.Runtime.InteropServices.DispId(1610743826)]
        string[] GetColumnAxisMembers(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        [System.Runtime.InteropServices.DispId(1610743827)]
        string GetColumnAxisOwner(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        [System.Runtime.InteropServices.DispId(1610743828)]
        string[] GetConnections(Microsoft.Office.Interop.Excel.Worksheet sheet);
        /// <summary>
        /// GetDataBottomRightCell and GetDataTopLeftCell return the cell as a string rather than a
        /// Range object, so callers that need a Range must build one themselves from the returned
        /// text.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743829)]
        string GetDataBottomRightCell(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        /// <summary>
        /// Returns an IFiltering object, and SetDataFilteringInfo takes the same interface type. A
        /// caller can therefore read the object, change it and pass it back for the same sheet and
        /// reportIdent.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743830)]
        IFiltering GetDataFilteringInfo(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        [System.Runtime.InteropServices.DispId(1610743831)]
        string GetDataTopLeftCell(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        [System.Runtime.InteropServices.DispId(1610743832)]
        string GetActiveConnection(Microsoft.Office.Interop.Excel.Worksheet sheet);
        /// <summary>
        /// The connection-scoped metadata queries from here, such as the dimension, hierarchy,
        /// property and caption lookups, take a connection string and names only, with no Worksheet
        /// argument.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743833)]
        string[] GetDimensionList(string connectionString);
        /// <summary>
        /// The bool isRow argument sits in the third position here and in SetEliminateEmpty,
        /// GetShift, SetShift, GetTotalAtTheTop and SetTotalAtTheTop. Each getter and its setter
        /// are addressed with matching sheet, report identifier and isRow values, and each setter
        /// adds its value as a fourth argument.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743834)]
        bool GetEliminateEmpty(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, bool isRow);
        /// <summary>
        /// Returns a string, and SetGetOnlyMembers takes a string as getOnlyMembersXML, so the
        /// value read here can be stored and passed back later for the same report.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743835)]
        string GetGetOnlyMembers(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        [System.Runtime.InteropServices.DispId(1610743836)]
        string[] GetHierarchyList(string connectionString);
        [System.Runtime.InteropServices.DispId(1610743837)]
        string[] GetHierarchyMembers(string connectionString, string hierarchyName, string dimensionName);
        [System.Runtime.InteropServices.DispId(1610743838)]
        string GetMdxRequest(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        [System.Runtime.InteropServices.DispId(1610743839)]
        string GetMemberDimension(string connectionString, string memberName);
        [System.Runtime.InteropServices.DispId(1610743840)]
        string GetMemberHierarchy(string connectionString, string memberName);
        [System.Runtime.InteropServices.DispId(1610743841)]
        string[] GetPageAxisMembers(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        [System.Runtime.InteropServices.DispId(1610743842)]
        string GetPageAxisOwner(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        [System.Runtime.InteropServices.DispId(1610743843)]
        string[] GetPropertyList(string connectionString, string dimensionName);
        [System.Runtime.InteropServices.DispId(1610743844)]
        string GetPropertyValue(string connectionString, string memberName, string propertyName);
        /// <summary>
        /// GetMemberCaption names its first argument connectionString, while GetDimensionCaption
        /// and the later SetDimensionCaption name the same position connectionName; all three take
        /// a plain string there.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743845)]
        string GetMemberCaption(string connectionString, string memberUniqueName);
        [System.Runtime.InteropServices.DispId(1610743846)]
        string GetDimensionCaption(string connectionName, string dimensionUniqueName);
        /// <summary>
        /// Returns an IRanking object; SetRankingInfo takes the same interface type, so rankings
        /// are read and written as whole objects rather than through separate fields.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743847)]
        IRanking GetRankingInfo(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        [System.Runtime.InteropServices.DispId(1610743848)]
        int GetRowAxisDimensionCount(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        [System.Runtime.InteropServices.DispId(1610743849)]
        string[] GetRowAxisMembers(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        /// <summary>
        /// responseContent is an int whose accepted values are set by the implementation, not by
        /// this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743850)]
        string[] GetUnrecognizedMembers(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, int responseContent);
        [System.Runtime.InteropServices.DispId(1610743851)]
        string GetRowAxisOwner(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        /// <summary>
        /// Returns the sheet-wide options as one string, which SetSheetOptions takes back as
        /// sheetOptionsXml. This differs from GetSheetOption and SetSheetOption near the end, which
        /// address one option by int and exchange its value as object.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743852)]
        string GetSheetOptions(Microsoft.Office.Interop.Excel.Worksheet sheet);
        [System.Runtime.InteropServices.DispId(1610743853)]
        int GetShift(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, bool isRow);
        /// <summary>
        /// Returns an ISorting object that SetSortingInfo accepts back, following the same
        /// whole-object pattern as filtering and ranking.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743854)]
        ISorting GetSortingInfo(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent);
        [System.Runtime.InteropServices.DispId(1610743855)]
        bool GetTotalAtTheTop(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, bool isRow);
        /// <summary>
        /// GetStatus and GetLastRefreshTime both take the bool showInMessageBox right after the
        /// sheet; the first returns an int and the second a string.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743856)]
        int GetStatus(Microsoft.Office.Interop.Excel.Worksheet sheet, bool showInMessageBox);
        [System.Runtime.InteropServices.DispId(1610743857)]
        string GetLastRefreshTime(Microsoft.Office.Interop.Excel.Worksheet sheet, bool showInMessageBox);
        [System.Runtime.InteropServices.DispId(1610743858)]
        void GenerateBooks(string xmlFile);
        /// <summary>
        /// OpenNewInstanceWithContext later in the interface takes user, password, a context string
        /// and a connection descriptor in this same order, and adds a bool sameInstance at the end.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743859)]
        void OpenNewExcelInstanceWithContext(string user, string pwd, string contextItems, string connectionDescriptor);
        [System.Runtime.InteropServices.DispId(1610743860)]
        void RemoveMemberFromColumnAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string memberName, int dynamicRelation);
        /// <summary>
        /// memberName is typed object here and in RemoveRowTuple, so COM passes it as a VARIANT
        /// that can hold a single value or an array. The single-member remove calls take a string
        /// instead.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743861)]
        void RemoveColumnTuple(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, object memberName);
        [System.Runtime.InteropServices.DispId(1610743862)]
        void RemoveMemberFromPageAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string memberName);
        [System.Runtime.InteropServices.DispId(1610743863)]
        void RemoveMemberFromRowAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string memberName, int dynamicRelation);
        [System.Runtime.InteropServices.DispId(1610743864)]
        void RemoveRowTuple(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, object memberName);
        [System.Runtime.InteropServices.DispId(1610743865)]
        void InitAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, string axisDefinitionXML);
        /// <summary>
        /// GetReportDefinition and GetAxisDefinition both take a bool tupleMode as their last
        /// argument, so one report can be read in two forms; GetAxisDefinition also takes the isRow
        /// selector before it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743866)]
        string GetReportDefinition(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, bool tupleMode);
        [System.Runtime.InteropServices.DispId(1610743867)]
        string GetAxisDefinition(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, bool isRow, bool tupleMode);
        [System.Runtime.InteropServices.DispId(1610743868)]
        string OpenMemberSelector(string connectionString, string dimensionName, string selectedMembers);
        [System.Runtime.InteropServices.DispId(1610743869)]
        void SetDataCell(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, Microsoft.Office.Interop.Excel.Range range);
        [System.Runtime.InteropServices.DispId(1610743870)]
        void SetDataFilteringInfo(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, IFiltering filteringInfo);
        /// <summary>
        /// file is typed object, so COM passes it as a VARIANT and the interface does not fix what
        /// kind of file reference is accepted. SetStaticActiveConnection takes the same first two
        /// arguments plus a bool isStatic.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743871)]
        void SetActiveConnection(object file, string connectionString);
        [System.Runtime.InteropServices.DispId(1610743872)]
        void SetStaticActiveConnection(object file, string connectionString, bool isStatic);
        [System.Runtime.InteropServices.DispId(1610743873)]
        void SetActiveConnectionForOpenedFiles(string connectionString);
        /// <summary>
        /// SetDynamicName takes a sheet, a report identifier, a dimension name and a property name.
        /// SetDisplayName near the end takes the same last three but no sheet, and accepts an
        /// optional officeDocument object instead.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743874)]
        void SetDynamicName(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, string dimensionName, string propertyName);
        [System.Runtime.InteropServices.DispId(1610743875)]
        void SetEliminateEmpty(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, bool isRow, bool value);
        [System.Runtime.InteropServices.DispId(1610743876)]
        void SetConnectionRules(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, bool ignoreEnvironnement, bool ignoreModel);
        [System.Runtime.InteropServices.DispId(1610743877)]
        void SetFormattingSheet(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, string formattingSheetName);
        [System.Runtime.InteropServices.DispId(1610743878)]
        void SetGetOnlyMembers(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, string getOnlyMembersXML);
        [System.Runtime.InteropServices.DispId(1610743879)]
        void SetRankingInfo(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, IRanking ranking);
        [System.Runtime.InteropServices.DispId(1610743880)]
        void SetSheetOptions(Microsoft.Office.Interop.Excel.Worksheet sheet, string sheetOptionsXml);
        [System.Runtime.InteropServices.DispId(1610743881)]
        void SetShift(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, bool isRow, int value);
        [System.Runtime.InteropServices.DispId(1610743882)]
        void SetSortingInfo(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, ISorting sorting);
        [System.Runtime.InteropServices.DispId(1610743883)]
        void SetTotalAtTheTop(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, bool isRow, bool value);
        [System.Runtime.InteropServices.DispId(1610743884)]
        void DrillThroughFromRange(bool intoExcel, Microsoft.Office.Interop.Excel.Range range, string drillKey);
        [System.Runtime.InteropServices.DispId(1610743885)]
        void DrillThroughToURLFromRange(string drillThroughId, Microsoft.Office.Interop.Excel.Range range);
        /// <summary>
        /// Each of these four submit calls has a parameterless overload further down with its own
        /// DispId. A type library cannot hold two methods with one name, so the COM export renames
        /// the later overload with a numeric suffix, and late-bound callers reach it under that
        /// exported name. All of them return arrays of FPMXLClient.OlapUtilities._SubmitResult.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743886)]
        FPMXLClient.OlapUtilities._SubmitResult[] SubmitAndRefreshWorkBook(Microsoft.Office.Interop.Excel.Workbook book);
        [System.Runtime.InteropServices.DispId(1610743887)]
        FPMXLClient.OlapUtilities._SubmitResult[] SubmitAndRefreshWorkSheet(Microsoft.Office.Interop.Excel.Worksheet sheet);
        [System.Runtime.InteropServices.DispId(1610743888)]
        FPMXLClient.OlapUtilities._SubmitResult[] SubmitWorkBook(Microsoft.Office.Interop.Excel.Workbook book);
        [System.Runtime.InteropServices.DispId(1610743889)]
        FPMXLClient.OlapUtilities._SubmitResult[] SubmitWorkSheet(Microsoft.Office.Interop.Excel.Worksheet sheet);
        /// <summary>
        /// Returns a count as int for one sheet, with no report identifier, so it covers every
        /// report the implementation finds on that sheet.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743890)]
        int GetReportsDataCountToSubmit(Microsoft.Office.Interop.Excel.Worksheet sheet);
        [System.Runtime.InteropServices.DispId(1610743891)]
        void CreateCustomTaskPanes();
        /// <summary>
        /// Only hideDimension is Optional. This call takes one dimension and member, while
        /// SetContextOptionsForSeveralDimensions below takes up to 29 such pairs in one call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743892)]
        void SetContextOptions(object file, string connectionString, string dimensionName, string memberName, [System.Runtime.InteropServices.Optional] bool hideDimension);
        /// <summary>
        /// The option value, password and protection options are all object, so they cross COM as
        /// VARIANTs and the interface does not fix their shapes. GetSheetOption near the end reads
        /// one option back for the same file and int option.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743893)]
        void SetSheetOption(object file, int sheetOption, object sheetOptionValue, [System.Runtime.InteropServices.Optional] object password, [System.Runtime.InteropServices.Optional] object sheetProtectionOptions);
        /// <summary>
        /// Four Get and Set pairs follow, for the data manager, books, file management and
        /// migration connections. Each getter returns a string of the same type its setter accepts,
        /// and none of them takes a sheet or file argument.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743894)]
        string GetActiveDataManagerConnection();
        [System.Runtime.InteropServices.DispId(1610743895)]
        void SetActiveDataManagerConnection(string connectionString);
        [System.Runtime.InteropServices.DispId(1610743896)]
        string GetActiveBooksConnection();
        [System.Runtime.InteropServices.DispId(1610743897)]
        void SetActiveBooksConnection(string connectionString);
        [System.Runtime.InteropServices.DispId(1610743898)]
        string GetActiveFileManagementConnection();
        [System.Runtime.InteropServices.DispId(1610743899)]
        void SetActiveFileManagementConnection(string connectionString);
        [System.Runtime.InteropServices.DispId(1610743900)]
        string GetActiveMigrationConnection();
        [System.Runtime.InteropServices.DispId(1610743901)]
        void SetActiveMigrationConnection(string connectionString);
        [System.Runtime.InteropServices.DispId(1610743902)]
        void Logoff();
        [System.Runtime.InteropServices.DispId(1610743903)]
        void CloseConnection(string connectionString);
        /// <summary>
        /// Collapse and Expand take no arguments, while CollapseMember and ExpandMember take the
        /// cell reference as a string, so their target is given by address text rather than as a
        /// Range object.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743904)]
        void Collapse();
        [System.Runtime.InteropServices.DispId(1610743905)]
        void CollapseMember(string cellRef);
        [System.Runtime.InteropServices.DispId(1610743906)]
        void OpenCollectionWizard();
        [System.Runtime.InteropServices.DispId(1610743907)]
        void OpenDistributionTemplate();
        [System.Runtime.InteropServices.DispId(1610743908)]
        void CreateDistributionTemplate();
        [System.Runtime.InteropServices.DispId(1610743909)]
        void OpenDistributionWizard();
        [System.Runtime.InteropServices.DispId(1610743910)]
        void SaveAsDistributionTemplate();
        [System.Runtime.InteropServices.DispId(1610743911)]
        void SaveDistributionTemplate();
        [System.Runtime.InteropServices.DispId(1610743912)]
        void ValidateDistributionTemplate();
        [System.Runtime.InteropServices.DispId(1610743913)]
        void Expand();
        [System.Runtime.InteropServices.DispId(1610743914)]
        void ExpandMember(string cellRef);
        /// <summary>
        /// Returns the status as an int; the meaning of each value is defined by the
        /// implementation.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743915)]
        int GetConnectionStatus(string connectionString);
        [System.Runtime.InteropServices.DispId(1610743916)]
        string GetContextMember(string connectionString, string dimensionName);
        [System.Runtime.InteropServices.DispId(1610743917)]
        void GoOffline();
        [System.Runtime.InteropServices.DispId(1610743918)]
        void GoOnline();
        [System.Runtime.InteropServices.DispId(1610743919)]
        void OpenServerRootFolder();
        [System.Runtime.InteropServices.DispId(1610743920)]
        void OpenServerInputFormFolder();
        [System.Runtime.InteropServices.DispId(1610743921)]
        void OpenServerReportFolder();
        /// <summary>
        /// connectionString is the only Optional argument. OpenSpecificDocumentByModule later takes
        /// overlapping arguments in a different order, so a positional call cannot move from one
        /// method to the other without reordering its arguments.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743922)]
        void OpenSpecificDocument(string documentName, string teamId, string subFolderRequested, string subModule, [System.Runtime.InteropServices.Optional] string connectionString);
        [System.Runtime.InteropServices.DispId(1610743923)]
        void CreateBookPublicationTemplate();
        [System.Runtime.InteropServices.DispId(1610743924)]
        void OpenBookPublicationTemplate();
        [System.Runtime.InteropServices.DispId(1610743925)]
        void OpenBookPublicationWizard();
        [System.Runtime.InteropServices.DispId(1610743926)]
        void SaveAsBookPublicationTemplate();
        [System.Runtime.InteropServices.DispId(1610743927)]
        void SaveBookPublicationTemplate();
        [System.Runtime.InteropServices.DispId(1610743928)]
        void ValidateBookPublicationTemplate();
        [System.Runtime.InteropServices.DispId(1610743929)]
        void RefreshActiveReport();
        [System.Runtime.InteropServices.DispId(1610743930)]
        void RefreshActiveSheet();
        [System.Runtime.InteropServices.DispId(1610743931)]
        void RefreshActiveWorkBook();
        [System.Runtime.InteropServices.DispId(1610743932)]
        void ExpandActiveSheet();
        [System.Runtime.InteropServices.DispId(1610743933)]
        void ExpandActiveWorkBook();
        [System.Runtime.InteropServices.DispId(1610743934)]
        void RefreshSelectedCells();
        [System.Runtime.InteropServices.DispId(1610743935)]
        void SaveToServerRootFolder();
        /// <summary>
        /// SetContextMember sets one dimension per call and returns a bool. SetContextMembers below
        /// requires only connectionString and takes 29 Optional dimensionMember strings, so more
        /// than 29 members need several calls.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743936)]
        bool SetContextMember(string connectionString, string dimensionName, string memberName);
        [System.Runtime.InteropServices.DispId(1610743937)]
        bool SetContextMembers(string connectionString, [System.Runtime.InteropServices.Optional] string dimensionMember1, [System.Runtime.InteropServices.Optional] string dimensionMember2, [System.Runtime.InteropServices.Optional] string dimensionMember3, [System.Runtime.InteropServices.Optional] string dimensionMember4, [System.Runtime.InteropServices.Optional] string dimensionMember5, [System.Runtime.InteropServices.Optional] string dimensionMember6, [System.Runtime.InteropServices.Optional] string dimensionMember7, [System.Runtime.InteropServices.Optional] string dimensionMember8, [System.Runtime.InteropServices.Optional] string dimensionMember9, [System.Runtime.InteropServices.Optional] string dimensionMember10, [System.Runtime.InteropServices.Optional] string dimensionMember11, [System.Runtime.InteropServices.Optional] string dimensionMember12, [System.Runtime.InteropServices.Optional] string dimensionMember13, [System.Runtime.InteropServices.Optional] string dimensionMember14, [System.Runtime.InteropServices.Optional] string dimensionMember15, [System.Runtime.InteropServices.Optional] string dimensionMember16, [System.Runtime.InteropServices.Optional] string dimensionMember17, [System.Runtime.InteropServices.Optional] string dimensionMember18, [System.Runtime.InteropServices.Optional] string dimensionMember19, [System.Runtime.InteropServices.Optional] string dimensionMember20, [System.Runtime.InteropServices.Optional] string dimensionMember21, [System.Runtime.InteropServices.Optional] string dimensionMember22, [System.Runtime.InteropServices.Optional] string dimensionMember23, [System.Runtime.InteropServices.Optional] string dimensionMember24, [System.Runtime.InteropServices.Optional] string dimensionMember25, [System.Runtime.InteropServices.Optional] string dimensionMember26, [System.Runtime.InteropServices.Optional] string dimensionMember27, [System.Runtime.InteropServices.Optional] string dimensionMember28, [System.Runtime.InteropServices.Optional] string dimensionMember29);
        [System.Runtime.InteropServices.DispId(1610743938)]
        void DrillThrough();
        [System.Runtime.InteropServices.DispId(1610743939)]
        void DrillThroughToURL();
        [System.Runtime.InteropServices.DispId(1610743940)]
        void OpenExcelWorkbook(string filePath);
        [System.Runtime.InteropServices.DispId(1610743941)]
        void CloseExcel();
        [System.Runtime.InteropServices.DispId(1610743942)]
        void OpenAddCommentEditor();
        [System.Runtime.InteropServices.DispId(1610743943)]
        void OpenFindCommentsEditor();
        [System.Runtime.InteropServices.DispId(1610743944)]
        void OpenWorkStatusEditor();
        [System.Runtime.InteropServices.DispId(1610743945)]
        void Spread();
        [System.Runtime.InteropServices.DispId(1610743946)]
        void Trend();
        [System.Runtime.InteropServices.DispId(1610743947)]
        void Weight();
        [System.Runtime.InteropServices.DispId(1610743948)]
        void OpenReportEditor();
        [System.Runtime.InteropServices.DispId(1610743949)]
        void OpenConnectionManager();
        [System.Runtime.InteropServices.DispId(1610743950)]
        string OpenDimensionAndMemberSelector(string connectionString);
        [System.Runtime.InteropServices.DispId(1610743951)]
        void SaveAndRefreshWorkbookData();
        [System.Runtime.InteropServices.DispId(1610743952)]
        void SaveWorkbookData();
        [System.Runtime.InteropServices.DispId(1610743953)]
        void SaveAndRefreshWorksheetData();
        [System.Runtime.InteropServices.DispId(1610743954)]
        void SaveWorksheetData();
        [System.Runtime.InteropServices.DispId(1610743955)]
        void Back();
        [System.Runtime.InteropServices.DispId(1610743956)]
        void OpenUserOptions();
        [System.Runtime.InteropServices.DispId(1610743957)]
        void OpenSheetOptions();
        [System.Runtime.InteropServices.DispId(1610743958)]
        void OpenContextOptions();
        [System.Runtime.InteropServices.DispId(1610743959)]
        void LaunchWord();
        [System.Runtime.InteropServices.DispId(1610743960)]
        void LaunchPowerPoint();
        [System.Runtime.InteropServices.DispId(1610743961)]
        void OpenInsertDataDialog();
        [System.Runtime.InteropServices.DispId(1610743962)]
        void Refresh();
        [System.Runtime.InteropServices.DispId(1610743963)]
        void OpenWordDocument(string filePath);
        [System.Runtime.InteropServices.DispId(1610743964)]
        void OpenPowerPointPresentation(string filePath);
        [System.Runtime.InteropServices.DispId(1610743965)]
        void DataManagerOpenRunPackageDialog();
        [System.Runtime.InteropServices.DispId(1610743966)]
        void DataManagerRunPackage(string packageId, string groupId, string teamId);
        [System.Runtime.InteropServices.DispId(1610743967)]
        void DataManagerOpenRunPackageLinkDialog();
        [System.Runtime.InteropServices.DispId(1610743968)]
        void DataManagerRunPackageLink(string packageLinkId, string packageLinkName);
        [System.Runtime.InteropServices.DispId(1610743969)]
        void DataManagerOpenScheduleStatusDialog();
        [System.Runtime.InteropServices.DispId(1610743970)]
        void DataManagerOpenViewStatusDialog();
        [System.Runtime.InteropServices.DispId(1610743971)]
        void DataManagerOpenViewLinkStatusDialog();
        [System.Runtime.InteropServices.DispId(1610743972)]
        void DataManagerOpenOrganizePackageDialog();
        [System.Runtime.InteropServices.DispId(1610743973)]
        void DataManagerOpenDataPreviewDialog();
        [System.Runtime.InteropServices.DispId(1610743974)]
        void DataManagerOpenFileUploadDialog();
        [System.Runtime.InteropServices.DispId(1610743975)]
        void DataManagerOpenFileDownloadDialog();
        [System.Runtime.InteropServices.DispId(1610743976)]
        void DataManagerCreateNewTransformationSheet();
        [System.Runtime.InteropServices.DispId(1610743977)]
        void DataManagerOpenTransformationFileDialog();
        [System.Runtime.InteropServices.DispId(1610743978)]
        void DataManagerValidateTransformationFileDialog();
        [System.Runtime.InteropServices.DispId(1610743979)]
        void DataManagerValidateServerTransformationFileDialog();
        [System.Runtime.InteropServices.DispId(1610743980)]
        void DataManagerCreateConversionFile();
        [System.Runtime.InteropServices.DispId(1610743981)]
        void DataManagerOpenConversionFileDialog();
        [System.Runtime.InteropServices.DispId(1610743982)]
        void DataManagerValidateConversionFileDialog();
        [System.Runtime.InteropServices.DispId(1610743983)]
        void DataManagerCreateConversionSheet();
        [System.Runtime.InteropServices.DispId(1610743984)]
        void DataManagerClearSavedPromptValues();
        /// <summary>
        /// PushActionsByValue and PushActionsByRef share the locale and ssoInfo arguments and the
        /// string result; they differ only in whether the first argument is XML text or a reference
        /// string.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743985)]
        string PushActionsByValue(string actionLinkSetXml, string locale, string ssoInfo);
        [System.Runtime.InteropServices.DispId(1610743986)]
        string PushActionsByRef(string actionLinkSetRef, string locale, string ssoInfo);
        [System.Runtime.InteropServices.DispId(1610743987)]
        string InitializeBOEContext(string encryptedXmlContext);
        [System.Runtime.InteropServices.DispId(1610743988)]
        bool COMObjectIsValid();
        /// <summary>
        /// Initialized is a read-only property, so over IDispatch it appears as a property get
        /// under this DispId. WaitForInitialization below takes an int timeout and returns a bool,
        /// giving scripts a flag to read and a call that waits.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743989)]
        bool Initialized { get; }
        [System.Runtime.InteropServices.DispId(1610743990)]
        bool WaitForInitialization(int timeout);
        /// <summary>
        /// GetMethod through UnderlyingSystemType reproduce the twelve members of
        /// System.Reflection.IReflect with identical signatures. A class that also implements
        /// IReflect therefore satisfies both interfaces with one set of methods, and COM clients
        /// can query it about its own members. The two GetMethod and the two GetProperty overloads
        /// are renamed with numeric suffixes in the exported type library.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610743991)]
        System.Reflection.MethodInfo GetMethod(string name, System.Reflection.BindingFlags bindingAttr, System.Reflection.Binder binder, System.Type[] types, System.Reflection.ParameterModifier[] modifiers);
        [System.Runtime.InteropServices.DispId(1610743992)]
        System.Reflection.MethodInfo GetMethod(string name, System.Reflection.BindingFlags bindingAttr);
        [System.Runtime.InteropServices.DispId(1610743993)]
        System.Reflection.MethodInfo[] GetMethods(System.Reflection.BindingFlags bindingAttr);
        [System.Runtime.InteropServices.DispId(1610743994)]
        System.Reflection.FieldInfo GetField(string name, System.Reflection.BindingFlags bindingAttr);
        [System.Runtime.InteropServices.DispId(1610743995)]
        System.Reflection.FieldInfo[] GetFields(System.Reflection.BindingFlags bindingAttr);
        [System.Runtime.InteropServices.DispId(1610743996)]
        System.Reflection.PropertyInfo GetProperty(string name, System.Reflection.BindingFlags bindingAttr);
        [System.Runtime.InteropServices.DispId(1610743997)]
        System.Reflection.PropertyInfo GetProperty(string name, System.Reflection.BindingFlags bindingAttr, System.Reflection.Binder binder, System.Type returnType, System.Type[] types, System.Reflection.ParameterModifier[] modifiers);
        [System.Runtime.InteropServices.DispId(1610743998)]
        System.Reflection.PropertyInfo[] GetProperties(System.Reflection.BindingFlags bindingAttr);
        [System.Runtime.InteropServices.DispId(1610743999)]
        System.Reflection.MemberInfo[] GetMember(string name, System.Reflection.BindingFlags bindingAttr);
        [System.Runtime.InteropServices.DispId(1610744000)]
        System.Reflection.MemberInfo[] GetMembers(System.Reflection.BindingFlags bindingAttr);
        /// <summary>
        /// Takes the same name, flags, binder, target, argument array, modifiers, culture and
        /// named-parameter list as IReflect.InvokeMember, so a COM client can invoke a member by
        /// name through this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744001)]
        object InvokeMember(string name, System.Reflection.BindingFlags invokeAttr, System.Reflection.Binder binder, object target, object[] args, System.Reflection.ParameterModifier[] modifiers, System.Globalization.CultureInfo culture, string[] namedParameters);
        [System.Runtime.InteropServices.DispId(1610744002)]
        System.Type UnderlyingSystemType { get; }
        /// <summary>
        /// These parameterless overloads share their names with the sheet and book submit calls
        /// above. They take no target, so the implementation chooses which sheet or book they act
        /// on.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744003)]
        FPMXLClient.OlapUtilities._SubmitResult[] SubmitWorkSheet();
        [System.Runtime.InteropServices.DispId(1610744004)]
        FPMXLClient.OlapUtilities._SubmitResult[] SubmitWorkBook();
        [System.Runtime.InteropServices.DispId(1610744005)]
        FPMXLClient.OlapUtilities._SubmitResult[] SubmitAndRefreshWorkSheet();
        [System.Runtime.InteropServices.DispId(1610744006)]
        FPMXLClient.OlapUtilities._SubmitResult[] SubmitAndRefreshWorkBook();

        [System.Runtime.InteropServices.DispId(1610744007)]
        void SaveMyReports();
        [System.Runtime.InteropServices.DispId(1610744008)]
        void SaveMyInputForms();

        /// <summary>
        /// OpenBookPublicationWizardOnSpecificTemplate takes a template file name and a team id,
        /// and OpenDistributionWizardOnSpecificTemplate takes only a file name;
        /// OpenBookPublicationWizard and OpenDistributionWizard take no arguments.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744009)]
        void OpenBookPublicationWizardOnSpecificTemplate(string fileName, string teamId);
        [System.Runtime.InteropServices.DispId(1610744010)]
        void OpenDistributionWizardOnSpecificTemplate(string fileName);

        [System.Runtime.InteropServices.DispId(1610744011)]
        void DataManagerOpen();

        [System.Runtime.InteropServices.DispId(1610744012)]
        FPMXLClient.SubclassHwnd s { get; set; }

        /// <summary>
        /// SilentConnect requires login and password, whereas Connect marks them Optional; the
        /// three string arguments are otherwise in the same order.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744013)]
        void SilentConnect(string connectionString, string login, string password);
        /// <summary>
        /// Takes no Worksheet. The target document is the Optional officeDocument, passed as a
        /// VARIANT, so omitting it leaves the choice of document to the implementation.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744014)]
        void SetDisplayName(string reportId, string dimensionName, string propertyName, [System.Runtime.InteropServices.Optional] object officeDocument);
        [System.Runtime.InteropServices.DispId(1610744015)]
        void Logon();
        /// <summary>
        /// DispId 1610744016 is not used between Logon and this member. Late-bound callers bind by
        /// number, so neighbouring members must not be renumbered to close the gap.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744017)]
        object GetSheetOption(object file, int sheetOption);
        [System.Runtime.InteropServices.DispId(1610744018)]
        void RefreshConnectionMetadata();
        [System.Runtime.InteropServices.DispId(1610744019)]
        void RefreshReportDataOnly();
        /// <summary>
        /// context is passed by ref, so the implementation may replace the array and the caller
        /// then sees the new one. UpdateContextFavorite has the same signature, and
        /// GetContextFavorite returns a string array for a favorite name.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744020)]
        bool AddContextFavorite(string connectionString, string favoriteName, ref string[] context);
        [System.Runtime.InteropServices.DispId(1610744021)]
        bool UpdateContextFavorite(string connectionString, string favoriteName, ref string[] context);
        [System.Runtime.InteropServices.DispId(1610744022)]
        void DeleteContextFavorite(string connectionString, string favoriteName);
        [System.Runtime.InteropServices.DispId(1610744023)]
        bool SelectContextFavorite(string connectionString, string favoriteName);
        [System.Runtime.InteropServices.DispId(1610744024)]
        string[] GetContextFavorite(string connectionString, string favoriteName);
        /// <summary>
        /// Only dimensionMember1 is required after file and connectionString, and it is followed by
        /// its own Optional bool flag. Dimensions 2 to 29 each come as an Optional string and bool
        /// pair, so a positional caller that sets a later pair must supply or skip every argument
        /// before it, and more than 29 dimensions need another call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744025)]
        void SetContextOptionsForSeveralDimensions(object file, string connectionString, string dimensionMember1, [System.Runtime.InteropServices.Optional] bool hideDimension1, [System.Runtime.InteropServices.Optional] string dimensionMember2, [System.Runtime.InteropServices.Optional] bool hideDimension2, [System.Runtime.InteropServices.Optional] string dimensionMember3, [System.Runtime.InteropServices.Optional] bool hideDimension3, [System.Runtime.InteropServices.Optional] string dimensionMember4, [System.Runtime.InteropServices.Optional] bool hideDimension4, [System.Runtime.InteropServices.Optional] string dimensionMember5, [System.Runtime.InteropServices.Optional] bool hideDimension5, [System.Runtime.InteropServices.Optional] string dimensionMember6, [System.Runtime.InteropServices.Optional] bool hideDimension6, [System.Runtime.InteropServices.Optional] string dimensionMember7, [System.Runtime.InteropServices.Optional] bool hideDimension7, [System.Runtime.InteropServices.Optional] string dimensionMember8, [System.Runtime.InteropServices.Optional] bool hideDimension8, [System.Runtime.InteropServices.Optional] string dimensionMember9, [System.Runtime.InteropServices.Optional] bool hideDimension9, [System.Runtime.InteropServices.Optional] string dimensionMember10, [System.Runtime.InteropServices.Optional] bool hideDimension10, [System.Runtime.InteropServices.Optional] string dimensionMember11, [System.Runtime.InteropServices.Optional] bool hideDimension11, [System.Runtime.InteropServices.Optional] string dimensionMember12, [System.Runtime.InteropServices.Optional] bool hideDimension12, [System.Runtime.InteropServices.Optional] string dimensionMember13, [System.Runtime.InteropServices.Optional] bool hideDimension13, [System.Runtime.InteropServices.Optional] string dimensionMember14, [System.Runtime.InteropServices.Optional] bool hideDimension14, [System.Runtime.InteropServices.Optional] string dimensionMember15, [System.Runtime.InteropServices.Optional] bool hideDimension15, [System.Runtime.InteropServices.Optional] string dimensionMember16, [System.Runtime.InteropServices.Optional] bool hideDimension16, [System.Runtime.InteropServices.Optional] string dimensionMember17, [System.Runtime.InteropServices.Optional] bool hideDimension17, [System.Runtime.InteropServices.Optional] string dimensionMember18, [System.Runtime.InteropServices.Optional] bool hideDimension18, [System.Runtime.InteropServices.Optional] string dimensionMember19, [System.Runtime.InteropServices.Optional] bool hideDimension19, [System.Runtime.InteropServices.Optional] string dimensionMember20, [System.Runtime.InteropServices.Optional] bool hideDimension20, [System.Runtime.InteropServices.Optional] string dimensionMember21, [System.Runtime.InteropServices.Optional] bool hideDimension21, [System.Runtime.InteropServices.Optional] string dimensionMember22, [System.Runtime.InteropServices.Optional] bool hideDimension22, [System.Runtime.InteropServices.Optional] string dimensionMember23, [System.Runtime.InteropServices.Optional] bool hideDimension23, [System.Runtime.InteropServices.Optional] string dimensionMember24, [System.Runtime.InteropServices.Optional] bool hideDimension24, [System.Runtime.InteropServices.Optional] string dimensionMember25, [System.Runtime.InteropServices.Optional] bool hideDimension25, [System.Runtime.InteropServices.Optional] string dimensionMember26, [System.Runtime.InteropServices.Optional] bool hideDimension26, [System.Runtime.InteropServices.Optional] string dimensionMember27, [System.Runtime.InteropServices.Optional] bool hideDimension27, [System.Runtime.InteropServices.Optional] string dimensionMember28, [System.Runtime.InteropServices.Optional] bool hideDimension28, [System.Runtime.InteropServices.Optional] string dimensionMember29, [System.Runtime.InteropServices.Optional] bool hideDimension29);
        [System.Runtime.InteropServices.DispId(1610744026)]
        void DrillThroughToCube();
        [System.Runtime.InteropServices.DispId(1610744027)]
        string OpenReport(string interfaceName, string locale, string reportName, string subFolder, string module, string subModule, string members, string ssoInfo, string appset, string application);
        /// <summary>
        /// SearchMember and GetChildrenFromMember both take int from and int to, followed by
        /// connectionString and bool returnId. In SearchMember a bool tryOnKeyIfNotFound sits
        /// between from and to and connectionString, so the two positional lists do not line up.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744028)]
        string[] SearchMember(string memberName, int searchOption, int propertyForSearch, string dimensionName, string hierarchyName, int from, int to, bool tryOnKeyIfNotFound, string connectionString, bool returnId);
        [System.Runtime.InteropServices.DispId(1610744029)]
        string[] GetChildrenFromMember(string memberName, string hierarchyName, int from, int to, string connectionString, bool returnId);
        [System.Runtime.InteropServices.DispId(1610744030)]
        void OpenNewInstanceWithContext(string user, string pwd, string serializedContext, string connectionDescriptor, bool sameInstance);
        /// <summary>
        /// Identifies the dimension by its old caption rather than by a unique name. The bool
        /// refreshUI flag and the bool result are both part of the contract.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744031)]
        bool SetDimensionCaption(string connectionName, string oldCaption, string newCaption, bool refreshUI);
        /// <summary>
        /// SetUserOption and GetUserOption exchange the value as object keyed by an option name
        /// string, so the value's type is not checked by the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744032)]
        void SetUserOption(string optionName, object newValue);
        [System.Runtime.InteropServices.DispId(1610744033)]
        object GetUserOption(string optionName);
        [System.Runtime.InteropServices.DispId(1610744034)]
        void ExpandActiveSheetExpandEventsOnly();

        /// <summary>
        /// Has the same arguments as OpenReport with teamId inserted after reportName, so a
        /// positional caller moving from one to the other must shift every later argument by one.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744035)]
        string OpenReportEx(string interfaceName, string locale, string reportName, string teamId, string subFolder, string module, string subModule, string members, string ssoInfo, string appset, string application);

        /// <summary>
        /// variableNames and variableValues are by-ref string arrays. The signature does not tie
        /// their lengths together, and the implementation may hand back replaced arrays.
        /// SilentConnectQuery and ConnectQuery take the same pair after their credentials.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744036)]
        void OpenQuery(string connectionName, string queryName, string queryDisplayName, ref string[] variableNames, ref string[] variableValues);


        [System.Runtime.InteropServices.DispId(1610744037)]
        void ExecutePlanningFunction(string dataProcessAlias);

        /// <summary>
        /// memberFormat is Optional here, in SetPlanningFunctionFilter and in
        /// SetPlanningSequenceVariable, so callers may leave it out and pass only the alias, name
        /// and value strings.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744038)]
        void SetPlanningFunctionVariable(string dataProcessAlias, string variableName, string variableValue, [System.Runtime.InteropServices.Optional] string memberFormat);

        [System.Runtime.InteropServices.DispId(1610744039)]
        void SetPlanningFunctionFilter(string dataProcessAlias, string dimensionName, string members, [System.Runtime.InteropServices.Optional] string memberFormat);

        /// <summary>
        /// SilentConnectQuery and ConnectQuery have identical parameter lists, with login and
        /// password both required, unlike Connect.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744040)]
        void SilentConnectQuery(string connectionString, string login, string password, ref string[] variableNames, ref string[] variableValues);

        [System.Runtime.InteropServices.DispId(1610744041)]
        void ConnectQuery(string connectionString, string login, string password, ref string[] variableNames, ref string[] variableValues);

        /// <summary>
        /// Extension name, method name, parameter and result all cross the interface as single
        /// strings, so any structured data must be encoded into text by the caller and decoded by
        /// the extension.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744042)]
        string EPMExtensionExecute(string extensionName, string methodName, string param);

        [System.Runtime.InteropServices.DispId(1610744043)]
        void ExecutePlanningSequence(string planningSequenceAlias);

        [System.Runtime.InteropServices.DispId(1610744044)]
        void SetPlanningSequenceVariable(string planningSequenceAlias, string variableName, string variableValue, [System.Runtime.InteropServices.Optional] string memberFormat);


        /// <summary>
        /// Keeps the same first three arguments as OpenMemberSelector and adds an Optional filter
        /// string and an Optional bool multipleMember.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744045)]
        string OpenFilteredMemberSelector(string connectionString, string dimensionName, string selectedMembers, [System.Runtime.InteropServices.Optional] string filter, [System.Runtime.InteropServices.Optional] bool multipleMember);


        /// <summary>
        /// connectionString is Optional, as in OpenSpecificDocument. This version also takes module
        /// and resourceId, and it puts documentName fifth rather than first.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744046)]
        void OpenSpecificDocumentByModule(string module, string subModule, string teamId, string subFolder, string documentName, string resourceId, [System.Runtime.InteropServices.Optional] string connectionString);

        [System.Runtime.InteropServices.DispId(1610744047)]
        void DisplayFormattingSheets();

        [System.Runtime.InteropServices.DispId(1610744048)]
        void DisplayLog();

        [System.Runtime.InteropServices.DispId(1610744049)]
        void ExecuteDefaultReport();
        /// <summary>
        /// Takes a local member identifier and a bool that switches it for one report, with no
        /// matching getter in the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744050)]
        void EnableLocalMember(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportIdent, string localMemberIdent, bool enableLocalMember);

        /// <summary>
        /// filesPath is passed by ref, so the implementation can replace the caller's array
        /// variable.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744051)]
        void DataManagerFilesUpload(string teamId, string subFolder, ref string[] filesPath);

        /// <summary>
        /// The four WithoutCache calls match SaveAndRefreshWorkbookData, SaveWorkbookData,
        /// SaveAndRefreshWorksheetData and SaveWorksheetData in the same order. They are separate
        /// members with new DispIds rather than extra parameters, so callers of the earlier four
        /// keep their signatures.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744052)]
        void SaveAndRefreshWorkbookDataWithoutCache();
        [System.Runtime.InteropServices.DispId(1610744053)]
        void SaveWorkbookDataWithoutCache();
        [System.Runtime.InteropServices.DispId(1610744054)]
        void SaveAndRefreshWorksheetDataWithoutCache();
        [System.Runtime.InteropServices.DispId(1610744055)]
        void SaveWorksheetDataWithoutCache();
        [System.Runtime.InteropServices.DispId(1610744056)]
        void OpenEditReport();
        [System.Runtime.InteropServices.DispId(1610744057)]
        void TransferWorksheetData();
        [System.Runtime.InteropServices.DispId(1610744058)]
        void TransferWorkbookData();
        [System.Runtime.InteropServices.DispId(1610744059)]
        void RollbackData();

        [System.Runtime.InteropServices.DispId(1610744060)]
        string GetQueryConnection(string queryAlias);
        [System.Runtime.InteropServices.DispId(1610744061)]
        void ClearMetadataCache();
        [System.Runtime.InteropServices.DispId(1610744062)]
        void RefreshMetadataCache();

        /// <summary>
        /// Takes three by-ref arrays, one of them a bool array, and the signature does not tie
        /// their lengths together. The result is a bool.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744063)]
        bool SetQueryVariables(string queryAlias, ref string[] variableNames, ref string[] variableValues, ref bool[] variableMerges);

        /// <summary>
        /// DispIds jump well past the previous value here, then rise by one per member to the end;
        /// clients that cached these numbers depend on them staying as written.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744320)]
        string GetQueryVariableValue(string queryAlias, string variableName);

        [System.Runtime.InteropServices.DispId(1610744321)]
        string GetAccessMode(string queryAlias);

        /// <summary>
        /// SetAccessMode takes the mode as a string, the same type GetAccessMode returns, and
        /// reports its outcome as a bool.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744322)]
        bool SetAccessMode(string queryAlias, string mode);

        [System.Runtime.InteropServices.DispId(1610744323)]
        bool GetSilentMode();

        /// <summary>
        /// SetSilentMode and GetSilentMode form a bool pair with no sheet, file or connection
        /// argument, so the setting is read and written for the whole instance.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744324)]
        void SetSilentMode(bool isSilent);

        /// <summary>
        /// The single string argument is accepted as either a connection string or an alias, so
        /// callers need not resolve one into the other first.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744325)]
        void RefreshConnectionMasterData(string connectionStringOrAlias);
        [System.Runtime.InteropServices.DispId(1610744326)]
        void CleanAllVariableContainers();
        
        [System.Runtime.InteropServices.DispId(1610744327)]
        void OpenInsertFunction();

        [System.Runtime.InteropServices.DispId(1610744328)]
        void ShowHidePaneAndContext();
        
        [System.Runtime.InteropServices.DispId(1610744329)]
        void OpenCommandDisplayOptions();

        [System.Runtime.InteropServices.DispId(1610744330)]
        void UnloadInactiveQueries();
        
        [System.Runtime.InteropServices.DispId(1610744331)]
        void UnloadQuery(string queryAlias);

        /// <summary>
        /// Takes a Workbook rather than a Worksheet, unlike most report calls in this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744332)]
        void ReloadEvdreOptions(Microsoft.Office.Interop.Excel.Workbook workbook);

        /// <summary>
        /// Takes only a report identifier string and no sheet or file, unlike the other report
        /// calls that pair a Worksheet with the identifier.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744333)]
        void RefreshSpecificReportOnActiveOfficeDocument(string reportIdentifier);

        /// <summary>
        /// Same parameter list as AddMemberToColumAxis near the top. Because it is declared last,
        /// adding it appended a new vtable slot and left every existing slot in place.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1610744334)]
        void AddMemberToColumnAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string memberName, int dynamicRelation);

    }
}
