/*
 * Defines the COM dual interface that automation clients use to drive the Excel add-in. Its
 * members cover connections, building and editing reports on worksheets, submitting data, context
 * members, distribution, book publication and data-management dialogs, plus reflection members
 * with System.Type signatures. Each member carries its own DispId, and the DispIds run
 * consecutively, so late-bound callers dispatch by number. The Guid identifies the interface to
 * registered COM clients. Changing a DispId or the Guid, or reordering members, breaks callers
 * that were compiled or cached against the current layout.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using FPMXLClient.UILayer;
using Microsoft.Office.Interop.Excel;

using FPMXLClient.Persistence;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using FPMXLClient;

using FPMXLClient.Actions.Data;

using FPMXLClient.DataManager;

namespace FPMXLClient
{
	/// <summary>
	/// A dual interface is reached both through IDispatch, using the DispIds below, and through a
	/// vtable laid out in declaration order. New members therefore belong at the end, and existing
	/// ones must keep their position.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	[AutomationProxy(true)]
	[Guid("A3ECD9F1-79E8-3E00-9A65-55E503780DC9")]
	public interface _EPMAddInAutomation_old
	{
		/// <summary>
		/// This member and the reflection-shaped members from GetMethod down to
		/// UnderlyingSystemType have the same signatures as the matching System.Type members. They
		/// are exposed under their own DispIds like every other member here.
		/// </summary>
		[DispId(1610743811)]
		Type GetType();
		/// <summary>
		/// The exclusion list is a single string rather than an array, so any separator format is
		/// decided by the implementation, not by this signature.
		/// </summary>
		[DispId(1610743812)]
		string[] CreateEditFilterOnActiveConnection(string filterName, string filter, string dimensionListToExclude);
		[DispId(1610743813)]
		void ApplyFilter(string reportId, string xmlFilter);
		/// <summary>
		/// Login and password are marked optional, so COM callers may omit them. ConnectAllReports
		/// follows the same pattern without a connection string.
		/// </summary>
		[DispId(1610743814)]
		void Connect(string connectionString, [Optional] string login, [Optional] string password);
		[DispId(1610743815)]
		void ConnectAllReports([Optional] string login, [Optional] string password);
		/// <summary>
		/// Report-level methods take the worksheet together with a report identifier, so one
		/// identifier is resolved within that sheet. Row and column member changes carry a
		/// dynamicRelation int, while page-axis changes take none.
		/// </summary>
		[DispId(1610743816)]
		void AddMemberToColumAxis(Worksheet sheet, string reportIdent, string memberName, int dynamicRelation);
		[DispId(1610743817)]
		void AddMemberToPageAxis(Worksheet sheet, string reportIdent, string memberName);
		[DispId(1610743818)]
		void AddMemberToRowAxis(Worksheet sheet, string reportIdent, string memberName, int dynamicRelation);
		[DispId(1610743819)]
		void ChangeReportConnection(Worksheet sheet, string reportIdent, string newConnection);
		/// <summary>
		/// startRange is optional and comes last so callers can omit it. The column and row each
		/// get a member name paired with its own dynamic relation value.
		/// </summary>
		[DispId(1610743820)]
		string CreateReport(Worksheet sheet, string connectionString, string reportName, string columnMemberName, int columnMemberDynamicRelation, string rowMemberName, int rowMemberDynamicRelation, [Optional] Range startRange);
		/// <summary>
		/// CreateReportFromDefinition and CreateReportFromDefinition2 have identical parameters.
		/// They differ only by name and DispId, so COM sees them as two separate dispatch entries.
		/// </summary>
		[DispId(1610743821)]
		bool CreateReportFromDefinition(Worksheet sheet, string connectionString, string reportDefinitionXml, [Optional] Range startRange);
		[DispId(1610743822)]
		bool CreateReportFromDefinition2(Worksheet sheet, string connectionString, string reportDefinitionXml, [Optional] Range startRange);
		[DispId(1610743823)]
		string GetActiveReportName(Worksheet sheet);
		[DispId(1610743824)]
		string[] GetAllReportNames(Worksheet sheet);
		[DispId(1610743825)]
		int GetColumnAxisDimensionCount(Worksheet sheet, string reportIdent);
		[DispId(1610743826)]
		string[] GetColumnAxisMembers(Worksheet sheet, string reportIdent);
		[DispId(1610743827)]
		string GetColumnAxisOwner(Worksheet sheet, string reportIdent);
		[DispId(1610743828)]
		string[] GetConnections(Worksheet sheet);
		[DispId(1610743829)]
		string GetDataBottomRightCell(Worksheet sheet, string reportIdent);
		/// <summary>
		/// The filtering, ranking and sorting info objects are returned as interfaces, and each has
		/// a matching setter further down taking the same interface type. A caller can therefore
		/// read the object, change it and pass it back.
		/// </summary>
		[DispId(1610743830)]
		IFiltering GetDataFilteringInfo(Worksheet sheet, string reportIdent);
		[DispId(1610743831)]
		string GetDataTopLeftCell(Worksheet sheet, string reportIdent);
		[DispId(1610743832)]
		string GetActiveConnection(Worksheet sheet);
		[DispId(1610743833)]
		string[] GetDimensionList(string connectionString);
		/// <summary>
		/// isRow chooses between the row and column axis here. It does the same in GetShift,
		/// GetTotalAtTheTop and their setters, so one method serves both axes.
		/// </summary>
		[DispId(1610743834)]
		bool GetEliminateEmpty(Worksheet sheet, string reportIdent, bool isRow);
		[DispId(1610743835)]
		string GetGetOnlyMembers(Worksheet sheet, string reportIdent);
		[DispId(1610743836)]
		string[] GetHierarchyList(string connectionString);
		[DispId(1610743837)]
		string[] GetHierarchyMembers(string connectionString, string hierarchyName, string dimensionName);
		[DispId(1610743838)]
		string GetMdxRequest(Worksheet sheet, string reportIdent);
		[DispId(1610743839)]
		string GetMemberDimension(string connectionString, string memberName);
		[DispId(1610743840)]
		string GetMemberHierarchy(string connectionString, string memberName);
		[DispId(1610743841)]
		string[] GetPageAxisMembers(Worksheet sheet, string reportIdent);
		[DispId(1610743842)]
		string GetPageAxisOwner(Worksheet sheet, string reportIdent);
		[DispId(1610743843)]
		string[] GetPropertyList(string connectionString, string dimensionName);
		[DispId(1610743844)]
		string GetPropertyValue(string connectionString, string memberName, string propertyName);
		[DispId(1610743845)]
		string GetMemberCaption(string connectionString, string memberUniqueName);
		[DispId(1610743846)]
		string GetDimensionCaption(string connectionName, string dimensionUniqueName);
		[DispId(1610743847)]
		IRanking GetRankingInfo(Worksheet sheet, string reportIdent);
		[DispId(1610743848)]
		int GetRowAxisDimensionCount(Worksheet sheet, string reportIdent);
		[DispId(1610743849)]
		string[] GetRowAxisMembers(Worksheet sheet, string reportIdent);
		/// <summary>
		/// responseContent is a plain int whose accepted values are not constrained by this
		/// signature.
		/// </summary>
		[DispId(1610743850)]
		string[] GetUnrecognizedMembers(Worksheet sheet, string reportIdent, int responseContent);
		[DispId(1610743851)]
		string GetRowAxisOwner(Worksheet sheet, string reportIdent);
		[DispId(1610743852)]
		string GetSheetOptions(Worksheet sheet);
		[DispId(1610743853)]
		int GetShift(Worksheet sheet, string reportIdent, bool isRow);
		[DispId(1610743854)]
		ISorting GetSortingInfo(Worksheet sheet, string reportIdent);
		[DispId(1610743855)]
		bool GetTotalAtTheTop(Worksheet sheet, string reportIdent, bool isRow);
		/// <summary>
		/// Both status queries take showInMessageBox alongside returning a value, so one call can
		/// both display and return the result.
		/// </summary>
		[DispId(1610743856)]
		int GetStatus(Worksheet sheet, bool showInMessageBox);
		[DispId(1610743857)]
		string GetLastRefreshTime(Worksheet sheet, bool showInMessageBox);
		[DispId(1610743858)]
		void GenerateBooks(string xmlFile);
		[DispId(1610743859)]
		void OpenNewExcelInstanceWithContext(string user, string pwd, string contextItems, string connectionDescriptor);
		[DispId(1610743860)]
		void RemoveMemberFromColumnAxis(Worksheet sheet, string reportIdent, string memberName, int dynamicRelation);
		/// <summary>
		/// Tuple removal takes memberName as object, unlike the string used by the member-removal
		/// methods. Whatever VARIANT the caller passes reaches the implementation without a type
		/// check from the signature.
		/// </summary>
		[DispId(1610743861)]
		void RemoveColumnTuple(Worksheet sheet, string reportIdent, object memberName);
		[DispId(1610743862)]
		void RemoveMemberFromPageAxis(Worksheet sheet, string reportIdent, string memberName);
		[DispId(1610743863)]
		void RemoveMemberFromRowAxis(Worksheet sheet, string reportIdent, string memberName, int dynamicRelation);
		[DispId(1610743864)]
		void RemoveRowTuple(Worksheet sheet, string reportIdent, object memberName);
		[DispId(1610743865)]
		void InitAxis(Worksheet sheet, string reportIdent, string axisDefinitionXML);
		/// <summary>
		/// tupleMode appears on both the whole-report and single-axis definition getters. isRow
		/// picks the axis for the latter.
		/// </summary>
		[DispId(1610743866)]
		string GetReportDefinition(Worksheet sheet, string reportId, bool tupleMode);
		[DispId(1610743867)]
		string GetAxisDefinition(Worksheet sheet, string reportId, bool isRow, bool tupleMode);
		[DispId(1610743868)]
		string OpenMemberSelector(string connectionString, string dimensionName, string selectedMembers);
		[DispId(1610743869)]
		void SetDataCell(Worksheet sheet, string reportIdent, Range range);
		[DispId(1610743870)]
		void SetDataFilteringInfo(Worksheet sheet, string reportIdent, IFiltering filteringInfo);
		/// <summary>
		/// The target file is typed object, so any COM object can be passed, and the accepted kinds
		/// are decided by the implementation. The static variant adds one flag and otherwise takes
		/// the same arguments.
		/// </summary>
		[DispId(1610743871)]
		void SetActiveConnection(object file,string connectionString);
		[DispId(1610743872)]
		void SetStaticActiveConnection(object file,string connectionString, bool isStatic);
		[DispId(1610743873)]
		void SetActiveConnectionForOpenedFiles(string connectionString);
		[DispId(1610743874)]
		void SetDynamicName(Worksheet sheet, string reportIdent, string dimensionName, string propertyName);
		[DispId(1610743875)]
		void SetEliminateEmpty(Worksheet sheet, string reportIdent, bool isRow, bool value);
		[DispId(1610743876)]
		void SetConnectionRules(Worksheet sheet, string reportIdent, bool ignoreEnvironnement, bool ignoreModel);
		[DispId(1610743877)]
		void SetFormattingSheet(Worksheet sheet, string reportIdent, string formattingSheetName);
		[DispId(1610743878)]
		void SetGetOnlyMembers(Worksheet sheet, string reportIdent, string getOnlyMembersXML);
		[DispId(1610743879)]
		void SetRankingInfo(Worksheet sheet, string reportIdent, IRanking ranking);
		[DispId(1610743880)]
		void SetSheetOptions(Worksheet sheet, string sheetOptionsXml);
		[DispId(1610743881)]
		void SetShift(Worksheet sheet, string reportIdent, bool isRow, int value);
		[DispId(1610743882)]
		void SetSortingInfo(Worksheet sheet, string reportIdent, ISorting sorting);
		[DispId(1610743883)]
		void SetTotalAtTheTop(Worksheet sheet, string reportIdent, bool isRow, bool value);
		[DispId(1610743884)]
		void DrillThroughFromRange(bool intoExcel,Range range, string drillKey);
		[DispId(1610743885)]
		void DrillThroughToURLFromRange(string drillThroughId, Range range);
		/// <summary>
		/// Each submit method returns an array of _SubmitResult, marshaled to COM as a SAFEARRAY.
		/// The same four names reappear near the end without parameters. Overloads get decorated
		/// names in an exported type library, so script callers reach the second form under a
		/// different name.
		/// </summary>
		[DispId(1610743886)]
		_SubmitResult[] SubmitAndRefreshWorkBook(Workbook book);
		[DispId(1610743887)]
		_SubmitResult[] SubmitAndRefreshWorkSheet(Worksheet sheet);
		[DispId(1610743888)]
		_SubmitResult[] SubmitWorkBook(Workbook book);
		[DispId(1610743889)]
		_SubmitResult[] SubmitWorkSheet(Worksheet sheet);
		/// <summary>
		/// Returns a count for one worksheet only, not the whole workbook.
		/// </summary>
		[DispId(1610743890)]
		int GetReportsDataCountToSubmit(Worksheet sheet);
		[DispId(1610743891)]
		void CreateCustomTaskPanes();
		/// <summary>
		/// hideDimension is optional. SetSheetOption also leaves its password and protection
		/// options optional and passes values as object.
		/// </summary>
		[DispId(1610743892)]
		void SetContextOptions(object file, string connectionString, string dimensionName, string memberName, [Optional] bool hideDimension);
		[DispId(1610743893)]
		void SetSheetOption(object file, int sheetOption, object sheetOptionValue, [Optional] object password, [Optional] object sheetProtectionOptions);
		/// <summary>
		/// Data manager, books, file management and migration each keep their own active-connection
		/// getter and setter. These are separate from the sheet-level SetActiveConnection methods
		/// above.
		/// </summary>
		[DispId(1610743894)]
		string GetActiveDataManagerConnection();
		[DispId(1610743895)]
		void SetActiveDataManagerConnection(string connectionString);
		[DispId(1610743896)]
		string GetActiveBooksConnection();
		[DispId(1610743897)]
		void SetActiveBooksConnection(string connectionString);
		[DispId(1610743898)]
		string GetActiveFileManagementConnection();
		[DispId(1610743899)]
		void SetActiveFileManagementConnection(string connectionString);
		[DispId(1610743900)]
		string GetActiveMigrationConnection();
		[DispId(1610743901)]
		void SetActiveMigrationConnection(string connectionString);
		[DispId(1610743902)]
		void Logoff();
		[DispId(1610743903)]
		void CloseConnection(string connectionString);
		[DispId(1610743904)]
		void Collapse();
		[DispId(1610743905)]
		void CollapseMember(string cellRef);
		[DispId(1610743906)]
		void OpenCollectionWizard();
		[DispId(1610743907)]
		void OpenDistributionTemplate();
		[DispId(1610743908)]
		void CreateDistributionTemplate();
		[DispId(1610743909)]
		void OpenDistributionWizard();
		[DispId(1610743910)]
		void SaveAsDistributionTemplate();
		[DispId(1610743911)]
		void SaveDistributionTemplate();
		[DispId(1610743912)]
		void ValidateDistributionTemplate();
		[DispId(1610743913)]
		void Expand();
		[DispId(1610743914)]
		void ExpandMember(string cellRef);
		/// <summary>
		/// The connection status is an int with no enumeration in the signature.
		/// </summary>
		[DispId(1610743915)]
		int GetConnectionStatus(string connectionString);
		[DispId(1610743916)]
		string GetContextMember(string connectionString, string dimensionName);
		[DispId(1610743917)]
		void GoOffline();
		[DispId(1610743918)]
		void GoOnline();
		[DispId(1610743919)]
		void OpenServerRootFolder();
		[DispId(1610743920)]
		void OpenServerInputFormFolder();
		[DispId(1610743921)]
		void OpenServerReportFolder();
		/// <summary>
		/// connectionString is the only optional argument and comes last, after the document, team,
		/// subfolder and submodule strings.
		/// </summary>
		[DispId(1610743922)]
		void OpenSpecificDocument(string documentName, string teamId, string subFolderRequested, string subModule, [Optional] string connectionString);
		[DispId(1610743923)]
		void CreateBookPublicationTemplate();
		[DispId(1610743924)]
		void OpenBookPublicationTemplate();
		[DispId(1610743925)]
		void OpenBookPublicationWizard();
		[DispId(1610743926)]
		void SaveAsBookPublicationTemplate();
		[DispId(1610743927)]
		void SaveBookPublicationTemplate();
		[DispId(1610743928)]
		void ValidateBookPublicationTemplate();
		[DispId(1610743929)]
		void RefreshActiveReport();
		[DispId(1610743930)]
		void RefreshActiveSheet();
		[DispId(1610743931)]
		void RefreshActiveWorkBook();
		[DispId(1610743932)]
		void ExpandActiveSheet();
		[DispId(1610743933)]
		void ExpandActiveWorkBook();
		[DispId(1610743934)]
		void RefreshSelectedCells();
		[DispId(1610743935)]
		void SaveToServerRootFolder();
		/// <summary>
		/// SetContextMember returns a bool rather than being void, unlike most setters here, so the
		/// caller gets a result to check.
		/// </summary>
		[DispId(1610743936)]
		bool SetContextMember(string connectionString, string dimensionName, string memberName);
		/// <summary>
		/// The members are twenty-nine separate optional string slots instead of an array. A script
		/// caller can then pass any number up to twenty-nine positionally without building a
		/// SAFEARRAY. How each string names its dimension is left to the implementation.
		/// </summary>
		[DispId(1610743937)]
		bool SetContextMembers(string connectionString, [Optional] string dimensionMember1, [Optional] string dimensionMember2, [Optional] string dimensionMember3, [Optional] string dimensionMember4, [Optional] string dimensionMember5, [Optional] string dimensionMember6, [Optional] string dimensionMember7, [Optional] string dimensionMember8, [Optional] string dimensionMember9, [Optional] string dimensionMember10, [Optional] string dimensionMember11, [Optional] string dimensionMember12, [Optional] string dimensionMember13, [Optional] string dimensionMember14, [Optional] string dimensionMember15, [Optional] string dimensionMember16, [Optional] string dimensionMember17, [Optional] string dimensionMember18, [Optional] string dimensionMember19, [Optional] string dimensionMember20, [Optional] string dimensionMember21, [Optional] string dimensionMember22, [Optional] string dimensionMember23, [Optional] string dimensionMember24, [Optional] string dimensionMember25, [Optional] string dimensionMember26, [Optional] string dimensionMember27, [Optional] string dimensionMember28, [Optional] string dimensionMember29);
		[DispId(1610743938)]
		void DrillThrough();
		[DispId(1610743939)]
		void DrillThroughToURL();
		[DispId(1610743940)]
		void OpenExcelWorkbook(string filePath);
		[DispId(1610743941)]
		void CloseExcel();
		[DispId(1610743942)]
		void OpenAddCommentEditor();
		[DispId(1610743943)]
		void OpenFindCommentsEditor();
		[DispId(1610743944)]
		void OpenWorkStatusEditor();
		[DispId(1610743945)]
		void Spread();
		[DispId(1610743946)]
		void Trend();
		[DispId(1610743947)]
		void Weight();
		[DispId(1610743948)]
		void OpenReportEditor();
		[DispId(1610743949)]
		void OpenConnectionManager();
		[DispId(1610743950)]
		void OpenDimensionAndMemberSelector(string connectionString);
		[DispId(1610743951)]
		void SaveAndRefreshWorkbookData();
		[DispId(1610743952)]
		void SaveWorkbookData();
		[DispId(1610743953)]
		void SaveAndRefreshWorksheetData();
		[DispId(1610743954)]
		void SaveWorksheetData();
		[DispId(1610743955)]
		void Back();
		[DispId(1610743956)]
		void OpenUserOptions();
		[DispId(1610743957)]
		void OpenSheetOptions();
		[DispId(1610743958)]
		void OpenContextOptions();
		[DispId(1610743959)]
		void LaunchWord();
		[DispId(1610743960)]
		void LaunchPowerPoint();
		[DispId(1610743961)]
		void OpenInsertDataDialog();
		[DispId(1610743962)]
		void Refresh();
		[DispId(1610743963)]
		void OpenWordDocument(string filePath);
		[DispId(1610743964)]
		void OpenPowerPointPresentation(string filePath);
		[DispId(1610743965)]
		void DataManagerOpenRunPackageDialog();
		[DispId(1610743966)]
		void DataManagerRunPackage(string packageId, string groupId, string teamId);
		[DispId(1610743967)]
		void DataManagerOpenRunPackageLinkDialog();
		[DispId(1610743968)]
		void DataManagerRunPackageLink(string packageLinkId, string packageLinkName);
		[DispId(1610743969)]
		void DataManagerOpenScheduleStatusDialog();
		[DispId(1610743970)]
		void DataManagerOpenViewStatusDialog();
		[DispId(1610743971)]
		void DataManagerOpenViewLinkStatusDialog();
		[DispId(1610743972)]
		void DataManagerOpenOrganizePackageDialog();
		[DispId(1610743973)]
		void DataManagerOpenDataPreviewDialog();
		[DispId(1610743974)]
		void DataManagerOpenFileUploadDialog();
		[DispId(1610743975)]
		void DataManagerOpenFileDownloadDialog();
		[DispId(1610743976)]
		void DataManagerCreateNewTransformationSheet();
		[DispId(1610743977)]
		void DataManagerOpenTransformationFileDialog();
		[DispId(1610743978)]
		void DataManagerValidateTransformationFileDialog();
		[DispId(1610743979)]
		void DataManagerValidateServerTransformationFileDialog();
		[DispId(1610743980)]
		void DataManagerCreateConversionFile();
		[DispId(1610743981)]
		void DataManagerOpenConversionFileDialog();
		[DispId(1610743982)]
		void DataManagerValidateConversionFileDialog();
		[DispId(1610743983)]
		void DataManagerCreateConversionSheet();
		[DispId(1610743984)]
		void DataManagerClearSavedPromptValues();
		/// <summary>
		/// The two push methods share locale and ssoInfo. One takes the action link set as XML by
		/// value, the other takes a reference to it, and both return a string.
		/// </summary>
		[DispId(1610743985)]
		string PushActionsByValue(string actionLinkSetXml, string locale, string ssoInfo);
		[DispId(1610743986)]
		string PushActionsByRef(string actionLinkSetRef, string locale, string ssoInfo);
		/// <summary>
		/// Takes the context as an encrypted XML string and returns a string.
		/// </summary>
		[DispId(1610743987)]
		string InitializeBOEContext(string encryptedXmlContext);
		/// <summary>
		/// Returns a bool that a COM client can query through the same interface.
		/// </summary>
		[DispId(1610743988)]
		bool COMObjectIsValid();
		/// <summary>
		/// GetMethod and GetProperty are each declared twice with different parameter lists. COM
		/// sees them as overloads, and an exported type library decorates the later names.
		/// InvokeMember qualifies CultureInfo with global:: so the name always resolves to the
		/// framework type.
		/// </summary>
		[DispId(1610743989)]
		MethodInfo GetMethod(string name, BindingFlags bindingAttr, Binder binder, Type[] types, ParameterModifier[] modifiers);
		[DispId(1610743990)]
		MethodInfo GetMethod(string name, BindingFlags bindingAttr);
		[DispId(1610743991)]
		MethodInfo[] GetMethods(BindingFlags bindingAttr);
		[DispId(1610743992)]
		FieldInfo GetField(string name, BindingFlags bindingAttr);
		[DispId(1610743993)]
		FieldInfo[] GetFields(BindingFlags bindingAttr);
		[DispId(1610743994)]
		PropertyInfo GetProperty(string name, BindingFlags bindingAttr);
		[DispId(1610743995)]
		PropertyInfo GetProperty(string name, BindingFlags bindingAttr, Binder binder, Type returnType, Type[] types, ParameterModifier[] modifiers);
		[DispId(1610743996)]
		PropertyInfo[] GetProperties(BindingFlags bindingAttr);
		[DispId(1610743997)]
		MemberInfo[] GetMember(string name, BindingFlags bindingAttr);
		[DispId(1610743998)]
		MemberInfo[] GetMembers(BindingFlags bindingAttr);
		[DispId(1610743999)]
		object InvokeMember(string name, BindingFlags invokeAttr, Binder binder, object target, object[] args, ParameterModifier[] modifiers, global::System.Globalization.CultureInfo culture, string[] namedParameters);
		/// <summary>
		/// A get-only property, so COM exposes only a property-get under this DispId.
		/// </summary>
		[DispId(1610744000)]
		Type UnderlyingSystemType { get; }
		/// <summary>
		/// Parameterless submit overloads come after the reflection members and so take the next
		/// DispIds. The parameterized forms above keep their earlier numbers.
		/// </summary>
		[DispId(1610744001)]
		_SubmitResult[] SubmitWorkSheet();
		[DispId(1610744002)]
		_SubmitResult[] SubmitWorkBook();
		[DispId(1610744003)]
		_SubmitResult[] SubmitAndRefreshWorkSheet();
		[DispId(1610744004)]
		_SubmitResult[] SubmitAndRefreshWorkBook();

		[DispId(1610744005)]
		void SaveMyReports();
		[DispId(1610744006)]
		void SaveMyInputForms();
		/// <summary>
		/// The book publication wizard takes both a file name and a team id, while the distribution
		/// wizard below takes only a file name.
		/// </summary>
		[DispId(1610744007)]
		void OpenBookPublicationWizardOnSpecificTemplate(string fileName, string teamId);

		[DispId(1610744008)]
		void OpenDistributionWizardOnSpecificTemplate(string fileName);

		[DispId(1610744009)]
		void DataManagerOpen();

		/// <summary>
		/// A read-write property: getter and setter share this single DispId, and COM tells them
		/// apart by invoke kind.
		/// </summary>
		[DispId(1610744010)]
		SubclassHwnd s { get; set; }
	}
}
