// Stand-in for WPFUILayer.ViewModel.Options.MemberSelectorOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.ViewModel.Options
{
    public partial class MemberSelectorOptions
    {
        public static dynamic GetColumnMemberOptions(object connection) => default;
        public static MemberSelectorOptions GetColumnRowOptions(global::FPMXLClient.Connection.IConnection connection) => default;
        public static dynamic GetContextOptions(object connection) => default;
        public static MemberSelectorOptions GetEpmMultiSelectMemberOptions(global::FPMXLClient.Connection.IConnection connection) => default;
        public static MemberSelectorOptions GetEpmSelectMemberOptions(global::FPMXLClient.Connection.IConnection connection) => default;
        public static MemberSelectorOptions GetOpenFilteredMemberSelectorApiOptions(global::FPMXLClient.Connection.IConnection connection) => default;
        public static MemberSelectorOptions GetOpenFilteredMemberSelectorSingleValueApiOptions(global::FPMXLClient.Connection.IConnection connection) => default;
        public static MemberSelectorOptions GetOpenMemberSelectorApiOptions(global::FPMXLClient.Connection.IConnection connection) => default;
        public static dynamic GetPageHeaderDynamicOptions(object conn, object rpDimension) => default;
        public static dynamic GetPageHeaderOptions(object conn) => default;
    }
}
