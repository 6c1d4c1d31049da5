/*
 * Declares the dual COM automation interface that outside callers use to drive the Excel add-in:
 * report layout on worksheets, connections, metadata lookups, submitting data, context favorites,
 * queries and planning functions. The members only describe the contract, and all behaviour and
 * any shared state live in whatever class implements it. Most report methods identify their target
 * by a Worksheet together with a string report identifier, and most metadata methods take a
 * connection string instead of a sheet. XML, options and results cross the boundary as strings,
 * string arrays, VARIANT-backed object values or the IFiltering, IRanking, ISorting and
 * _SubmitResult types, so the interface stays usable through IDispatch.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient
{
    /// <summary>
    /// The GUID is the interface identifier clients compile against. InterfaceIsDual exposes each
    /// member both by DispId through IDispatch and through a vtable laid out in declaration order
    /// after the members inherited from IEPMExecuteAPI. Changing the GUID, inserting or reordering
    /// members, or altering a signature breaks clients built against the earlier layout, so new
    /// members belong at the end with a DispId not used before. AutomationProxy(true) has COM
    /// marshal calls with the type-library automation marshaler.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.AutomationProxy(true)]
    [System.Runtime.InteropServices.GuidAttribute("5F7C1343-FF89-4CD2-A9AF-8EA8F1A3AF06")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IEPMAutomation : IEPMExecuteAPI
    {
        /// <summary>
        /// No connection is passed in, so the connection it works on comes from state held by the
        /// implementing object. dimensionListToExclude is a single string, so several dimensions
        /// must be packed into it in whatever form the implementation parses.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744064)]
        string[] CreateEditFilterOnActiveConnection(string filterName, string filter, string dimensionListToExclude);

        /// <summary>
        /// Takes only a report id and no Worksheet, unlike the axis methods below, so finding the
        /// report is left to the implementation; xmlFilter travels as an opaque string.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744065)]
        void ApplyFilter(string reportId, string xmlFilter);

        /// <summary>
        /// Has the same three-string signature as SilentConnect; the two are separate entries with
        /// their own DispIds, so a caller picks the behaviour by the member it names.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744066)]
        void Connect(string connectionString, string login, string password);

        /// <summary>
        /// Takes only credentials, with no sheet or connection, so the set of reports it acts on is
        /// decided by the implementation.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744067)]
        void ConnectAllReports(string login, string password);
      
        /// <summary>
        /// AddMemberToColumnAxis, declared last, has the same signature under its own DispId; both
        /// entries must stay so that callers bound to either name or vtable slot keep working.
        /// dynamicRelation is a plain int, so the type system does not limit its values.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744068)]
		void AddMemberToColumAxis(Worksheet sheet, string reportId, string memberName, int dynamicRelation);

        /// <summary>
        /// Parameter names are published in the type library and used by named-argument calls, so
        /// renaming MemberName or any other parameter here can break such callers. Unlike the row
        /// and column variants, the page axis takes no dynamicRelation.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744069)]
        void AddMemberToPageAxis(Worksheet sheet, string reportId, string MemberName);

        /// <summary>
        /// Has the same shape as the column-axis method, so row and column additions can be driven
        /// by one piece of caller code with only the member name switched.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744070)]
		void AddMemberToRowAxis(Worksheet sheet, string reportId, string memberName, int dynamicRelation);

        /// <summary>
        /// Takes the new connection as a string, so no link is made to the connection lists that
        /// GetConnections returns.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744071)]
		void ChangeReportConnection(Worksheet sheet, string reportId, string newConnection);

        /// <summary>
        /// Takes exactly one member for each axis, each with its own dynamicRelation int, and
        /// returns a string, while the definition-based variants below return only a bool.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744072)]
		string CreateReport(Worksheet sheet, string connectionString, string reportName, string columnMemberName, int columnMemberDynamicRelation, string rowMemberName, int rowMemberDynamicRelation, Range startRange);

        /// <summary>
        /// This method and CreateReportFromDefinition2 have identical parameter types and differ
        /// only in the case of one parameter name; each keeps its own DispId and vtable slot.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744073)]
		bool CreateReportFromDefinition(Worksheet sheet, string connectionString, string reportDefinitionXml, Range StartRange);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744074)]
		bool CreateReportFromDefinition2(Worksheet sheet, string connectionString, string reportDefinitionXml, Range startRange);		

        /// <summary>
        /// Takes only the sheet, so which report counts as active is decided by the implementation.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744075)]
		string GetActiveReportName(Worksheet sheet);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744076)]
		string[] GetAllReportNames(Worksheet sheet);
  
        /// <summary>
        /// The column-axis getters take the sheet and reportIdent and return a count, member names
        /// and an owner string; the row-axis getters further down mirror them.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744077)]
		int GetColumnAxisDimensionCount(Worksheet sheet, string reportIdent);
 
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744078)]
		string[] GetColumnAxisMembers(Worksheet sheet, string reportIdent);
  
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744079)]
		string GetColumnAxisOwner(Worksheet sheet, string reportIdent);

        /// <summary>
        /// Returns an array, so a sheet can report several connections, while GetActiveConnection
        /// below returns one.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744080)]
        string[] GetConnections(Worksheet sheet);
 
        /// <summary>
        /// Both corner getters return the cell as a string rather than an Excel Range, so callers
        /// must resolve it themselves, for example through the sheet's Range property.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744081)]
		string GetDataBottomRightCell(Worksheet sheet, string reportIdent);
  
        /// <summary>
        /// Returns the same IFiltering type that SetDataFilteringInfo accepts, so a value read here
        /// can be changed and handed back.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744082)]
		IFiltering GetDataFilteringInfo(Worksheet sheet, string ReportIdent);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744083)]
		string GetDataTopLeftCell(Worksheet sheet, string reportIdent);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744084)]
		string GetActiveConnection(Worksheet sheet);

        /// <summary>
        /// The metadata lookups from here take a connection string and no Worksheet, so they can be
        /// called without any report on a sheet.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744085)]
		string[] GetDimensionList(string connectionString);

        /// <summary>
        /// One IsRow flag chooses the axis, so row and column settings share a single getter and
        /// setter pair, as GetTotalAtTheTop and GetShift do.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744086)]
		bool GetEliminateEmpty(Worksheet sheet, string ReportIdent, bool IsRow);

        /// <summary>
        /// Returns a string, and its setter SetGetOnlyMembers takes XML as a string too.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744087)]
		string GetGetOnlyMembers(Worksheet sheet, string reportIdent);
  
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744088)]
		string[] GetHierarchyList(string connectionString);
 
        /// <summary>
        /// Takes both a hierarchy name and a dimension name.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744089)]
		string[] GetHierarchyMembers(string connectionString, string hierarchyName, string dimensionName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744090)]
		string GetMdxRequest(Worksheet sheet, string reportIdent);
 
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744091)]
		string GetMemberDimension(string connectionString, string memberName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744092)]
		string GetMemberHierarchy(string connectionString, string memberName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744093)]
		string[] GetPageAxisMembers(Worksheet sheet, string reportIdent);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744094)]
		string GetPageAxisOwner(Worksheet sheet, string reportIdent);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744095)]
		string[] GetPropertyList(string connectionString, string dimensionName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744096)]
		string GetPropertyValue(string connectionString, string memberName, string propertyName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744097)]
		string GetMemberCaption(string connectionString, string memberUniqueName);

        /// <summary>
        /// Takes connectionName where its neighbours take connectionString; named-argument callers
        /// must use this exact name.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744098)]
		string GetDimensionCaption(string connectionName, string dimensionUniqueName);

        /// <summary>
        /// GetRankingInfo and GetSortingInfo return the same interface types their Set counterparts
        /// accept, in the same read, change and write-back pattern as the filtering pair.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744099)]
		IRanking GetRankingInfo(Worksheet sheet, string ReportIdent);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744100)]
		int GetRowAxisDimensionCount(Worksheet sheet, string reportIdent);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744101)]
		string[] GetRowAxisMembers(Worksheet sheet, string reportIdent);

        /// <summary>
        /// responseContent is a plain int; the interface gives no range for it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744102)]
		string[] GetUnrecognizedMembers(Worksheet sheet, string reportIdent, int responseContent);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744103)]
		string GetRowAxisOwner(Worksheet sheet, string reportIdent);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744104)]
		string GetSheetOptions(Worksheet sheet);

        /// <summary>
        /// Pairs with SetShift, whose parameter is named reportId rather than reportIdent, so
        /// named-argument callers must spell each one separately.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744105)]
		int GetShift(Worksheet sheet, string reportIdent, bool isRow);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744106)]
		ISorting GetSortingInfo(Worksheet sheet, string reportIdent);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744107)]
		bool GetTotalAtTheTop(Worksheet sheet, string ReportIdent, bool IsRow);

        /// <summary>
        /// Both status getters return their value and also take a flag about showing it in a
        /// message box.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744108)]
		int GetStatus(Worksheet sheet, bool showInMessageBox);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744109)]
		string GetLastRefreshTime(Worksheet sheet, bool showInMessageBox);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744110)]
        void GenerateBooks(string xmlFile);

        /// <summary>
        /// Takes contextItems as a string; OpenNewInstanceWithContext further down differs by also
        /// taking a sameInstance flag.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744111)]
        void OpenNewExcelInstanceWithContext(string user, string pwd, string contextItems, string connectionDescriptor);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744112)]
        void RemoveMemberFromColumnAxis(Worksheet sheet, string reportId, string memberName, int dynamicRelation);

        /// <summary>
        /// MemberName is object, marshaled as a VARIANT, so any VARIANT type reaches the
        /// implementation, unlike the string member names of the axis removers.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744113)]
        void RemoveColumnTuple(Worksheet sheet, string reportIdent, object MemberName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744114)]
        void RemoveMemberFromPageAxis(Worksheet sheet, string reportId, string MemberName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744115)]
        void RemoveMemberFromRowAxis(Worksheet sheet, string reportId, string memberName, int dynamicRelation);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744116)]
        void RemoveRowTuple(Worksheet sheet, string reportId, object memberName);

        /// <summary>
        /// Axis and report definitions travel as XML strings; GetReportDefinition returns the same
        /// type that CreateReportFromDefinition takes, and tupleMode selects between two output
        /// forms.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744117)]
        void InitAxis(Worksheet sheet, string reportIdent, string axisDefinitionXML);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744118)]
        string GetReportDefinition(Worksheet sheet, string reportId, bool tupleMode);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744119)]
        string GetAxisDefinition(Worksheet sheet, string reportId, bool isRow, bool tupleMode);

        /// <summary>
        /// Returns a string; OpenFilteredMemberSelector adds an optional filter and a
        /// multipleMember flag.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744120)]
        string OpenMemberSelector(string connectionString, string dimensionName, string selectedMembers);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744121)]
        void SetDataCell(Worksheet sheet, string reportId, Range range);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744122)]
        void SetDataFilteringInfo(Worksheet sheet, string reportIdent, IFiltering filteringInfo);

        /// <summary>
        /// file is object so that a COM caller can pass any VARIANT for the document.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744123)]
        void SetActiveConnection(object file, string connectionString);
       
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744124)]
        void SetStaticActiveConnection(object file, string connectionString, bool isStatic);
       
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744125)]
        void SetActiveConnectionForOpenedFiles(string connectionString);
      
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744126)]
        void SetDynamicName(Worksheet sheet, string reportIdent, string DimensionName, string PropertyName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744127)]
        void SetEliminateEmpty(Worksheet sheet, string ReportIdent, bool IsRow, bool Value);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744128)]
        void SetConnectionRules(Worksheet sheet, string ReportIdent, bool ignoreEnvironnement, bool ignoreModel);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744129)]
        void SetFormattingSheet(Worksheet Sheet, string ReportIdent, string FormattingSheetName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744130)]
        void SetGetOnlyMembers(Worksheet sheet, string reportIdent, string getOnlyMembersXML);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744131)]
        void SetRankingInfo(Worksheet sheet, string ReportIdent, IRanking Ranking);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744132)]
        void SetSheetOptions(Worksheet sheet, string SheetOptionsXml);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744133)]
        void SetShift(Worksheet sheet, string reportId, bool isRow, int value);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744134)]
        void SetSortingInfo(Worksheet sheet, string ReportIdent, ISorting Sorting);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744135)]
        void SetTotalAtTheTop(Worksheet sheet, string ReportIdent, bool IsRow, bool Value);

        /// <summary>
        /// intoExcel chooses between two outcomes for the same range, and the key is passed as a
        /// string under the parameter name dillKey.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744136)]
        void DrillThroughFromRange(bool intoExcel, Range range, string dillKey);
       
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744137)]
        void DrillThroughToURLFromRange(string drillThroughId, Range range);
       
        /// <summary>
        /// The four submit methods return arrays of _SubmitResult, and the AndRefresh variants
        /// differ only in the method called, taking the same Workbook or Worksheet argument.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744138)]
        _SubmitResult[] SubmitAndRefreshWorkBook(Workbook book);
       
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744139)]
        _SubmitResult[] SubmitAndRefreshWorkSheet(Worksheet sheet);
       
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744140)]
        _SubmitResult[] SubmitWorkBook(Workbook book);
       
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744141)]
        _SubmitResult[] SubmitWorkSheet(Worksheet sheet);

        /// <summary>
        /// Returns a count as an int, so a caller can check it before calling one of the submit
        /// methods.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744142)]
        int GetReportsDataCountToSubmit(Worksheet sheet);  

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744143)]
        void CreateCustomTaskPanes();

        /// <summary>
        /// hideDimension is marked Optional with no default value declared, so automation callers
        /// may leave it out.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744144)]
        void SetContextOptions(object file, string connectionString, string dimensionName, string memberName, [System.Runtime.InteropServices.Optional]bool hideDimension);

        /// <summary>
        /// GetSheetOption, with a higher DispId, reads the same int-keyed option back as an object;
        /// password and sheetProtectionOptions are optional objects.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744145)]
        void SetSheetOption(object file, int sheetOption, object sheetOptionValue, [System.Runtime.InteropServices.Optional]object password, [System.Runtime.InteropServices.Optional]object sheetProtectionOptions);

        /// <summary>
        /// Four getter and setter pairs follow, each keeping one connection string per area: data
        /// manager, books, file management and migration.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744146)]
        string GetActiveDataManagerConnection();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744147)]
        void SetActiveDataManagerConnection(string connectionString);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744148)]
        string GetActiveBooksConnection();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744149)]
        void SetActiveBooksConnection(string connectionString);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744150)]
        string GetActiveFileManagementConnection();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744151)]
        void SetActiveFileManagementConnection(string connectionString);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744152)]
        string GetActiveMigrationConnection();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744153)]
        void SetActiveMigrationConnection(string connectionString);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744154)]
        void SilentConnect(string connectionString, string login, string password);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744155)]
        void SetDisplayName(string reportId, string dimensionName, string propertyName, [System.Runtime.InteropServices.Optional]object officeDocument);

        /// <summary>
        /// DispIds are not consecutive; an existing value must never be given to another member,
        /// since late-bound clients may have cached it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744158)]
        object GetSheetOption(object file, int sheetOption);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744159)]
        void RefreshConnectionMetadata();

		#region Favoris de contextes
        /// <summary>
        /// context is passed by reference, so the callee may replace the array and the caller then
        /// sees the new one.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744161)]
        bool AddContextFavorite(string connectionString, string favoriteName, ref string[] context);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744162)]
        bool UpdateContextFavorite(string connectionString, string favoriteName, ref string[] context);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744163)]
        void DeleteContextFavorite(string connectionString, string favoriteName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744164)]
        bool SelectContextFavorite(string connectionString, string favoriteName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744165)]
        string[] GetContextFavorite(string connectionString, string favoriteName);
		#endregion
		#region Common API
        /// <summary>
        /// Takes file and connectionString plus 29 member and hide pairs, 60 parameters in all;
        /// every parameter after dimensionMember1 is Optional, so a caller passes only as many
        /// pairs as it needs.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744166)]
        void SetContextOptionsForSeveralDimensions(object file, string connectionString, string dimensionMember1, [System.Runtime.InteropServices.Optional] bool hideDimension1, [System.Runtime.InteropServices.Optional] string dimensionMember2, [System.Runtime.InteropServices.Optional] bool hideDimension2, [System.Runtime.InteropServices.Optional] string dimensionMember3, [System.Runtime.InteropServices.Optional] bool hideDimension3, [System.Runtime.InteropServices.Optional] string dimensionMember4, [System.Runtime.InteropServices.Optional] bool hideDimension4, [System.Runtime.InteropServices.Optional] string dimensionMember5, [System.Runtime.InteropServices.Optional] bool hideDimension5, [System.Runtime.InteropServices.Optional] string dimensionMember6, [System.Runtime.InteropServices.Optional] bool hideDimension6, [System.Runtime.InteropServices.Optional] string dimensionMember7, [System.Runtime.InteropServices.Optional] bool hideDimension7, [System.Runtime.InteropServices.Optional] string dimensionMember8, [System.Runtime.InteropServices.Optional] bool hideDimension8, [System.Runtime.InteropServices.Optional] string dimensionMember9, [System.Runtime.InteropServices.Optional] bool hideDimension9, [System.Runtime.InteropServices.Optional] string dimensionMember10, [System.Runtime.InteropServices.Optional] bool hideDimension10, [System.Runtime.InteropServices.Optional] string dimensionMember11, [System.Runtime.InteropServices.Optional] bool hideDimension11, [System.Runtime.InteropServices.Optional] string dimensionMember12, [System.Runtime.InteropServices.Optional] bool hideDimension12, [System.Runtime.InteropServices.Optional] string dimensionMember13, [System.Runtime.InteropServices.Optional] bool hideDimension13, [System.Runtime.InteropServices.Optional] string dimensionMember14, [System.Runtime.InteropServices.Optional] bool hideDimension14, [System.Runtime.InteropServices.Optional] string dimensionMember15, [System.Runtime.InteropServices.Optional] bool hideDimension15, [System.Runtime.InteropServices.Optional] string dimensionMember16, [System.Runtime.InteropServices.Optional] bool hideDimension16, [System.Runtime.InteropServices.Optional] string dimensionMember17, [System.Runtime.InteropServices.Optional] bool hideDimension17, [System.Runtime.InteropServices.Optional] string dimensionMember18, [System.Runtime.InteropServices.Optional] bool hideDimension18, [System.Runtime.InteropServices.Optional] string dimensionMember19, [System.Runtime.InteropServices.Optional] bool hideDimension19, [System.Runtime.InteropServices.Optional] string dimensionMember20, [System.Runtime.InteropServices.Optional] bool hideDimension20, [System.Runtime.InteropServices.Optional] string dimensionMember21, [System.Runtime.InteropServices.Optional] bool hideDimension21, [System.Runtime.InteropServices.Optional] string dimensionMember22, [System.Runtime.InteropServices.Optional] bool hideDimension22, [System.Runtime.InteropServices.Optional] string dimensionMember23, [System.Runtime.InteropServices.Optional] bool hideDimension23, [System.Runtime.InteropServices.Optional] string dimensionMember24, [System.Runtime.InteropServices.Optional] bool hideDimension24, [System.Runtime.InteropServices.Optional] string dimensionMember25, [System.Runtime.InteropServices.Optional] bool hideDimension25, [System.Runtime.InteropServices.Optional] string dimensionMember26, [System.Runtime.InteropServices.Optional] bool hideDimension26, [System.Runtime.InteropServices.Optional] string dimensionMember27, [System.Runtime.InteropServices.Optional] bool hideDimension27, [System.Runtime.InteropServices.Optional] string dimensionMember28, [System.Runtime.InteropServices.Optional] bool hideDimension28, [System.Runtime.InteropServices.Optional] string dimensionMember29, [System.Runtime.InteropServices.Optional] bool hideDimension29);

        /// <summary>
        /// Ten parameters with none optional, so late-bound callers must supply all of them,
        /// including the from and to ints and the connection string, on every call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744167)]
        string[] SearchMember(string memberName, int searchOption, int property, string dimensionName, string hierarchyName, int from, int to, bool tryOnKeyIfNotFound, string connectionString, bool returnId);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744168)]
        string[] GetChildrenFromMember(string memberName, string hierarchyName , int from, int to , string connectionString, bool returnId);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744169)]
        void OpenNewInstanceWithContext(string user, string pwd, string serializedContext, string connectionDescriptor, bool sameInstance);

        /// <summary>
        /// refreshUI lets a caller rename a caption without an interface refresh; the bool result
        /// reports the outcome.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744170)]
        bool SetDimensionCaption(string connectionName, string oldCaption, string newCaption, bool refreshUI);

        /// <summary>
        /// Option values travel as object, so any VARIANT type can be stored under an option name
        /// and is returned as object by GetUserOption.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744171)]
        void SetUserOption(string optionName, object newValue);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744172)]
        object GetUserOption(string optionName);

        /// <summary>
        /// Both variable arrays are passed by reference as SAFEARRAYs, so the callee may replace
        /// either and the caller sees the replacement.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744173)]
        void OpenQuery(string connectionName, string queryName, string queryDisplayName, ref string[] variableNames, ref string[] variableValues);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744174)]
        void ExecutePlanningFunction(string dataProcessAlias);

        /// <summary>
        /// Planning functions and sequences are addressed by alias; the variable and filter setters
        /// carry an optional memberFormat string.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744175)]
        void SetPlanningFunctionVariable(string dataProcessAlias, string variableName, string variableValue, [System.Runtime.InteropServices.Optional] string memberFormat);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744176)]
        void SetPlanningFunctionFilter(string dataProcessAlias, string dimensionName, string members, [System.Runtime.InteropServices.Optional] string memberFormat);

        /// <summary>
        /// SilentConnectQuery and ConnectQuery share one signature and differ only in name and
        /// DispId, as SilentConnect and Connect do.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744177)]
        void SilentConnectQuery(string connectionString, string login, string password, ref string[] variableNames, ref string[] variableValues);


        [global::System.Runtime.InteropServices.DispIdAttribute(1610744178)]
        void ConnectQuery(string connectionString, string login, string password, ref string[] variableNames, ref string[] variableValues);

        /// <summary>
        /// Passes extension name, method name and parameter as plain strings and returns a string,
        /// so any structured data must be encoded by caller and extension.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744179)]
        string EPMExtensionExecute(string extensionName, string methodName, string param);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744180)]
        void ExecutePlanningSequence(string planningSequenceAlias);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744181)]
        void SetPlanningSequenceVariable(string planningSequenceAlias, string variableName, string variableValue, [System.Runtime.InteropServices.Optional]string memberFormat);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744182)]
        string OpenFilteredMemberSelector(string connectionString, string dimensionName, string selectedMembers, [System.Runtime.InteropServices.Optional]string filter, [System.Runtime.InteropServices.Optional]bool multipleMember);

        /// <summary>
        /// Only connectionString is optional, so all six location and name strings must be passed.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744183)]
        void OpenSpecificDocumentByModule(string module, string subModule, string teamId, string subFolder, string documentName, string resourceId, [System.Runtime.InteropServices.Optional] string connectionString);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744184)]
        void DisplayFormattingSheets();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744185)]
        void DisplayLog();

		#endregion

        /// <summary>
        /// The methods from here take few or no arguments, so which workbook, sheet or query they
        /// act on is decided by the implementation.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744192)]
        void ExecuteDefaultReport();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744193)]
        void EnableLocalMember(Worksheet sheet, string reportIdent, string localMemberIdent, bool enableLocalMember);

        /// <summary>
        /// filesPath is a by-reference array, so the callee may replace it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744194)]
        void DataManagerFilesUpload(string teamId, string subFolder, ref string[] filesPath);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744195)]
        void SaveAndRefreshWorkbookDataWithoutCache();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744196)]
        void SaveWorkbookDataWithoutCache();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744197)]
        void SaveAndRefreshWorksheetDataWithoutCache();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744198)]
        void SaveWorksheetDataWithoutCache();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744199)]
        void TransferWorksheetData();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744200)]
        void TransferWorkbookData();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744201)]
        void RollbackData();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744208)]
        string GetQueryConnection(string queryAlias);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744209)]
        void ClearMetadataCache();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744210)]
        void RefreshMetadataCache();

        /// <summary>
        /// Takes three arrays by reference and returns a bool.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744211)]
        bool SetQueryVariables(string queryAlias, ref string[] variableNames, ref string[] variableValues, ref bool[] variableMerges);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744212)]
        string GetQueryVariableValue(string queryAlias, string variableName);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744213)]
        bool GetSilentMode();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744214)]
        void SetSilentMode(bool isSilent);

        /// <summary>
        /// The access mode is read and written as a free string; SetAccessMode reports through its
        /// bool whether the mode was applied.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744216)]
        string GetAccessMode(string queryAlias);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744217)]
        bool SetAccessMode(string queryAlias, string mode);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744219)]
        void RefreshConnectionMasterData(string connectionStringOrAlias);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744220)]
        void CleanAllVariableContainers();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744221)]
        void UnloadInactiveQueries();

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744222)]
        void UnloadQuery(string queryAlias);

        /// <summary>
        /// Takes a Workbook, so a caller can target one that is not active.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744223)]
        void ReloadEvdreOptions(Workbook workbook);

        [global::System.Runtime.InteropServices.DispIdAttribute(1610744224)]
        void RefreshSpecificReportOnActiveOfficeDocument(string reportIdentifier);

        /// <summary>
        /// Highest DispId in the interface, declared after all others, matching the rule that new
        /// members go at the end.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610744225)]
        void AddMemberToColumnAxis(Worksheet sheet, string reportId, string memberName, int dynamicRelation);
    }
}
