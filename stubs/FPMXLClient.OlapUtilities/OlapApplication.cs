// Stand-in for FPMXLClient.OlapUtilities.OlapApplication, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;
using System.Linq;

namespace FPMXLClient.OlapUtilities
{
    public partial class OlapApplication
    {
        public OlapApplication(object arg0, object arg1, string arg2, string arg3) { ApplicationName = arg0 as string; }
        public dynamic AddMember(object m) => default;
        public string ApplicationName { get; set; }
        public bool CanBeScaled(object iD) => default;
        public bool CanMixHierarchyMembers { get; set; }
        public bool CanLocking { get; set; } = true;
        public dynamic CommentCache { get; set; }
        public dynamic CreateMemberFromMDXQueryIfNotExist(string memberId, string memberId2, string memberId3, object arg3, object arg4, object hierarchy) => default;
        public dynamic CreateMemberFromMDXQueryIfNotExist(string eVMBRMember, string arg1, string empty, System.Nullable<int> arg3, System.Nullable<uint> arg4, object hierarchy, bool arg6, bool arg7) => default;
        public string CurrentKeyDate { get; set; }
        public global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewFavoriteManager CurrentViewFavoriteManager { get; set; } = new global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewFavoriteManager();
        public global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewPreferences CurrentViewPreferences { get; set; } = new global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewPreferences();
        public dynamic DataCache { get; set; }
        public Dimension GetAccountDimension() => _dimensions.Find(d => string.Equals(d.Code as string, "A", System.StringComparison.OrdinalIgnoreCase));
        public System.Collections.Generic.List<CustomMember> GetAllCustomMembers(object epmSheet) => new System.Collections.Generic.List<CustomMember>();
        public System.Collections.Generic.List<Hierarchy> GetAllHierarchyInfo() => _dimensions.SelectMany(d => d.Hierarchies).ToList();
        public Member GetDefaultMember(object dimension) => ((dimension as Dimension)?.DefaultHierarchy as Hierarchy)?.DefaultMember as Member;
        public dynamic GetDimensionFromName(string dimensionName) => FindDimension(dimensionName);
        public Dimension GetDimensionFromType(string strDimType, bool arg1) => default;
        public dynamic GetDimensionInfo(object dimensionName) => dimensionName as Dimension ?? FindDimension(System.Convert.ToString(dimensionName));
        public dynamic GetDimensionInfo(string dimensionName, bool arg1) => FindDimension(dimensionName);
        public System.Collections.Generic.List<Dimension> GetDimensionList() => new System.Collections.Generic.List<Dimension>(_dimensions);
        public dynamic GetDimensionPreferences(object takedDimension) => default;
        public dynamic GetDistinctPropertyValues(object dim, object arg1, object prop) => default;
        public dynamic GetHierarchyByMemberID(object hierarchy) => default;
        public Hierarchy GetHierarchyInfo(string hierarchyName) => FindHierarchy(hierarchyName);
        public dynamic GetHierarchyInfo(object hierarchyName, object iD) => FindHierarchy(hierarchyName as string, iD as string);
        public dynamic GetHierarchyInfo(string hierarchyName, string dimensionName, string version) => FindHierarchy(hierarchyName, dimensionName);
        public Hierarchy GetHierarchyInfoWithVersion(string dimensionName, string hierarchyName) => default;
        public Member GetMemberFromUniqueName(object iD) => FindMember(System.Convert.ToString(iD), null);
        public dynamic GetMemberInfo(object fullName, object arg1, bool arg2) => GetMemberInfo(fullName, arg1);
        public Member GetMemberInfo(object selectedItem, object sheetOfficeDocument) => FindMember(selectedItem as string ?? (selectedItem as Member)?.ID, sheetOfficeDocument as Dimension ?? (sheetOfficeDocument as Hierarchy)?.Parent);
        public dynamic GetMemberInfo(string memberId) => FindMember(memberId, null);
        public dynamic GetMemberInfoFromInfo(object dimension, object hierarchy, string cellContent, object iD, string empty, bool arg5, object arg6, bool arg7) => default;
        public dynamic GetMemberInfoFromInfo(object arg0, object arg1, string cellContent, object iD, string empty, global::FPMXLClient.Common.OfficeDocumentBasicImpl officeDocument) => default;
        public dynamic GetMemberNSiblings(object fullName, bool directRepeat, int arg2, object arg3) => default;
        public dynamic GetMembersCount() => default;
        public dynamic GetMembersOfName(string cellContent, object sheetOfficeDocument, bool arg2, string keyDate) => GetMembersOfName(cellContent, sheetOfficeDocument);
        public dynamic GetMembersOfName(string cellContent, object ePMExcelSheet) => MembersOfName(cellContent);
        public dynamic GetMembersOfName(string cellContent, object underlyingObject, bool arg2) => GetMembersOfName(cellContent, underlyingObject);
        public System.Collections.Generic.List<Member> GetMembersOfProperty(string nameProperty, string cellContent, ref Dimension tempDimension, ref Hierarchy tempHierarchy, ref string recognizedContent, global::FPMXLClient.Common.OfficeDocumentBasicImpl arg5, string keyDate) => default;
        public global::FPMXLClient.Common.NamedSet GetNamedSet(string namedSetName, string dimensionName) => default;
        public System.Collections.Generic.List<Member> GetPossibleMembers(string cellContent, string ptyForSearch, Dimension dimension, Hierarchy hierarchy, global::FPMXLClient.Office.EPMExcelSheet ePMExcelSheet) => default;
        public Property GetProperty(object currDimension, object propertyName) => default;
        public System.Collections.Generic.List<Property> GetPropertyList(object dimension) => default;
        public string GetPropertyValue(Member member, Property property) => default;
        public object GetUniqueCaption(object member, object arg1, object arg2, bool arg3) => default;
        public object GetUniqueCaption(object member, object arg1, object arg2) => default;
        public dynamic HierarchySubstitutions { get; set; }
        public static event EventHandler InputFolderNameRequested;
        public bool IsBigVolume { get; set; }
        public bool IsBpcApplication { get; set; }
        public bool IsFireflyApplication { get; set; }
        public bool IsNegativeAccount(string account) => default;
        public object Parent { get; set; }
        public void ParseDimOrHierarchy(string cellContent, ref Hierarchy hierarchy, ref Dimension dimension, ref string cellContent2) { }
        public dynamic PossiblePropertiesForMemberRecognition { get; set; }
        public static event EventHandler ReportsFolderNameRequested;
        public void SetComment(System.Collections.Generic.List<Member> listMembers, string commentTextWithLimitation) { }
        public void SetValue(System.Collections.Generic.List<Member> memberSet, decimal cellReferenceValueDecimal, decimal previousSendedValue, object arg3) { }
        public Member TryGetMemberInfo(string cellContent, object ePMExcelSheet) => GetMemberInfo(cellContent, ePMExcelSheet);
        public static event EventHandler UpdateVisibilityOfCurrentView;
        public static void UpdateVisibilityOfCurrentViewByInstance() { }
        public bool UseWpfMemberSelector { get; set; }
        public global::FPMXLClient.OlapUtilities.Variables.VariableContainer VariableContainer { get; set; }
    }
}
