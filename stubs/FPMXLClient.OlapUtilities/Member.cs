// Stand-in for FPMXLClient.OlapUtilities.Member, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities
{
    public partial class Member
    {
        public dynamic @operator { get; set; }
        public dynamic allMember { get; set; }
        public string Caption { get => base.Caption; set => base.Caption = value; }
        public string Code { get; set; }
        public string Description { get; set; }
        public dynamic Dimension { get; set; }
        public bool Equals(Member member) => default;
        public dynamic expandParams { get; set; }
        public dynamic GetAllPropertyValues(object olapApplication, bool arg1) => default;
        // The member as the dimension's current-view preferences show it: its value of their display property, its caption
        // when they name none or it has no value of it.
        public object GetDisplayValue(object preference)
        {
            var property = (preference as global::FPMXLClient.Office.CurrentViewDimensionPreferences)?.DisplayProperty;
            var value = property == null ? null : GetDisplayPropertyValue(property, null) as string;
            return string.IsNullOrEmpty(value) ? Caption : value;
        }
        public Hierarchy Hierarchy { get; set; }
        public int LevelNum { get; set; }
        public dynamic MemberType { get; set; }
        public dynamic name { get; set; }
        public dynamic offsetParams { get; set; }
        public object Parent { get; set; }
        public dynamic propertyParams { get; set; }
        public dynamic relationship { get; set; }
    }
}
