// Stand-in for FPMXLClient.Common.Properties.AdditionalResources, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.Properties
{
    public partial class AdditionalResources
    {
        public static string CreateEditLocalConnectionSelectCubeMessage => "Create edit local connection select cube message";
        public static string EPMSelectMemberIDHelp => "Epmselect member idhelp";
        public static string EPMSelectMultiMemberIDHelp => "Select members of {0}";
        public static string MultiHierarchiesPickerDescription => "Multi hierarchies picker description";
        public static string MultiHierarchiesPickerTitle => "Multi hierarchies picker title";
        public static string RangeInvalidError => "Range invalid error";
        public static string RangesIntersectionError => "Ranges intersection error";
        public static string RangesSizeError => "Ranges size error";
        public static string SelectHierarchyListToLoadMembers => "Select hierarchy list to load members";
        public static string SelectHierarchyListToLoadMembersAndProperties => "Select hierarchy list to load members and properties";
        public static string UDFInvalidHierarchyName => "Invalid hierarchy name {0}";
        public static string UnrecognizedMembersWindowTitle => "Unrecognized members window title";
    }
}
