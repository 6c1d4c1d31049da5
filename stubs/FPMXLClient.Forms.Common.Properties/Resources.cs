// Stand-in for FPMXLClient.Forms.Common.Properties.Resources, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Forms.Common.Properties
{
    public partial class Resources
    {
        public static string Application => "Application";
        public static string ConnectionManagerConnectedHeaderText => "Connection manager connected header text";
        public static string ConnectionManagerConnectionNameHeaderText => "Connection manager connection name header text";
        public static string ConnectionManagerDefaultHeaderText => "Connection manager default header text";
        public static string ConnectionManagerServerHeaderText => "Connection manager server header text";
        public static string Dimension => "Dimension";
        public static string DisplayBy => "Display by";
        public static string DisplayByConnection => "Display by connection";
        public static string DisplayHierarchyFirstTooltip => "Display hierarchy first tooltip";
        public static string DisplayVersionFirstTooltip => "Display version first tooltip";
        public static string Error => "Error";
        public static string IDS_ADDIN_EVHOT_ERROR => "Addin evhot error";
        public static string IDS_PROCESS_PROGRESS => "Process progress";
        public static string Member => "Member";
        public static string Name => "Name";
        public static string NoContextFavorite => "No context favorite";
        public static string ReportConnectedOn => "Report connected on";
        public static string SORTING_LEVEL => "Sorting level";
        public static string UndefinedConnection => "Undefined connection";
    }
}
