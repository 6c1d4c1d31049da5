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
        public bool CanMixHierarchyMembers { get; set; }
        public bool CanLocking { get; set; } = true;
        public dynamic CommentCache { get { return _commentCache ?? (_commentCache = new global::FPMXLClient.EvdreManagement.Data.TupleDataValueCache(this, true)); } set { _commentCache = value; } }
        public dynamic CreateMemberFromMDXQueryIfNotExist(string memberId, string memberId2, string memberId3, object arg3, object arg4, object hierarchy) => default;
        public dynamic CreateMemberFromMDXQueryIfNotExist(string eVMBRMember, string arg1, string empty, System.Nullable<int> arg3, System.Nullable<uint> arg4, object hierarchy, bool arg6, bool arg7) => default;
        public string CurrentKeyDate { get; set; }
        public global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewFavoriteManager CurrentViewFavoriteManager { get; set; } = new global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewFavoriteManager();
        public global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewPreferences CurrentViewPreferences { get; set; } = new global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewPreferences();
        public dynamic DataCache { get { return _dataCache ?? (_dataCache = new global::FPMXLClient.EvdreManagement.Data.TupleDataValueCache(this)); } set { _dataCache = value; } }
        public Dimension GetAccountDimension() => GetDimensionFromType("A", false);
        public System.Collections.Generic.List<CustomMember> GetAllCustomMembers(object epmSheet) => GetAllHierarchyInfo().SelectMany(h => h.GetCustomMembers(epmSheet)).OrderBy(m => m.Order is int order ? order : int.MaxValue).ToList();
        public System.Collections.Generic.List<Hierarchy> GetAllHierarchyInfo() => _dimensions.SelectMany(d => d.Hierarchies).ToList();
        public Member GetDefaultMember(object dimension) => ((dimension as Dimension)?.DefaultHierarchy as Hierarchy)?.DefaultMember as Member;
        public dynamic GetDimensionFromName(string dimensionName) => FindDimension(dimensionName);
        // The model's dimension of that name; a name it does not have is refused (TryGetDimensionInfo answers null for it).
        public dynamic GetDimensionInfo(object dimensionName) => dimensionName as Dimension ?? FindDimension(System.Convert.ToString(dimensionName))
            ?? (string.IsNullOrEmpty(System.Convert.ToString(dimensionName)) ? null
                : throw new global::FPMXLClient.Connection.InvalidDimensionException("The model has no dimension " + dimensionName + ".") { DimensionName = System.Convert.ToString(dimensionName) });
        public dynamic GetDimensionInfo(string dimensionName, bool arg1) => FindDimension(dimensionName);
        public System.Collections.Generic.List<Dimension> GetDimensionList() => new System.Collections.Generic.List<Dimension>(_dimensions);
        // The distinct values of a property over the members given (those of the hierarchy, when a hierarchy is given), in their order.
        public System.Collections.Generic.List<string> GetDistinctPropertyValues(object dim, object arg1, object prop) =>
            ((System.Collections.Generic.IEnumerable<Member>)arg1 ?? Enumerable.Empty<Member>()).Where(m => !(dim is Hierarchy hierarchy) || ReferenceEquals(m.Hierarchy, hierarchy))
                .Select(m => System.Convert.ToString(m.GetPropertyValue(prop, this), System.Globalization.CultureInfo.InvariantCulture)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        // The hierarchy of that unique name ([Dim].[Hierarchy], as a custom member's definition names it) or of the member of that id; null for none.
        public dynamic GetHierarchyByMemberID(object hierarchy)
        {
            var id = System.Convert.ToString(hierarchy, System.Globalization.CultureInfo.InvariantCulture);
            return FindHierarchy(id) ?? FindHierarchy(id?.Replace("[", string.Empty).Replace("]", string.Empty)) ?? FindMember(id, null)?.Hierarchy;
        }
        public Hierarchy GetHierarchyInfo(string hierarchyName) => FindHierarchy(hierarchyName);
        public dynamic GetHierarchyInfo(object hierarchyName, object iD) => FindHierarchy(hierarchyName as string, iD as string);
        public dynamic GetHierarchyInfo(string hierarchyName, string dimensionName, string version) => FindHierarchy(hierarchyName, dimensionName);
        public Hierarchy GetHierarchyInfoWithVersion(string dimensionName, string hierarchyName) => default;
        public Member GetMemberFromUniqueName(object iD) => FindMember(System.Convert.ToString(iD), null);
        public dynamic GetMemberInfo(object fullName, object arg1, bool arg2) => arg2 ? GetMemberInfo(fullName, arg1) : TryGetMemberInfo(fullName, arg1);
        // The model refuses a member it does not have (TryGetMemberInfo answers null for it).
        public Member GetMemberInfo(object selectedItem, object sheetOfficeDocument) => TryGetMemberInfo(selectedItem, sheetOfficeDocument)
            ?? throw new global::FPMXLClient.Connection.InvalidMemberException("The model has no member " + selectedItem + ".") { MemberName = selectedItem };
        public dynamic GetMemberInfo(string memberId) => FindMember(memberId, null);
        // The member a text names (by id or caption) beside the member given (its unique name or id): of the hierarchy or
        // dimension given, else of the neighbour's, and under the neighbour's parent (or the neighbour) when several are;
        // null when the text names none, or several that these do not tell apart.
        public dynamic GetMemberInfoFromInfo(object dimension, object hierarchy, string cellContent, object iD, string empty, bool arg5, object arg6, bool arg7)
        {
            var neighbour = FindMember(iD as string, null);
            var inHierarchy = hierarchy as Hierarchy ?? neighbour?.Hierarchy;
            var inDimension = dimension as Dimension ?? neighbour?.Dimension as Dimension;
            var members = MembersOfName(cellContent).Where(m => inHierarchy != null ? m.Hierarchy == inHierarchy : inDimension == null || m.Dimension == inDimension).ToList();
            var near = neighbour == null ? members : members.Where(m => ReferenceEquals(m.Parent, neighbour.Parent) || ReferenceEquals(m.Parent, neighbour)).ToList();
            return members.Count == 1 ? members[0] : near.Count == 1 ? near[0] : null;
        }
        public dynamic GetMemberInfoFromInfo(object arg0, object arg1, string cellContent, object iD, string empty, global::FPMXLClient.Common.OfficeDocumentBasicImpl officeDocument) =>
            GetMemberInfoFromInfo(arg0, arg1, cellContent, iD, empty, true, officeDocument, true);
        // The siblings of the member (same parent, same level) that come after it, as many as asked; those right before
        // it, in their order, when directRepeat (the cells filled lie before the one filled from).
        public dynamic GetMemberNSiblings(object fullName, bool directRepeat, int arg2, object arg3)
        {
            var member = FindMember(fullName as string, null);
            var siblings = member?.Hierarchy?.Members.Where(m => ReferenceEquals(m.Parent, member.Parent) && m.LevelNum == member.LevelNum).ToList() ?? new System.Collections.Generic.List<Member>();
            int index = siblings.IndexOf(member);
            return index < 0 ? new System.Collections.Generic.List<Member>()
                : directRepeat ? siblings.Skip(Math.Max(0, index - arg2)).Take(index - Math.Max(0, index - arg2)).ToList() : siblings.Skip(index + 1).Take(arg2).ToList();
        }
        public dynamic GetMembersCount() => default;
        public dynamic GetMembersOfName(string cellContent, object sheetOfficeDocument, bool arg2, string keyDate) => GetMembersOfName(cellContent, sheetOfficeDocument);
        public dynamic GetMembersOfName(string cellContent, object ePMExcelSheet) => MembersOfName(cellContent);
        public dynamic GetMembersOfName(string cellContent, object underlyingObject, bool arg2) => GetMembersOfName(cellContent, underlyingObject);
        // The members whose value of the property (ID, DESCRIPTION or a hierarchy's parent) is the text; the hierarchy and
        // dimension when they all have the same, and the text recognised.
        public System.Collections.Generic.List<Member> GetMembersOfProperty(string nameProperty, string cellContent, ref Dimension tempDimension, ref Hierarchy tempHierarchy, ref string recognizedContent, global::FPMXLClient.Common.OfficeDocumentBasicImpl arg5, string keyDate)
        {
            recognizedContent = (cellContent ?? string.Empty).Trim();
            string text = recognizedContent;
            var members = _dimensions.SelectMany(d => d.FindProperty(nameProperty) is Property property
                ? d.Hierarchies.SelectMany(h => h.Members).Where(m => Same(System.Convert.ToString(m.GetPropertyValue(property, this)), text)) : Enumerable.Empty<Member>()).ToList();
            if (members.Count > 0 && members.All(m => m.Hierarchy == members[0].Hierarchy))
            {
                tempHierarchy = members[0].Hierarchy;
                tempDimension = members[0].Dimension as Dimension;
            }
            return members;
        }
        public global::FPMXLClient.Common.NamedSet GetNamedSet(string namedSetName, string dimensionName) => default;
        // The members of that name, of the hierarchy or dimension when one is given.
        public System.Collections.Generic.List<Member> GetPossibleMembers(string cellContent, string ptyForSearch, Dimension dimension, Hierarchy hierarchy, global::FPMXLClient.Office.EPMExcelSheet ePMExcelSheet) =>
            MembersOfName(cellContent).Where(m => (hierarchy == null || m.Hierarchy == hierarchy) && (dimension == null || m.Dimension == dimension)).ToList();
        // The dimension's property of that name (null when it has none) and a member's value of it, as the model's data gives them.
        public Property GetProperty(object currDimension, object propertyName) => (currDimension as Dimension)?.FindProperty(propertyName as string);
        public string GetPropertyValue(Member member, Property property) =>
            property == null ? null : System.Convert.ToString(member?.GetPropertyValue(property, this), System.Globalization.CultureInfo.InvariantCulture);
        public dynamic HierarchySubstitutions { get; set; }
        public static event EventHandler InputFolderNameRequested;
        public bool IsBigVolume { get; set; }
        public bool IsBpcApplication { get; set; }
        public bool IsFireflyApplication { get; set; }
        public object Parent { get; set; }
        public void ParseDimOrHierarchy(string cellContent, ref Hierarchy hierarchy, ref Dimension dimension, ref string cellContent2) { }
        // The property names that a text may start with ("ID=US"): those of the model's dimensions, unless others are set.
        public dynamic PossiblePropertiesForMemberRecognition
        {
            get => _possibleProperties ?? new System.Collections.Generic.HashSet<string>(_dimensions.SelectMany(d => d.ModelProperties()).Select(p => p.Name), StringComparer.OrdinalIgnoreCase);
            set => _possibleProperties = value;
        }
        private dynamic _possibleProperties;
        public static event EventHandler ReportsFolderNameRequested;
        // A member of the model (of the dimension or hierarchy given), else one of the custom members that the document given defines.
        public Member TryGetMemberInfo(object selectedItem, object sheetOfficeDocument) => FindMember(selectedItem as string ?? (selectedItem as Member)?.ID, sheetOfficeDocument as Dimension ?? (sheetOfficeDocument as Hierarchy)?.Parent)
            ?? (sheetOfficeDocument == null || sheetOfficeDocument is Dimension || sheetOfficeDocument is Hierarchy ? null
                : GetAllCustomMembers(sheetOfficeDocument).FirstOrDefault(m => Same(m.ID, selectedItem as string ?? (selectedItem as Member)?.ID)));
        public static event EventHandler UpdateVisibilityOfCurrentView;
        public static void UpdateVisibilityOfCurrentViewByInstance() { }
        public bool UseWpfMemberSelector { get; set; }
        public global::FPMXLClient.OlapUtilities.Variables.VariableContainer VariableContainer { get; set; }
    }
}
