// Stand-in for FPMXLClient.OlapUtilities.Dimension, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class Dimension
    {
        public void AddChild(Hierarchy hierarchy) { if (hierarchy != null && !Hierarchies.Contains(hierarchy)) { Hierarchies.Add(hierarchy); hierarchy.Parent = this; } }
        public System.Collections.Generic.List<dynamic> AllProperties { get; set; } = new System.Collections.Generic.List<dynamic>();
        public string Caption { get => base.Caption; set => base.Caption = value; }
        public dynamic Children { get; set; }
        public dynamic Code { get; set; }
        public Property DefaultDisplayProperty { get; set; }
        public Property DefaultDisplayPropertyForEpmFunctions { get; set; }
        public dynamic DefaultHierarchy { get; set; }
        public System.Collections.Generic.List<Property> DisplayProperties { get; set; } = new System.Collections.Generic.List<Property>();
        public System.Collections.Generic.List<Member> GetAllMembers(object olapApplication) => System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(Hierarchies, h => h.Members));
        // The dimension's member of that code (case-insensitive); null when it has none.
        public Member GetMemberFromCode(string arg0, object olapplication) => System.Linq.Enumerable.FirstOrDefault(GetAllMembers(olapplication), m => string.Equals(m.Code, arg0, StringComparison.OrdinalIgnoreCase));
        public System.Collections.Generic.List<Hierarchy> Hierarchies { get; set; } = new System.Collections.Generic.List<Hierarchy>();
        public string hierarchyName { get; set; }
        public dynamic members { get; set; }
        public dynamic name { get; set; }
        public static event System.EventHandler OnAfterSetCurrentViewId;
        public static event System.EventHandler OnBeforeSetCurrentViewId;
        public void SetCurrentViewHidden(CurrentViewUtilities.CurrentViewLevel arg0, bool hideArg, bool arg2, OlapApplication application) { }
    }
}
