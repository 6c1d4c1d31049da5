// Stand-in for FPMXLClient.RibbonUtilies.Properties.Resources, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.RibbonUtilies.Properties
{
    public partial class Resources
    {
        public static System.Globalization.CultureInfo Culture { get; set; }
        public static string IDMS_ADDIN_DRILLTHROUGH_TO_CUBE_MENU => "Idms addin drillthrough to cube menu";
        public static string IDMS_ADDIN_DRILLTHROUGH_TO_DB_MENU => "Idms addin drillthrough to db menu";
        public static string IDMS_ADDIN_DRILLTHROUGH_TO_URL_MENU => "Idms addin drillthrough to url menu";
        public static string IDMS_ADDIN_REFRESH_WORKBOOK => "Idms addin refresh workbook";
        public static string IDMS_DATA_MANAGER_MENU_KEYTIP => "Idms data manager menu keytip";
    }
}
